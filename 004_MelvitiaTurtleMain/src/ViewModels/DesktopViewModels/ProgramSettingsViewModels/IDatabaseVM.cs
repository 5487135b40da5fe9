/*
 * Settable state for a database settings view: a connection test's progress, visibility, success
 * and message, plus a list of enumerated databases and whether enumeration is running.
 */
using System.Collections.Generic;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    public interface IDatabaseVM
    {
        string ResultMessage { get; set; }

        bool ConnectionTestDuring { get; set; }

        bool IsVisbleTestConnectionResult { get; set; }

        bool IsSuccessfulConnectionTestResult { get; set; }

        List<string> EnumeratedDBs { get; set; }

        bool EnumeratingDBsInProgress { get; set; }
    }
}
