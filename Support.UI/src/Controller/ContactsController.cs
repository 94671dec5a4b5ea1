/*
 * Runs the contact-details step of the wizard. The view is created lazily from a ContactsViewModel
 * the first time View is read. When the user moves forward, LeaveStep has the view transfer its
 * data. The email address used by the wizard's validation is read from the view. Initialize must
 * run before View, and View before LeaveStep or GetEmailAddress.
 */
using System.Windows.Forms;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.UI.View;
using Zalnofen.UI.ViewModel;

namespace Zalnofen.UI.Controller
{
    public class ContactsController : Core.Execution.IStepController
    {
        private Suite _suite;
        private Options _options;

        private ContactsView _contactsView;

        #region Internal methods

        public object View
        {
            get
            {
                if (_contactsView == null)
                    _contactsView = new ContactsView(new ContactsViewModel(_suite,_options));

                return _contactsView;
            }
        }

        public string Caption
        {
            get
            {
                string caption = _options.Caption();
                // The options caption wins when set; otherwise the localized contacts caption is
                // used.
                if (string.IsNullOrEmpty(caption))
                    caption = Strings.ContactsCaption;

                return caption;
            }
        }

        public void Initialize(Suite suite, Options options)
        {
            _suite = suite;
            _options = options;
        }

        public bool EnterStep(bool fromPrev)
        {
            return true;
        }

        public bool LeaveStep(bool toNext)
        {
            if (toNext)
                _contactsView.TransferData();
            return true;
        }

        public string GetEmailAddress()
        {
            // Relies on View having been read already; MasterViewModel calls this only while this
            // step is current, and it reads View on entering the step.
            return _contactsView.GetEmailAddress();
        }

        public string GetTicketID()
        {
            return "";
        }
        public bool GetNewCheckBoxStatus()
        {
            return true;
        }
        #endregion

    }
}
