/*
 * Result values that dialog view models can report to their callers.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public enum DialegResultEnum
    {
        Ok,
        Cancel,
        Yes,
        No,
    }
}
