/*
 * Keeps one DesktopViewModel for the process: the first read of Instance builds the private
 * container, whose constructor fills the static field with a new model, and every later read
 * returns that same model.
 */
#pragma  warning disable 1591

using Melvitia.Turtle.Main.ViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;

namespace Melvitia.Turtle.Main.Containers
{
	/// <summary>
	/// The container for DesktopViewModel, because we need not have multiple instances.
	/// </summary>
	internal class DesktopViewModelContainer
	{
		private static DesktopViewModel desktopViewModel;
		private static DesktopViewModelContainer instance;

		private DesktopViewModelContainer()
		{
			desktopViewModel = new DesktopViewModel(); ;
		}

		internal static DesktopViewModel Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DesktopViewModelContainer();
				}

				return instance.GetDesktopViewModel;
			}
		}

		private DesktopViewModel GetDesktopViewModel
		{
			get
			{
				return desktopViewModel;
			}
		}
	}
}
