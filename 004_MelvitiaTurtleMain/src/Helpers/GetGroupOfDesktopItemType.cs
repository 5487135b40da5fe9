/*
 * Returns a new set of the configuration, configuration-file and display item types on every call,
 * so each caller may modify its own set.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;
using System.Collections.Generic;

namespace Melvitia.Turtle.Main.Helpers
{
	internal class GetGroupOfDesktopItemType
	{
		public static HashSet<DesktopItemTypeEnum> ConfigurationAndDisplayTypes()
		{
			return new HashSet<DesktopItemTypeEnum> { DesktopItemTypeEnum.Configuration, DesktopItemTypeEnum.ConfigurationFile, DesktopItemTypeEnum.Display };
		}
	}
}
