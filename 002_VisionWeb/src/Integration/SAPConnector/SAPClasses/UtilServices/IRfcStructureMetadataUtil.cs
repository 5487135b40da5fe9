/*
 * Declares lookups of per-field metadata for an RFC structure selected by builder parameters, with
 * each field addressed by an integer index next to a field count.
 */
using System;
using SAP.Middleware.Connector;
using Vision.Web.Integration.SAPConnector.SAPClasses.VOs;

namespace Vision.Web.Integration.SAPConnector.SAPClasses.UtilServices {
    public interface IRfcStructureMetadataUtil {
        int GetFieldCount(ClassTreeBuilderParameters parameters);
        RfcFieldMetadata GetFieldByIndex(ClassTreeBuilderParameters parameters, int index);
        String GetFieldName(ClassTreeBuilderParameters parameters, int index);
        RfcDataType GetFieldDataType(ClassTreeBuilderParameters parameters, int index);
        int GetFieldNucLength(ClassTreeBuilderParameters parameters, int index);
        /// <summary>
        /// Returns builder parameters derived from the field at the given index, which also takes
        /// that field's name and RFC data type.
        /// </summary>
        ClassTreeBuilderParameters GetClassTreeBuilderParametersFromField(ClassTreeBuilderParameters parameters, 
        String branchNameField, RfcDataType rfcDataTypeField, int index);
    }
}
