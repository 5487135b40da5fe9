/*
 * Exercises internet activation, deactivation and the saved activation file of AppCwlHelper and
 * TurtleCwl against a LicenceServerHost running in the test process. Each test instance copies the
 * machine's activation and pattern files, deletes the activation file and points
 * AppCwlHelper.LicServer at the local host. Dispose stops the host and puts both files back. The
 * Collection attribute keeps these tests from running in parallel with others of the same xUnit
 * collection, since they change machine-wide files and static settings.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Melvitia.CWL;
using Melvitia.Turtle.Main;
using Melvitia.Turtle.Main.Containers;
using LicenceServer;
using MelvitiaTurtle.Tests.TurtleMain;
using Xunit;

namespace MelvitiaTurtle.Tests.Licence
{
    /// <summary>
    /// The activation file and the pattern file are the machine's own: each test keeps what was
    /// there and puts it back.
    /// </summary>
    [Collection(TurtleConstsCollection.NAME)]
    public class AppCwlHelperTests : IDisposable
    {
        private const string LIC_KEY = "ABCDE23456";

        private readonly LicenceServerHost server = new LicenceServerHost(0);
        private readonly string cwlFile = Path.Combine(TurtleConsts.Instance.AppDataFolder, "cwl.xml");
        private readonly string patternFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Master pattern setup", "config.xml");
        private readonly byte[] cwlKept, patternKept;

        public AppCwlHelperTests()
        {
            cwlKept = File.Exists(cwlFile) ? File.ReadAllBytes(cwlFile) : null;
            patternKept = File.Exists(patternFile) ? File.ReadAllBytes(patternFile) : null;
            // Starting with no activation file lets the tests assert that a refused activation
            // writes none.
            File.Delete(cwlFile);
            AppCwlHelper.LicServer = server.Url;
        }

        public void Dispose()
        {
            server.Dispose();
            Restore(cwlFile, cwlKept);
            Restore(patternFile, patternKept);
        }

        private static void Restore(string file, byte[] kept)
        {
            // A null copy means the file was absent before the test, so whatever the test left
            // there is deleted.
            if (kept == null)
                File.Delete(file);
            else
                File.WriteAllBytes(file, kept);
        }

        [Fact]
        public void ActivationAtTheStandInIsRefusedAndSavesNoActivation()
        {
            // The local host refuses this licence key with LicKeyNotExists, which AppCwlHelper
            // counts among the bad-key results, and no activation key is returned.
            ActivateViaInternetResultEnum result = AppCwlHelper.ActivateViaInternet(TurtleSubjectEnum.VisionSwRSLogger, LIC_KEY, "Firm", "user@localhost", true, false, out string actKey, out Exception exc);

            Assert.Equal(ActivateViaInternetResultEnum.LicKeyNotExists, result);
            Assert.Contains(result, AppCwlHelper.ACTIVATION_VIA_INTERNET_RESULTS__BAD_LIC_KEY);
            Assert.Equal(string.Empty, actKey);

            // ActivateAllViaInternet folds the same refusal into BadLicKey, activates nothing and
            // writes no activation file, so reloading leaves no subject activated.
            TurtleCwl.ActivateAllViaInternetResult all = TurtleCwl.Instance.ActivateAllViaInternet(LIC_KEY, "Firm", "user@localhost", false, false);
            Assert.Equal(ActivateAllViaInternetResultEnum.BadLicKey, all.Result);
            Assert.Empty(all.Activated);
            Assert.False(File.Exists(cwlFile));
            TurtleCwl.Instance.LoadActivation();
            Assert.False(TurtleCwl.Instance.IsAnyActivated);
        }

        [Fact]
        public void WithTheServerUnreachableActivationIsOutOfService()
        {
            // Binding a listener to port 0 and stopping it again yields a local port with nothing
            // listening, so the connection attempt fails.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            AppCwlHelper.LicServer = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The failure comes back as ServerUnreachable with the exception in exc, and
            // ActivateAllViaInternet reports it as OutOfService.
            ActivateViaInternetResultEnum result = AppCwlHelper.ActivateViaInternet(TurtleSubjectEnum.VisionSwMultilogger, LIC_KEY, null, null, false, false, out string actKey, out Exception exc);

            Assert.Equal(ActivateViaInternetResultEnum.ServerUnreachable, result);
            Assert.Contains(result, AppCwlHelper.ACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE);
            Assert.NotNull(exc);
            Assert.Equal(ActivateAllViaInternetResultEnum.OutOfService, TurtleCwl.Instance.ActivateAllViaInternet(LIC_KEY, null, null, false, false).Result);
        }

        [Fact]
        public void DeactivationAtTheStandInIsRefused()
        {
            byte subject = (byte)TurtleSubjectEnum.VisionSwRSLogger;
            // The activation key is a registration code for this machine's hash followed by a
            // base32-encoded 128-byte block in the signature position.
            string actKey = MelvitiaLicence.CreateRegCode(LIC_KEY, subject, MelvitiaLicence.GenMachineHash()) + Base32Encoding.ToString(new byte[128]);

            DeactivateViaInternetResultEnum result = AppCwlHelper.DeactivateViaInternet(actKey, "Firm", "user@localhost", false, false, out Exception exc);

            // The host refuses a well-formed key with DeniedNoSubjectMachineFound, while a string
            // that does not parse as an activation key gives BadActivationCode.
            Assert.Equal(DeactivateViaInternetResultEnum.DeniedNoSubjectMachineFound, result);
            Assert.Equal(DeactivateViaInternetResultEnum.BadActivationCode, AppCwlHelper.DeactivateViaInternet("NOT AN ACTIVATION KEY", null, null, false, false, out exc));
        }

        [Fact]
        public void SavedActivationLoadsBackUnlessItsSignatureIsTamperedAndUnsignedKeysActivateNothing()
        {
            var data = new CwlData();
            data.Subjects.Add(new CwlSubject { Subject = (byte)TurtleSubjectEnum.VisionSwRSLogger, LicKey = LIC_KEY, ActivationKey = "RSLOGGERKEY" });
            data.Subjects.Add(new CwlSubject { Subject = (byte)TurtleSubjectEnum.VisionSwMultilogger, LicKey = "ZZZZZ77777", ActivationKey = "MULTILOGGERKEY" });

            // Save writes the subjects to the activation file together with a signature, and Load
            // reads them back in order; the two subject bytes print as 2 and 8.
            AppCwlHelper.Save(data, AppCwlHelper.HKLM_TURTLE_PROG_NAME);
            CwlData loaded = AppCwlHelper.Load(AppCwlHelper.HKLM_TURTLE_PROG_NAME);

            Assert.Equal(32, loaded.Signature.Length);
            Assert.Equal(data.Signature, loaded.Signature);
            Assert.Equal(new[] { "2 ABCDE23456 RSLOGGERKEY", "8 ZZZZZ77777 MULTILOGGERKEY" },
                loaded.Subjects.ConvertAll(s => s.Subject + " " + s.LicKey + " " + s.ActivationKey));

            // The saved activation keys are not valid for this machine, so loading them activates
            // no subject.
            TurtleCwl.Instance.LoadActivation();
            Assert.False(TurtleCwl.Instance.IsAnyActivated);

            // Swapping the signature for another 32-hex-digit string keeps the file's shape but
            // breaks the signature, and Load then returns no subjects.
            File.WriteAllText(cwlFile, File.ReadAllText(cwlFile).Replace(data.Signature, Guid.NewGuid().ToString("N")));
            Assert.Empty(AppCwlHelper.Load(AppCwlHelper.HKLM_TURTLE_PROG_NAME).Subjects);
        }
    }
}
