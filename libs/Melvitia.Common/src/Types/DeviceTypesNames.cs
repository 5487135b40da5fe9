namespace Melvitia.Types
{
    /// <summary>
    /// The names shown for device families and for the type IDs the devices report.
    /// </summary>
    public class DeviceTypesNames
    {
        #region Methods
        /// <summary>
        /// The family's name as the enum gives it.
        /// </summary>
        public string DevTypeToName(DevType devType)
        {
            return devType.ToString();
        }

        /// <summary>
        /// The type ID as four hexadecimal digits.
        /// </summary>
        public string GetName(ushort typeId)
        {
            return typeId.ToString("X4");
        }
        #endregion
    }
}
