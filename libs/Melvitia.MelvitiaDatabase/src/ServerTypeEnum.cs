namespace Melvitia.MelvitiaDatabase
{
    /// <summary>
    /// The database server that downloaded records are exported to; None exports nothing.
    /// </summary>
    public enum ServerTypeEnum
    {
        None,
        SQLServer,
        PostgreSQL
    }
}
