/*
 * Checks that TurtleConsts.LoadXMLInitFile uses the default branding when no init file sits beside
 * the test assembly. It also checks that an init file replaces only the elements it names. The
 * singleton is shared across the process, so the test runs both cases on the same instance. In
 * finally it deletes the file and loads again, leaving the defaults in place for the other tests
 * in the collection.
 */
using System;
using System.IO;
using Melvitia.Turtle.Main;
using Melvitia.Types;
using Xunit;

namespace MelvitiaTurtle.Tests.TurtleMain
{
    /// <summary>
    /// TurtleConsts is one instance for the process: its tests and those that read it run one at
    /// a time.
    /// </summary>
    [CollectionDefinition(NAME)]
    public class TurtleConstsCollection
    {
        /// <summary>
        /// NAME links this CollectionDefinition to each [Collection] attribute that uses it. xUnit
        /// never runs classes in the same collection in parallel.
        /// </summary>
        public const string NAME = "TurtleConsts";
    }

    [Collection(TurtleConstsCollection.NAME)]
    public class TurtleConstsTests
    {
        /// <summary>
        /// The init file is looked for in the folder of the running assembly, so the test writes it
        /// there.
        /// </summary>
        private static readonly string initFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppConsts.INIT_FILE_NAME);

        [Fact]
        public void WithoutAnInitFileTheValuesAreMelvitiasAndOneReplacesThoseItNames()
        {
            var consts = TurtleConsts.Instance;
            File.Delete(initFile);
            try
            {
                consts.LoadXMLInitFile();

                Assert.True(consts.IsMelvitia);
                Assert.Equal("MELVITIA Vision", consts.AppName);
                Assert.Equal(AppConsts.MELVITIA_COMPANY_LONG, consts.CompanyLong);
                Assert.Equal(AppConsts.MELVITIA_WEB_ADDRESS, consts.WebAddress);
                Assert.Contains(DevType.ULogger, consts.SupportedDeviceTypes);
                // The default data folder must end in these two folder levels, compared portably
                // through Path.Combine, and it must exist after loading.
                Assert.Equal(Path.Combine("Melvitia", "Vision"), Path.Combine(Path.GetFileName(Path.GetDirectoryName(consts.DefaultDataFolder)), Path.GetFileName(consts.DefaultDataFolder)));
                Assert.True(Directory.Exists(consts.DefaultDataFolder));

                File.WriteAllText(initFile,
                    "<AppInit><Company>DALROZO</Company><CompanyLong>Dalrozo Instruments</CompanyLong>" +
                    "<CompanyFolderPart>Dalrozo</CompanyFolderPart><AppName>Dalrozo Vision</AppName></AppInit>");
                consts.LoadXMLInitFile();

                Assert.False(consts.IsMelvitia);
                Assert.Equal("DALROZO", consts.Company);
                Assert.Equal("Dalrozo Instruments", consts.CompanyLong);
                Assert.Equal("Dalrozo Vision", consts.AppName);
                // The file does not name a web address, so WebAddress keeps its default while the
                // four named elements change.
                Assert.Equal(AppConsts.MELVITIA_WEB_ADDRESS, consts.WebAddress);
                Assert.EndsWith(Path.Combine("Dalrozo", "Vision"), consts.AppDataFolder);
                Assert.Contains("Dalrozo Vision", consts.GetPCInfo());
            }
            finally
            {
                File.Delete(initFile);
                consts.LoadXMLInitFile();
            }
            Assert.True(consts.IsMelvitia);
        }
    }
}
