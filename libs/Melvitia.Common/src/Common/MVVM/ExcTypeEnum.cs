namespace Melvitia.Common.MVVM
{
    /// <summary>
    /// Families of the errors that the diagnostic view counts.
    /// </summary>
    public enum ExcTypeEnum
    {
        DevComm,
        Operation
    }
}
