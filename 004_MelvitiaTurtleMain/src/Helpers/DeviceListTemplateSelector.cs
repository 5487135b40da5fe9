/*
 * Chooses the template for each node of the desktop tree by the view model's runtime type. It
 * checks files first, then displays and devices, then groups, then roots. Template properties are
 * assigned from outside, and one left unset is returned as null. An item matching no check, null
 * included, gets RootTemplate.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.RSLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Helpers
{
	public class DeviceListTemplateSelector : DataTemplateSelector
	{
		public DataTemplate RootTemplate { get; set; }

		public DataTemplate HomeRootTemplate { get; set; }

		public DataTemplate DevicesRootTemplate { get; set; }

		public DataTemplate DisplaysRootTemplate { get; set; }

		public DataTemplate FilesRootTemplate { get; set; }

		public DataTemplate GroupTemplate { get; set; }

		public DataTemplate DevicesGroupTemplate { get; set; }

		public DataTemplate FilesGroupTemplate { get; set; }

		public DataTemplate DisplaysGroupTemplate { get; set; }

		public DataTemplate DeviceTemplate { get; set; }

		public DataTemplate MultiloggerTemplate { get; set; }

		public DataTemplate RSLoggerTemplate { get; set; }

		public DataTemplate ULoggerTemplate { get; set; }

		public DataTemplate CommeterTemplate { get; set; }

		public DataTemplate DisplayTemplate { get; set; }

		public DataTemplate CustomDisplayTemplate { get; set; }

		public DataTemplate FileTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is FileViewModel) { return FileTemplate; }

			// Within each chain specific types come before general ones, so where one checked type
			// derives from another the derived template wins; for example, a CommeterVM that is
			// also a DeviceViewModel gets CommeterTemplate, not DeviceTemplate.
			if (item is CustomDisplayViewModel) { return CustomDisplayTemplate; }
			else if (item is DisplayViewModel) { return DisplayTemplate; }
			else if (item is MultiLoggerViewModel) { return MultiloggerTemplate; }
			else if (item is RSLoggerViewModel) { return RSLoggerTemplate; }
			else if (item is CommeterVM) { return CommeterTemplate; }
			else if (item is ULoggerViewModel) { return ULoggerTemplate; }
			else if (item is ViewModels.DesktopViewModels.DeviceViewModels.DeviceViewModel) { return DeviceTemplate; }

			// A group view model that is none of the three named group types but implements
			// IGroupViewModel falls back to GroupTemplate.
			if (item is DevicesGroupViewModel) { return DevicesGroupTemplate; }
			else if (item is FilesGroupViewModel) { return FilesGroupTemplate; }
			else if (item is DisplaysGroupViewModel) { return DisplaysGroupTemplate; }
			else if (item is IGroupViewModel) { return GroupTemplate; }

			// Roots have no shared base check, so a root view model other than the four listed
			// falls through to RootTemplate.
			if (item is DevicesRootViewModel) { return DevicesRootTemplate; }
			else if (item is DisplaysRootViewModel) { return DisplaysRootTemplate; }
			else if (item is FilesRootViewModel) { return FilesRootTemplate; }
			else if (item is HomeRootViewModel) { return HomeRootTemplate; }

			return RootTemplate;
		}
	}
}
