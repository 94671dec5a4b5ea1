/*
 * Supplies the welcome page's header and body text from the options, using localized defaults when
 * an option is null or empty.
 */
using Zalnofen.Core.Configuration;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.UI.ViewModel
{
    public class WelcomeViewModel
    {
        private readonly Options _options;

        public string Header
        {
            get 
            {
                string header = _options.Header();
                // An empty option falls back to the localized default text.
                if (string.IsNullOrEmpty(header))
                    header = Strings.WelcomeHeader;

                return header;
            }
        }

        public string Text
        {
            get
            {
                // The option is read again on every access, so the text follows the options at
                // that moment and not as they were at construction.
                string text = _options.Text();
                if (string.IsNullOrEmpty(text))
                    text = Strings.WelcomeText;
                return text;
            }
        }

        public WelcomeViewModel(Options options)
        {
            _options = options;
        }
    }
}
