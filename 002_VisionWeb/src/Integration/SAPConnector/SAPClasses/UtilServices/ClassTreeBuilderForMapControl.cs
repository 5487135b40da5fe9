using System;
using System.Data;
using Prirenor.Injection.Attributes;
using SAP.Middleware.Connector;
using Vision.Web.Integration.SAPConnector.SAPClasses.VOs;

namespace Vision.Web.Integration.SAPConnector.SAPClasses.UtilServices
{
    /// <summary>
    /// Builds the tree of a function parameter's type: the parameter, and for a structure or table
    /// each field of it, down to the scalars.
    /// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
    internal class ClassTreeBuilderForMapControl : IClassTreeBuilderForMapControl
    {
        private readonly IRfcStructureMetadataUtil _metadataUtil;

        public ClassTreeBuilderForMapControl(IRfcStructureMetadataUtil metadataUtil)
        {
            _metadataUtil = metadataUtil;
        }

        /// <summary>
        /// The branch of the parameters with a child for each field of its structure.
        /// </summary>
        public SAPStructure Build(ClassTreeBuilderParameters parameters)
        {
            var branch = new SAPStructure
            {
                Name = parameters.BranchName,
                SAPType = parameters.DataType.ToString(),
                Length = parameters.NucLength,
                DotNetType = GetDotNetType(parameters.DataType, parameters.NucLength)
            };

            if (parameters.StructureMetadata == null)
                return branch;

            for (int i = 0; i < _metadataUtil.GetFieldCount(parameters); i++)
            {
                var fieldParameters = _metadataUtil.GetClassTreeBuilderParametersFromField(parameters,
                    _metadataUtil.GetFieldName(parameters, i), _metadataUtil.GetFieldDataType(parameters, i), i);
                branch.Children.Add(Build(fieldParameters));
            }

            return branch;
        }

        /// <summary>
        /// The .NET type a value of the SAP type is read back as, as SapCommandLogic reads it: NUM
        /// by its length, the types without a number or date form as string.
        /// </summary>
        private Type GetDotNetType(RfcDataType dataType, int length)
        {
            switch (dataType)
            {
                case RfcDataType.BYTE: return typeof(byte[]);
                case RfcDataType.INT1: return typeof(byte);
                case RfcDataType.INT2: return typeof(short);
                case RfcDataType.INT4: return typeof(int);
                case RfcDataType.FLOAT: return typeof(double);
                case RfcDataType.DATE: return typeof(DateTime);
                case RfcDataType.STRUCTURE:
                case RfcDataType.TABLE: return typeof(DataTable);
                case RfcDataType.NUM: return length <= 9 ? typeof(int) : length <= 19 ? typeof(long) : typeof(string);
                default: return typeof(string);
            }
        }
    }
}
