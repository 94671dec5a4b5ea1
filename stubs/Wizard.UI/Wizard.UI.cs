// Replacement for the Wizard.UI wizard library, which is not served: only what the configuration
// wizard's Program and pages call. A WizardSheet shows its Pages one at a time, with Back, Next,
// Finish and Cancel; Next and Back go to the next or previous page, or to the page that the
// page's WizardNext or WizardBack handler names in WizardPageEventArgs.NewPage.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Wizard.UI
{
    [Flags]
    public enum WizardButtons
    {
        None = 0,
        Back = 1,
        Next = 2,
        Finish = 4
    }

    public class WizardPageEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The name of the page to go to instead of the next or previous one.
        /// </summary>
        public string NewPage { get; set; }
    }

    public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);

    /// <summary>
    /// A page of a WizardSheet: a banner at its top, its content from y=81.
    /// </summary>
    public class InternalWizardPage : UserControl
    {
        private readonly Label _banner;

        public event CancelEventHandler SetActive;
        public event WizardPageEventHandler WizardNext;
        public event WizardPageEventHandler WizardBack;

        public InternalWizardPage()
        {
            _banner = new Label
            {
                BackColor = Color.White,
                Dock = DockStyle.Top,
                Font = new Font(Font, FontStyle.Bold),
                Height = 75,
                Padding = new Padding(15, 0, 0, 0),
                TextAlign = ContentAlignment.MiddleLeft
            };
            Controls.Add(_banner);
        }

        protected WizardSheet Sheet
        {
            get { return Parent == null ? null : Parent.FindForm() as WizardSheet; }
        }

        public void SetWizardButtons(WizardButtons buttons)
        {
            if (Sheet != null)
                Sheet.SetWizardButtons(buttons);
        }

        public void PressButton(WizardButtons button)
        {
            if (Sheet != null)
                Sheet.PressButton(button);
        }

        internal void Activate(string title)
        {
            _banner.Text = title;
            if (SetActive != null)
                SetActive(this, new CancelEventArgs());
        }

        internal WizardPageEventArgs OnWizardNext()
        {
            var e = new WizardPageEventArgs();
            if (WizardNext != null)
                WizardNext(this, e);
            return e;
        }

        internal WizardPageEventArgs OnWizardBack()
        {
            var e = new WizardPageEventArgs();
            if (WizardBack != null)
                WizardBack(this, e);
            return e;
        }
    }

    /// <summary>
    /// The wizard window.
    /// </summary>
    public class WizardSheet : Form
    {
        private readonly List<InternalWizardPage> _pages = new List<InternalWizardPage>();
        private readonly Panel _pagePanel = new Panel { Dock = DockStyle.Fill };
        private readonly Panel _buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 45 };
        private readonly Button _backButton = new Button { Name = "backButton", Text = "< &Back" };
        private readonly Button _nextButton = new Button { Name = "nextButton", Text = "&Next >" };
        private readonly Button _finishButton = new Button { Name = "finishButton", Text = "&Finish" };
        private readonly Button _cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
        private InternalWizardPage _activePage;

        public WizardSheet()
        {
            Button[] buttons = { _backButton, _nextButton, _finishButton, _cancelButton };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Size = new Size(75, 23);
                buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
                _buttonPanel.Controls.Add(buttons[i]);
            }
            _buttonPanel.Layout += (sender, e) =>
            {
                int x = _buttonPanel.Width;
                for (int i = buttons.Length - 1; i >= 0; i--)
                    buttons[i].Location = new Point(x -= buttons[i].Width + 6, 11);
            };
            _backButton.Click += (sender, e) => PressButton(WizardButtons.Back);
            _nextButton.Click += (sender, e) => PressButton(WizardButtons.Next);
            _finishButton.Click += (sender, e) => PressButton(WizardButtons.Finish);
            _cancelButton.Click += (sender, e) => Close();
            Controls.Add(_pagePanel);
            Controls.Add(_buttonPanel);
            CancelButton = _cancelButton;
            StartPosition = FormStartPosition.CenterScreen;
        }

        public IList<InternalWizardPage> Pages
        {
            get { return _pages; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_pages.Count > 0)
                ActivatePage(_pages[0]);
        }

        private void ActivatePage(InternalWizardPage page)
        {
            if (_activePage != null)
                _activePage.Visible = false;
            if (!_pagePanel.Controls.Contains(page))
            {
                page.Dock = DockStyle.Fill;
                _pagePanel.Controls.Add(page);
            }
            _activePage = page;
            page.Visible = true;
            SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
            page.Activate(Text);
        }

        public void SetWizardButtons(WizardButtons buttons)
        {
            _backButton.Enabled = (buttons & WizardButtons.Back) != 0 && _pages.IndexOf(_activePage) > 0;
            _nextButton.Enabled = (buttons & WizardButtons.Next) != 0;
            _finishButton.Enabled = (buttons & WizardButtons.Finish) != 0;
        }

        /// <summary>
        /// Does what the button does: Next and Back ask the page, then move; Finish closes the
        /// wizard with OK.
        /// </summary>
        public void PressButton(WizardButtons button)
        {
            if (_activePage == null)
                return;
            if (button == WizardButtons.Finish)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            WizardPageEventArgs e = button == WizardButtons.Next ? _activePage.OnWizardNext() : _activePage.OnWizardBack();
            if (e.Cancel)
                return;
            int index = _pages.IndexOf(_activePage) + (button == WizardButtons.Next ? 1 : -1);
            InternalWizardPage page = e.NewPage != null ? _pages.Find(p => p.Name == e.NewPage)
                : (index >= 0 && index < _pages.Count ? _pages[index] : null);
            if (page != null)
                ActivatePage(page);
        }
    }
}
