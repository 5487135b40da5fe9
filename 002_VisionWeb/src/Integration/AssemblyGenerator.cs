using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using Prirenor.Injection.Attributes;
using Microsoft.CSharp;

namespace Vision.Web.Integration
{
	/// <summary>
	///  Generate dll assembly from proxy class *.cs
	/// </summary>
	[Serializable]
	[DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
	internal class AssemblyGenerator : IAssemblyGenerator
	{
		/// <summary>
		/// Generating dll assembly
		/// </summary>
		public Assembly Generate(string csPath, string assemblyName )
		{
			// Both catches wrap every failure in ApplicationException, so callers only ever see
			// that type; any other failure is reported as a connection problem.
			try
			{
        string sourcecode = File.ReadAllText(Path.Combine(csPath, assemblyName + ".cs"));
        // Must run before compiling: a generated property named System would shadow the System
        // namespace inside the proxy class.
        sourcecode = RenameSystemProps(sourcecode);
        string[] strSource = { sourcecode } ;
        // References are resolved by file name from the framework directory; the generated proxy
        // needs both WCF and ASMX serialization types.
        string[] assemblyReferences = new string[] { "System.ServiceModel.dll", "System.dll", "System.Data.dll", "System.Xml.dll", "System.Web.dll", "System.Web.Services.dll", "System.Runtime.Serialization.dll" };

				using(CSharpCodeProvider provider = new CSharpCodeProvider())
				{
					CompilerParameters cp = new CompilerParameters();

					// Generate a class library
					cp.OutputAssembly = Path.Combine (csPath, assemblyName + ".dll");
					// The assembly is written to disk next to the source, so the .dll path must be
					// writable and is overwritten on each run.
					cp.GenerateInMemory = false;
					cp.TreatWarningsAsErrors = false;

					foreach (string reference in assemblyReferences)
					{
						cp.ReferencedAssemblies.Add(reference);
					}

					// Compile the code and get the results
          CompilerResults results = provider.CompileAssemblyFromSource(cp, strSource);

          // Warnings are ignored; only errors abort, and all error texts are joined into one
          // message.
          if (results.Errors.HasErrors)
					{
						string msg = "Error generating proxy for: " + assemblyName + "\n\r";
						foreach (CompilerError err in results.Errors)
						{
							msg += "\r\n" + err.ErrorText;	
						} 
						
						throw new ApplicationException(msg);
					}

					// LoadFrom locks the file for the life of the AppDomain, so a later Generate
					// with the same name cannot overwrite it in that process.
					return Assembly.LoadFrom(cp.OutputAssembly);
				}
			}
			catch(FileNotFoundException ex)
			{
				throw new ApplicationException(string.Format( "Could not generate proxy assembly: {0}",ex.Message), ex);
			}
			catch(Exception ex)
			{
				throw new ApplicationException(string.Format("Could not connect to Web Service: {0}", ex.Message),ex);
			}
		}

    /// <summary>
    /// Rename System properties of the WSDL proxy class
    /// </summary>
    /// <param name="claseProxy"></param>
    /// <returns></returns>
    private string RenameSystemProps(string claseProxy)
    {
      // Matches only CRLF line endings and a position above zero. Each pass renames one
      // occurrence, so the loop ends once none are left.
      while (claseProxy.IndexOf("public string System\r\n") > 0)
      {
        int init = claseProxy.LastIndexOf("public string System\r\n");

        string parteInicial = claseProxy.Substring(0, init);
        string final = claseProxy.Substring(init);

        // 46 is the length of the attribute prefix, so the insert lands right after the opening
        // parenthesis. When the property carries no XmlElementAttribute of its own (none after the
        // end of the previous member), a new attribute is written just before the property.
        int finInc = parteInicial.LastIndexOf("[System.Xml.Serialization.XmlElementAttribute(");
        int limite = parteInicial.LastIndexOfAny(new char[] { ';', '{', '}' });

        string nuevoInicio;
        if (finInc >= 0 && finInc > limite)
        {
          nuevoInicio = parteInicial.Insert(finInc + 46, "ElementName=\"System\", ");
        }
        else
        {
          string sangria = parteInicial.Substring(parteInicial.LastIndexOf('\n') + 1);
          nuevoInicio = parteInicial + "[System.Xml.Serialization.XmlElementAttribute(ElementName=\"System\")]\r\n" + sangria;
        }
        // ElementName keeps the wire name "System" while the C# member becomes Sys_ba.
        final = final.Replace("public string System\r\n", "public string Sys_ba\r\n");

        claseProxy = nuevoInicio + final;

      }

      return claseProxy; //para proxys c#
    }
  }

}
