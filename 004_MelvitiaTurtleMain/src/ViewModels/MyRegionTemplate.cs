/*
 * An internal class with only an empty constructor; it holds no state and defines no behaviour.
 */
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Views.DialogViews;
using Melvitia.Turtle.Main.Containers;

namespace Melvitia.Turtle.Main.ViewModels
{
    class MyRegionTemplate
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public MyRegionTemplate()
        {
        }
    }
}
