using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    /// <summary>
    /// The window's one dialog that blocks its caller: Show returns the button the user chose.
    /// </summary>
    public class BlockingDialogViewModel : BasicDialogViewModel
    {
        #region Variables
        private readonly object showLock = new object();
        private ManualResetEvent closed = new ManualResetEvent(true);
        private DispatcherFrame frame;
        #endregion

        #region Constructors
        public BlockingDialogViewModel() : base("", "")
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the dialog and waits until a button closes it; on the window's thread the window
        /// keeps working meanwhile. One dialog at a time: later callers wait their turn.
        /// </summary>
        public DialogResultEnum Show(DialogModeEnum mode, string title, string message)
        {
            return Show(mode, title, message, null);
        }

        /// <summary>
        /// Shows content (a view whose view model is contentVM) in the dialog, without buttons, and
        /// waits until the content closes the dialog through its CloseDialogAction.
        /// </summary>
        public DialogResultEnum ShowCustomContent(string title, object content, IShowCustomContentVM contentVM)
        {
            contentVM.CloseDialogAction = () => Close(DialogResultEnum.Ok);
            return Show(DialogModeEnum.NoButtons, title, null, content);
        }

        private DialogResultEnum Show(DialogModeEnum mode, string title, string message, object content)
        {
            lock (showLock)
            {
                Dispatcher dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
                Action show = () =>
                {
                    Title = title;
                    Message = message;
                    if (content != null)
                        MessageContent = content;
                    result = DialogResultEnum.Cancel;
                    closed.Reset();
                    InitNewDialog(mode);
                };

                if (dispatcher != null && dispatcher.CheckAccess())
                {
                    show();
                    frame = new DispatcherFrame();
                    Dispatcher.PushFrame(frame);
                    frame = null;
                }
                else
                {
                    if (dispatcher != null)
                        dispatcher.Invoke(show);
                    else
                        show();
                    closed.WaitOne();
                }

                MessageContent = null;
                return result;
            }
        }

        private void Close(DialogResultEnum dialogResult)
        {
            result = dialogResult;
            IsVisible = false;
            closed.Set();
            if (frame != null)
                frame.Continue = false;
        }

        protected override void NoButtonAction(object obj)
        {
            Close(DialogResultEnum.No);
        }

        protected override void YesButtonAction(object obj)
        {
            Close(DialogResultEnum.Yes);
        }

        protected override void CancelButtonAction(object obj)
        {
            Close(DialogResultEnum.Cancel);
        }

        protected override void OkButtonAction(object obj)
        {
            Close(DialogResultEnum.Ok);
        }
        #endregion
    }
}
