/*
 * Tests the licensing runtime and administration services as resolved from a DependencyInjector
 * built from LicensingModule and CallerModule. The constructor points the SoaPrirenorUrl setting
 * at a LicenceServerHost in the test process. Dispose removes that setting and then stops the
 * host. Active users are set through the CallerUsers singleton, and keys are either malformed
 * strings or licences generated here with a freshly created RSA key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Infralution.Licensing;
using LicenceServer;
using PrireNor.Licensing;
using Prirenor.Injection;
using Prirenor.Interfaces.Licensing;
using Prirenor.Interfaces.Licensing.Model;
using Prirenor.Licensing;
using Prirenor.Licensing.Administration;
using Prirenor.Licensing.Runtime;
using Prirenor.Licensing.Runtime.Restricted;
using Prirenor.Licensing.Runtime.Volume;
using Prirenor.Settings;
using Xunit;
using AdministrationHelperType = Prirenor.Licensing.Administration.LicensingHelperType;
using RuntimeHelperType = Prirenor.Licensing.Runtime.LicensingHelperType;

namespace MelvitiaTurtle.Tests.PrireNor
{
    public class LicensingTests : IDisposable
    {
        private const string MALFORMED_KEY = "ABCD-EFGH-IJKL";

        private readonly LicenceServerHost server = new LicenceServerHost(0);
        private readonly DependencyInjector injector = new DependencyInjector(new LicensingModule(), new CallerModule());

        public LicensingTests()
        {
            CSettingsFactory.Settings["SoaPrirenorUrl"] = server.Url;
        }

        public void Dispose()
        {
            CSettingsFactory.Settings.Remove("SoaPrirenorUrl");
            server.Dispose();
        }

        [Fact]
        public void LicensingModuleResolvesBothServicesAndTheFactoriesGiveEachHelper()
        {
            Assert.IsType<LicensingRuntime>(injector.GetInstance<ILicensingRuntime>());
            Assert.IsType<LicensingAdministration>(injector.GetInstance<ILicensingAdministration>());

            // GetAllInstances returns a map keyed by runtime helper type, while the administration
            // factory hands out one helper per requested type.
            var runtimeHelpers = injector.GetInstance<ILicensingRuntimeHelperFactory>().GetAllInstances();
            Assert.IsType<RestrictedLicensingRuntimeHelper>(runtimeHelpers[RuntimeHelperType.Restricted]);
            Assert.IsType<VolumeLicensingRuntimeHelper>(runtimeHelpers[RuntimeHelperType.Volume]);

            var administrationHelpers = injector.GetInstance<ILicensingAdministrationHelperFactory>();
            Assert.IsType<RestrictedLicensingAdministrationHelper>(administrationHelpers.GetInstance(AdministrationHelperType.Restricted));
            Assert.IsType<VolumeLicensingAdministrationHelper>(administrationHelpers.GetInstance(AdministrationHelperType.Volume));
        }

        [Fact]
        public void WithNoLicenceInstalledTheRuntimeGivesTheTrialLicenceAndItsUserLimit()
        {
            var runtime = injector.GetInstance<ILicensingRuntime>();
            // The cast works because CallerModule registers CallerUsers as the singleton behind
            // IUserLicensingHelper.
            var users = (CallerUsers)injector.GetInstance<IUserLicensingHelper>();
            int trialUsers = runtime.GetTrialUsers();
            LicenseError? error;

            // With no licence installed, the runtime falls back to an Evaluation licence of 20
            // users; at 17 active users 3 seats remain, so a request for 5 grants only 3.
            users.ActiveUsers = trialUsers - 3;
            RuntimeLicense license = runtime.GetLicense(out error);
            Assert.Null(error);
            Assert.Equal(20, trialUsers);
            Assert.Equal("Evaluation", license.LicenseInformation.CustomerName);
            Assert.Equal(trialUsers, license.LicenseInformation.LicensedUsers);
            Assert.Equal(trialUsers - 3, license.ActiveUsers);
            Assert.True(runtime.CanAddNewUser());
            Assert.Equal(3, runtime.CanAddGroupOfUsers(5).NumLicenses);

            // At exactly 20 users no more can be added, the limit counts as exceeded and near, and
            // a group request reports -1, yet the licence stays valid.
            users.ActiveUsers = trialUsers;
            Assert.False(runtime.CanAddNewUser());
            Assert.True(runtime.HasLicensedUsersExcedeed());
            Assert.True(runtime.AreLicensedUsersLimitNear());
            Assert.Equal(-1, runtime.CanAddGroupOfUsers().NumLicenses);
            Assert.True(runtime.LicenseIsValid(out error));

            // Only going past the limit, at 21 users, makes the licence invalid with
            // UsersExceeded.
            users.ActiveUsers = trialUsers + 1;
            Assert.False(runtime.LicenseIsValid(out error));
            Assert.Equal(LicenseError.UsersExceeded, error);
        }

        [Fact]
        public void AMalformedKeyIsRefusedAndTheLicenceServerRefusesActivation()
        {
            var administration = injector.GetInstance<ILicensingAdministration>();

            // A malformed key fails both the local check and VerifyKey. ActivateLicense returns
            // the host's refusal message, and IsPrirenorComAlive is true because the host answers.
            Assert.False(administration.IsKeyValid(MALFORMED_KEY));
            Assert.Equal(ResponseType.Error, administration.VerifyKey(MALFORMED_KEY).ResponseType);
            Response activation = administration.ActivateLicense(MALFORMED_KEY, "PC1", "001122334455");
            Assert.Equal(ResponseType.Error, activation.ResponseType);
            Assert.Equal("Refused by the licence server stand-in", activation.Message);
            Assert.True(administration.IsPrirenorComAlive());
        }

        [Fact]
        public void AddLicenseRefusesAKeySignedWithAnotherKeyAndInstallsNothing()
        {
            var administration = injector.GetInstance<ILicensingAdministration>();
            string otherParameters;
            // A new 1024-bit RSA key pair gives licence parameters for the same product name but
            // another key, so the generated key is well-formed yet signed with the wrong key.
            using (var rsa = new RSACryptoServiceProvider(1024))
                otherParameters = "<EncryptedLicenseParameters><ProductName>PrireNorStandardUser</ProductName>" + rsa.ToXmlString(true) + "</EncryptedLicenseParameters>";
            string key = new EncryptedLicenseProvider().GenerateKey(LicenseUtilities.ReadLicenseParameters(otherParameters),
                "2;0;BCAL;50;Customer;2099-01-01T00:00:00;001122334455;PC1;50", 1);

            string message;
            // AddLicense rejects it with the message Invalid key, writes no users file and leaves
            // both the installed serial and the installed licence empty.
            Assert.False(administration.AddLicense(out message, key));
            Assert.Equal("Invalid key", message);
            Assert.False(File.Exists(Constants.UsersFilePath));
            Assert.Equal(string.Empty, administration.GetInstalledSerial());
            Assert.Equal(string.Empty, administration.GetInstalledLicense());
        }
    }
}
