/*
 * Stands in for a device whose model is not recognised. Its identity properties return null, empty
 * text or a fixed localised "unknown model" string. The download-start step returns no process,
 * and the service-mode and ping-completion hooks do nothing. The ping, decode, load, encode, write
 * and GUI-setup steps all throw InvalidOperationException, so no configuration can pass through
 * this type.
 */
using System;
using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Types;
using Melvitia.MSXUtils;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Resources;
using UriahCommon.Enums;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    using Configuration = Melvitia.Configuration.Types.Configuration;

    public class UnknownDeviceViewModel : DeviceViewModel
    {
        /// <summary>
        /// Both series and key identity are null, so this type offers no series or key for lookups.
        /// </summary>
        public override DeviceSerieEnum? SerieId => null;

        public override string KeyIdent => null;

        protected override bool WantToOrigConfToFile => false;

        public UnknownDeviceViewModel(DeviceIdent deviceIdent) : base(deviceIdent)
        {

        }

        public override Types.DevType Type => Types.DevType.Standard;

        public override string PicturePath => "";

        public override string Model => StrLocal.FixMainDeviceModelUnknown;

        public override string RecordIntervalInfo => "";


        /// <summary>
        /// Returns null instead of throwing, unlike every other configuration step here, so
        /// starting a download yields no process object.
        /// </summary>
        protected override Process Configuration_Download2_InitProcess()
        {
            return null;
        }

        protected override bool Configuration_SaveToFile(Configuration configuration, string filePath)
        {
            // Saving throws rather than returning false, so callers get an exception instead of a
            // failure result.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Left empty: asking an unknown device to enter service mode is a silent no-op.
        /// </summary>
        public override void GoToServiceMode()
        {
            
        }

        protected override Process GetSpecificPingProcess()
        {
            // Throws, so no device-specific ping process is ever created for this type; the
            // completion handler below is accordingly empty.
            throw new InvalidOperationException();
        }

        protected override void pingProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {

        }

        protected override bool Configuration_Download3_Decode(IReadConfResponseData confResponseData, out Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            throw new InvalidOperationException();
        }

        protected override void Configuration_Download7_InitGUI(Configuration configuration)
        {
            throw new InvalidOperationException();
        }

        protected override bool Configuration_LoadFromFile2_Decode(MSXEntries msx, out Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            throw new InvalidOperationException();
        }

        protected override void Configuration_LoadFromFile3_InitGUI(Configuration configuration)
        {
            throw new InvalidOperationException();
        }

        protected override bool Configurtaion_Encode(byte[] originalData, Configuration configuration, out byte[] dataToWrite, out ConfigurationBuilderError errorSummary)
        {
            throw new InvalidOperationException();
        }

        protected override Process Configuration_Write_InitProcess(ConfigruationSourceTypeEnum confSource)
        {
            throw new InvalidOperationException();
        }

        protected override OpRequestData Configuration_Write_SetRequestData(byte[] dataToWrite, Configuration configuration, bool readMeasuredDataRequested, bool deleteMeasuredDataRequested, ConfigruationSourceTypeEnum confSource)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Reports no full licence for an unknown device.
        /// </summary>
        public override bool IsFullLicence => false;
    }
}
