/*
 * Code-behind that uses the shared view-model instance as its data context and puts the
 * device-list panel on the side chosen in the program settings. It moves the panel again whenever
 * the view model reports a change to IsNavigationPnlOnLeftSide. Checking and unchecking that panel
 * raise MinimalizedEvent and UnMinimalizedEvent for outside listeners.
 */
namespace Melvitia.Turtle.Main.Views {
	using Melvitia.Turtle.Main.Containers;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// Interaction logic for ManageDeviceView.xaml
	/// </summary>
	public partial class ManageDeviceView : UserControl {
		private bool isActualNavigationPnlOnLeftSide; //Actual location

		public event EventHandler MinimalizedEvent;
		public event EventHandler UnMinimalizedEvent;

		public ManageDeviceView() {
			InitializeComponent();
			DataContext = ManageDeviceViewModelContainer.Instance;

			// Starting from false means a right-side setting leaves the panel where the XAML
			// placed it; only a left-side setting moves it here.
			isActualNavigationPnlOnLeftSide = false;
			ChangeNavigationPnlSide(ProgramSettingsContainer.ProgramSettings.DesignModel.IsNavigationPnlOnLeftSide);
			ManageDeviceViewModelContainer.Instance.PropertyChanged += (sender, e) => {
				if (e.PropertyName == "IsNavigationPnlOnLeftSide")
					ChangeNavigationPnlSide(ProgramSettingsContainer.ProgramSettings.DesignModel.IsNavigationPnlOnLeftSide);
			};
		}

		private void deviceListPack_Checked(object sender, RoutedEventArgs e) {
			if (MinimalizedEvent != null)
				MinimalizedEvent(this, new EventArgs());
		}

		private void deviceListPack_Unchecked(object sender, RoutedEventArgs e) {
			if (UnMinimalizedEvent != null)
				UnMinimalizedEvent(this, new EventArgs());
		}

		/// <summary>
		/// Does nothing when the side is unchanged. Otherwise it removes and re-adds the panel, so
		/// it becomes the last of the grid's children, and sets column 0 (left, rotated 180 degrees
		/// about its centre) or column 2 (right, unrotated). It then records the new side.
		/// </summary>
		private void ChangeNavigationPnlSide(bool newIsNavigationPnlOnLeftSide) {
			if (isActualNavigationPnlOnLeftSide != newIsNavigationPnlOnLeftSide) {
				if (newIsNavigationPnlOnLeftSide) {
					thirdRowGrid.Children.Remove(deviceListPack);
					Grid.SetColumn(deviceListPack, 0);
					thirdRowGrid.Children.Add(deviceListPack);
					RotateTransform rt = new RotateTransform(180, deviceListPack.Width / 2, deviceListPack.Height / 2);
					deviceListPack.RenderTransform = rt;
				} else {
					thirdRowGrid.Children.Remove(deviceListPack);
					Grid.SetColumn(deviceListPack, 2);
					thirdRowGrid.Children.Add(deviceListPack);
					RotateTransform rt = new RotateTransform(0, deviceListPack.Width / 2, deviceListPack.Height / 2);
					deviceListPack.RenderTransform = rt;
				}
				isActualNavigationPnlOnLeftSide = newIsNavigationPnlOnLeftSide;
			}
		}


		private void Image_MouseDown(object sender, MouseButtonEventArgs e) {
			ManageDeviceViewModelContainer.Instance.ShowProgramSettingsCC();
		}
	}
}
