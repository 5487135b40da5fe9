/*
 * Two-value choice of subfolder naming key: name, which is the zero default, or serialnumber.
 */
namespace Melvitia.Turtle.Main.Models
{
    public enum SubFolderNamedByEnum
    {
        name,
        serialnumber
    }
}
