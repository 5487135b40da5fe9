using System.ComponentModel;
using System.Runtime.Serialization;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommunicationLibraryCommon.PhysicalLayer
{
    /// <summary>
    /// One network endpoint a device answers at, as offered for selection; a selected endpoint
    /// becomes the device's connection.
    /// </summary>
    [DataContract]
    public class MyEndpoint : ConnectionIdentTCPIP, INotifyPropertyChanged
    {
        #region Variables
        private bool isSelected;
        #endregion

        #region Properties
        /// <summary>
        /// Serial number of the device behind the endpoint, as shown.
        /// </summary>
        [DataMember]
        public string DeviceSN { get; set; }

        /// <summary>
        /// True when the endpoint is the one chosen; a change raises PropertyChanged.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with the name of a property that has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
