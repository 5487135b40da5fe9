// Stand-in for the svcutil tool that 002's ProxyClassGenerator runs from the tools folder: reads
// the WSDL and XSD files (or a WSDL URL) it is given and writes the C# client proxy (/out) and
// its client configuration (/config) with the framework's WSDL importer.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.Xml;
using System.Xml.Schema;

namespace SvcUtil
{
    /// <summary>
    /// svcutil [inputs] /l:cs /out:file /config:file /n:*,namespace [/UseSerializerForFaults]
    /// [/importXmlTypes] [/wrapped]; errors go to the standard error.
    /// </summary>
    public static class Program
    {
        #region Constants
        private const string WSDL_NAMESPACE = "http://schemas.xmlsoap.org/wsdl/";
        private const string EMPTY_CONFIGURATION = "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration />";
        #endregion

        #region Methods
        /// <summary>
        /// Generates the proxy; 0 when done, 1 on an error.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                var inputs = new List<string>();
                var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string arg in args)
                {
                    // An option is /name or /name:value with a name of letters; anything else,
                    // such as an absolute path, is an input.
                    int colon = arg.IndexOf(':');
                    string name = colon < 0 ? arg.Substring(1) : arg.Substring(1, Math.Max(colon - 1, 0));
                    if (arg.StartsWith("/") && name.Length > 0 && name.All(char.IsLetter))
                        options[name] = colon < 0 ? string.Empty : arg.Substring(colon + 1);
                    else
                        inputs.Add(arg);
                }

                Generate(inputs, options);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error: " + ex.Message);
                return 1;
            }
        }

        private static void Generate(List<string> inputs, Dictionary<string, string> options)
        {
            string language;
            if (options.TryGetValue("l", out language) && !language.Equals("cs", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Only C# (/l:cs) is generated.");
            // /wrapped and /UseSerializerForFaults are taken and change nothing in this importer's output.
            foreach (string option in options.Keys.Except(new[] { "l", "out", "config", "n", "importXmlTypes", "wrapped", "UseSerializerForFaults" }, StringComparer.OrdinalIgnoreCase))
                throw new ArgumentException("Unknown option /" + option + ".");
            if (inputs.Count == 0 || !options.ContainsKey("out") || !options.ContainsKey("config"))
                throw new ArgumentException("Inputs, /out and /config are needed.");

            var metadata = new MetadataSet();
            foreach (string input in inputs)
                metadata.MetadataSections.Add(ReadSection(input));

            string clrNamespace = string.Empty;
            string mapping;
            if (options.TryGetValue("n", out mapping))
                clrNamespace = mapping.Substring(mapping.IndexOf(',') + 1);

            var dataContractImporter = new XsdDataContractImporter { Options = new ImportOptions { ImportXmlType = options.ContainsKey("importXmlTypes") } };
            dataContractImporter.Options.Namespaces.Add("*", clrNamespace);
            var importer = new WsdlImporter(metadata);
            importer.State.Add(typeof(XsdDataContractImporter), dataContractImporter);

            var contracts = importer.ImportAllContracts();
            var endpoints = importer.ImportAllEndpoints();
            ThrowOnErrors(importer.Errors);

            string configPath = Path.GetFullPath(options["config"]);
            File.WriteAllText(configPath, EMPTY_CONFIGURATION);
            Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = configPath }, ConfigurationUserLevel.None);

            var codeUnit = new CodeCompileUnit();
            var generator = new ServiceContractGenerator(codeUnit, configuration);
            generator.NamespaceMappings.Add("*", clrNamespace);
            foreach (ContractDescription contract in contracts)
                generator.GenerateServiceContractType(contract);
            foreach (ServiceEndpoint endpoint in endpoints)
            {
                ChannelEndpointElement endpointElement;
                generator.GenerateServiceEndpoint(endpoint, out endpointElement);
            }
            ThrowOnErrors(generator.Errors);

            using (var writer = new StreamWriter(options["out"]))
            using (CodeDomProvider provider = CodeDomProvider.CreateProvider("cs"))
                provider.GenerateCodeFromCompileUnit(codeUnit, writer, new CodeGeneratorOptions());
            configuration.Save();
        }

        /// <summary>
        /// The WSDL or schema of a file or URL, read with its location so that the imports naming
        /// the other inputs resolve to them.
        /// </summary>
        private static MetadataSection ReadSection(string input)
        {
            using (XmlReader reader = XmlReader.Create(input))
            {
                reader.MoveToContent();
                if (reader.NamespaceURI == WSDL_NAMESPACE)
                    return MetadataSection.CreateFromServiceDescription(System.Web.Services.Description.ServiceDescription.Read(reader));
                return MetadataSection.CreateFromSchema(XmlSchema.Read(reader, null));
            }
        }

        private static void ThrowOnErrors(IEnumerable<MetadataConversionError> errors)
        {
            string messages = string.Join(Environment.NewLine, errors.Where(e => !e.IsWarning).Select(e => e.Message));
            if (messages.Length > 0)
                throw new InvalidOperationException(messages);
        }
        #endregion
    }
}
