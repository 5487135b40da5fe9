namespace Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol
{
    /// <summary>
    /// Flash area of a LAN adapter's configuration; the areas are numbered as the adapter numbers
    /// them.
    /// </summary>
    public enum AreaEnum
    {
    }
}
