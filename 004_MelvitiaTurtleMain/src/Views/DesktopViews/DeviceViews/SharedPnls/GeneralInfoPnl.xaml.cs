/*
 * Adds two bool dependency properties, HasAutodownload and HasDeviceName, that this control's XAML
 * and its parents can bind to; both default to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SharedPnls
{
    /// <summary>
    /// Interaction logic for GeneralInfoPnl.xaml
    /// </summary>
    public partial class GeneralInfoPnl : UserControl
    {
        public bool HasAutodownload
        {
            get { return (bool)GetValue(HasAutodownloadProperty); }
            set { SetValue(HasAutodownloadProperty, value); }
        }

        public bool HasDeviceName
        {
            get { return (bool)GetValue(HasDeviceNameProperty); }
            set { SetValue(HasDeviceNameProperty, value); }
        }

        public GeneralInfoPnl()
        {
            // Both flags are set as local values before the XAML loads; the registered metadata
            // already defaults them to true, and any later assignment from markup or a binding
            // replaces them.
            HasAutodownload = true;
            HasDeviceName = true;
            InitializeComponent();
        }

        public static readonly DependencyProperty HasAutodownloadProperty =
            DependencyProperty.Register("HasAutodownload", typeof(bool), typeof(GeneralInfoPnl), new UIPropertyMetadata(true));

        public static readonly DependencyProperty HasDeviceNameProperty =
            DependencyProperty.Register("HasDeviceName", typeof(bool), typeof(GeneralInfoPnl), new UIPropertyMetadata(true));
    }
}
