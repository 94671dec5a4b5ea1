/*
 * Runs the report-collection step of the wizard. The view and its view model are built together
 * the first time View is read, using the suite and options that Initialize stored, so Initialize
 * must come first. EnterStep starts report generation in the background and returns false.
 * MasterViewModel records that false as a blocked step, so the user cannot go back past it.
 */
using System.Windows.Forms;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.UI.View;
using Zalnofen.UI.ViewModel;

namespace Zalnofen.UI.Controller
{
    public class CollectController : Core.Execution.IStepController
    {
        private Suite _suite;
        private Options _options;
        private CollectView _view;
        private CollectViewModel _viewModel;

        #region Internal methods

        /// <summary>
        /// _viewModel is created only here, so View must be read before EnterStep;
        /// MasterViewModel.GetNextView reads View just before calling EnterStep.
        /// </summary>
        public object  View
        {
            get 
            {
                if (_view == null)
                {
                    _viewModel = new CollectViewModel(_suite, _options);
                    _view = new CollectView(_viewModel);
                }
                return _view;
            }
        }

        public string Caption
        {
            get 
            {
                // A non-empty caption from the options overrides the localized default.
                string caption = _options.Caption();
                if (string.IsNullOrEmpty(caption))
                    caption = Strings.CollectCaption;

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
            _viewModel.Start();
            // Returning false makes MasterViewModel mark this step as blocked, which stops the
            // wizard from going back to earlier steps once collection has started.
            return false;
        }

        public bool LeaveStep(bool toNext)
        {
            return false;
        }

        public string GetEmailAddress()
        {
            return "";
        }

        public string GetTicketID()
        {
            return "";
        }
        /// <summary>
        /// True keeps the ticket-ID check in MasterViewModel from ever rejecting this step.
        /// </summary>
        public bool GetNewCheckBoxStatus()
        {
            return true;
        }
        #endregion
    }
}
