using Melvitia.Turtle.Main.Models.ProgramSettings;

namespace Melvitia.Turtle.Main.Containers
{
    /// <summary>
    /// Global holders, plain public fields with no locking; null until assigned elsewhere.
    /// </summary>
    public static partial class ProgramSettingsContainer
    {
        /// <summary>
        /// Settings of Turtle program.
        /// </summary>
        public static ProgramSettingsModel ProgramSettings;

    }

}
