/*
 * Opens the cloud frontend when the control's image is clicked, linking straight to a device's
 * online page when a device id is available.
 */
using Melvitia.Turtle.Main.Managers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SharedPnls
{
    /// <summary>
    /// Interaction logic for MelvitiaCloudPnl.xaml
    /// </summary>
    public partial class MelvitiaCloudPnl : UserControl
    {
        public MelvitiaCloudPnl()
        {
            InitializeComponent();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The base address is used as is when the DataContext is not a DeviceViewModel or its
            // DeviceId is null.
            string url = MelvitiaCloudManager.FrontendAddress;

            if (DataContext is DeviceViewModel)
            {
                int? deviceId = (DataContext as DeviceViewModel).DeviceId;
                if (deviceId != null)
                {
                    // For example, device id 42 appends "/device/42/online" to the frontend
                    // address before it is passed to Process.Start.
                    url += $"/device/{deviceId.Value}/online";
                }
            }

            Process.Start(new ProcessStartInfo(url));
        }
    }
}
