using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Prirenor.Injection;
using Prirenor.Injection.Registration;
using Prirenor.Injection.ServiceLocator;
using Prirenor.Settings;
using Prirenor.UtilCommon.Logger.EventLogCore;
using Vision.Web;
using Xunit;

namespace MelvitiaTurtle.Tests.VisionWeb
{
    /// <summary>
    /// What the library's caller registers beside ProxyGeneratorModule: the event log and the
    /// platform metadata of Prirenor.Common.
    /// </summary>
    public class ProxyCallerModule : IModule
    {
        public void Configure(IBinder binder)
        {
            // Registers the default implementations found in the assembly of IEventLogService
            // under the two namespace prefixes given.
            binder.RegisterDefaultInterfaceImplementations(typeof(IEventLogService).Assembly, "Prirenor.UtilCommon.Logger", "Prirenor.Metadata");
        }
    }

    public class ProxyGeneratorTests : IDisposable
    {
        /// <summary>
        /// The project subfolder under root that holds Tools/SVCUTIL; every facade call names it.
        /// </summary>
        private const string PROJECT = "Demo";

        /// <summary>
        /// A format string: {0} is the schemaLocation of the imported urn:calc schema and {1} the
        /// soap address. Serve fills {0} with "types.xsd", which a reader resolving it against the
        /// WSDL URL fetches from the listener. The cached test uses "xsd1.xsd" instead, the name of
        /// the copied file.
        /// </summary>
        private const string WSDL =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<wsdl:definitions xmlns:wsdl=\"http://schemas.xmlsoap.org/wsdl/\" xmlns:soap=\"http://schemas.xmlsoap.org/wsdl/soap/\" " +
            "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:tns=\"urn:calc\" targetNamespace=\"urn:calc\">" +
            "<wsdl:types><xsd:schema targetNamespace=\"urn:calc/wrap\"><xsd:import namespace=\"urn:calc\" schemaLocation=\"{0}\"/></xsd:schema></wsdl:types>" +
            "<wsdl:message name=\"AddIn\"><wsdl:part name=\"parameters\" element=\"tns:Add\"/></wsdl:message>" +
            "<wsdl:message name=\"AddOut\"><wsdl:part name=\"parameters\" element=\"tns:AddResponse\"/></wsdl:message>" +
            "<wsdl:portType name=\"CalcSoap\"><wsdl:operation name=\"Add\"><wsdl:input message=\"tns:AddIn\"/><wsdl:output message=\"tns:AddOut\"/></wsdl:operation></wsdl:portType>" +
            "<wsdl:binding name=\"CalcSoap\" type=\"tns:CalcSoap\"><soap:binding transport=\"http://schemas.xmlsoap.org/soap/http\"/>" +
            "<wsdl:operation name=\"Add\"><soap:operation soapAction=\"urn:calc/Add\" style=\"document\"/>" +
            "<wsdl:input><soap:body use=\"literal\"/></wsdl:input><wsdl:output><soap:body use=\"literal\"/></wsdl:output></wsdl:operation></wsdl:binding>" +
            "<wsdl:service name=\"Calc\"><wsdl:port name=\"CalcSoap\" binding=\"tns:CalcSoap\"><soap:address location=\"{1}\"/></wsdl:port></wsdl:service>" +
            "</wsdl:definitions>";

        /// <summary>
        /// Defines the Add and AddResponse elements that the WSDL's messages reference.
        /// </summary>
        private const string XSD =
            "<xsd:schema xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:calc\" elementFormDefault=\"qualified\">" +
            "<xsd:element name=\"Add\"><xsd:complexType><xsd:sequence><xsd:element name=\"a\" type=\"xsd:int\"/><xsd:element name=\"b\" type=\"xsd:int\"/></xsd:sequence></xsd:complexType></xsd:element>" +
            "<xsd:element name=\"AddResponse\"><xsd:complexType><xsd:sequence><xsd:element name=\"AddResult\" type=\"xsd:int\"/></xsd:sequence></xsd:complexType></xsd:element>" +
            "</xsd:schema>";

        private static readonly IProxyGeneratorFacade facade;

        /// <summary>
        /// A fresh GUID per instance keeps each test's folders apart.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "VisionWeb" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener listener = new HttpListener();
        private readonly string serviceUrl;
        /// <summary>
        /// Incremented on the Serve thread with Interlocked; tests read it to tell whether a call
        /// downloaded anything.
        /// </summary>
        private int requests;

        static ProxyGeneratorTests()
        {
            // The injector has to be set before the locator is read on the next line, since the
            // facade is resolved through it.
            GlobalLazyComponentForLegacyCode.Injector = new DependencyInjector(new ProxyGeneratorModule(), new ProxyCallerModule());
            facade = ProxyGeneratorServiceLocator.Service;
        }

        public ProxyGeneratorTests()
        {
            // The tools folder of the project holds the svcutil stand-in, as an installation does.
            string svcUtilFolder = Directory.CreateDirectory(Path.Combine(root, PROJECT, "Tools", "SVCUTIL")).FullName;
            string svcUtil = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SvcUtilx64.exe");
            File.Copy(svcUtil, Path.Combine(svcUtilFolder, "SvcUtilx64.exe"));
            File.Copy(svcUtil, Path.Combine(svcUtilFolder, "SvcUtilx86.exe"));
            // Points the projects path at root, so the tools folder is root/Demo/Tools/SVCUTIL.
            CSettingsFactory.Settings["PrirenorProjectsPath"] = root;

            // Port 0 lets the system pick a free loopback port; it is read back and released so
            // HttpListener can bind it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string baseUrl = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/calc/";
            port.Stop();
            serviceUrl = baseUrl + "Calc.asmx";
            // Every path under /calc/, including /calc/v2/, reaches Serve.
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // A background thread, so it cannot keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Closing makes the blocked GetContext throw, which ends Serve through its catch.
            listener.Close();
            Directory.Delete(root, true);
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    Interlocked.Increment(ref requests);
                    string path = context.Request.Url.AbsolutePath;
                    // The WSDL is returned only for a path ending in Calc.asmx with the exact
                    // query "?wsdl", and the XSD for any path ending in types.xsd; anything else
                    // gets 404 with an empty body. So /calc/v2/Calc.asmx?wsdl and
                    // /calc/v2/types.xsd are answered too.
                    string body = path.EndsWith("Calc.asmx") && context.Request.Url.Query == "?wsdl" ? string.Format(WSDL, "types.xsd", serviceUrl)
                        : path.EndsWith("types.xsd") ? XSD : null;
                    context.Response.StatusCode = body == null ? 404 : 200;
                    byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // The listener was closed.
            }
        }

        private static Type ProxyClient(Assembly proxy)
        {
            // Null when no such type exists; throws if two types share the name.
            return proxy.GetTypes().SingleOrDefault(t => t.Name == "CalcSoapClient");
        }

        [Fact]
        public void TheFacadeDownloadsTheWsdlWithItsSchemaAndLoadsTheGeneratedProxy()
        {
            string resourcesXML = null;
            string configPath;
            string output = Path.Combine(root, "ws");

            // resourcesXML goes in null and comes back filled with the downloaded documents.
            Assembly proxy = facade.GenerateDownloadingResources(serviceUrl, null, "server", PROJECT, ref resourcesXML, output, out configPath);

            Type client = ProxyClient(proxy);
            Assert.NotNull(client);
            Assert.Equal("System.ServiceModel.ClientBase`1", client.BaseType.GetGenericTypeDefinition().FullName);
            Assert.True(File.Exists(configPath));
            Assert.Contains(serviceUrl, File.ReadAllText(configPath));
            // One request for the WSDL and one for its schema.
            Assert.Equal(2, requests);
            // Documents are keyed wsdl0 and xsd1.
            Assert.StartsWith("<Resources><wsdl0>", resourcesXML);
            Assert.Contains("<xsd1>", resourcesXML);

            // Generated once: a second call loads the assembly without downloading again.
            string again = null;
            // The same assembly instance comes back, and the unchanged counter shows that nothing
            // was fetched.
            Assert.Same(proxy, facade.GenerateDownloadingResources(serviceUrl, null, "server", PROJECT, ref again, output, out configPath));
            Assert.Equal(2, requests);

            // A service at another path of the same host, whose URL ends alike, gets a proxy of its own.
            string other = null;
            string otherConfigPath;
            Assert.NotNull(ProxyClient(facade.GenerateDownloadingResources(serviceUrl.Replace("/calc/", "/calc/v2/"), null, "server", PROJECT, ref other, output, out otherConfigPath)));
            // Both URLs end in Calc.asmx, yet they get separate folders.
            Assert.NotEqual(Path.GetDirectoryName(configPath), Path.GetDirectoryName(otherConfigPath));
            // The v2 WSDL and its v2 schema add two more requests.
            Assert.Equal(4, requests);

            // Forced, it generates again under a new name, though it was generated before.
            string forced = null;
            // alwaysGenerateAssembly forces a new generation even though this URL already has a
            // proxy.
            Assert.NotNull(ProxyClient(facade.GenerateDownloadingResources(serviceUrl, null, "server", PROJECT, ref forced, output, out configPath, alwaysGenerateAssembly: true)));
            Assert.True(File.Exists(configPath));
        }

        [Fact]
        public void AFailedGenerationLeavesNoFlagSoTheNextCallGeneratesAgain()
        {
            string resourcesXML = null;
            string configPath;
            string output = Path.Combine(root, "retry");
            // An empty folder holds no svcutil, so generation throws.
            string noTools = Directory.CreateDirectory(Path.Combine(root, "NoTools")).FullName;

            Assert.Throws<ApplicationException>(() => facade.GenerateDownloadingResources(serviceUrl, null, "server", PROJECT, ref resourcesXML, output, out configPath, toolsPath: noTools));
            // The failed call still leaves exactly one folder under output.
            string folder = Directory.GetDirectories(output).Single();
            Assert.Empty(Directory.GetFiles(folder, "*.flag"));

            resourcesXML = null;
            Assert.NotNull(ProxyClient(facade.GenerateDownloadingResources(serviceUrl, null, "server", PROJECT, ref resourcesXML, output, out configPath)));
            // The second call uses the same folder and writes the flag only after it succeeds.
            Assert.True(File.Exists(Path.Combine(folder, "GenerateProxy.flag")));
        }

        [Fact]
        public void ResourcesGivenAsXmlAreCopiedAndGeneratedWithoutDownloading()
        {
            // Substring(38) drops the 38-character XML declaration, which cannot stand inside the
            // wsdl0 element; the schemaLocation names the copied xsd1.xsd.
            string resourcesXML = "<Resources><wsdl0>" + string.Format(WSDL, "xsd1.xsd", serviceUrl).Substring(38) + "</wsdl0><xsd1>" + XSD + "</xsd1></Resources>";
            string configPath;
            string output = Path.Combine(root, "cached");

            Assembly proxy = facade.GenerateDownloadingResources(serviceUrl, null, "server", PROJECT, ref resourcesXML, output, out configPath);

            Assert.NotNull(ProxyClient(proxy));
            // Everything came from resourcesXML, so the listener saw no requests.
            Assert.Equal(0, requests);
            string folder = Path.GetDirectoryName(configPath);
            // Each document is written to a file named after its key.
            Assert.True(File.Exists(Path.Combine(folder, "wsdl0.wsdl")));
            Assert.True(File.Exists(Path.Combine(folder, "xsd1.xsd")));
        }
    }
}
