namespace Melvitia.CommunicationLibraryCommon.PhysicalLayer
{
    /// <summary>
    /// Physical layer a connection runs over.
    /// </summary>
    public enum PhysicalLayerEnum
    {
        TCP,
        Serial,
        USB
    }
}
