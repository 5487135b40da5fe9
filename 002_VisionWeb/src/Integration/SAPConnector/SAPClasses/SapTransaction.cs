using System.Collections.Generic;
using SAP.Middleware.Connector;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// The functions that join one transaction, in the order they were added.
    /// </summary>
    public class SapTransaction
    {
        #region Variables
        private readonly List<IRfcFunction> functions = new List<IRfcFunction>();
        #endregion

        #region Methods
        /// <summary>
        /// Adds the function after the others.
        /// </summary>
        public void AddFunction(IRfcFunction function)
        {
            functions.Add(function);
        }
        #endregion
    }
}
