using SAP.Middleware.Connector;

namespace Vision.Web.Integration.SAPConnector.SAPClasses.VOs
{
    /// <summary>
    /// What the class tree of one branch is built from: its name, type and length, and the
    /// structure of its fields for a structure or table.
    /// </summary>
    public class ClassTreeBuilderParameters
    {
        /// <summary>
        /// Parameters of a branch.
        /// </summary>
        public ClassTreeBuilderParameters(string branchName, RfcDataType dataType, int nucLength, RfcStructureMetadata structureMetadata)
        {
            BranchName = branchName;
            DataType = dataType;
            NucLength = nucLength;
            StructureMetadata = structureMetadata;
        }

        /// <summary>
        /// The branch's name.
        /// </summary>
        public string BranchName { get; }

        /// <summary>
        /// The branch's type.
        /// </summary>
        public RfcDataType DataType { get; }

        /// <summary>
        /// The branch's length.
        /// </summary>
        public int NucLength { get; }

        /// <summary>
        /// The structure (or table line) of the branch's fields; null for a scalar.
        /// </summary>
        public RfcStructureMetadata StructureMetadata { get; }
    }
}
