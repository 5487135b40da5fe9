/*
 * Checks two Vision.Util helpers. GetSHA256 returns the SHA-256 digest of a text as 64 upper-case
 * hex digits. GetUniqueFileName keeps a path's folder and extension, cuts the name to eight
 * characters and appends an underscore and 64 hex digits that differ between calls.
 */
using Vision.Util;
using Vision.Util.String;
using Xunit;

namespace MelvitiaTurtle.Tests.PrireNor
{
    public class VisionUtilTests
    {
        [Fact]
        public void GetSHA256GivesTheUpperCaseHashOfTheText()
        {
            Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", CAsymmetric.GetSHA256("abc"));
        }

        [Fact]
        public void GetUniqueFileNameKeepsThePathEightCharactersOfTheNameAndTheExtension()
        {
            string name = CFile.GetUniqueFileName(@"C:\Reports\QuarterlyReport.txt");

            Assert.Matches(@"^C:\\Reports\\Quarterl_[0-9A-F]{64}\.txt$", name);
            Assert.NotEqual(name, CFile.GetUniqueFileName(@"C:\Reports\QuarterlyReport.txt"));
        }
    }
}
