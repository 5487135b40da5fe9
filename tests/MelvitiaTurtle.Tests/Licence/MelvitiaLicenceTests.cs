/*
 * Checks the format rules of MelvitiaLicence. One test covers which licence keys VerifyLicKey
 * accepts. The other checks that an activation key parses into registration-code bytes but fails
 * CheckActKey when it was built for another machine hash.
 */
using System;
using Melvitia.CWL;
using Melvitia.Turtle.Main;
using Xunit;

namespace MelvitiaTurtle.Tests.Licence
{
    public class MelvitiaLicenceTests
    {
        private const string LIC_KEY = "ABCDE23456";

        [Fact]
        public void VerifyLicKeyTakesTenCharactersOfTheBase32AlphabetOnly()
        {
            // Keys must be exactly ten characters from the upper-case base32 alphabet A–Z and 2–7,
            // so lower case, the digits 0 and 1, a hyphen, nine or eleven characters and null are
            // all refused.
            Assert.True(MelvitiaLicence.VerifyLicKey(LIC_KEY));
            Assert.False(MelvitiaLicence.VerifyLicKey(null));
            Assert.False(MelvitiaLicence.VerifyLicKey("ABCDE2345"));
            Assert.False(MelvitiaLicence.VerifyLicKey("ABCDE234567"));
            Assert.False(MelvitiaLicence.VerifyLicKey("abcde23456"));
            Assert.False(MelvitiaLicence.VerifyLicKey("ABCDE10456"));
            Assert.False(MelvitiaLicence.VerifyLicKey("ABCDE-3456"));
        }

        [Fact]
        public void CheckActKeyRefusesAnActivationKeyMadeForAnotherMachineHash()
        {
            byte[] machineHash = MelvitiaLicence.GenMachineHash();
            byte[] otherHash = (byte[])machineHash.Clone();
            // Flipping every bit of the first byte gives a hash that differs from this machine's,
            // and the seeded Random makes the signature bytes the same on each run.
            otherHash[0] ^= 0xFF;
            byte[] signature = new byte[128];
            new Random(7).NextBytes(signature);
            byte subject = (byte)TurtleSubjectEnum.VisionSwRSLogger;
            string actKey = MelvitiaLicence.CreateRegCode(LIC_KEY, subject, otherHash) + Base32Encoding.ToString(signature);

            Assert.True(MelvitiaLicence.ActKeyToRegCodeBytes(actKey, out byte[] regCodeBytes));
            Assert.Equal(subject, regCodeBytes[0]);
            Assert.False(MelvitiaLicence.CheckActKey(new CwlSubject { LicKey = LIC_KEY, ActivationKey = actKey }, machineHash, subject));
            // Dropping the first character leaves a string that no longer parses.
            Assert.False(MelvitiaLicence.ActKeyToRegCodeBytes(actKey.Substring(1), out regCodeBytes));
        }
    }
}
