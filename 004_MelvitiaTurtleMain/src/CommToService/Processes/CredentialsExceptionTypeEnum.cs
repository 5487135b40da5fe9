/*
 * Kinds of credentials failure that a process can report.
 */
namespace Melvitia.Turtle.Main.CommToService.Processes
{
    public enum CredentialsExceptionTypeEnum
    {
        credentialsNotEntered,
        badUsernameOrPassword,
        accessDenied,
    }
}
