using System.Collections.Generic;

namespace Melvitia.Types
{
    /// <summary>
    /// The names shown for device families and for the type IDs the devices report.
    /// </summary>
    public class DeviceTypesNames
    {
        #region Variables
        private readonly Dictionary<DevType, string> devTypeNames = new Dictionary<DevType, string>();
        private readonly Dictionary<ushort, string> typeIdNames = new Dictionary<ushort, string>();
        #endregion

        #region Methods
        /// <summary>
        /// Sets the name shown for a device family.
        /// </summary>
        public void SetName(DevType devType, string name)
        {
            devTypeNames[devType] = name;
        }

        /// <summary>
        /// Sets the name shown for a device type ID.
        /// </summary>
        public void SetName(ushort typeId, string name)
        {
            typeIdNames[typeId] = name;
        }

        /// <summary>
        /// The name set for the family, else the enum name.
        /// </summary>
        public string DevTypeToName(DevType devType)
        {
            return devTypeNames.TryGetValue(devType, out string name) ? name : devType.ToString();
        }

        /// <summary>
        /// The name set for the type ID, else the ID as four hexadecimal digits.
        /// </summary>
        public string GetName(ushort typeId)
        {
            return typeIdNames.TryGetValue(typeId, out string name) ? name : typeId.ToString("X4");
        }
        #endregion
    }
}
