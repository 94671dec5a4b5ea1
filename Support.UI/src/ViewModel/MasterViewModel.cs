/*
 * Drives the wizard by walking a list of step controllers in order. It tracks the current step and
 * the last step that refused to let the user return. GetNextView validates the ticket ID when the
 * current index is 2 and the email address when it is 3. It then leaves the current step,
 * advances, and enters the next one. A step whose EnterStep or LeaveStep(true) returns false
 * becomes blocked, and HasPrevView never allows going back to it or to any earlier step. Cancel
 * breaks any view lock, leaves the current step forward and cleans up the suite.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using Zalnofen.Core.Execution.ReportElements;
using static Zalnofen.Core.Globalization.Locale;
using static Zalnofen.Core.Services;
using System.Text.RegularExpressions;

namespace Zalnofen.UI.ViewModel
{
    public class MasterViewModel
    {
        private readonly Suite _suite;
        private readonly List<IStepController> _stepControllers;

        /// <summary>
        /// -1 means no step is shown yet; the first GetNextView moves to index 0, and
        /// GetViewCaption is valid only after that.
        /// </summary>
        private int _currentView = -1;
        /// <summary>
        /// Index of the latest step that returned false from EnterStep or LeaveStep(true); steps at
        /// or before it cannot be returned to.
        /// </summary>
        private int _blockedView = -1;

        #region Construction and Destruction

        public MasterViewModel(Suite suite,List<IStepController> stepControllers)
        {
            _suite = suite;
            _stepControllers = stepControllers;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// The suite's Setup options (Width, Height) for the master form.
        /// </summary>
        public Options Options
        {
            get { return _suite.Options; }
        }

        public string GetCaption()
        {
            if (!string.IsNullOrEmpty(_suite.Caption))
                return _suite.Caption;
            else
                return Strings.MFormCaption;
        }

        public string GetViewCaption()
        {
            return _stepControllers[_currentView].Caption;
        }

        public bool HasNextView()
        {
            // With 5 steps, moving forward is allowed while the current index is 0 to 3.
            return _currentView < _stepControllers.Count - 1;
        }

        public bool HasPrevView()
        {
            // With no blocked step (-1), index 1 may go back (-1 < 0) but index 0 may not (-1 < -1
            // is false); if step 4 is blocked, step 5 cannot go back.
            return _blockedView < _currentView - 1;
        }

        public Control GetNextView()
        {
            bool errorOccurred;
            //Blocks wizard movement to next page if invalid ticket Id is given when user unchecks the New option
            if (_currentView == 2)
            {
                errorOccurred=false;
              // The ticket ID is checked only when the "new" option is unchecked; a new report
              // needs no ticket ID.
              if (!_stepControllers[_currentView].GetNewCheckBoxStatus())
              {
                  string ticketId = _stepControllers[_currentView].GetTicketID();

                  if (!HasTicketIDValidFormat(ticketId))
                  {
                      MessageBox.Show("Valid Ticket ID is required if you unchecked the new option.", "Zalnofen Support", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                      errorOccurred = true;
                  }
                  if (errorOccurred)
                  {
                      // Returning the current view leaves the index unchanged and calls no
                      // LeaveStep or EnterStep, so the wizard stays on this page.
                      return (Control)_stepControllers[_currentView].View;
                  }
              }

             

            }

            //Blocks wizard movement to next page if invalid Email id is given on the contacts page
            if (_currentView == 3)
            {
                errorOccurred = false;
                string emailAddress = _stepControllers[_currentView].GetEmailAddress();
                if (!IsValidEmailAddress(emailAddress))
                {
                    MessageBox.Show("Valid Email address is required.", "Zalnofen Support", MessageBoxButtons.OK, MessageBoxIcon.Warning
                        );
                    errorOccurred = true;
                }
                if (errorOccurred)
                {
                    // Same as above: an invalid address keeps the user on the contacts page.
                    return (Control)_stepControllers[_currentView].View;
                }
            }

            if (!HasNextView())
                return null;

            // LeaveStep is skipped on the very first call, because no step has been shown yet.
            if (_currentView != -1 && !_stepControllers[_currentView].LeaveStep(true))
            {
                _blockedView = _currentView;
            }

            _currentView++;

            // View is read before EnterStep, so a controller that builds its view lazily has it
            // ready when entering.
            var control = (Control)_stepControllers[_currentView].View;
            if (!_stepControllers[_currentView].EnterStep(true))
            {
                _blockedView = _currentView;
            }

            return control;
        }

        public Control GetPrevView()
        {
            if (!HasPrevView())
                return null;
           
            // The result of LeaveStep and EnterStep is ignored when going back, so moving
            // backwards never blocks a step.
            _stepControllers[_currentView].LeaveStep(false);

            _currentView--;

            var control = (Control)_stepControllers[_currentView].View;

            _stepControllers[_currentView].EnterStep(false);

            return control;
        }

        public void Clean()
        {
            _suite.CleanUp();
        }

        public void Cancel()
        {
            // Breaking the lock first lets a running background step be told to stop before
            // cleanup.
            if (ViewManager.IsLocked)
                ViewManager.BreakLock();

            if (_currentView != -1)
            {
                // Leaving with toNext true lets the current step save its data before the suite is
                // cleaned up.
                _stepControllers[_currentView].LeaveStep(true);
            }

            Clean();
        }

        private bool IsValidEmailAddress(string emailAddress)
        {
            const string expression = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$";
            var valid = false;

            if (!string.IsNullOrEmpty(emailAddress))
            {
                var regex = new Regex(expression);
                var matches = regex.Match(emailAddress);
                if (matches.Success)
                {
                    try
                    {
                        // MailAddress parsing acts as a second check; a FormatException leaves
                        // valid false.
                        new System.Net.Mail.MailAddress(emailAddress);
                        valid = true;
                    }
                    catch (FormatException)
                    {

                    }
                }
            }
            return valid;
        }

        private bool HasTicketIDValidFormat(string ticketID)
        {
            // Accepts only a positive whole number without leading zeros: "42" passes, "0" and
            // "042" fail.
            const string expression = @"^[1-9]\d*$";
            var valid = false;

            if (!string.IsNullOrEmpty(ticketID))
            {
                var regex = new Regex(expression);
                var matches = regex.Match(ticketID);
                if (matches.Success)
                {
                    valid = true;
                }
            }

            return valid;
        }
        #endregion
    }
}
