/*
 * Picks the channel row template: MultiLoggerChannelDisplayModel items get
 * MultiloggerChannelTemplate, and every other item, null included, gets ChannelTemplate.
 */
using Melvitia.Turtle.Main.Models.MultiLoggers;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Helpers
{
	public class CustomDisplayChannelTemplateSelector : DataTemplateSelector
	{
		public DataTemplate ChannelTemplate { get; set; }
		public DataTemplate MultiloggerChannelTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is MultiLoggerChannelDisplayModel) { return MultiloggerChannelTemplate; }
			return ChannelTemplate;
		}
	}
}
