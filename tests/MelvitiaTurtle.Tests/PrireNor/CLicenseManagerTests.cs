/*
 * Calls the private static CLicenseManager.GetLicenseInformation through reflection with
 * semicolon-separated product information and checks which fields it fills.
 */
using System.Reflection;
using PrireNor.Licensing;
using Xunit;

namespace MelvitiaTurtle.Tests.PrireNor
{
    public class CLicenseManagerTests
    {
        private static CLicense ReadProductInfo(string productInfo)
        {
            MethodInfo read = typeof(CLicenseManager).GetMethod("GetLicenseInformation", BindingFlags.NonPublic | BindingFlags.Static);
            return (CLicense)read.Invoke(null, new object[] { productInfo });
        }

        [Fact]
        public void LicenceInformationOfAKeyWithTooFewFieldsIsLeftEmpty()
        {
            // With all eleven fields present, the computer name and the user and process counts
            // are read, and the licence type is Perpetual.
            CLicense isv = ReadProductInfo("3;0;BCALISV;10;Customer;2030-01-01;x;001122334455;PC1;25;4");
            Assert.Equal("PC1", isv.ComputerName);
            Assert.Equal(25, isv.Users);
            Assert.Equal(4, isv.Processes);
            Assert.Equal(ELicenseType.Perpetual, isv.LicenseType);

            // With only nine or five fields, no customer name is set.
            Assert.Null(ReadProductInfo("3;0;BCALISV;10;Customer;2030-01-01;x;001122334455;PC1").CustomerName);
            Assert.Null(ReadProductInfo("2;0;BCAL;10;Customer").CustomerName);
        }
    }
}
