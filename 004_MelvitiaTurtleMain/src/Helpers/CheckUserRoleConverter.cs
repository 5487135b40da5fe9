/*
 * Binding converter that yields true when the bound user role's enum value is at most the role
 * given as parameter, so lower values pass; it never writes back to the source.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Melvitia.Turtle.Main.Helpers
{
	public class CheckUserRoleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Melvitia.Types.UserRoleEnum userRole = (Melvitia.Types.UserRoleEnum)value;
			Melvitia.Types.UserRoleEnum minUserRole = (Melvitia.Types.UserRoleEnum)parameter;

			return userRole <= minUserRole;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
