/*
 * Severity of an action, ordered from information up to error.
 */
using Melvitia.Configuration.Types;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.Models
{
    public enum ActionLevelEnum
    {
        information,
        warning,
        error
    }
}
