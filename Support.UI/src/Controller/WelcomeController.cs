/*
 * Presents the welcome page as a wizard step. Initialize keeps only the options, and the first
 * read of View builds a WelcomeViewModel and view from them. Caption reads the same options.
 */
using System.Windows.Forms;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.UI.View;
using Zalnofen.UI.ViewModel;

namespace Zalnofen.UI.Controller
{
	/// <summary>
	/// Welcome controller
	/// </summary>
    public class WelcomeController : Zalnofen.Core.Execution.IStepController
    {
        /// <summary>
        /// Created on the first read of View and reused afterwards, so going back to this page
        /// shows the same view instance.
        /// </summary>
        private WelcomeView _welcomeView;
        private Options _options;

        #region Internal methods

        public object View
        {
            get
            {
                // Only the options are kept, because the welcome page does not use the suite.
                if (_welcomeView == null)
                    _welcomeView = new WelcomeView(new WelcomeViewModel(_options));
                return _welcomeView;
            }
        }

        public string Caption
        {
            get
            {
                string caption = _options.Caption();
                // A null or empty caption option falls back to the localized welcome caption.
                if (string.IsNullOrEmpty(caption))
                    caption = Strings.WelcomeViewCaption;

                return caption;
            }
        }

        /// <summary>
        /// The suite argument is ignored, but this must still run before View or Caption, since
        /// both read _options.
        /// </summary>
        public void Initialize(Suite suite, Options options)
        {
            _options = options;
        }

        /// <summary>
        /// This step never blocks navigation in either direction.
        /// </summary>
        public bool EnterStep(bool fromPrev)
        {
            return true;
        }

        public bool LeaveStep(bool toNext)
        {
            return true;
        }

        /// <summary>
        /// An empty email, an empty ticket ID and a checked new box match the values of the other
        /// steps that hold no such data.
        /// </summary>
        public string GetEmailAddress()
        {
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
