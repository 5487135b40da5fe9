using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Melvitia.CWL
{
    /// <summary>
    /// Licence keys, the machine hash and the codes exchanged with the registration server.
    /// A registration code carries the subject, the licence key and the machine hash; the server
    /// answers with an activation key: the registration code followed by the server's RSA
    /// signature of its bytes, which only the server's private key makes. The program holds the
    /// public key alone.
    /// </summary>
    public static class MelvitiaLicence
    {
        #region Constants
        /// <summary>
        /// Length of a licence key.
        /// </summary>
        public const int LIC_KEY_LEN = 10;

        /// <summary>
        /// Key of the deactivation code's encoding.
        /// </summary>
        public const string DEACT_CODE_ENCODING_KEY = "CWL deactivation code";

        private const string REG_CODE_ENCODING_KEY = "CWL registration code";
        private const int MACHINE_HASH_PART_LEN = 4;
        private const int REG_CODE_LEN = 1 + LIC_KEY_LEN + 2 * MACHINE_HASH_PART_LEN + 1;
        private const int SIGNATURE_LEN = 128;

        /// <summary>
        /// The registration server's public key (RSA 1024, exponent 65537).
        /// </summary>
        private const string SERVER_PUBLIC_KEY = "<RSAKeyValue><Modulus>wwbHEWj1OAt6tZxTGDnq7JS387M5sn1vg7G9dmVDo8MGGgw3QSP7bdeEU5fosq2CtViU5TiAvkCelw++Z8asN0JgWjMJZSC47r+imhdcifOvHltkNOKciN0GCoH/hAAAkGMqwfN9zlrmFPm6CQ7MLAVixKnhyb86JSXZmJXc5VM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        #endregion

        #region Methods
        /// <summary>
        /// A licence key is 10 characters of the Base32 alphabet.
        /// </summary>
        public static bool VerifyLicKey(string licKey)
        {
            return licKey != null && licKey.Length == LIC_KEY_LEN && licKey.All(c => Base32Encoding.ALPHABET.IndexOf(c) >= 0);
        }

        /// <summary>
        /// This machine's hash: 4 bytes of the processor's identity, then 4 bytes of the system
        /// disk's.
        /// </summary>
        public static byte[] GenMachineHash()
        {
            string cpu = string.Join("|", Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER"), Environment.ProcessorCount, Environment.MachineName);
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(typeof(object).Assembly.Location));
            string disk = string.Join("|", drive.Name, drive.DriveFormat, drive.TotalSize);

            byte[] hash = new byte[2 * MACHINE_HASH_PART_LEN];
            using (SHA256 sha = SHA256.Create())
            {
                Buffer.BlockCopy(sha.ComputeHash(Encoding.UTF8.GetBytes(cpu)), 0, hash, 0, MACHINE_HASH_PART_LEN);
                Buffer.BlockCopy(sha.ComputeHash(Encoding.UTF8.GetBytes(disk)), 0, hash, MACHINE_HASH_PART_LEN, MACHINE_HASH_PART_LEN);
            }
            return hash;
        }

        /// <summary>
        /// The registration code sent to the server: subject, licence key, machine hash and a
        /// check byte, encoded and written in Base32.
        /// </summary>
        public static string CreateRegCode(string licKey, byte subject, byte[] machineHash)
        {
            return Base32Encoding.ToString(CwlEncoding.EncodeCWL(RegCodeBytes(licKey, subject, machineHash), REG_CODE_ENCODING_KEY));
        }

        /// <summary>
        /// True when the subject's activation key was issued for its licence key, this machine
        /// hash and this subject, and carries the server's signature.
        /// </summary>
        public static bool CheckActKey(CwlSubject sub, byte[] machineHash, byte subject)
        {
            if (sub == null || !VerifyLicKey(sub.LicKey) || machineHash == null || machineHash.Length != 2 * MACHINE_HASH_PART_LEN)
                return false;
            if (!ActKeyToRegCodeBytes(sub.ActivationKey, out byte[] regCodeBytes))
                return false;
            if (!regCodeBytes.SequenceEqual(RegCodeBytes(sub.LicKey, subject, machineHash)))
                return false;

            byte[] signature = new byte[SIGNATURE_LEN];
            Buffer.BlockCopy(Base32Encoding.ToBytes(sub.ActivationKey), REG_CODE_LEN, signature, 0, SIGNATURE_LEN);
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(SERVER_PUBLIC_KEY);
                return rsa.VerifyData(regCodeBytes, CryptoConfig.MapNameToOID("SHA256"), signature);
            }
        }

        /// <summary>
        /// Takes the registration code's bytes out of an activation key; false when the key is not
        /// of an activation key's form.
        /// </summary>
        public static bool ActKeyToRegCodeBytes(string actKey, out byte[] regCodeBytes)
        {
            regCodeBytes = null;
            if (actKey == null || actKey.Length != ((REG_CODE_LEN + SIGNATURE_LEN) * 8 + 4) / 5)
                return false;

            byte[] all;
            try
            {
                all = Base32Encoding.ToBytes(actKey);
            }
            catch (FormatException)
            {
                return false;
            }

            byte[] bytes = new byte[REG_CODE_LEN];
            Buffer.BlockCopy(all, 0, bytes, 0, REG_CODE_LEN);
            bytes = CwlEncoding.EncodeCWL(bytes, REG_CODE_ENCODING_KEY);
            if (bytes[REG_CODE_LEN - 1] != CheckByte(bytes))
                return false;

            regCodeBytes = bytes;
            return true;
        }

        /// <summary>
        /// Leaves out the characters that XML 1.0 does not allow.
        /// </summary>
        public static string CleanInvalidXmlChars(string text)
        {
            if (text == null)
                return null;

            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i]))
                    sb.Append(text[i]).Append(text[++i]);
                else if (XmlConvert.IsXmlChar(text[i]))
                    sb.Append(text[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The licence key of the older logger program's REGISTER.KEY file: its first 10
        /// characters after any white space.
        /// </summary>
        /// <exception cref="FormatException">The file holds no licence key.</exception>
        public static string GetOldLicKeyFromREGISTERKEYFile(byte[] content)
        {
            string text = Encoding.ASCII.GetString(content ?? new byte[0]).Trim();
            string licKey = text.Length >= LIC_KEY_LEN ? text.Substring(0, LIC_KEY_LEN) : text;
            if (!VerifyLicKey(licKey))
                throw new FormatException("REGISTER.KEY holds no licence key.");
            return licKey;
        }

        private static byte[] RegCodeBytes(string licKey, byte subject, byte[] machineHash)
        {
            if (!VerifyLicKey(licKey))
                throw new ArgumentException("Bad format of the licence key.", nameof(licKey));
            if (machineHash == null || machineHash.Length != 2 * MACHINE_HASH_PART_LEN)
                throw new ArgumentException("Bad length of the machine hash.", nameof(machineHash));

            byte[] bytes = new byte[REG_CODE_LEN];
            bytes[0] = subject;
            Encoding.ASCII.GetBytes(licKey, 0, LIC_KEY_LEN, bytes, 1);
            Buffer.BlockCopy(machineHash, 0, bytes, 1 + LIC_KEY_LEN, machineHash.Length);
            bytes[REG_CODE_LEN - 1] = CheckByte(bytes);
            return bytes;
        }

        private static byte CheckByte(byte[] regCodeBytes)
        {
            int sum = 0;
            for (int i = 0; i < REG_CODE_LEN - 1; i++)
                sum += regCodeBytes[i];
            return (byte)sum;
        }
        #endregion
    }
}
