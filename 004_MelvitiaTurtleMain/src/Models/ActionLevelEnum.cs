using Melvitia.CommService.Common;
using Melvitia.CommService.Common.ErrorAction;
using Melvitia.Configuration.Types;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.Services.Dialog;

namespace Melvitia.Turtle.Main.Models
{
    /// <summary>
    /// Ordered from least to most severe.
    /// </summary>
    public enum ActionLevelEnum
    {
        information,
        warning,
        error
    }
}
