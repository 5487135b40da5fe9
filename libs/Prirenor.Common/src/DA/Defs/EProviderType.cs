namespace Prirenor.DA.Defs
{
    /// <summary>
    /// The database engine a data provider talks to.
    /// </summary>
    public enum EProviderType
    {
        /// <summary>Microsoft SQL Server.</summary>
        SqlServer
    }
}
