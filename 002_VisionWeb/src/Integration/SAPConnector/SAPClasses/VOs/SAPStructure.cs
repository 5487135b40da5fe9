using System;
using System.Collections.Generic;
using Prirenor.BusinessEntities.Mapping;

namespace Vision.Web.Integration.SAPConnector.SAPClasses.VOs
{
    /// <summary>
    /// A node of the tree of a SAP function's types that the data-mapping control shows: a
    /// parameter or field, with the fields of its structure or table line as children.
    /// </summary>
    public class SAPStructure : ClassTree
    {
        /// <summary>
        /// The parameter's or field's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The RfcDataType name, such as "CHAR", "STRUCTURE" or "TABLE".
        /// </summary>
        public string SAPType { get; set; }

        /// <summary>
        /// The length.
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// The .NET type the value is read back as (DataTable for a structure or table).
        /// </summary>
        public Type DotNetType { get; set; }

        /// <summary>
        /// The fields of a structure or table line; empty for a scalar.
        /// </summary>
        public List<SAPStructure> Children { get; } = new List<SAPStructure>();
    }
}
