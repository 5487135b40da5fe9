/*
 * Serves ClassTreeBuilderForMapControl's recursion: it reads the name, type and length of each
 * field of a branch's structure by index, then turns one field into the parameters of its child
 * branch. Every method reads StructureMetadata, so it must not be null.
 */
using System;
using Prirenor.Injection.Attributes;
using SAP.Middleware.Connector;
using Vision.Web.Integration.SAPConnector.SAPClasses.VOs;

namespace Vision.Web.Integration.SAPConnector.SAPClasses.UtilServices
{
    /// <summary>
    /// Reads the fields of the structure a class tree branch is built from.
    /// </summary>
    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.Transient)]
    internal class RfcStructureMetadataUtil : IRfcStructureMetadataUtil
    {
        public int GetFieldCount(ClassTreeBuilderParameters parameters)
        {
            // Build checks for null StructureMetadata before looping, so this is only reached for
            // structures and table lines.
            return parameters.StructureMetadata.FieldCount;
        }

        public RfcFieldMetadata GetFieldByIndex(ClassTreeBuilderParameters parameters, int index)
        {
            // Index is 0-based, from 0 up to FieldCount minus 1.
            return parameters.StructureMetadata[index];
        }

        public String GetFieldName(ClassTreeBuilderParameters parameters, int index)
        {
            return GetFieldByIndex(parameters, index).Name;
        }

        public RfcDataType GetFieldDataType(ClassTreeBuilderParameters parameters, int index)
        {
            return GetFieldByIndex(parameters, index).DataType;
        }

        public int GetFieldNucLength(ClassTreeBuilderParameters parameters, int index)
        {
            return GetFieldByIndex(parameters, index).NucLength;
        }

        /// <summary>
        /// A table field's branch is built from its line type, a structure field's from its
        /// structure; a scalar field's has no structure.
        /// </summary>
        public ClassTreeBuilderParameters GetClassTreeBuilderParametersFromField(ClassTreeBuilderParameters parameters,
            String branchNameField, RfcDataType rfcDataTypeField, int index)
        {
            RfcFieldMetadata field = GetFieldByIndex(parameters, index);
            RfcStructureMetadata structureMetadata = null;
            // Any other type leaves the structure null, which makes Build return the child as a
            // leaf.
            if (rfcDataTypeField == RfcDataType.TABLE)
                structureMetadata = field.ValueMetadataAsTableMetadata.LineType;
            else if (rfcDataTypeField == RfcDataType.STRUCTURE)
                structureMetadata = field.ValueMetadataAsStructureMetadata;

            // Name and type come from the caller, which Build reads from the same index; the
            // length is read here.
            return new ClassTreeBuilderParameters(branchNameField, rfcDataTypeField, field.NucLength, structureMetadata);
        }
    }
}
