using System.ComponentModel;
using System.Windows.Controls;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    /// <summary>
    /// Base of the service dialogs' pages: the content they show, a waiting panel while work runs.
    /// </summary>
    public abstract class WaintingViewModel : ViewModelBase
    {
        #region Constructors

        protected WaintingViewModel()
        {
        }

        #endregion

        #region Properties

        private ContentControl content;
        public ContentControl Content
        {
            get { return content; }
            set
            {
                content = value;
                OnPropertyChanged("Content");
            }
        }

        #endregion

        #region Help methods

        /// <summary>
        /// Shows a waiting panel, runs doWorkAction on a background thread, then clears the panel
        /// and runs completedAction. Both delegates are passed in one argument object.
        /// </summary>
        protected void Waiting(string waitingText, System.Action doWorkAction, System.Action completedAction)
        {
            Content = new WaitingPnl(waitingText);

            // BackgroundWorker raises RunWorkerCompleted on the thread that started it when a
            // synchronization context exists, so Content and completedAction normally run on the
            // UI thread.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            bw.RunWorkerCompleted += (s, args) =>
            {
                if (args.Error != null)
                    completedAction();
            };
            bw.RunWorkerAsync(new WaitingBWArgument(doWorkAction, completedAction));
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            (e.Argument as WaitingBWArgument).DoWorkAction();

            // The argument is handed on as the result so the completed handler can reach
            // completedAction. If DoWorkAction throws, e.Result cannot be read, so the handler
            // skips it and completedAction is run by the handler added in Waiting.
            e.Result = e.Argument;
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Content = null;

            if (e.Error != null)
                return;

            (e.Result as WaitingBWArgument).CompletedAction();
        }
        #endregion

        #region Nested Types

        internal class WaitingBWArgument
        {
            #region Constructors

            public WaitingBWArgument(System.Action doWorkAction, System.Action completedAction)
            {
                this.DoWorkAction = doWorkAction;
                this.CompletedAction = completedAction;
            }

            #endregion

            #region Properties

            public System.Action DoWorkAction { get; private set; }
            public System.Action CompletedAction { get; private set; }

            #endregion
        }

        #endregion Nested Types
    }
}
