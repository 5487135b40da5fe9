using Melvitia.Types;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// Process-wide single instance of the application constants, set up for this application's
    /// name and its supported device type.
    /// </summary>
    public class TurtleConsts : AppConsts
    {
        #region Singleton

        private static object oLock = new object();
        private static volatile TurtleConsts instance;
        public static TurtleConsts Instance
        {
            get
            {
                // Double-checked locking: the volatile field plus the second null check under the
                // lock make sure only one instance is ever built, even when threads race on first
                // access.
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                            instance = new TurtleConsts();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Protected so that only the singleton accessor or a subclass can construct it; startup
        /// arguments are off until something sets them.
        /// </summary>
        protected TurtleConsts()
        {
            StartWithParam = false;
        }

        #endregion Singleton

        #region Properties

        public string FilePathStartupEventArgs { get; set; }

        public bool StartWithParam { get; set; }

        #endregion //Properties

        #region Override

        /// <summary>
        /// The base values are applied first, and then the application names are overwritten.
        /// </summary>
        protected override void InitToMelvitia()
        {
            base.InitToMelvitia();
            AppName = "MELVITIA Vision";
            AppNameLong = "MELVITIA Vision - software for measuring devices and dataloggers";
        }

        #region Melvitia Devices

        public DevType SupportedDevices { get { return DevType.Turtle; } }

        /// <summary>The newest software API of the ULogger's firmware that the program knows.</summary>
        public byte SWApiULogger { get { return 1; } }

        /// <summary>The newest software API of the SGX and LoRa sensors' firmware that the program knows.</summary>
        public byte SWApiSigfox { get { return 1; } }

        /// <summary>The customer ident of this build's SGX and LoRa sensors (0, the company's own); 0xFF is none.</summary>
        public byte CustId { get { return 0; } }
        #endregion // Melvitia Devices

        #endregion Override
    }
}
