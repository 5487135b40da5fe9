using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for NoteDialogPnl.xaml
    /// </summary>
    public partial class NoteDialogPnl
    {
        /// <summary>
        /// Subscribes once in the constructor, so the focus logic runs every time the panel is
        /// shown, not just on first load.
        /// </summary>
        public NoteDialogPnl()
        {
            InitializeComponent();
            IsVisibleChanged += NoteDialogPnl_IsVisibleChanged;
        }

        private void NoteDialogPnl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // if visible
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate
                {
                    TextBox_1.Focus();
                    try
                    {
                        //to make sure the caret is at the end, not at the first line
                        TextBox_1.Select((TextBox_1.Text.Length), 0);
                    }
                    catch
                    {
                    }
                }));
            }
        }
    }
}
