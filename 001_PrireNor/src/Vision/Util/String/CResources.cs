using System;
using System.Reflection;
using System.Resources;

namespace Vision.Util.String
{
    /// <summary>
    /// Class that provide the ability to retrieve string resources from external resources and different assemblies.
    /// </summary>
    public abstract class CResources
    {
        /// <summary>
        /// Retrieves a string from an alternative resource's assembly and an specified namespace and resource name.
        /// </summary>
        /// <param name="sResourceId">Id of the resource to retrieve.</param>
        /// <param name="sResourceName">Name of the resource file containing the specified resource.</param>
        /// <param name="assembly">Assembly containing the resource file specified in the second parameter.</param>
        /// <param name="bShowDefaultMsg">When the specified resource is not found, and this parameter is False, the method returns
        /// and empty string. In the other case, the procedure returns a message with the given resource id, in order to know which
        /// resource is missing in the resource file.</param>
        /// <returns>The resource specified by the first parameter, or if it is not found, two other results depending on
        /// parameter bShowDefaultMsg.</returns>
        public static string GetResourceStringFromAssembly(string sResourceId, string sResourceName, Assembly assembly, bool bShowDefaultMsg)
        {
            // Declared outside the try so the finally block can reach it.
            ResourceManager resourceMngr = null;

            try
            {
                // The constructor does not open the resource file; a missing or misnamed file only
                // fails at GetString with MissingManifestResourceException, which the catch below
                // turns into the fallback.
                resourceMngr = new ResourceManager(sResourceName, assembly);
                // GetString looks in the current UI culture first and falls back to the neutral
                // resources; it returns null when the key is absent from every set it checks.
                string sRes = resourceMngr.GetString(sResourceId);
                // A null result means the file was found but has no entry for this key; the
                // fallback text is the same as when the lookup throws.
                if (sRes == null)
                    return bShowDefaultMsg ?

                      "Message not defined in resources: " + sResourceId :
                      string.Empty;
                else
                    return resourceMngr.GetString(sResourceId);
            }
            catch
            {
                // Any failure, including a null id or assembly, ends here, so callers never
                // receive an exception and cannot tell a missing file from a missing key.
                return bShowDefaultMsg ?
                      "Message not defined in resources: " + sResourceId :
                      string.Empty;
            }
            finally
            {
                if (resourceMngr != null)
                    resourceMngr = null;
            }
        }

        /// <summary>
        /// Retrieves a string from an alternative resource's assembly, when the resource's name is unknown we use only the
        /// assembly reference to find the resource on the assembly.
        /// </summary>
        /// <param name="sResourceId">Id of the resource to retrieve.</param>
        /// <param name="assembly">Assembly containing the resource file.</param>
        /// <param name="bShowDefaultMsg">When the specified resource is not found, and this parameter is False, the method returns
        /// and empty string. In the other case, the procedure returns a message with the given resource id, in order to know which
        /// resource is missing in the resource file.</param>
        /// <returns>The resource specified by the first parameter, or if it is not found, two other results depending on
        /// parameter bShowDefaultMsg.</returns>
        public static string GetResourceStringFromAssembly(string sResourceId, Assembly assembly, bool bShowDefaultMsg)
        {
            ResourceManager resourceMngr = null;
            string strResName;
            string[] aryStringRes;
            string sRes;
            try
            {
                aryStringRes = assembly.FullName.Trim().Split(',', ' ');
                // Gives "Acme.Sales.Resources.TxtRsrc", so the assembly's root namespace must
                // equal its simple name and the strings must sit in Resources/TxtRsrc.resx, or
                // every lookup falls back.
                strResName = aryStringRes[0] + ".Resources.TxtRsrc";

                resourceMngr = new ResourceManager(strResName, assembly);
                sRes = resourceMngr.GetString(sResourceId);
                if (sRes == null)
                    return bShowDefaultMsg ?
                      "Message not defined in resources: " + sResourceId :
                      string.Empty;
                else
                    return resourceMngr.GetString(sResourceId);
            }
            catch
            {
                // Same fallback rule as the key-not-found branch, so output depends only on
                // bShowDefaultMsg.
                return bShowDefaultMsg ?
                      "Message not defined in resources: " + sResourceId :
                      string.Empty;
            }
            finally
            {
                if (resourceMngr != null)
                    resourceMngr = null;
            }
        }

        /// <summary>
        /// Retrieves a string from an alternative resource's assembly, when the resource's name is unknown we use only the
        /// assembly reference to find the resource on the assembly.
        /// </summary>
        /// <param name="sResourceId">Id of the resource to retrieve.</param>
        /// <param name="assembly">Assembly containing the resource file.</param>
        /// <param name="sDefaultMsg">Text returned when the specified resource is not found.</param>
        /// <returns>The resource specified by the first parameter, or sDefaultMsg if it is not found.</returns>
        public static string GetResourceStringFromAssembly(string sResourceId, Assembly assembly, string sDefaultMsg)
        {
            ResourceManager resourceMngr = null;
            string strResName;
            string[] aryStringRes;
            string sRes;
            try
            {
                aryStringRes = assembly.FullName.Trim().Split(',', ' ');
                strResName = aryStringRes[0] + ".Resources.TxtRsrc";

                resourceMngr = new ResourceManager(strResName, assembly);
                sRes = resourceMngr.GetString(sResourceId);
                if (sRes == null)
                    return sDefaultMsg;
                else
                    return resourceMngr.GetString(sResourceId);
            }
            catch
            {
                // sDefaultMsg is returned as given, so a null default yields null rather than an
                // empty string.
                return sDefaultMsg;
            }
            finally
            {
                if (resourceMngr != null)
                    resourceMngr = null;
            }
        }

        /// <summary>
        /// Retrieves a string from calling assembly.
        /// </summary>
        /// <param name="sResourceId">Id of the resource to retrieve.</param>
        /// <param name="sDefaultMsg">Default text for the specified resource is not found.</param>
        /// <returns>The resource specified by the first parameter, or sending text.</returns>
        public static string GetResourceString(string sResourceId, string sDefaultMsg)
        {
            ResourceManager resourceMngr = null;
            string strResName;
            string[] aryStringRes;
            string sRes;
            Assembly execAssembly;

            try
            {
                // GetCallingAssembly resolves the assembly of the method that called this one, so
                // moving this line into a shared helper would make it search this library's
                // assembly instead of the caller's.
                execAssembly = Assembly.GetCallingAssembly();
                aryStringRes = execAssembly.FullName.Trim().Split(',', ' ');
                strResName = aryStringRes[0] + ".Resources.TxtRsrc";

                resourceMngr = new ResourceManager(strResName, execAssembly);
                sRes = resourceMngr.GetString(sResourceId);
                // A null result means the key is missing from the caller's TxtRsrc resources; the
                // caller's own default text is returned.
                if (sRes == null)
                    return sDefaultMsg;
                else
                    return sRes;
            }
            catch
            {
                // Failures such as a missing resource file or a null id fall back to sDefaultMsg
                // unchanged, which may itself be null.
                return sDefaultMsg;
            }
            finally
            {
                if (resourceMngr != null)
                    resourceMngr = null;
            }
        }
       
    }
}
