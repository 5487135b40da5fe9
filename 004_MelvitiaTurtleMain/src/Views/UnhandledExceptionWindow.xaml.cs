/*
 * Window built from an unhandled dispatcher exception. It shows the exception message, plus
 * ExcExplorer's full debug text in a detail box that a button toggles open and closed. Both
 * closing the window and pressing quit shut the application down. If Shutdown throws, the device
 * manager and the service communication are stopped explicitly and the window is closed.
 */
using Melvitia.Exceptions;
using Melvitia.Turtle.Main.CommToService;
using Melvitia.Turtle.Main.ViewModels;
using System;
using System.Windows;
using System.Windows.Threading;

namespace Melvitia.Turtle.Main.Views
{
    /// <summary>
    /// Interaction logic for UnhandledExceptionWindow.xaml
    /// </summary>
    public partial class UnhandledExceptionWindow : Window
    {
        /// <summary>
        /// Records whether the detail box is expanded; ButtonDetail_Click flips it and sets the
        /// matching arrows.
        /// </summary>
        private bool isDetail;
        private DispatcherUnhandledExceptionEventArgs excArgs;

        public UnhandledExceptionWindow()
        {
            InitializeComponent();
        }

        public UnhandledExceptionWindow(DispatcherUnhandledExceptionEventArgs e)
        {
            InitializeComponent();
            // Only this constructor routes closing into the quit logic, so dismissing the window
            // ends the application.
            Closing += UnhandledExceptionWindow_Closing;
            excArgs = e;
            titleExcTbk.Text = e.Exception.Message;
            ExcExplorer ee = new ExcExplorer(e.Exception);
            detailExcTbx.Text = ee.FullDebug;
        }

        private void UnhandledExceptionWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Passes null as the event args, which ButtonQuit_Click never reads.
            ButtonQuit_Click(sender, null);
        }

        private void ButtonDetail_Click(object sender, RoutedEventArgs e)
        {
            // Expanded and collapsed states swap the detail box and the two arrows together, so
            // exactly one arrow is visible.
            if (isDetail)
            {
                isDetail = false;
                detailExcTbx.Visibility = Visibility.Collapsed;
                ArrowDown.Visibility = Visibility.Visible;
                ArrowUp.Visibility = Visibility.Collapsed;
            }
            else
            {
                isDetail = true;
                detailExcTbx.Visibility = Visibility.Visible;
                ArrowDown.Visibility = Visibility.Collapsed;
                ArrowUp.Visibility = Visibility.Visible;
            }
        }

        private void ButtonQuit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Application.Current.Shutdown();
            }
            catch
            {
                // Fallback for a failed Shutdown: the background services are stopped by hand
                // before this window closes.
                ManagerDevice.Stop();
                CommWithSerManager.Instance.Stop();
                Close();
            }
        }
    }
}
