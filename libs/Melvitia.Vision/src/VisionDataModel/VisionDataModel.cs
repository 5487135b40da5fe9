using System.Globalization;
using Melvitia.Types;
using Melvitia.Types.Companies;
using Melvitia.VisionDataModel.Reports;

namespace Melvitia.VisionDataModel
{
    /// <summary>
    /// The program-wide state that the start sets up (company, culture, start arguments) and the
    /// windows read.
    /// </summary>
    public class VisionDataModel
    {
        #region Properties
        public CompanyEnum Company { get; set; }
        /// <summary>
        /// Starts as the company's own; a build for another company replaces it.
        /// </summary>
        public ParamsCopyright ParamsCopyright { get; set; }
        public DeviceTypesNames DeviceTypesNames { get; set; }
        public CultureInfo ProgramCulture { get; set; }
        public ReportModel ReportModel { get; set; }
        /// <summary>
        /// Started with the service argument.
        /// </summary>
        public bool IsServiceMode { get; set; }
        /// <summary>
        /// Started with the argument that lets firmware of any communication API in.
        /// </summary>
        public bool IsSupportedAllSWApi { get; set; }
        public bool IsHelpWithULoggerPassword { get; set; }
        /// <summary>
        /// The licence key of the older logger software, when one was found on this computer.
        /// </summary>
        public string OldLoggerSWKey { get; set; }
        public bool OldLoggerSWKeyFound { get; set; }
        /// <summary>
        /// What the program knows of the LoRa sensors' licence.
        /// </summary>
        public LoraSensorData LoraSensorData { get; set; }
        #endregion

        #region Constructors
        public VisionDataModel()
        {
            Company = CompanyEnum.Melvitia;
            ParamsCopyright = new ParamsCopyright(AppConsts.MELVITIA_COMPANY_LONG, AppConsts.MELVITIA_WEB_ADDRESS);
            DeviceTypesNames = new DeviceTypesNames();
            ProgramCulture = CultureInfo.CurrentCulture;
            ReportModel = new ReportModel();
            LoraSensorData = new LoraSensorData();
        }
        #endregion
    }

    /// <summary>
    /// The LoRa sensors' licence: nothing in this program activates a full one.
    /// </summary>
    public class LoraSensorData
    {
        #region Properties
        /// <summary>
        /// The full licence of the LoRa sensors is activated (false until something activates it).
        /// </summary>
        public bool IsFullLicence { get; set; }
        #endregion
    }
}
