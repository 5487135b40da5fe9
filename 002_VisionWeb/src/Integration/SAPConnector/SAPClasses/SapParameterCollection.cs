using System.Collections.Generic;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    /// <summary>
    /// An input value of a command.
    /// </summary>
    public class SapParameter
    {
        #region Properties
        /// <summary>
        /// The function parameter's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value: a scalar, or a DataTable for a structure or table.
        /// </summary>
        public object Value { get; set; }
        #endregion
    }

    /// <summary>
    /// The input values of a command, in the order they were added.
    /// </summary>
    public class SapParameterCollection : List<SapParameter>
    {
        #region Methods
        /// <summary>
        /// Adds the value of the parameter.
        /// </summary>
        public void Add(string name, object value)
        {
            Add(new SapParameter { Name = name, Value = value });
        }
        #endregion
    }
}
