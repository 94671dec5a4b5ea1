/*
 * Runs the error-details step of the wizard. The view is built lazily from an
 * ErrorDetailsViewModel on the first read of View. Moving forward makes the view transfer its
 * data. The ticket ID and the state of the "new" checkbox are read from the view, and
 * MasterViewModel uses them to validate before leaving the step.
 */
using System.Windows.Forms;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.UI.View;
using Zalnofen.UI.ViewModel;

namespace Zalnofen.UI.Controller
{
    public class ErrorDetailsController : Core.Execution.IStepController
    {
        private Suite _suite;
        private Options _options;

        private ErrorDetailsView _view;

        #region Internal methods

        public object View
        {
            get
            {
                if (_view == null)
                    _view = new ErrorDetailsView(new ErrorDetailsViewModel(_suite,_options));

                return _view;
            }
        }

        public string Caption
        {
            get
            {
                string caption = _options.Caption();
                // A non-empty caption from the options takes precedence over the localized details
                // caption.
                if (string.IsNullOrEmpty(caption))
                    caption = Strings.DetailsCaption;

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
            // Only forward navigation stores the entered details; backing out leaves stored data
            // as it was.
            if (toNext)
                _view.TransferData();
            return true;
        }

        public string GetEmailAddress()
        {
            return "";
        }

        public string GetTicketID()
        {
            // Reads straight from the view, so View must have been created first; MasterViewModel
            // does this when it enters the step.
            return _view.GetTicketID();
        }

        public bool GetNewCheckBoxStatus()
        {
            return _view.GetNewCheckBoxStatus();
        }
        #endregion
    }
}
