namespace Melvitia.Types
{
    /// <summary>
    /// Roles of the program's user; a lower value has more rights, so a check allows a role at or
    /// below the least one it needs.
    /// </summary>
    public enum UserRoleEnum
    {
        Service,
        Super,
        User
    }
}
