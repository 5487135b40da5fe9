/*
 * Reads and builds volume licenses with the Infralution encrypted-license provider. The installed
 * license is loaded from the users file, and serials are validated under the user product
 * parameters; cluster keys are validated under the cluster parameters. Each license's
 * semicolon-separated ProductInfo is parsed into a CLicense. A cluster key is generated by writing
 * the installed license's fields back in that same format and signing them with the generator
 * parameters. Provider parameters are set through a static call, so each helper sets the ones it
 * needs immediately before validating, and a previous call cannot leave the wrong product active.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Prirenor.Injection.Attributes;
using PrireNor.Licensing;
using Infralution.Licensing;

namespace Prirenor.Licensing.Common
{
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.InstancePerDependency)]
    internal class VolumeLicenseManager : IVolumeLicenseManager
    {
        /// <summary>
        /// Validation parameters for the per-user product, used both for the installed license file
        /// and for checking serials.
        /// </summary>
        private readonly string LICENSE_PARAMETERS_USER = @"<EncryptedLicenseParameters>
	  <ProductName>PrireNorStandardUser</ProductName>
	  <RSAKeyValue>
		<Modulus>ptb8lvwAWazn/vaiH4Vxn2ZC2EOTFy6b/kVeMEMKCxcwTCQdapY/9SYQNXyEPUBtZo/BN8rEbbcVbg33l8YKDMmEVCsOW/dYaDtbvEHV3zQg8LEgXLT15PUARK8spWyhqgJpCOMfcdnBKs2jSjfI9qjA1SQOkh7+1hjOE3zZEMc=</Modulus>
		<Exponent>AQAB</Exponent>
	  </RSAKeyValue>
	  <DesignSignature>Eh0AN/xZgo00dct+mMD5UuhckrqJt/cLI8MQ6eGSX43uEPJG6SD9Yz6KKc+VearGG4zkEthSRcXexEwYPeXlbGlwXc2ed6WL0p6D4HTfHWr7vwg3Mg+JzBVwYFcR8ozkqIWIOEF5B7LnV33CARBcwMfR1At+4V2at38zvIF9Yvg=</DesignSignature>
	  <RuntimeSignature>hlBr5yG1NEWhLUgjrSjMTN3GylgMugL8bXsdRR2uqO7Hywxku+uUrPC7Fmf7IFDYRN+/vCIvRrq7Pelt5LFcs53Cj3TpWfC67mqgShcqMDj8C4ow5nOzmjP8/d/BKsR8UL/yHJnSFMUm/qWGzOYFrmhXmUq6zn1jwdCDMCcuqJU=</RuntimeSignature>
	  <KeyStrength>7</KeyStrength>
	</EncryptedLicenseParameters>";

		/// <summary>
		/// Validation parameters for the cluster product, used only when checking cluster keys.
		/// </summary>
		private readonly string LICENSE_PARAMETERS_CLUSTER = @"<EncryptedLicenseParameters>
			<ProductName>PrireNorCluster</ProductName>
			<RSAKeyValue>
				<Modulus>4OzxwA0iUcxbWL+EONHUUWXsReb2ximfCqrjM5nsIe2Vx9IVXgBy2OEeSH0K2o2KRQaiXYV51xLzRDioA8dqV6cWyRhHcI60F0oo43UESIIPykS12jjoNIr90r7By4PwWw+a2pYLCCOk7vjvWmXV9SsLrMLVcx8XzueOnhfsEis=</Modulus>
				<Exponent>AQAB</Exponent>
			</RSAKeyValue>
			<DesignSignature>3HfkzRruDgTFqXKmj4+RDYIwrLOiR1Uy1unaXIAZEpOdKhGEYS2R/C2VC1w/oJneyhMBIpEXWn7u2/y3zFDlOV+gdTm22Lj3OeBvh0CAqoSo5CqXJSn5DvMwJI96Cg6pNXNbPFQwjmPrxKc+vBLGVGSaklxk8UFrWwLw+P9oehE=</DesignSignature>
			<RuntimeSignature>ewE7vw2LvFtkTP5QSk9adBjiHD/K1cm/QB70dfuSCtu7deEWJs4Bj4lsOxDwvE8OIhQRnc+0h81SJOushoR0D/V+C8/JSvYVCX3/7ojGofbiP3C7M1YB33Nyy0ANT7Y2UCl/ojiBttxxPF5Nd9q8F4AMcSp4/soKAWDUEGbJEhk=</RuntimeSignature>
			<KeyStrength>7</KeyStrength>
		  </EncryptedLicenseParameters>";

		/// <summary>
		/// The same cluster product name and public key as above, plus the password and private key
		/// elements the provider needs to generate keys rather than only validate them.
		/// </summary>
		private readonly string LICENSE_PARAMETERS_CLUSTER_GENERATOR = @"<EncryptedLicenseParameters>
			<ProductName>PrireNorCluster</ProductName>
			<ProductPassword>PRODUCT_PASSWORD_PLACEHOLDER</ProductPassword>
			<RSAKeyValue>
				<Modulus>4OzxwA0iUcxbWL+EONHUUWXsReb2ximfCqrjM5nsIe2Vx9IVXgBy2OEeSH0K2o2KRQaiXYV51xLzRDioA8dqV6cWyRhHcI60F0oo43UESIIPykS12jjoNIr90r7By4PwWw+a2pYLCCOk7vjvWmXV9SsLrMLVcx8XzueOnhfsEis=</Modulus>
				<Exponent>AQAB</Exponent>
				<P>PRIVATE_KEY_P_PLACEHOLDER</P>
				<Q>PRIVATE_KEY_Q_PLACEHOLDER</Q>
				<DP>PRIVATE_KEY_DP_PLACEHOLDER</DP>
				<DQ>PRIVATE_KEY_DQ_PLACEHOLDER</DQ>
				<InverseQ>PRIVATE_KEY_INVERSEQ_PLACEHOLDER</InverseQ>
				<D>PRIVATE_KEY_D_PLACEHOLDER</D>
			</RSAKeyValue>
			<DesignSignature>3HfkzRruDgTFqXKmj4+RDYIwrLOiR1Uy1unaXIAZEpOdKhGEYS2R/C2VC1w/oJneyhMBIpEXWn7u2/y3zFDlOV+gdTm22Lj3OeBvh0CAqoSo5CqXJSn5DvMwJI96Cg6pNXNbPFQwjmPrxKc+vBLGVGSaklxk8UFrWwLw+P9oehE=</DesignSignature>
			<RuntimeSignature>ewE7vw2LvFtkTP5QSk9adBjiHD/K1cm/QB70dfuSCtu7deEWJs4Bj4lsOxDwvE8OIhQRnc+0h81SJOushoR0D/V+C8/JSvYVCX3/7ojGofbiP3C7M1YB33Nyy0ANT7Y2UCl/ojiBttxxPF5Nd9q8F4AMcSp4/soKAWDUEGbJEhk=</RuntimeSignature>
			<KeyStrength>7</KeyStrength>
		  </EncryptedLicenseParameters>";

		/// <summary>
		/// True only when a license file validates and its parsed license type is Volume; no valid
		/// file gives false.
		/// </summary>
		public bool IsVolumeLicense()
		{
			bool result = false;

			EncryptedLicense license = GetEncryptedLicense();

			if (license != null)
			{
				result = GetVolumeLicenseInformation(license.ProductInfo).LicenseType == ELicenseType.Volume;
			}

			return result;
		}

		/// <summary>
		/// Same test for a serial that is not installed; a serial that does not validate gives
		/// false.
		/// </summary>
		public bool IsVolumeLicense(string serialNumber)
		{
			bool result = false;

			EncryptedLicense license = GetEncryptedLicense(serialNumber);

			if (license != null)
			{
				result = GetVolumeLicenseInformation(license.ProductInfo).LicenseType == ELicenseType.Volume;
			}

			return result;
		}

		/// <summary>
		/// Empty string when no valid license file exists.
		/// </summary>
		public string GetInstalledSerial()
		{
			string serial = string.Empty;

			EncryptedLicense license = GetEncryptedLicense();

			if (license != null)
			{
				serial = license.LicenseKey;
			}

			return serial;
		}

		/// <summary>
		/// Without a valid license file this returns an evaluation license instead of null, so
		/// callers always receive a CLicense.
		/// </summary>
		public CLicense GetInstalledLicense()
		{
			CLicense result = null;
			EncryptedLicense license = GetEncryptedLicense();

			if (license != null)
			{
				result = GetVolumeLicenseInformation(license.ProductInfo);
			}
			else
			{
				// The evaluation license is built from Trial, 20, DateTime.MaxValue and false, so
				// its expiration is the largest date DateTime can hold.
				DateTime expirationDate = DateTime.MaxValue;
				result = new CLicense(ELicenseType.Trial, 20, expirationDate, false);
				result.CustomerName = "Evaluation";
			}

			return result;
		}

		/// <summary>
		/// Unlike GetInstalledLicense, this returns null for a serial that does not validate.
		/// </summary>
		public CLicense GetLicense(string serialNumber)
		{
			EncryptedLicense license = GetEncryptedLicense(serialNumber);
			if (license == null)
			{
				return null;
			}
			return this.GetVolumeLicenseInformation(license.ProductInfo);
		}

        /// <summary>
        /// A new cluster key is generated from the installed license on each call; nothing is
        /// cached.
        /// </summary>
        public string GetClusterLicense()
        {
            return GenerateClusterLicense();
        }

		/// <summary>
		/// A valid cluster key gives its parsed license with IsCluster set; a null, empty or
		/// invalid key falls back to the installed user license (the evaluation one if none is
		/// installed), and IsCluster stays false.
		/// </summary>
		public CLicense GetInstalledClusterLicense(string clusterKey)
		{
			if (!string.IsNullOrEmpty(clusterKey))
			{
				var provider = new EncryptedLicenseProvider();
				// Switches the static provider parameters to the cluster product; the next
				// GetEncryptedLicense call switches them back to the user product.
				EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_CLUSTER);

				var license = provider.ValidateLicenseKey(clusterKey);
				if (license != null)
				{
					var licenseMgr = GetVolumeLicenseInformation(license.ProductInfo);
					licenseMgr.IsCluster = true;
					return licenseMgr;
				}
			}

			return GetInstalledLicense();
		}

        /// <summary>
        /// Builds an XML description of a license with keyType fixed to "JKS", the product code as
        /// its integer value, and ComputerID under macAddress; the user count is written to both
        /// licensedUsers and totalUsers.
        /// </summary>
        public string GenerateInputXml(CLicense license)
        {
            var licenseGlobal = new System.Xml.Linq.XElement("License",
                new System.Xml.Linq.XElement("version", license.Version),
                new System.Xml.Linq.XElement("keyType", "JKS"),
                new System.Xml.Linq.XElement("productCode", (int)license.ProductCode),
                new System.Xml.Linq.XElement("licensedUsers", license.Users),
                new System.Xml.Linq.XElement("customerName", license.CustomerName),
                new System.Xml.Linq.XElement("expirationDate", license.ExpirationDate),
                new System.Xml.Linq.XElement("macAddress", license.ComputerID),
                new System.Xml.Linq.XElement("computerName", license.ComputerName),
                new System.Xml.Linq.XElement("totalUsers", license.Users));

            var xDoc = new System.Xml.Linq.XDocument(licenseGlobal) { Declaration = new System.Xml.Linq.XDeclaration("1.0", "utf-8", "true") };
            return xDoc.ToString();
        }
        
		#region Helpers

		private EncryptedLicense GetEncryptedLicense()
		{
			var provider = new EncryptedLicenseProvider();
			EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_USER);

			// Reads the license stored at Constants.UsersFilePath; callers treat null as meaning
			// no installed license.
			return provider.GetLicense(Constants.UsersFilePath);
		}

		private EncryptedLicense GetEncryptedLicense(string serialNumber)
		{
			var provider = new EncryptedLicenseProvider();
			EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS_USER);

			return provider.ValidateLicenseKey(serialNumber);
		}

		/// <summary>
		/// Converts a string to a CLicense
		/// </summary>
		private CLicense GetVolumeLicenseInformation(string productInfo)
		{
			// Expected format is version;keyType;productCode;users;customerName;expiration.
			// Example: "1;0;BCALVOL;50;X;" followed by a date gives version 1, a key type resolved
			// from BCALVOL to Volume, 50 users and customer X.
			string[] info = productInfo.Split(new char[] { ';' });

			CLicense license = new CLicense();

			// With any other field count, for example a customer name that contains a semicolon,
			// parsing is skipped and the result keeps what the parameterless constructor sets,
			// plus the two flags below.
			if (info.Length == 6)
			{
				license.Version = Convert.ToInt32(info[0]);
				string KeyType = info[1];
				// Product code names are matched case-insensitively, while the key type parsed in
				// GetLycenseType is matched case-sensitively.
				license.ProductCode = (EProductCode)Enum.Parse(typeof(EProductCode), info[2], true);
				license.CustomerName = info[4];
				// Parsed with the invariant culture, which reads the sortable "s" format that
				// GenerateClusterLicense writes.
				license.ExpirationDate = DateTime.Parse(info[5], System.Globalization.CultureInfo.InvariantCulture);
				license.LicenseType = GetLycenseType(license.ProductCode, KeyType);
				license.Users = Convert.ToInt32(info[3]);
			}

			// Both flags are reset on every parse; GetInstalledClusterLicense sets IsCluster
			// afterwards.
			license.IsExpired = false;
			license.IsCluster = false;
			return license;
		}

		/// <summary>
		/// Returns the custom type of key to work with it as a regular volume key according to the productcode 
		/// </summary>
		private ELicenseType GetLycenseType(EProductCode productCode, string keyType)
		{
			// A key type other than "0" is parsed as an ELicenseType name or number, which is the
			// form GenerateClusterLicense writes; "0" derives the type from the product code
			// below.
			if (keyType != "0")
			{
				return (ELicenseType)Enum.Parse(typeof(ELicenseType), keyType);
			}
			else
			{
				switch (productCode)
				{
					//Perpetual types
					case EProductCode.BCAL:
					case EProductCode.BMREN:
					case EProductCode.BECAL:
					case EProductCode.BEMREN:
					case EProductCode.BCALISV:
						return ELicenseType.Perpetual;
					//Subscription types
					case EProductCode.BCAS:
					case EProductCode.BSREN:
					case EProductCode.BECAS:
					case EProductCode.BESREN:
						return ELicenseType.Subscription;
					//NFR
					case EProductCode.RES:
					case EProductCode.RESREN:
						return ELicenseType.NotForResale;
					//Volume 
					case EProductCode.BCALVOL:
					case EProductCode.BREMVOL:
					case EProductCode.BECALVOL:
					case EProductCode.BEREMVOL:
						return ELicenseType.Volume;
					// Any product code not listed here counts as Trial.
					default:
						return ELicenseType.Trial;
				}
			}
		}
        
		private string GenerateClusterLicense()
		{
			CLicense installedLicense = GetInstalledLicense();
			// Always writes version 2 and the license type's name, so a generated key carries its
			// type explicitly instead of "0". Example: an installed Volume license with product
			// code BCALVOL and 50 users becomes "2;Volume;BCALVOL;50;" followed by the customer
			// name and date.
			string productInfo = string.Concat("2;", installedLicense.LicenseType, ";", installedLicense.ProductCode, ";", installedLicense.Users, ";", installedLicense.CustomerName, ";", installedLicense.ExpirationDate.ToString("s"));
			return GenerateSerial(productInfo);
		}

		private string GenerateSerial(string productInfo)
		{
            // The generator parameters are read into an object and passed directly to GenerateKey
            // rather than set through SetParameters.
            var parameters = LicenseUtilities.ReadLicenseParameters(LICENSE_PARAMETERS_CLUSTER_GENERATOR);
            var provider = new EncryptedLicenseProvider();
            // The generator parameters share their product name and public key with
            // LICENSE_PARAMETERS_CLUSTER, the parameters GetInstalledClusterLicense validates
            // with.
            string key = provider.GenerateKey(parameters, productInfo, 1);

            return key;
		}

		#endregion
	}
}
