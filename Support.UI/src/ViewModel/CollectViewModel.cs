/*
 * Generates the report on a BackgroundWorker and lets the view show its progress and start viewing
 * or sending the result. Start locks the view and launches the worker. DoWork hands the worker to
 * the ReportGenerator, and progress reports come back through ProgressEvent. On completion the
 * view is unlocked and any error is shown. The suite's transport, when present, sends the zipped
 * report.
 */
using System.ComponentModel;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using static Zalnofen.Core.Globalization.Locale;
using static Zalnofen.Core.Services;
using Zalnofen.Core.App;
using Zalnofen.Core.Utils;

namespace Zalnofen.UI.ViewModel
{
    public class CollectViewModel
    {
        private readonly Suite _suite;
        private readonly Options _options;
        private readonly ReportGenerator _reportGenerator;
        private readonly BackgroundWorker _backgroundWorker;

        #region ProgressEvent

        /// <summary>
        /// step is the worker's ProgressPercentage, which carries a step number rather than a
        /// percent, and state is the UserState text.
        /// </summary>
        public delegate void ProgressEventHandler(int step, string state);
        public event ProgressEventHandler ProgressEvent;

        #endregion

        public string Notes
        {
            get { return _options.Notes(); }
        }
        public int StepsCount
        {
            get; set;
        }

        public CollectViewModel(Suite suite, Options options)
        {
            _suite = suite;
            _options = options;
            _reportGenerator = new ReportGenerator(suite);
            // The step count is fixed when the view model is built, so the view can size its
            // progress display before Start runs.
            StepsCount = _reportGenerator.GetStepsCount();

            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork += BackgroundWorker_DoWork;
            _backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Handles progress change of the state of the worker thread.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises ProgressChanged on the thread that started it when that
            // thread has a synchronization context, so subscribers on the UI thread can touch
            // controls directly.
            if (ProgressEvent != null)
                ProgressEvent(e.ProgressPercentage, (string)e.UserState);
        }
 
        /// <summary>
        /// This event handler is where the actual work is done.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Progress reaches ProgressEvent only if the generator calls ReportProgress on the
            // worker passed here.
            _reportGenerator.Run(_backgroundWorker);
        }
 
        /// <summary>
        /// This event handler deals with the results of the background operation. 
        /// </summary>
        private static void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Unlocks the view whether the run finished, failed or was cancelled; a failure is
            // shown to the user.
            Core.Services.ViewManager.UnlockView();
            if (e.Error != null)
                Core.Services.Communications.Error(e.Error.Message);
        }

        public void Start()
        {
            // Passing CancelAsync as the lock callback lets a lock break request cancellation of
            // the running worker.
            Core.Services.ViewManager.LockView(_backgroundWorker.CancelAsync);
            // RunWorkerAsync throws InvalidOperationException if the worker is still busy, so
            // Start must not run again before the previous run completes.
            _backgroundWorker.RunWorkerAsync();
        }

        public void ViewReport()
        {
            // Opens the index.html produced in the suite's working folder.
            WebHelper.ShowHtml(FileSystem.Path.Combine(_suite.WorkingFolder, "index.html"));
        }

        public void SendReport(string email, string type,string severity,string ticketId)
        {
            // Without a transport the call does nothing and reports nothing.
            if (_suite.Transport != null)
                _suite.Transport.Send(_suite, _suite.ZipFile, email, type, severity, ticketId);
        }
        public bool CanSendReport()
        {
            // Both a transport and its own CanSend check must agree before sending is offered.
            return (_suite.Transport != null && _suite.Transport.CanSend(_suite));
        }
    }
}
