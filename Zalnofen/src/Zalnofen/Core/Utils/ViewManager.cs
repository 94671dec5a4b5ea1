using System;

namespace Zalnofen.Core.Utils
{
    /// <summary>
    /// Lets a step lock the wizard's navigation while it works; breaking the lock runs the cancel
    /// action that the step gave.
    /// </summary>
    public interface IViewManager
    {
        bool IsLocked { get; }
        void LockView(Action cancel);
        void UnlockView();
        void BreakLock();
    }

    public class ViewManager : IViewManager
    {
        private Action _cancel;

        public bool IsLocked { get; private set; }

        public void LockView(Action cancel)
        {
            _cancel = cancel;
            IsLocked = true;
        }

        public void UnlockView()
        {
            _cancel = null;
            IsLocked = false;
        }

        public void BreakLock()
        {
            Action cancel = _cancel;
            UnlockView();
            if (cancel != null)
                cancel();
        }
    }
}
