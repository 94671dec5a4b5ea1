/*
 * Wraps the screenshot page as one wizard step. Initialize stores the suite and options, and the
 * first read of View builds the view model and view from them. MasterViewModel later reads View
 * and Caption from it while moving between pages.
 */
using System.Windows.Forms;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.UI.View;
using Zalnofen.UI.ViewModel;

namespace Zalnofen.UI.Controller
{
    public class ScreenshotController : Core.Execution.IStepController
    {
        private Suite _suite;
        private Options _options;

        private ScreenshotView _view;

        #region Internal methods

        public object View
        {
            get
            {
                // The view is built lazily on first access and needs Initialize to have run first.
                if (_view == null)
                    _view = new ScreenshotView(new ScreenshotViewModel(_suite,_options));
                return _view;
            }
        }

        public string Caption
        {
            get
            {
                // A null or empty caption option falls back to the localized screenshot caption.
                string caption = _options.Caption();
                if (string.IsNullOrEmpty(caption))
                    caption = Strings.ScreenshotViewCaption;

                return caption;
            }
        }

        /// <summary>
        /// Must run before View or Caption is read, because Caption dereferences _options and View
        /// passes both fields on to the view model.
        /// </summary>
        public void Initialize(Suite suite, Options options)
        {
            _suite = suite;
            _options = options;
        }

        /// <summary>
        /// This step never blocks navigation and has no ticket or email data of its own.
        /// </summary>
        public bool EnterStep(bool fromPrev)
        {
            return true;
        }

        /// <summary>
        /// MasterViewModel makes a step that returns false here the barrier for going back, so
        /// returning true keeps earlier pages reachable.
        /// </summary>
        public bool LeaveStep(bool toNext)
        {
            return true;
        }

        public string GetEmailAddress()
        {
            // MasterViewModel reads the email only at position 3 and the ticket values only at
            // position 2, so these defaults matter only if this step sits there.
            return "";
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
