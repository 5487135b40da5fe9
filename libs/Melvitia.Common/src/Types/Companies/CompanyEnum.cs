namespace Melvitia.Types.Companies
{
    /// <summary>
    /// The companies a build of the program can be made for.
    /// </summary>
    public enum CompanyEnum
    {
        Melvitia,
        Dalrozo,
        Dravora
    }
}
