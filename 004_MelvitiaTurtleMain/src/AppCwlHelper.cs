namespace Melvitia.Turtle.Main {
	using Melvitia.CWL;
	using Melvitia.Exceptions;
	using Melvitia.ServiceUtils;
	using Melvitia.StringUtils;
	using Melvitia.Types;
	using Melvitia.VisionCommon;
	using Microsoft.Win32;
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Configuration;
	using System.IO;
	using System.Net;
	using System.Security.Cryptography.X509Certificates;
	using System.Xml;
	using System.Xml.Serialization;
	using Melvitia.Turtle.Main.Resources;
	using System.Web;
	using System.Security.Cryptography;

	public static class AppCwlHelper {
		private const string CWL_FILENAME = "cwl.xml";
		public const string LIC_SERVER = "http://registration.example";
		public const int LIC_SERVER_PORT = 80;

		/// <summary>The registration server's address: the LicServer setting (appSettings), by default LIC_SERVER on LIC_SERVER_PORT.</summary>
		public static string LicServer { get; set; } = ConfigurationManager.AppSettings["LicServer"] ?? new UriBuilder(LIC_SERVER) { Port = LIC_SERVER_PORT }.Uri.GetLeftPart(UriPartial.Authority);
		public const string ACTIVATE_PAGE = "/Activate2D010334-2DCD-4F62-8282-7B4DCBDA22A3.aspx";
		public const string DECTIVATE_PAGE = "/Deactivate7C5C15CF-9E14-4EAD-B2AF-1EA5AA312216.aspx";
		/// <summary>
		/// Milliseconds. Each activation or deactivation first waits up to 20 s here, then up to
		/// REQ_TIMEOUT more for the request.
		/// </summary>
		private const int PING_TIMEOUT = 20000;
		private const int REQ_TIMEOUT = 20000;
		public const string TRIAL_COMETVISION_CODE = "CA85D29B12144D648BFB74D1B9ED9E90";
		public const string HKLM_TURTLE_PROG_NAME = "SWForMeasDevsAndDataloggers";

		/// <summary>
		/// These parts are joined with no separator added, so the backslashes must stay. For
		/// example, programName "X" gives Software\MelvitiaLoggers\X\MainForm.
		/// </summary>
		private static string pathTrash = @"Software\IxtaVio CS Limited\";
		private static string pathProgRoot = @"Software\MelvitiaLoggers\";
		private static string pathProgFin = @"\MainForm";
		#region Signature encoding into the CWL.xml file
		private const string LIC_FILE_SIGN_CYPHER_FOLDER = "Master pattern setup";
		private const string LIC_FILE_SIGN_CYPHER_FILENAME = "config.xml";
		/// <summary>
		/// Save and Load both cut the encrypted signature to this length. Changing it makes every
		/// existing config.xml fail the comparison in Load.
		/// </summary>
		private const int LIC_FILE_SIGN_CYPHER_LEN = 37;
		/// <summary>
		/// Save and Load share this key and this vector. Changing either invalidates every saved
		/// pattern.
		/// </summary>
		private static byte[] FILE_SIGN_PWD_key = new byte[32];
		private static byte[] FILE_SIGN_PWD_vector = new byte[16];
		#endregion

		#region Result groups

		/// <summary>
		/// These groups let callers map many results to one message. SuccActivated is in none of
		/// them.
		/// </summary>
		public static readonly HashSet<ActivateViaInternetResultEnum> ACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE = new HashSet<ActivateViaInternetResultEnum> {
			ActivateViaInternetResultEnum.ServerUnreachable,
			ActivateViaInternetResultEnum.ErrorWithCommToLicServer,
			ActivateViaInternetResultEnum.UnableToParseResponse,
			ActivateViaInternetResultEnum.OutOfService
		};

		public static readonly HashSet<ActivateViaInternetResultEnum> ACTIVATION_VIA_INTERNET_RESULTS__UNEXPECTED_ERR = new HashSet<ActivateViaInternetResultEnum> {
			ActivateViaInternetResultEnum.UnableToGenerateMachineHash,
			ActivateViaInternetResultEnum.BadRegCode_2,
			ActivateViaInternetResultEnum.BadRegCode_3,
			ActivateViaInternetResultEnum.BadRegCode_4,
			ActivateViaInternetResultEnum.BadRegCode_5,
			ActivateViaInternetResultEnum.BadRegCode_6,
			ActivateViaInternetResultEnum.BadRegCode_7
		};

		public static readonly HashSet<ActivateViaInternetResultEnum> ACTIVATION_VIA_INTERNET_RESULTS__BAD_LIC_KEY = new HashSet<ActivateViaInternetResultEnum> {
			ActivateViaInternetResultEnum.BadFormatOfLicKey,
			ActivateViaInternetResultEnum.LicKeyNotExists
		};

		public static readonly HashSet<ActivateViaInternetResultEnum> ACTIVATION_VIA_INTERNET_RESULTS__NO_LICENCE = new HashSet<ActivateViaInternetResultEnum> {
			ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_8,
			ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_9,
			ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_11,
			ActivateViaInternetResultEnum.DeniedAllAvalLicsUsed
		};

		public static readonly HashSet<DeactivateViaInternetResultEnum> DEACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE = new HashSet<DeactivateViaInternetResultEnum> {
			DeactivateViaInternetResultEnum.ServerUnreachable,
			DeactivateViaInternetResultEnum.ErrorWithCommToLicServer,
			DeactivateViaInternetResultEnum.UnableToParseResponse,
			DeactivateViaInternetResultEnum.OutOfService
		};

		/// <summary>
		/// Unlike activation, LicKeyNotExists and the Denied_8, _9 and _11 codes count as
		/// unexpected here. SuccDeactivated and DeniedNoSubjectMachineFound belong to no group.
		/// </summary>
		public static readonly HashSet<DeactivateViaInternetResultEnum> DEACTIVATION_VIA_INTERNET_RESULTS__UNEXPECTED_ERR = new HashSet<DeactivateViaInternetResultEnum> {
			DeactivateViaInternetResultEnum.BadActivationCode,
			DeactivateViaInternetResultEnum.BadRegCode_2,
			DeactivateViaInternetResultEnum.BadRegCode_3,
			DeactivateViaInternetResultEnum.BadRegCode_4,
			DeactivateViaInternetResultEnum.BadRegCode_5,
			DeactivateViaInternetResultEnum.BadRegCode_6,
			DeactivateViaInternetResultEnum.BadRegCode_7,
			DeactivateViaInternetResultEnum.LicKeyNotExists,
			DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_8,
			DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_9,
			DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_11
		};

		#endregion

		#region IxtaVio calendar

		/// <summary>Calculates addition of days form value fo key from registry and return calculated value. 
		/// Key from registry is the last instalation day</summary>
		/// <param name="programCode"></param>
		/// <param name="programName"></param>
		/// <returns>value in days</returns>
		public static int ChechDate(string programCode, string programName) {
			// Returns -2 if either registry value is missing or fails to parse. Returns -1 if the
			// two values differ or the 30 days have passed. Otherwise it returns the days left:
			// day count d with today at d+10 gives 20; d+30 gives 0; d+31 gives -1.
			int installationDate;
			int originalId;
			try {
				// The 32-bit registry view makes 32-bit and 64-bit processes read the same keys.
				using (RegistryKey rHKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {
					string path = pathProgRoot + programName + pathProgFin;
					using (RegistryKey key = rHKLM.OpenSubKey(path)) {
						// "Environment" is read as hex and "ID" as decimal, and they must give the
						// same number; for example, "A" and "10" match.
						installationDate = Int32.Parse((string)key.GetValue("Environment"), System.Globalization.NumberStyles.HexNumber);
					}
					using (RegistryKey rkeyID = rHKLM.OpenSubKey(pathTrash + programCode))
						originalId = Int32.Parse(((string)rkeyID.GetValue("ID")));
				}
			} catch {
				return -2;
			}
			if (installationDate != originalId) return -1;
			// The number is an OLE Automation day count, so 0 is 30 Dec 1899.
			DateTime startDay = DateTime.FromOADate(installationDate);
			DateTime today = DateTime.Now.Date;
			if (startDay.AddDays(30) < today)
				return -1;
			else return (startDay.AddDays(30) - today).Days;
		}


		#endregion

		#region Save & Load

		/// <summary>Zapíše obsah objektu cwlData v serializované XML podobě do souboru CWL.xml
		/// uloženého ve standardní aplikační složce. Pokud aplikační složka neexistuje, vytvoří ji.
		/// </summary>
		/// <param name="cwlData">Objekt obsahující data pro CWL</param>
		/// <param name="programName"></param>
		public static void Save(CwlData cwlData, string programName) {
			if (cwlData == null)
				throw new ArgumentNullException("subjects");

			//naplníme podpis novým GUID - 32hex znaků
			cwlData.Signature = Guid.NewGuid().ToString().Replace("-", String.Empty);

			//6.12.2017 - teprve teď serializujeme XML
			XmlSerializer xmlSer = new XmlSerializer(typeof(CwlData));
			// cwl.xml is written before config.xml. If writing config.xml then fails, the new
			// signature has no matching pattern, and Load returns an empty CwlData.
			using (FileStream fs = new FileStream(Path.Combine(TurtleConsts.Instance.AppDataFolder, CWL_FILENAME), FileMode.Create, FileAccess.Write)) {
				xmlSer.Serialize(fs, cwlData);
			}


			//8.1.2018 - Podpis zapíšeme do distribuovaného souboru ProgramData\Master pattern setup\config.xml.
			//Vygenerujeme také 37 znaků dlouhý string Pattern, který zašifrujeme šifrou AES s avx256 klíčem s 
			//pevně zakomponovaným avx256 klíčem a vektorem
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LIC_FILE_SIGN_CYPHER_FOLDER);
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);


			SimpleAES aesCipher = new SimpleAES(FILE_SIGN_PWD_key, FILE_SIGN_PWD_vector);
			// The signature is a new 32-hex-character GUID on every save, so the stored pattern
			// changes each time. Encrypt must return at least 37 characters, or Substring throws
			// ArgumentOutOfRangeException.
			PatternConfig pattern = new PatternConfig { Pattern = aesCipher.Encrypt(cwlData.Signature).Substring(0, LIC_FILE_SIGN_CYPHER_LEN) };

			XmlSerializer ser = new XmlSerializer(typeof(PatternConfig));
			using (FileStream fs = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LIC_FILE_SIGN_CYPHER_FOLDER, LIC_FILE_SIGN_CYPHER_FILENAME), FileMode.Create, FileAccess.Write))
				ser.Serialize(fs, pattern);
		}


		/// <summary>
		/// Returns an empty CwlData when cwl.xml is absent, or when config.xml is missing,
		/// unreadable or does not match. Deserializing cwl.xml itself is outside the try, so a
		/// corrupt cwl.xml throws instead.
		/// </summary>
		public static CwlData Load(string programName) {
			//cesta k serializovanému XML souboru cwl.xml
			string filename = Path.Combine(TurtleConsts.Instance.AppDataFolder, CWL_FILENAME);

			//pokud soubor neexistuje, vrátíme nově vytvořený objekt
			if (!File.Exists(filename))
				return new CwlData();


			//deserializace XML souboru cwl.xml
			XmlSerializer xmlDeSer = new XmlSerializer(typeof(CwlData));
			CwlData result;
			using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				result = xmlDeSer.Deserialize(fs) as CwlData;


			// 9.1.2018 - teprve teď je možné vyhodnotit, zda pracujeme s licencí
			// 8.1.2018 - Na základě tagu s podpisem v souboru cwl.xml a 37 charakterů ze souboru ProgramData\Master pattern setup\config.xml,
			//            znalosti existence zde exitujícího pevně zakomponovaného avx256 klíče a vektoru soubor emulujeme a dostaneme 37 charaktérů,
			//            které možžno cximat jako hodnotu proměnné "Pattern". Teprvev případě, že se do hashovací funcke vložením argumentu "Signature"
			//            proměnná "Pattern" neměnní, pracuje aplikaceii s licencí
			try {
				PatternConfig pattern;
				XmlSerializer xmlDeSerPat = new XmlSerializer(typeof(PatternConfig));
				using (FileStream fs = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LIC_FILE_SIGN_CYPHER_FOLDER, LIC_FILE_SIGN_CYPHER_FILENAME), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					pattern = xmlDeSerPat.Deserialize(fs) as PatternConfig;

				// Encrypts the loaded signature again with the same key and vector and keeps the
				// first 37 characters. The result counts only if it equals the stored pattern.
				// This requires Encrypt to give the same output for the same input. A missing
				// config.xml, unreadable XML or a null Signature ends in the catch below.
				string comparer = new SimpleAES(FILE_SIGN_PWD_key, FILE_SIGN_PWD_vector).Encrypt(result.Signature).Substring(0, LIC_FILE_SIGN_CYPHER_LEN);
				if (pattern.Pattern == comparer)
					return result;
				else 
					return new CwlData();
			} catch {
				return new CwlData();
			}
		}

	
		#endregion

		#region Activation

		/// <summary>
		/// Provede aktivaci z internetu - odeslání a zpracování registračního kódu.
		/// </summary>
		/// <param name="subject"></param>
		/// <param name="licKey"></param>
		/// <param name="company"></param>
		/// <param name="email"></param>
		/// <param name="swInfo"></param>
		/// <param name="businessInfo"></param>
		/// <param name="activationKey">out</param>
		/// <returns>Výsledek metody</returns>
		/// <exception cref="System.ArgumentNullException">Pokud je zadán null klíč klíč</exception>
		public static ActivateViaInternetResultEnum ActivateViaInternet(TurtleSubjectEnum subject, string licKey, string company, string email,
			bool swInfo, bool businessInfo, out string activationKey, out Exception exc) {
			// Only licKey is checked for null; a null company or email is replaced with an empty
			// string further down.
			if (licKey == null)
				throw new ArgumentNullException("lickey");
			// Both out values are set before any return. activationKey stays null unless the
			// response is read as far as ActivationKey.
			activationKey = null;
			exc = null;

			//ověření formátu klíče
			if (!MelvitiaLicence.VerifyLicKey(licKey))
				return ActivateViaInternetResultEnum.BadFormatOfLicKey;

			//ping serveru
			try {
				//zde lze házet i exception netovou
				PingLicServer();
			} catch (Exception exp) {
				var ex = new ExcExplorer(exp);
				FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorInPingLicServerMethod + ex.FullDebug);
				exc = exp;
				return ActivateViaInternetResultEnum.ServerUnreachable;
			}


			//create MachineHash
			try {
				// This call only detects failure. The value used below comes from a second call,
				// which is outside any try.
				MelvitiaLicence.GenMachineHash();
			} catch (Exception exp) {
				var ex = new ExcExplorer(exp);
				FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorInGenMachineHashMethod + ex.FullDebug);
				exc = exp;
				return ActivateViaInternetResultEnum.UnableToGenerateMachineHash;
			}

			//vytvoření RegCode
			string regCode = MelvitiaLicence.CreateRegCode(licKey, (byte)subject, MelvitiaLicence.GenMachineHash());

			//odfiltrování nepovolaných znaků
			company = company ?? string.Empty;
			email = email ?? string.Empty;
			// Cut to 255 characters before invalid XML characters are removed, so the result can
			// be shorter than 255.
			company = MelvitiaLicence.CleanInvalidXmlChars(company.Truncate(255));
			email = MelvitiaLicence.CleanInvalidXmlChars(email.Truncate(255));

			//vytvoření URL aktivační stránky
			UriBuilder uri = new UriBuilder(LicServer + ACTIVATE_PAGE);
			// The collection returned by HttpUtility URL-encodes its values in ToString, so the
			// reg code and the user text are sent escaped.
			NameValueCollection queryPars = HttpUtility.ParseQueryString(uri.Query);
			queryPars["reg_code"] = regCode;
			queryPars["company"] = company;
			queryPars["email"] = email;
			queryPars["swinfo"] = swInfo ? "1" : "0";
			queryPars["business_info"] = businessInfo ? "1" : "0";
			uri.Query = queryPars.ToString();
			string targetUrl = uri.ToString();

			//dotaz serveru - synchronní HTTP-GET
			string activationResult = string.Empty;
			try {
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri.Uri);
				req.Method = "GET";
				req.ProtocolVersion = HttpVersion.Version11;
				req.Timeout = REQ_TIMEOUT;

				//zde lze házet i exception netovou
				using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
				using (StreamReader sr = new StreamReader(response.GetResponseStream()))
				using (XmlReader xr = XmlReader.Create(sr)) {
					// find the registration result
					if (!xr.ReadToFollowing("Envelope", "http://schemas.xmlsoap.org/soap/envelope/"))
						return ActivateViaInternetResultEnum.UnableToParseResponse;

					// ReadToFollowing only moves forward. The elements must come in this order:
					// Envelope, Body, the response element, ActivationResult, ActivationKey. If
					// any is missing, the result is UnableToParseResponse.
					if (!xr.ReadToFollowing("Body", "http://schemas.xmlsoap.org/soap/envelope/"))
						return ActivateViaInternetResultEnum.UnableToParseResponse;

					if (!xr.ReadToFollowing("ActivateFullRegistrationResponse", "http://schemas.example/CwlActivateFullRegistrationResponse.xsd"))
						return ActivateViaInternetResultEnum.UnableToParseResponse;

					if (!xr.ReadToFollowing("ActivationResult", "http://schemas.example/CwlActivateFullRegistrationResponse.xsd"))
						return ActivateViaInternetResultEnum.UnableToParseResponse;

					activationResult = xr.ReadString();

					// For error codes, the text of ActivationKey is used as the server's message
					// in the default branch below.
					if (!xr.ReadToFollowing("ActivationKey", "http://schemas.example/CwlActivateFullRegistrationResponse.xsd"))
						return ActivateViaInternetResultEnum.UnableToParseResponse;

					activationKey = xr.ReadString();
				}
			} catch (Exception exp) {
				var ex = new ExcExplorer(exp);
				FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorWithCommLicenceServer + ex.FullDebug);
				exc = exp;
				return ActivateViaInternetResultEnum.ErrorWithCommToLicServer;
			}

			int result = 0;
			//z výsledku provedu extrakci číslice
			try {
				// An empty or non-numeric result throws here and becomes UnableToParseResponse.
				// Unlike the other failure paths, exc is left null.
				result = Convert.ToInt32(activationResult);
			} catch (Exception exp) {
				var ex = new ExcExplorer(exp);
				FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingUnableToParseResponse + ex.FullDebug);
				return ActivateViaInternetResultEnum.UnableToParseResponse;
			}

			//a vyhodnotím ji:
			switch (result) {
				// Codes 1 and 2 both mean success. Any code not listed falls to default and
				// becomes OutOfService.
				case 1: //pokusná licence (DRUGÁ POKUSNÁ)
				case 2: //ostrá licence (PRVNÍ OSTRÁ)
					return ActivateViaInternetResultEnum.SuccActivated;
				case 3: //všechny povolené licence jsou využity                    
					return ActivateViaInternetResultEnum.DeniedAllAvalLicsUsed;

				// Here exc is set although nothing was thrown, so callers still get a message to
				// show.
				case 0: //null-form of licence key (CHYBA PRVNÁ) / parameter activation_code is null           
				case -1: //licence expirovala                                                                          
					exc = new Exception($"Sorry, out of service ({result})");
					return ActivateViaInternetResultEnum.OutOfService;

				case -2: //MachineHash CPU
					return ActivateViaInternetResultEnum.BadRegCode_2;

				case -3: //MachineHash HDD
					return ActivateViaInternetResultEnum.BadRegCode_3;

				case -4: //Checksum CPU + HDD
					return ActivateViaInternetResultEnum.BadRegCode_4;

				case -5: //licenice key is null, neplatný klíč PRVNÍ OVĚŘOVACÍ
					return ActivateViaInternetResultEnum.BadRegCode_5;

				case -6: //BadMachineHashError                   
					return ActivateViaInternetResultEnum.BadRegCode_6;

				case -7: //WrongActivationMode                  
					return ActivateViaInternetResultEnum.BadRegCode_7;

				case -10: //Neplatný licenční klíč, v databázi není přiřazen ke žádné licenci
					return ActivateViaInternetResultEnum.LicKeyNotExists;

				case -8: //Specifický program pro daný licenční klíč nebyl v databázi nalezen
					return ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_8;

				case -9: //Přriřazení subjektu aktivace neexistuje v databázi
					return ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_9;

				case -11: //Specifický program pro daný licenční klíč před aktivací odstraněn
					return ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_11;

				default:
					exc = new Exception($"Sorry, out of service ({result}): Error message: {activationKey}");
					return ActivateViaInternetResultEnum.OutOfService;
			}
		}

		#endregion

		#region Deactivation

		/// <summary>
		/// Provede deaktivaci z internetu - odeslání a zpracování deaktivačního kódu.
		/// </summary>
		/// <param name="actKey"></param>
		/// <param name="company"></param>
		/// <param name="email"></param>
		/// <param name="swInfo"></param>
		/// <param name="businessInfo"></param>
		/// <returns>Výsledek metody</returns>
		public static DeactivateViaInternetResultEnum DeactivateViaInternet(string actKey,
			string company, string email, bool swInfo, bool businessInfo, out Exception exc) {
			exc = null;
			//ping serveru
			try {
				//zde lze házet i exception netovou
				PingLicServer();
			} catch (Exception exp) {
				var ex = new ExcExplorer(exp);
				FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingLicenceServerUnreachable + ex.FullDebug);
				exc = exp;
				return DeactivateViaInternetResultEnum.ServerUnreachable;
			}


			//převod aktivačního kódu na deaktivační kód
			byte[] regCodeBytes;
			// A key that cannot be converted returns BadActivationCode with exc left null. This is
			// checked only after the ping, so it needs a reachable server first.
			if (!MelvitiaLicence.ActKeyToRegCodeBytes(actKey, out regCodeBytes))
				return DeactivateViaInternetResultEnum.BadActivationCode;

			// The reg code bytes are re-encoded with the deactivation key and sent as Base32 text
			// in deact_code.
			string deactKey = Base32Encoding.ToString(CwlEncoding.EncodeCWL(regCodeBytes, MelvitiaLicence.DEACT_CODE_ENCODING_KEY));

			//odfiltrování nepovolaných znaků
			company = company ?? string.Empty;
			email = email ?? string.Empty;
			company = MelvitiaLicence.CleanInvalidXmlChars(company.Truncate(255));
			email = MelvitiaLicence.CleanInvalidXmlChars(email.Truncate(255));

			//vytvoření URL deaktivační stránky
			UriBuilder uri = new UriBuilder(LicServer + DECTIVATE_PAGE);
			NameValueCollection queryPars = HttpUtility.ParseQueryString(uri.Query);
			queryPars["deact_code"] = deactKey;
			queryPars["company"] = company;
			queryPars["email"] = email;
			queryPars["swinfo"] = swInfo ? "1" : "0";
			queryPars["business_info"] = businessInfo ? "1" : "0";
			uri.Query = queryPars.ToString();

			//dotaz serveru - synchronní HTTP-GET
			string deactivationResult = string.Empty, deactivationKey = string.Empty;
			try {
				//zde lze házet i exception netovou
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri.Uri);
				req.Method = "GET";
				req.ProtocolVersion = HttpVersion.Version11;
				req.Timeout = REQ_TIMEOUT;

				//zde lze házet i exception netovou
				using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
				using (StreamReader sr = new StreamReader(response.GetResponseStream()))
				using (XmlReader xr = XmlReader.Create(sr)) {
					// find the registration result
					if (!xr.ReadToFollowing("Envelope", "http://schemas.xmlsoap.org/soap/envelope/"))
						return DeactivateViaInternetResultEnum.UnableToParseResponse;

					if (!xr.ReadToFollowing("Body", "http://schemas.xmlsoap.org/soap/envelope/"))
						return DeactivateViaInternetResultEnum.UnableToParseResponse;

					if (!xr.ReadToFollowing("DeactivateFullRegistrationResponse", "http://schemas.example/CwlDeactivateFullRegistrationResponse.xsd"))
						return DeactivateViaInternetResultEnum.UnableToParseResponse;

					if (!xr.ReadToFollowing("DeactivationResult", "http://schemas.example/CwlDeactivateFullRegistrationResponse.xsd"))
						return DeactivateViaInternetResultEnum.UnableToParseResponse;

					deactivationResult = xr.ReadString();

					if (!xr.ReadToFollowing("DeactivationKey", "http://schemas.example/CwlDeactivateFullRegistrationResponse.xsd"))
						return DeactivateViaInternetResultEnum.UnableToParseResponse;

					deactivationKey = xr.ReadString();
				}
			} catch (Exception exp) {
				var ex = new ExcExplorer(exp);
				FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorWithDeactCommLicenceServer + ex.FullDebug);
				exc = exp;
				return DeactivateViaInternetResultEnum.ErrorWithCommToLicServer;
			}

			int result = 0;
			//z výsledku provedu extrakci číslice
			try {
				result = Convert.ToInt32(deactivationResult);
			} catch (Exception exp) {
				var ex = new ExcExplorer(exp);
				FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingUnableToParseDeactResponse + ex.FullDebug);
				return DeactivateViaInternetResultEnum.UnableToParseResponse;
			}

			//a vyhodnotím ji:
			switch (result) {
				// Deactivation success is code 4, not 1 or 2. Code 5 means the server found no
				// subject for this machine and key.
				case 4: //Licenční klíč byl úspěšně deaktivován
					return DeactivateViaInternetResultEnum.SuccDeactivated;

				case 5: //Subjekt s daným HW ID a licenčním klíčem na serveru nebyl nalezen
					return DeactivateViaInternetResultEnum.DeniedNoSubjectMachineFound;
				// Codes 0 and -1 set exc without an exception, as in activation.
				case 0:
				case -1: //licence expirovala, okamžitě ukončit programm
					exc = new Exception($"Sorry, out of service ({result})");
					return DeactivateViaInternetResultEnum.OutOfService;

				case -2: //MachineHash CPU, opětovně vygenerovat zaregistrační klíč
					return DeactivateViaInternetResultEnum.BadRegCode_2;

				case -3: //MachineHash HDD, opětovně vygenerovat zaregistrační klíč
					return DeactivateViaInternetResultEnum.BadRegCode_3;

				case -4: //Checksum CPU + HDD, opětovně vygenerovat zaregistrační klíč
					return DeactivateViaInternetResultEnum.BadRegCode_4;

				case -5: //licenice key is null, neplatný klíč, opětovně vygenerovat zaregistrační klíč
					return DeactivateViaInternetResultEnum.BadRegCode_5;

				case -6: //BadMachineHashError
					return DeactivateViaInternetResultEnum.BadRegCode_6;

				case -7: //WrongActivationMode
					return DeactivateViaInternetResultEnum.BadRegCode_7;

				case -10: //Neplatný licenční klíč, v databázi není přiřazen ke žádné licenci
					return DeactivateViaInternetResultEnum.LicKeyNotExists;

				case -8: //Licence pro daný programm neexistuje v databázi
					return DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_8;
				case -9: //Subjekt neexistuje v databázi
					return DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_9;
				case -11: //Licence pro daný programm před deaktivací odstraněna z databáze
					return DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_11;
				default:
					exc = new Exception($"Sorry, out of service ({result}): Error message: {deactivationKey}");
					return DeactivateViaInternetResultEnum.OutOfService;
			}

		}

		#endregion

		#region Ping

		/// <summary>
		/// Ověří dostupnost licenčního serveru
		/// </summary>
		public static void PingLicServer() {
			// Any successful response from the server root counts as reachable. A timeout or error
			// status makes GetResponse throw a WebException, which callers report as
			// ServerUnreachable.
			UriBuilder uri = new UriBuilder(LicServer);
			string rUrl = uri.Uri.ToString();

			//dotaz serveru - synchronní HTTP-GET
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri.Uri);
			req.Method = "GET";
			req.ProtocolVersion = HttpVersion.Version11;
			req.Timeout = PING_TIMEOUT;

			//zde lze házet i exception netovou
			using (HttpWebResponse response = (HttpWebResponse)req.GetResponse()) { }
		}
		#endregion
	}
}
