/*
 * Reads, validates, installs and generates license keys through the Infralution encrypted-license
 * provider, and passes activation, update and transfer requests to remote services. Installed keys
 * live in a license file under the common application data folder. Each one is checked against one
 * of the embedded parameter sets. Its semicolon-separated ProductInfo is then parsed into a
 * CLicense, tied to this machine's first active network adapter address, and checked against an
 * expiry date. SetParameters is a static call, so every method invokes it right before its own
 * provider use to put the matching parameter set in effect. Remote calls return a CResponse, which
 * is handed back as-is or reduced to a message and a result.
 */
using System;
using System.Net.NetworkInformation;
using Infralution.Licensing;
using System.Management;
using Prirenor.Settings;

namespace PrireNor.Licensing
{
    /// <summary>
    /// Instances hold no fields; every call builds its own provider or service, which is why
    /// callers can create a fresh manager for each request.
    /// </summary>
    public class CLicenseManager
    {
        #region Constants for License Parameters
        /// <summary>
        /// Encrypt paramaters product Accelerator
        /// </summary>
        private const string LICENSE_PARAMETERS_USER = "<EncryptedLicenseParameters>\r\n" +
		"	  <ProductName>PrireNorStandardUser</ProductName>\r\n" +
		"	  <RSAKeyValue>\r\n" +
		"		<Modulus>ptb8lvwAWazn/vaiH4Vxn2ZC2EOTFy6b/kVeMEMKCxcwTCQdapY/9SYQNXyEPUBtZo/BN8rEbbcVbg33l8YKDMmEVCsOW/dYaDtbvEHV3zQg8LEgXLT15PUARK8spWyhqgJpCOMfcdnBKs2jSjfI9qjA1SQOkh7+1hjOE3zZEMc=</Modulus>\r\n" +
		"		<Exponent>AQAB</Exponent>\r\n" +
		"	  </RSAKeyValue>\r\n" +
		"	  <DesignSignature>Eh0AN/xZgo00dct+mMD5UuhckrqJt/cLI8MQ6eGSX43uEPJG6SD9Yz6KKc+VearGG4zkEthSRcXexEwYPeXlbGlwXc2ed6WL0p6D4HTfHWr7vwg3Mg+JzBVwYFcR8ozkqIWIOEF5B7LnV33CARBcwMfR1At+4V2at38zvIF9Yvg=</DesignSignature>\r\n" +
		"	  <RuntimeSignature>hlBr5yG1NEWhLUgjrSjMTN3GylgMugL8bXsdRR2uqO7Hywxku+uUrPC7Fmf7IFDYRN+/vCIvRrq7Pelt5LFcs53Cj3TpWfC67mqgShcqMDj8C4ow5nOzmjP8/d/BKsR8UL/yHJnSFMUm/qWGzOYFrmhXmUq6zn1jwdCDMCcuqJU=</RuntimeSignature>\r\n" +
		"	  <KeyStrength>7</KeyStrength>\r\n" +
		"	</EncryptedLicenseParameters>";

        /// <summary>
        /// Encrypt paramaters product Accelerator Trial
        /// </summary>
        [Obsolete("This parameter was used by the unlock tiral that is no longer in prirenor")]
        private const string LICENSE_PARAMETERS_TRIAL = "<EncryptedLicenseParameters>\r\n" +
		"	  <ProductName>PrireNorStandard</ProductName>\r\n" +
		"	  <RSAKeyValue>\r\n" +
		"		<Modulus>0QmCRX/zGGRcVKAntcPalYF4u8RdQUzJAF2WodUSfJQPerLwvoafvCuhcNNH0ipgvqZdbSoI9TFD2nlT5zsQ3dbfXx36o0qNPpVhlYu8uXvDjbVNXYUZIIpIJvyA2YOEtviYTqsl7FTPofwvUHaxs2xjer5W6re/BS1s+GmVTEs=</Modulus>\r\n" +
		"		<Exponent>AQAB</Exponent>\r\n" +
		"	  </RSAKeyValue>\r\n" +
		"	  <DesignSignature>I/EynfU+eOVOeoJMm+dsn20EFWZr+56pBwIoARRFokgkweho9+FFXG7I1xYyBkv9W7qJ05xAmVfyYkpf/g40NbB60wyVoE2nFPVVM937EYwWXiJqMl7M5l5/h5p6wdSaUv2m29A0XNEtxWvkkTFzVUiNnK+GTLAjfPJAkLgqLao=</DesignSignature>\r\n" +
		"	  <RuntimeSignature>IoRmN2rtjmUrWPKSkPOVky0pjFx0Kgt1Ol6CRyDrMlspvAghMG9irFcVn0ogRhS2A561owad0sjmXDm7/og0Fffbix9XGrzbtX5D8STjQGjO+uATXjum3mXRbQsuYSetmIspNS35Ewqfcej3msDxaiJHE1UBgsf18KNx3kEoeOs=</RuntimeSignature>\r\n" +
		"	  <KeyStrength>7</KeyStrength>\r\n" +
		"	</EncryptedLicenseParameters>";

        /// <summary>
        /// Encrypt paramaters product Accelerator Cluster
        /// </summary>
        private const string LICENSE_PARAMETERS_CLUSTER = "<EncryptedLicenseParameters>\r\n" +
			"			<ProductName>PrireNorCluster</ProductName>\r\n" +
			"			<RSAKeyValue>\r\n" +
			"				<Modulus>4OzxwA0iUcxbWL+EONHUUWXsReb2ximfCqrjM5nsIe2Vx9IVXgBy2OEeSH0K2o2KRQaiXYV51xLzRDioA8dqV6cWyRhHcI60F0oo43UESIIPykS12jjoNIr90r7By4PwWw+a2pYLCCOk7vjvWmXV9SsLrMLVcx8XzueOnhfsEis=</Modulus>\r\n" +
			"				<Exponent>AQAB</Exponent>\r\n" +
			"			</RSAKeyValue>\r\n" +
			"			<DesignSignature>3HfkzRruDgTFqXKmj4+RDYIwrLOiR1Uy1unaXIAZEpOdKhGEYS2R/C2VC1w/oJneyhMBIpEXWn7u2/y3zFDlOV+gdTm22Lj3OeBvh0CAqoSo5CqXJSn5DvMwJI96Cg6pNXNbPFQwjmPrxKc+vBLGVGSaklxk8UFrWwLw+P9oehE=</DesignSignature>\r\n" +
			"			<RuntimeSignature>ewE7vw2LvFtkTP5QSk9adBjiHD/K1cm/QB70dfuSCtu7deEWJs4Bj4lsOxDwvE8OIhQRnc+0h81SJOushoR0D/V+C8/JSvYVCX3/7ojGofbiP3C7M1YB33Nyy0ANT7Y2UCl/ojiBttxxPF5Nd9q8F4AMcSp4/soKAWDUEGbJEhk=</RuntimeSignature>\r\n" +
			"			<KeyStrength>7</KeyStrength>\r\n" +
		"		  </EncryptedLicenseParameters>";
        /// <summary>
        /// Encrypt paramaters product Accelerator Cluster Generator
        /// </summary>
        private const string LICENSE_PARAMETERS_CLUSTER_GENERATOR = "<EncryptedLicenseParameters>\r\n" +
            "			<ProductName>PrireNorCluster</ProductName>\r\n" +
            "			<ProductPassword>PRODUCT_PASSWORD_PLACEHOLDER</ProductPassword>\r\n" +
            "			<RSAKeyValue>\r\n" +
            "				<Modulus>4OzxwA0iUcxbWL+EONHUUWXsReb2ximfCqrjM5nsIe2Vx9IVXgBy2OEeSH0K2o2KRQaiXYV51xLzRDioA8dqV6cWyRhHcI60F0oo43UESIIPykS12jjoNIr90r7By4PwWw+a2pYLCCOk7vjvWmXV9SsLrMLVcx8XzueOnhfsEis=</Modulus>\r\n" +
            "				<Exponent>AQAB</Exponent>\r\n" +
            "				<P>PRIVATE_KEY_P_PLACEHOLDER</P>\r\n" +
            "				<Q>PRIVATE_KEY_Q_PLACEHOLDER</Q>\r\n" +
            "				<DP>PRIVATE_KEY_DP_PLACEHOLDER</DP>\r\n" +
            "				<DQ>PRIVATE_KEY_DQ_PLACEHOLDER</DQ>\r\n" +
            "				<InverseQ>PRIVATE_KEY_INVERSEQ_PLACEHOLDER</InverseQ>\r\n" +
            "				<D>PRIVATE_KEY_D_PLACEHOLDER</D>\r\n" +
            "			</RSAKeyValue>\r\n" +
            "			<DesignSignature>3HfkzRruDgTFqXKmj4+RDYIwrLOiR1Uy1unaXIAZEpOdKhGEYS2R/C2VC1w/oJneyhMBIpEXWn7u2/y3zFDlOV+gdTm22Lj3OeBvh0CAqoSo5CqXJSn5DvMwJI96Cg6pNXNbPFQwjmPrxKc+vBLGVGSaklxk8UFrWwLw+P9oehE=</DesignSignature>\r\n" +
            "			<RuntimeSignature>ewE7vw2LvFtkTP5QSk9adBjiHD/K1cm/QB70dfuSCtu7deEWJs4Bj4lsOxDwvE8OIhQRnc+0h81SJOushoR0D/V+C8/JSvYVCX3/7ojGofbiP3C7M1YB33Nyy0ANT7Y2UCl/ojiBttxxPF5Nd9q8F4AMcSp4/soKAWDUEGbJEhk=</RuntimeSignature>\r\n" +
            "			<KeyStrength>7</KeyStrength>\r\n" +
            "		  </EncryptedLicenseParameters>";
        #endregion
        
        #region General

        /// <summary>
        /// Gets the initial users number
        /// </summary>
        public static int InitialUsers { get { return Constants.InitialUsers; } }
        /// <summary>
        /// Gets the maximun users number
        /// </summary>
        public int MaxUsers { get { return Constants.MaxUsers; } }
        /// <summary>
        /// Gets the product password
        /// </summary>
        public string ProductPassword { get { return Constants.Pw; } }
        /// <summary>
        /// Generates a new License Serial given a Product Info
        /// </summary>
        /// <param name="productInfo"></param>
        /// <returns></returns>
        private string GenerateSerial(string productInfo)
        {
            // The generator set has the same product name, modulus and signatures as the cluster
            // set, plus a product password and the private RSA elements that signing needs, so
            // keys made here validate under LICENSE_PARAMETERS_CLUSTER.
            EncryptedLicenseParameters parameters = LicenseUtilities.ReadLicenseParameters(LICENSE_PARAMETERS_CLUSTER_GENERATOR);
            EncryptedLicenseProvider eLP = new EncryptedLicenseProvider();
            // The returned key carries productInfo as its ProductInfo, which
            // GetInstalledLicense(clusterKey) later splits with GetLicenseInformationCluster.
            return eLP.GenerateKey(parameters, productInfo, 1);
        }

        /// <summary>
        /// Starts from expired and clears the flag only when a date comparison shows the expiry is
        /// still ahead; for an expiry one year out and a last use one day ago, CompareTo is
        /// negative and the result is false.
        /// </summary>
        private bool IsDateExpired(DateTime dateTime)
        {
            bool isExpired = true;

            try
            {
                // The monitor is opened with Constants.Pw; its last-use date, not the clock, is
                // what gets compared with the expiry.
                EvaluationMonitor monitor = new EvaluationMonitor(ProductPassword);
                
                // It cannot be expired
                if (monitor.LastUseDate.CompareTo(dateTime) < 0)
                {
                    isExpired = false;
                }
            }
            catch
            {
                // Verifies the date
                if (DateTime.Now.CompareTo(dateTime) < 0)
                {
                    // Reached only when creating or reading the monitor throws; the current time
                    // then takes the place of the last-use date.
                    isExpired = false;
                }
            }
            return isExpired;
        }
        /// <summary>
        /// True only when the license's computer ID equals this machine's adapter address, ignoring
        /// case, so a lower-case ID still matches an upper-case address.
        /// </summary>
        private static bool IsLicenseMacValid(string licenseMac)
        {
            // GetMACAddress strips colons, so the stored ID must be the bare hex form to match.
            string hddId = GetMACAddress();
            if (String.Compare(licenseMac,hddId,true) == 0)
            {
                return true;
            }
            else
            {  
                return false;
            }
        }
        #endregion
        #region Obtain Licence Information
        /// <summary>
        /// Gets the license information
        /// </summary>
        /// <param name="productInfo"></param>
        /// <returns></returns>
        private static CLicense GetLicenseInformation(string productInfo)
        {
            // Version field 3 marks the ISV layout, which has more fields than the standard one
            // and is parsed by GetLicenseInformationISV.
            string[] parameter = productInfo.Split(';');
           
            if(parameter != null && System.Convert.ToInt32(parameter[0]) == 3)
            {
                return GetLicenseInformationISV(productInfo);
            }
            CLicense cLicense = new CLicense();

            // Standard layout: 0 version, 1 key type, 2 product code, 4 customer, 5 expiry, 6
            // computer ID, 7 computer name, 8 users; index 3 is not read. Fewer than nine fields
            // returns a default CLicense.
            if (parameter != null && parameter.Length >= 9)
            {
                cLicense.Version = System.Convert.ToInt32(parameter[0]);
                string keyType = parameter[1];
                // Enum.Parse ignores case here; an unknown code throws out of this method, and the
                // static GetLicense turns that into null.
                cLicense.ProductCode = (EProductCode)Enum.Parse(typeof(EProductCode), parameter[2], true);
                cLicense.CustomerName = parameter[4];
                // The invariant culture makes the date text parse the same way whatever the
                // machine's regional settings are.
                cLicense.ExpirationDate = DateTime.Parse(parameter[5], System.Globalization.CultureInfo.InvariantCulture);
                cLicense.ComputerID = parameter[6];
                cLicense.ComputerName = parameter[7];
                cLicense.Users = Convert.ToInt32(parameter[8]);
                // The license counts as valid only on the machine whose adapter address was stored
                // in field 6.
                cLicense.IsValid = IsLicenseMacValid(cLicense.ComputerID);
                // Given "1;0;BCAL;...", key type "0" sends the choice to the product-code table
                // and yields Perpetual.
                cLicense.LicenseType = GetLycenseType(cLicense.ProductCode, keyType);               
            }
            return cLicense;
        }
        /// <summary>
        /// Gets the license information for av trial PrireNor
        /// </summary>
        /// <param name="productInfo"></param>
        /// <returns></returns>
        private static CLicense GetLicenseInformationTrial(string productInfo)
        {
            // Trial keys must have exactly six fields; any other count returns a default CLicense.
            string[] parameter = productInfo.Split(';');
            CLicense cLicense = new CLicense();

            if (parameter.Length == 6)
            {
                cLicense.Version = System.Convert.ToInt32(parameter[0]);
                string keyType = parameter[1];
                cLicense.ProductCode = (EProductCode)Enum.Parse(typeof(EProductCode), parameter[2], true);
                cLicense.CustomerName = parameter[4];
                cLicense.ExpirationDate = DateTime.Parse(parameter[5], System.Globalization.CultureInfo.InvariantCulture);
                cLicense.LicenseType = GetLycenseType(cLicense.ProductCode, keyType);
                
                // Trial keys carry no user count; the product's initial count (20) is used
                // instead.
                cLicense.Users = InitialUsers;
            }

            return cLicense;
        }
        /// <summary>
        /// Gets the license information for av Cluster PrireNor
        /// </summary>
        /// <param name="productInfo"></param>
        /// <returns></returns>
        private static CLicense GetLicenseInformationCluster(string productInfo)
        {
            string[] parameter = productInfo.Split(';');
            CLicense cLicense = new CLicense();

            // Same six fields that GenerateClusterLicense writes, with index 3 read as users:
            // "2;Subscription;BCAS;25;Name;<date>" yields 25 users and type Subscription.
            if (parameter.Length == 6)
            {
                cLicense.Version = System.Convert.ToInt32(parameter[0]);
                string keyType = parameter[1];
                cLicense.ProductCode = (EProductCode)Enum.Parse(typeof(EProductCode), parameter[2], true);
                cLicense.CustomerName = parameter[4];
                cLicense.ExpirationDate = DateTime.Parse(parameter[5], System.Globalization.CultureInfo.InvariantCulture);
                cLicense.LicenseType = GetLycenseType(cLicense.ProductCode, keyType);
                // Cluster keys set no computer ID and no IsValid here;
                // GetInstalledLicense(clusterKey) adds IsExpired and IsCluster afterwards.
                cLicense.Users = System.Convert.ToInt32(parameter[3]);
            }
            return cLicense;
        }

        /// <summary>
        /// ISV layout needs at least eleven fields; index 6 is skipped, so the computer ID moves to
        /// 7, the name to 8 and users to 9, and index 10 adds the process count.
        /// </summary>
        private static CLicense GetLicenseInformationISV(string productInfo)
        {
            string[] parameter = productInfo.Split(';');
            CLicense cLicense = new CLicense();

            if (parameter != null && parameter.Length >= 11)
            {
                cLicense.Version = System.Convert.ToInt32(parameter[0]);
                string keyType = parameter[1];
                cLicense.ProductCode = (EProductCode)Enum.Parse(typeof(EProductCode), parameter[2], true);
                cLicense.CustomerName = parameter[4];
                cLicense.ExpirationDate = DateTime.Parse(parameter[5], System.Globalization.CultureInfo.InvariantCulture);
                cLicense.ComputerID = parameter[7];
                cLicense.ComputerName = parameter[8];
                cLicense.Users = Convert.ToInt32(parameter[9]);
                cLicense.IsValid = IsLicenseMacValid(cLicense.ComputerID);
                cLicense.LicenseType = GetLycenseType(cLicense.ProductCode, keyType);
                cLicense.Processes = Convert.ToInt32(parameter[10]);
            }
            return cLicense;
        }
        #endregion

        #region Obtain Data License
       
        /// <summary>
        /// Gets the licensed users
        /// </summary>
        /// <returns></returns>
        public int GetLicensedUsers()
        {
            // When no key file is installed, GetInstalledLicense returns an evaluation license
            // with InitialUsers, so the result is 20.
            CLicense license = GetInstalledLicense();

            if (license != null)
            {
                return license.Users;
            }

            return Constants.InitialUsers;
        }
        /// <summary>
        /// Gets the expiration date
        /// </summary>
        /// <returns></returns>

        public DateTime GetExpirationDate()
        {
            // Three outcomes: DateTime.Now when the monitor is flagged invalid, first use plus 30
            // days otherwise, and MaxValue when the monitor throws. A first use on day D gives
            // D+30.
            DateTime finalDate = DateTime.MaxValue;
            try
            {
            EvaluationMonitor monitor = new EvaluationMonitor(ProductPassword);
            if (monitor.Invalid)
            {
                return DateTime.Now;
            }
            finalDate = monitor.FirstUseDate.AddDays(30);
            return finalDate;
            }
            catch
            {
            return finalDate;
            }
        }
        /// <summary>
        /// Gets the PrireNor License
        /// </summary>
        /// <returns></returns>
        public CLicense GetBASLicense()
        {
            EncryptedLicenseProvider licenseProvider = new EncryptedLicenseProvider();
            // Switches the static parameters to the trial set before reading the trial file, so
            // the user set is no longer in effect after this call.
            EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_TRIAL);
            
            EncryptedLicense license = licenseProvider.GetLicense(Constants.TrialFilePath);

            // A trial key found in the file is parsed with the six-field trial layout; otherwise
            // an evaluation license with no expiry is built.
            if (license != null)
            {
                return GetLicenseInformationTrial(license.ProductInfo);
            }
            DateTime expDate = DateTime.MaxValue;
            CLicense monitor = new CLicense(ELicenseType.Trial, Constants.InitialUsers, expDate, false);
            // The "Evaluation" customer name matches the fallback GetInstalledLicense uses when no
            // key file exists.
            monitor.CustomerName = "Evaluation";
            return monitor;
        }
        #endregion
        #region Validate License
        /// <summary>
        /// Activates the license
        /// </summary>
        /// <param name="key"></param>
        /// <param name="computerName"></param>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        public CResponse ActivateLicense(string key, string computerName, string macAddress, string edition="")
        {
            ActivationService service = new ActivationService();
            // The optional edition defaults to an empty string and is passed on unchanged.
            return service.ActivateKey(key, computerName, macAddress, edition);
        }
        public CResponse UpdateLicense(string serialKey, string computerName, string macAddress)
        {
            UpdateService service = new UpdateService();
            // Pure pass-through; UpdateService picks its URL from the SoaPrirenorUrl setting when
            // that setting is present.
            return service.UpdateLicense(serialKey, computerName, macAddress);
        }

        /// <summary>
        /// Adds the license
        /// </summary>
        /// <param name="message"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool AddLicense(out string message, string key)
        {
            try
            {
                EncryptedLicenseProvider licenseProvider = new EncryptedLicenseProvider();
                // Installing under the user parameter set means only keys signed for the standard
                // user product are accepted into UsersFilePath.
                EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_USER);
                // A null result means the provider rejected the key; exceptions are turned into
                // the message, so this method reports failure by returning false rather than by
                // throwing.
                if (licenseProvider.InstallLicense(Constants.UsersFilePath,key) != null)
                {
                    message = string.Empty;
                    return true;
                }
                else
                {
                    message = "Invalid key";
                    return false;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Verifies the key
        /// </summary>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public CResponse VerifyKey(string sKey)
        {
            ActivationService service = new ActivationService();
            // Returns the service's response untouched, errors included.
            return service.VerifyKey(sKey);

        }
        /// <summary>
        /// Gets the license
        /// </summary>
        /// <param name="computerName"></param>
        /// <param name="computerId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public CLicense GetLicense(string computerName, string computerId, out string message)
        {
            ActivationService service = new ActivationService();
            // The server sends the license key back in Message on success.
            CResponse resp = service.GetLicense(computerName, computerId);

            if (resp.ResponseType == EResponseType.Error)
            {
                message = resp.Message;
                return null;
            }

            message = string.Empty;
            // The key from the server is then validated locally with the user parameters; if that
            // fails, the result is null and the message is empty.
            return GetLicense(resp.Message);

        }
        /// <summary>
        /// Evaluates if can transfer the license
        /// </summary>
        /// <param name="sourceComputerName"></param>
        /// <param name="sourceComputerId"></param>
        /// <param name="targetComputerName"></param>
        /// <param name="targetComputerId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
        {
            ActivationService service = new ActivationService();
            
            CResponse resp = service.CanTransferLicense(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId);

            // Any response type other than Error counts as permission to transfer.
            if (resp.ResponseType == EResponseType.Error)
            {
                message = resp.Message;
                return false;
            }

            message = string.Empty;
            return true;
        }
        /// <summary>
        /// Transfers the license
        /// </summary>
        /// <param name="sourceComputerName"></param>
        /// <param name="sourceComputerId"></param>
        /// <param name="targetComputerName"></param>
        /// <param name="targetComputerId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public string TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, out string message)
        {
            ActivationService service = new ActivationService();



            // On success the Message of the response is the returned value; on error an empty
            // string comes back and the reason goes to message.
            CResponse resp = service.TransferLicense(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId);

            if (resp.ResponseType == EResponseType.Error)
            {
                message = resp.Message;
                return string.Empty;
            }

            message = string.Empty;
            return resp.Message;
        }
        /// <summary>
        /// Deletes the license
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool DeleteLicense(out string message)
        {
            // Set before the try so the out parameter is assigned on every path; it stays empty on
            // success.
            message = string.Empty;
            try
            {
                EncryptedLicenseProvider licenseProvider = new EncryptedLicenseProvider();
                // Removes the key stored at UsersFilePath; afterwards GetInstalledLicense falls
                // back to the evaluation license.
                licenseProvider.UninstallLicense(Constants.UsersFilePath);
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Determines whether the activation service is reachable.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the activation service answers; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsPrireNorComAlive()
        {
            
            try
            {
                ActivationService activationService = new ActivationService();
                // An empty key serves only as a probe. Any reply, even an error response, counts
                // as alive, and only an exception such as a network failure returns false.
                activationService.VerifyKey(string.Empty);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Validates the serial
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsKeyValid(string key)
        {
            try
            {
                EncryptedLicenseProvider licenseProviderVerifyKey = new EncryptedLicenseProvider();
                // Checks the signature against the user parameter set only; nothing is installed,
                // and the machine address is not compared.
                EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_USER);

                if (licenseProviderVerifyKey.ValidateLicenseKey(key) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region Generate Cluster
        /// <summary>
        /// Generates the cluster license
        /// </summary>
        /// <returns></returns>
        public string GetClusterLicense()
        {
            // Same result as GenerateClusterLicense; it exists as the name the interface wrapper
            // calls.
            return GenerateClusterLicense();
        }
        /// <summary>
        /// Generates the cluster license
        /// </summary>
        /// <returns></returns>
        public string GenerateClusterLicense()
        {
            // Builds on the installed user license, or on the evaluation fallback when no key file
            // exists.
            CLicense license = GetInstalledLicense();

            // Version 2 plus type and product code written as enum names and the expiry in
            // sortable "s" format, matching the six-field layout GetLicenseInformationCluster
            // reads back. A subscription for 25 users gives "2;Subscription;BCAS;25;Name;<date>".
            string productInfo = "2;" + license.LicenseType + ";" + license.ProductCode + ";" + license.Users + ";" + license.CustomerName + ";" + license.ExpirationDate.ToString("s");

            return GenerateSerial(productInfo);
        }
        #endregion
        /// <summary>
        /// Gets the users
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static int GetUsers(string key)
        {
            // Returns 0 for a key that fails validation, unlike GetLicensedUsers, which falls back
            // to 20.
            int users = 0;

            CLicense license = GetLicense(key);
            if (license != null)
            {
                users = license.Users;
            }

            return users;
        }
        /// <summary>
        /// Gets the license
        /// </summary>
        /// <param name="sSerialNumber"></param>
        /// <returns></returns>
        public static CLicense GetLicense(string sSerialNumber)
        {
            // Any failure, including a malformed field or an unknown product code during parsing,
            // comes back as null rather than an exception.
            try
            {
                EncryptedLicenseProvider licenseProvider = new EncryptedLicenseProvider();
                EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_USER);

                EncryptedLicense license = licenseProvider.ValidateLicenseKey(sSerialNumber);
                if (license != null)
                {
                    // The MAC check happens inside parsing, so a license for another machine is
                    // still returned, with IsValid false.
                    return GetLicenseInformation(license.ProductInfo);
                }
            }
            catch
            {
                return null;
            }

            return null;
        }
        /// <summary>
        /// Gets the lycense type
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="keyType"></param>
        /// <returns></returns>
        public static ELicenseType GetLycenseType(EProductCode productCode, string keyType)
        {
            ELicenseType licenseType;

            // Any key type other than "0" must parse as an ELicenseType; an unparsable value
            // throws to the caller.
            if (keyType != "0")
            {
                licenseType = (ELicenseType)Enum.Parse(typeof(ELicenseType), keyType);
            }
            else
            {
                // For backward compatibility based on product code
                switch (productCode)
                {
                    case EProductCode.BCAL:
                    case EProductCode.BMREN:
                    case EProductCode.BECAL:
                    case EProductCode.BEMREN:
                    case EProductCode.BCALISV:
                        licenseType = ELicenseType.Perpetual;
                        break;
                    case EProductCode.BCAS:
                    case EProductCode.BSREN:
                    case EProductCode.BESREN:
                    case EProductCode.BECAS:
                        licenseType = ELicenseType.Subscription;
                        break;
                    case EProductCode.RES:
                    case EProductCode.RESREN:
                        licenseType = ELicenseType.NotForResale;
                        break;
                    default:
                        licenseType = ELicenseType.Trial;
                        break;
                }
                
            }

            return licenseType;
        }
        /// <summary>
        /// Gets the installed license
        /// </summary>
        /// <param name="clusterKey"></param>
        /// <returns></returns>
        public CLicense GetInstalledLicense(string clusterKey)
        {
            // A null or empty cluster key, or one that fails cluster validation, falls through to
            // the user license read from the file.
            if (!string.IsNullOrEmpty(clusterKey))
            {
                // Instance a license provider
                EncryptedLicenseProvider licenseProvider = new EncryptedLicenseProvider();
                // Uses the validation-only cluster set, whose public key matches the one
                // GenerateSerial signs with.
                EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_CLUSTER);

                // Validates if it is cluster
                EncryptedLicense license = licenseProvider.ValidateLicenseKey(clusterKey);
                if (license != null)
                {
                    CLicense cLicense = GetLicenseInformationCluster(license.ProductInfo);
                    // Cluster expiry goes through the same last-use comparison as user licenses.
                    cLicense.IsExpired = IsDateExpired(cLicense.ExpirationDate);
                    cLicense.IsCluster = true;
                    return cLicense;
                }
            }

            // Otherwise it returns the clasic license
            return GetInstalledLicense();
        }
        /// <summary>
        /// Gets the installed serial
        /// </summary>
        /// <returns></returns>
        public string GetInstalledSerial()
        {
            // Empty when no key file exists or the provider cannot read it.
            string sInstalledSerial = String.Empty;

            // Instance  a License Provider
            EncryptedLicenseProvider licenseProvider = new EncryptedLicenseProvider();
            EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_USER);
            EncryptedLicense license = licenseProvider.GetLicense(Constants.UsersFilePath);
            if (license != null)
            {
                sInstalledSerial = license.LicenseKey;
            }

            return sInstalledSerial;
        }
        /// <summary>
        /// Gets the installed license
        /// </summary>
        /// <returns></returns>
        public CLicense GetInstalledLicense()
        {
            // Instance  a License Provider
            EncryptedLicenseProvider licenseProvider = new EncryptedLicenseProvider();
            // Must come before GetLicense so the file is read with the user parameters rather than
            // whatever set another call left in effect.
            EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_USER);

            // Check License Users 
            EncryptedLicense license = licenseProvider.GetLicense(Constants.UsersFilePath);
            if (license != null)
            {
                CLicense cLicense = GetLicenseInformation(license.ProductInfo);
                // IsExpired is set here, not during parsing, because the parsing helpers do not
                // look at the evaluation monitor.
                cLicense.IsExpired = IsDateExpired(cLicense.ExpirationDate);
                cLicense.IsCluster = false;
                return cLicense;
            }
            else
            {
                // The fallback license never expires and gets 20 users; IsExpired and IsCluster
                // keep their defaults.
                DateTime expDate = DateTime.MaxValue;
                CLicense cLicense = new CLicense(ELicenseType.Trial, InitialUsers, expDate, false);
                cLicense.CustomerName = "Evaluation";
                return cLicense;
            }
        }
       
     

        /// <summary>
        /// Gets the expiration date
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static DateTime GetExpirationDate(string key)
        {
            EncryptedLicenseProvider licenseProvider = new EncryptedLicenseProvider();
            EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_USER);

            // Validation runs outside the try, so exceptions from the provider reach the caller;
            // only the parsing below falls back to the current time.
            EncryptedLicense license = licenseProvider.ValidateLicenseKey(key);


            DateTime date = DateTime.Now;

            try
            {
                if (license != null)
                {
                    //Validates mac 
                    string[] values = license.ProductInfo.Split(';');
                    if (IsLicenseMacValid(values[4]))
                    {
                        // The date is used only when the ID matches this machine; otherwise, and
                        // for an invalid key, the result is the current time.
                        date = DateTime.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch
            {
                return DateTime.Now;
            }
            return date;
        }

        #region Utilities
      
        /// <summary>
        /// Gets the MAC address
        /// </summary>
        /// <returns></returns>
        public static string GetMACAddress()
        {
            try
            {
                // Asks WMI for adapter configurations and takes the first IP-enabled one in
                // enumeration order.
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                string macAddress = String.Empty;
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        macAddress = mo["MacAddress"].ToString();
                        mo.Dispose();
                        break;
                    }
                }
                // Removing the colons gives the bare hex form that license computer IDs are
                // compared against; with no IP-enabled adapter the result is empty.
                macAddress = macAddress.Replace(":", "");
                return macAddress;
            }
            catch
            {
                // Any WMI failure, such as WMI being unavailable, falls back to the .NET interface
                // list.
                return GetPhysicalAddress();
            }
        }

        private  static string GetPhysicalAddress() 
        {
             string MACAddress = String.Empty;
             foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
             {
                 // Takes the first interface that is up, in enumeration order, which may differ
                 // from the adapter WMI would have picked.
                 if (nic.OperationalStatus == OperationalStatus.Up)
                 {
                     // PhysicalAddress.ToString gives hex digits with no separators, the same
                     // shape as the stripped WMI value.
                     MACAddress = nic.GetPhysicalAddress().ToString();
                     break;
                 }
             }
   
             // Empty when no interface is up, which then matches no stored computer ID.
             return MACAddress; 
         }
        #endregion
    }
}
