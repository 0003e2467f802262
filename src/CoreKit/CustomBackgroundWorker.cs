using System.ComponentModel;

namespace TELTATRO.CoreKit
{
    /// <summary>
    /// What a CustomBackgroundWorker is made with.
    /// </summary>
    public class ExecContext
    {
    }

    public class CustomBackgroundWorker : BackgroundWorker
    {
        public CustomBackgroundWorker(ExecContext context)
        {
        }

        /// <summary>
        /// Runs the DoWork handlers on the calling thread and returns when they end, without
        /// raising RunWorkerCompleted.
        /// </summary>
        public void RunNow()
        {
            OnDoWork(new DoWorkEventArgs(null));
        }
    }
}
