/*
 * Runs an SAP remote function for an ISapCommand and turns its parameters into .NET values.
 * Execute first reads the function's metadata, then ExecuteRfc creates the function and copies
 * each command parameter into it. DataTable values become SAP tables or structures, and scalars
 * are converted to a type derived from the SAP field. ExecuteRfc then adds the function to the
 * command's transaction, if there is one, and invokes it on the connection's destination.
 * SetValues reads every parameter back, turning tables and structures into DataTables, with nested
 * ones stored as DataTable cells. GetCorrespondingDotNetType sets both the DataTable column types
 * and the inbound conversions, so both directions share one type mapping.
 */
using System;
using Prirenor.BusinessEntities.Mapping;
using Prirenor.UtilCommon;
using Vision.Web.Integration.SAPConnector.SAPClasses.VOs;
using System.Collections.Generic;
using System.Linq;
using Prirenor.Injection.Attributes;

namespace Vision.Web.Integration.SAPConnector.SAPClasses
{
    using System.Collections.Generic;
    using System.Data;
    using System.Xml;
    using VOs;
    using CustomExceptions;
    using SAP.Middleware.Connector;
    using Prirenor.UtilCommon;

    [DefaultInterfaceImplementation(LifetimeScope = LifetimeScopeType.InstancePerRequest)]
    internal class SapCommandLogic : ISapCommandLogic
    {
        /// <summary>
        /// Connector access used for function creation, table lookup and per-field type and length
        /// queries by ExecuteRfc and the value writers.
        /// </summary>
        private readonly ISapCommandFacade _sapCommandFacade;
        /// <summary>
        /// Builds the SAPStructure stored in each FunctionParameter.TypeDefinition; SetValues later
        /// reads its DotNetType to convert scalar results.
        /// </summary>
        private readonly UtilServices.IClassTreeBuilderForMapControl _classTreeBuilder;

        public SapCommandLogic(ISapCommandFacade sapCommandFacade, UtilServices.IClassTreeBuilderForMapControl classTreeBuilder)
        {
            _sapCommandFacade = sapCommandFacade;
            _classTreeBuilder = classTreeBuilder;
        }

        /// <summary>
        /// Gets the function metadata.
        /// </summary>
        public SAPFunction GetFunctionMetadata(ISapCommand sapCommand)
        {
            var functionMetadata = new SAPFunction();

            // With SapCommand, reading Repository throws NSAPConnectorException when no connection
            // is set. During Execute, a missing connection therefore surfaces here, before
            // ExecuteRfc's own check.
            var metadata = _sapCommandFacade.GetFunctionMetadata(sapCommand.Repository, sapCommand.CommandText);

            functionMetadata.Name = metadata.Name;
            functionMetadata.Description = metadata.GetDescription();
            functionMetadata.Elements = new List<FunctionParameter>();

            // Builds one FunctionParameter per SAP parameter in the metadata's index order;
            // Execute returns its values in this same order.
            for (int i = 0; i < metadata.ParameterCount; i++)
            {
                var param = new FunctionParameter();

                param.DefatultValue = metadata[i].DefaultValue;
                param.Direction = GetDirection(metadata[i].Direction);
                param.Name = metadata[i].Name;
                param.Optional = metadata[i].Optional;
                // Keeps the enum name, such as TABLE or STRUCTURE, as a string. SetValues and
                // ExecuteRfc compare against these exact names to choose the table, structure or
                // scalar path.
                param.SAPType = metadata[i].DataType.ToString();

                // The type tree is built after Name is assigned because the builder receives the
                // parameter's name.
                param.TypeDefinition = GetClassTreeForFunctionParameter(param, metadata[i]);

                functionMetadata.Elements.Add(param);
            }

            // Exception metadata is gathered after all parameters; its order follows the
            // function's exception indexes.
            functionMetadata.Exceptions = this.GetFunctionExceptionMetadata(metadata);

            return functionMetadata;
        }


        /// <summary>
        /// Executes the command and returns a list of parameters after populating them from connector
        /// </summary>
        /// <returns>The output parameters.</returns>
        public List<SAPParameterValue> Execute(ISapCommand sapCommand)
        {
            var outputParameters = new List<SAPParameterValue>();

            var functionMetadata = this.GetFunctionMetadata(sapCommand);
            // ExecuteRfc needs the metadata to tell table and structure parameters apart from
            // scalars when filling inputs.
            var function = this.ExecuteRfc(sapCommand, functionMetadata);

            // Every parameter, import ones included, is read back from the invoked function, so
            // the result has one entry per metadata element and not only the exports.
            for (int i = 0; i < functionMetadata.Elements.Count; i++)
            {
                var parameter = new SAPParameterValue();

                parameter.FunctionElement = functionMetadata.Elements[i];

                this.SetValues(parameter, functionMetadata.Elements[i], function);
                outputParameters.Add(parameter);
            }

            return outputParameters;
        }

        private SAPStructure GetClassTreeForFunctionParameter(FunctionParameter functionParameter, RfcParameterMetadata rfcParameterMetadata)
        {
            // Stays null for scalar parameters, so the builder then has only the name, the SAP
            // type and NucLength to work from.
            RfcStructureMetadata rfcStructureMetadata = null;

            if (rfcParameterMetadata.DataType == RfcDataType.TABLE)
            {
                // For a table parameter the builder describes one line, so it receives the line
                // type rather than the table metadata.
                rfcStructureMetadata = rfcParameterMetadata.ValueMetadataAsTableMetadata.LineType;
            }
            else if (rfcParameterMetadata.DataType == RfcDataType.STRUCTURE)
            {
                rfcStructureMetadata = rfcParameterMetadata.ValueMetadataAsStructureMetadata;
            }

            var classTreeParams = new ClassTreeBuilderParameters(functionParameter.Name, rfcParameterMetadata.DataType, rfcParameterMetadata.NucLength, rfcStructureMetadata);

            return _classTreeBuilder.Build(classTreeParams);
        }

        /// <summary>
        /// Gets the metadata information for function raised exceptions 
        /// </summary>
        /// <param name="functionMetadata">RFC functionmetadata object</param>
        /// <returns>
        /// A List of exception class elements, the information included are
        /// The Key that identifies the exception and the Description associated to it
        /// </returns>
        private List<SAP_BAPI_Exception> GetFunctionExceptionMetadata(RfcFunctionMetadata functionMetadata)
        {
            // An empty list is returned when the function declares no ABAP exceptions.
            var functionExceptions = new List<SAP_BAPI_Exception>();

            for (int i = 0; i < functionMetadata.ExceptionCount; i++)
            {
                var abapException = functionMetadata.GetAbapException(i);
                var exception = new SAP_BAPI_Exception();

                exception.Documentation = null;
                // Each entry keeps the exception's Key and Documentation in the metadata's index
                // order.
                exception.Key = abapException.Key;
                exception.Documentation = abapException.Documentation;

                functionExceptions.Add(exception);
            }

            return functionExceptions;
        }

        /// <summary>
        /// Converts a SAP direction to app-local Direction enum
        /// </summary>
        /// <param name="sapDirection">SAP parameter direction</param>
        /// <returns>Direction coresponding to the specified SAP parameter</returns>
        private Direction GetDirection(RfcDirection rfcDirection)
        {
            // IMPORT and EXPORT map directly and TABLES maps to TABLE.
            switch (rfcDirection)
            {
                case RfcDirection.IMPORT:
                    return Direction.IMPORT;
                case RfcDirection.EXPORT:
                    return Direction.EXPORT;
                case RfcDirection.TABLES:
                    return Direction.TABLE;
            }

            // Any other RFC direction, such as CHANGING, falls through to here and is also
            // reported as TABLE.
            return Direction.TABLE;
        }

        /// <summary>
        /// Adds data to the class tree specified as parameter
        /// </summary>
        /// <param name="classTree">Class tree on which </param>
        /// <param name="dataField">Nombre del dato que se desea guardar</param>
        /// <param name="data">Dato a guardar</param>
        private void AddDataToClassTree(ClassTree classTree, string dataField, string data)
        {
            // Wraps the single field/value pair in a dictionary so it can be merged with an
            // existing annotation or used to generate a new one.
            var annotations = new Dictionary<string, string>();

            annotations.Add(dataField, data);

            // An existing annotation is extended; otherwise a new one is generated under the
            // ParamTypeTree name.
            if (classTree.Annotation != null)
                classTree.Annotation.AddToAnnotation(annotations);
            else
                classTree.Annotation = UtilCommons.GenerateAnnotation("ParamTypeTree", annotations);
        }


        /// <summary>
        /// Sets the values in the parameter Value property for the specified parameter element
        /// </summary>
        /// <param name="elementValue">Value container</param>
        /// <param name="functionParameter">Parameter metadata</param>
        /// <param name="rfcFunction">RFC function object with the parameter data inside</param>
        private void SetValues(SAPParameterValue elementValue, FunctionParameter functionParameter, IRfcFunction rfcFunction)
        {
            DataTable dataTable = null;

            try
            {
                dataTable = new DataTable();

                // SAPType holds RfcDataType names set in GetFunctionMetadata. TABLE and STRUCTURE
                // results become DataTables, and anything else is read as a single object.
                if (functionParameter.SAPType == "TABLE")
                {
                    var rfcTable = rfcFunction.GetTable(functionParameter.Name);

                    // The columns must exist before populating, because the Populate methods walk
                    // the DataTable's columns to decide which SAP fields to read.
                    dataTable = ConvertRfcTableToDataTable(rfcTable.Metadata.LineType, functionParameter.Name);
                    this.PopulateDataTableFromRfcTable(rfcTable, dataTable);
                    elementValue.Value = dataTable;
                }
                else if (functionParameter.SAPType == "STRUCTURE")
                {
                    var rfcStructure = rfcFunction.GetStructure(functionParameter.Name);

                    dataTable = ConvertRfcTableToDataTable(rfcStructure.Metadata, functionParameter.Name);
                    // A structure becomes a DataTable with exactly one row.
                    this.PopulateDataTableFromRfcStructure(rfcStructure, dataTable);
                    elementValue.Value = dataTable;
                }
                else
                {
                    // A null result skips every conversion and is stored as null.
                    var value = rfcFunction.GetObject(functionParameter.Name);

                    if (value != null)
                    {
                        if (functionParameter.TypeDefinition.DotNetType == typeof (string))
                        {
                            // Backslashes are doubled before quotes are escaped, so the backslash
                            // added in front of a quote is not doubled again. For example, a"b\c
                            // becomes a\"b\\c.
                            value = value.ToString().Replace(@"\", @"\\").Replace("\"", @"\""");
                        }
                        else if (functionParameter.TypeDefinition.DotNetType == typeof(DateTime))
                        {
                            // The date is re-read as text instead of using the object from
                            // GetObject. The all-zero SAP date has no valid year for XmlConvert,
                            // so it is replaced with 0001-01-01 before parsing.
                            value = XmlConvert.ToDateTime(rfcFunction.GetString(functionParameter.Name).Replace("0000-00-00", "0001-01-01"), XmlDateTimeSerializationMode.Unspecified);
                        }

                        // Converts the value to the type tree's DotNetType. Already-converted
                        // strings and dates stay as they are; other values go through IConvertible
                        // and throw here if they cannot convert.
                        value = Convert.ChangeType(value, functionParameter.TypeDefinition.DotNetType);
                    }

                    elementValue.Value = value;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
            }
        }


        /// <summary>
        /// Executes the Command and returns an RfcFunction containing the return parameters, which can enumerated.
        /// </summary>
        /// <returns>An RfcFunction object whose parameters can be enumerated.</returns>
        /// <exception cref="NSAPConnectorException">If no CommandText exists or no connection has been set</exception>
        private IRfcFunction ExecuteRfc(ISapCommand command, SAPFunction functionMetadata)
        {
            var commmandText = _sapCommandFacade.GetCommandText(command);

            // The text is checked before the connection, and both are checked before Repository is
            // read.
            if (string.IsNullOrEmpty(commmandText))
            {
                throw new NSAPConnectorException("Command text cannot be null or empty.");
            }

            if (_sapCommandFacade.GetConnection(command) == null)
            {
                throw new NSAPConnectorException("Connection is not set.");
            }

            var function = _sapCommandFacade.GetFunction(command.Repository, commmandText);

            // Parameters are applied in collection order, and each is matched to metadata by
            // exact, case-sensitive name.
            foreach (var param in _sapCommandFacade.GetCommandParameters(command))
            {
                string paramName = param.Name;

                if (functionMetadata != null)
                {
                    // FirstOrDefault gives null when no metadata element has this name; such a
                    // parameter skips the switch and takes the scalar path below.
                    var sapTypeOfParamOfFunction = functionMetadata.Elements.Where(f => f.Name.Equals(paramName)).Select(f => f.SAPType).FirstOrDefault();

                    if (sapTypeOfParamOfFunction != null)
                    {
                        switch (sapTypeOfParamOfFunction)
                        {
                            case "TABLE":
                                var rfcTable = _sapCommandFacade.GetTable(function, paramName);

                                if (param.Value != null)
                                {
                                    // A value that is not a DataTable becomes null under the as
                                    // cast, and SetValuesForTable then returns without adding
                                    // lines.
                                    var table = param.Value as DataTable;

                                    this.SetValuesForTable(rfcTable, table);
                                }
                                // continue keeps table and structure parameters out of the scalar
                                // conversion below.
                                continue;
                            case "STRUCTURE":
                                var rfcStructure = function.GetStructure(paramName);

                                if (param.Value != null)
                                {
                                    var table = param.Value as DataTable;

                                    this.SetValuesForStructure(rfcStructure, table);
                                }
                                continue;
                        }
                    }

                    // The element's SAP type and NucLength drive the conversion. For example, a
                    // NUM field of length 6 with the value "000042" is set as the int 42.
                    RfcElementMetadata structureMetadata = function.GetElementMetadata(paramName);
                    object newValue = this.SetValueForField(structureMetadata, param.Value);

                    function.SetValue(paramName, newValue);
                }
                else
                {
                    // Without metadata the raw value is set unconverted.
                    function.SetValue(paramName, param.Value);   
                }
            }

            if (command.Transaction != null)
            {
                // The function is handed to the transaction before the invoke below.
                command.Transaction.AddFunction(function);
            }

            try
            {
                var destination = _sapCommandFacade.GetDestination(command);

                function.Invoke(destination);
            }
            catch (RfcAbapException ex)
            {
                // An ABAP exception raised by the function is rethrown as ABAPException carrying
                // its key and message, with the original as the inner exception; other failures
                // propagate unchanged.
                throw new ABAPException(ex.Key, ex.Message, ex);
            }

            return function;
        }

        /// <summary>
        /// Gets the value pairs.
        /// </summary>
        /// <param name="sapField">The rfc field</param>
        /// <param name="sapValue">the Rfc value into the field</param>
        /// <returns>
        /// A new value convereted from sap object
        /// </returns>
        private object SetValueForField(RfcElementMetadata sapField, object sapValue)
        {
            // The target type comes from the SAP element's type and length, not from the value's
            // own type.
            Type type = this.GetCorrespondingDotNetType(sapField.DataType.ToString(), sapField.NucLength);

            // Null values and values whose text is empty are returned unchanged, so an empty
            // string is set as-is instead of being parsed.
            if (sapValue != null && !string.IsNullOrEmpty(sapValue.ToString()))
            {
                if (type == typeof(byte[]))
                {
                    // Binary fields expect base64 text; for example, "AQI=" becomes the two bytes
                    // 1 and 2.
                    sapValue = Convert.FromBase64String(sapValue.ToString());
                }

                // ChangeType uses the current culture, so parsing text such as "3.5" into a FLOAT
                // field depends on that culture's decimal separator.
                sapValue = Convert.ChangeType(sapValue, type);
            }
            
            return sapValue;
        }

        /// <summary>
        /// Sets the values for structures
        /// </summary>
        /// <param name="structure">SAP structure.</param>
        /// <param name="dt">Datatable with values</param>
        private void SetValuesForStructure(IRfcStructure structure, DataTable dt)
        {
            // A null table, which includes a non-DataTable value cast with as, leaves the
            // structure untouched.
            if (dt == null)
                return;

            // Every row writes into the same single structure, so with several rows a later row
            // overwrites fields set by an earlier one. Null and DBNull cells leave the previous
            // value in place.
            foreach (DataRow row in dt.Rows)
            {
                foreach (DataColumn column in dt.Columns)
                {
                    // Columns typed DataTable carry nested data. The SAP field's own type decides
                    // whether it is a table or a structure, and any other field type leaves the
                    // cell unused.
                    if (column.DataType == typeof(DataTable))
                    {
                        var dataType = _sapCommandFacade.GetFieldDataType(structure, column.ColumnName);

                        if (row[column.ColumnName] != null)
                        {
                            if (dataType == "TABLE")
                            {
                                var sapTable = structure[column.ColumnName].GetTable(true);

                                SetValuesForTable(sapTable, row[column.ColumnName] as DataTable);
                                // The nested table is filled recursively, then written back into
                                // the field.
                                structure[column.ColumnName].SetValue(sapTable);
                            }
                            else if (dataType == "STRUCTURE")
                            {
                                var subStructure = structure[column.ColumnName].GetStructure(true);

                                SetValuesForStructure(subStructure, row[column.ColumnName] as DataTable);
                                // The nested structure is filled recursively, then written back
                                // into the field.
                                structure[column.ColumnName].SetValue(subStructure);
                            }
                        }
                    }
                    else
                    {
                        // Scalar cells are converted to the .NET type derived from the SAP field's
                        // type and length before being set.
                        object newValue = this.GetValueWithPropperType(row, structure, column);

                        if (newValue != null && (!(newValue is DBNull)))
                        {
                            structure.SetValue(column.ColumnName, newValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the table values for rows and columns with the content of the datatable
        /// </summary>
        /// <param name="tableIn">Sap table currently used.</param>
        /// <param name="dt">Datatable whith values for the sap table</param>
        private void SetValuesForTable(IRfcTable tableIn, DataTable dt)
        {
            if (dt == null)
                return;

            foreach (DataRow dr in dt.Rows)
            {
                // Insert adds a line that CurrentRow then refers to, so each DataRow fills its own
                // SAP line; an empty DataTable adds none.
                tableIn.Insert();

                IRfcStructure row = tableIn.CurrentRow;

                foreach (DataColumn dc in dt.Columns)
                {
                    // Nested tables and structures are handled the same way as in
                    // SetValuesForStructure, but per line of this table.
                    if (dc.DataType == typeof(DataTable))
                    {
                        var dataType = _sapCommandFacade.GetFieldDataType(row, dc.ColumnName);

                        if (dr[dc.ColumnName] != null)
                        {
                            if (dataType == "TABLE")
                            {
                                var sapTable = row[dc.ColumnName].GetTable(true);

                                SetValuesForTable(sapTable, dr[dc.ColumnName] as DataTable);
                                // Writes the recursively filled nested table back into the current
                                // line's field.
                                row[dc.ColumnName].SetValue(sapTable);
                            }
                            else if (dataType == "STRUCTURE")
                            {
                                var structure = row[dc.ColumnName].GetStructure(true);

                                SetValuesForStructure(structure, dr[dc.ColumnName] as DataTable);
                                row[dc.ColumnName].SetValue(structure);
                            }
                        }
                    }
                    else
                    {
                        object newValue = this.GetValueWithPropperType(dr, row, dc);

                        if (newValue != null && (!(newValue is DBNull)))
                        {
                            // DBNull cells are skipped, so that field keeps whatever value the new
                            // line had.
                            row[dc.ColumnName].SetValue(newValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the value in the propper Type
        /// </summary>
        /// <param name="dr">The Data Row</param>
        /// <param name="row">The SAP row</param>
        /// <param name="dc">The Data Column</param>
        /// <returns></returns>
        private object GetValueWithPropperType(DataRow dr, IRfcStructure row, DataColumn dc)
        {
            // Type and length come from the SAP field, not the DataColumn. A string column holding
            // "12" therefore reaches an INT4 field as the int 12.
            string sapType = _sapCommandFacade.GetFieldDataType(row, dc.ColumnName);
            int dataTypeLength = _sapCommandFacade.GetFieldNucLength(row, dc.ColumnName);
            Type type = this.GetCorrespondingDotNetType(sapType, dataTypeLength);

            object newValue = dr[dc.ColumnName];

            // DBNull and empty strings both print as empty text and are returned unconverted;
            // callers then skip DBNull but set an empty string as-is.
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                if (type == typeof (byte[]))
                {
                    newValue = Convert.FromBase64String(newValue.ToString());
                }

                newValue = Convert.ChangeType(newValue, type);
            }

            return newValue;
        }

        /// <summary>
        /// Populates the DataTable from the RfcTable. If the rfcTable has sub-structures with more rows in it, they will be
        /// nested as datatables in a parent row.
        /// </summary>
        /// <param name="rfcTable">The RfcTable.</param>
        /// <param name="dataTable">The DataTable to populate.</param>
        private void PopulateDataTableFromRfcTable(IRfcTable rfcTable, DataTable dataTable)
        {
            for (int i = 0; i < rfcTable.RowCount; i++)
            {
                // CurrentIndex must be set first, because CurrentRow reads the line at that index.
                // One DataRow is added per SAP line, so a three-line table gives three rows.
                rfcTable.CurrentIndex = i;

                DataRow dataRow = dataTable.NewRow();

                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    // The columns were created from this same line type by
                    // ConvertRfcTableToDataTable, so each column name matches a field.
                    IRfcField rfcColumn = rfcTable.CurrentRow[dataColumn.ColumnName];

                    if (rfcColumn.Metadata.DataType == RfcDataType.TABLE)
                    {
                        var subTable = rfcColumn.GetTable();
                        var tableInTable = ConvertRfcTableToDataTable(
                            subTable.Metadata.LineType, 
                            rfcColumn.Metadata.Name);

                        // Recursion builds the nested table's own DataTable, which becomes this
                        // cell's value.
                        PopulateDataTableFromRfcTable(subTable, tableInTable);
                        dataRow[dataColumn.ColumnName] = tableInTable;
                    }
                    else if (rfcColumn.Metadata.DataType == RfcDataType.STRUCTURE)
                    {
                        var structure = rfcColumn.GetStructure();
                        var tableInTable = ConvertRfcTableToDataTable(
                            structure.Metadata, 
                            rfcColumn.Metadata.Name);

                        // A nested structure becomes a one-row DataTable stored in this cell.
                        this.PopulateDataTableFromRfcStructure(structure, tableInTable);
                        dataRow[dataColumn.ColumnName] = tableInTable;
                    }
                    else
                    {
                        // Scalar fields are copied with the getter that matches the column type.
                        SetDataColumnValueFromRfcColumn(rfcColumn, dataRow, dataColumn);
                    }
                }

                dataTable.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// Populates the DataTable from the RfcStructure. Again, note that if there is a sub-structure, this will be 
        /// nested as a datatable in a parent row.
        /// </summary>
        /// <param name="rfcStructure">The RfcStructure.</param>
        /// <param name="dataTable">The DataTable to populate.</param>
        private void PopulateDataTableFromRfcStructure(IRfcStructure rfcStructure, DataTable dataTable)
        {
            // A structure maps to exactly one DataRow, built from its fields by column name.
            DataRow dataRow = dataTable.NewRow();

            foreach (DataColumn dataColumn in dataTable.Columns)
            {
                IRfcField rfcColumn = rfcStructure[dataColumn.ColumnName];

                // Again, if the column is a table, we're going to
                // nest it as a datatable we'll set in the row.
                if (rfcColumn.Metadata.DataType == RfcDataType.TABLE)
                {
                    var subTable = rfcColumn.GetTable();
                    var tableInTable = ConvertRfcTableToDataTable(
                        subTable.Metadata.LineType, 
                        rfcColumn.Metadata.Name);

                    PopulateDataTableFromRfcTable(subTable, tableInTable);
                    dataRow[dataColumn.ColumnName] = tableInTable;
                }
                else if (rfcColumn.Metadata.DataType == RfcDataType.STRUCTURE)
                {
                    var structure = rfcColumn.GetStructure();
                    var tableInTable = ConvertRfcTableToDataTable(
                        structure.Metadata, 
                        rfcColumn.Metadata.Name);

                    this.PopulateDataTableFromRfcStructure(structure, tableInTable);
                    dataRow[dataColumn.ColumnName] = tableInTable;
                }
                else
                {
                    SetDataColumnValueFromRfcColumn(rfcColumn, dataRow, dataColumn);
                }
            }

            // The row is added only after all its columns are filled.
            dataTable.Rows.Add(dataRow);
        }

        /// <summary>
        /// Converts an RfcTable to a DataTable equivalent.
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <param name="structureMetadata">The structure metadata to convert.</param>
        /// <returns>A DataTable equivalent to the RfcTable.</returns>
        private DataTable ConvertRfcTableToDataTable(RfcStructureMetadata structureMetadata, string tableName)
        {
            RfcStructureMetadata rfcTableMetadata = structureMetadata;

            DataTable dataTable = null;
            
            try
            {
                dataTable = new DataTable(tableName);

                for (int i = 0; i < rfcTableMetadata.FieldCount; i++)
                {
                    // Adds one column per field in metadata order, named after the field and typed
                    // by GetCorrespondingDotNetType. For example, a DATE field gives a DateTime
                    // column, and a nested TABLE field gives a DataTable column.
                    dataTable.Columns.Add(rfcTableMetadata[i].Name, this.GetCorrespondingDotNetType(rfcTableMetadata[i].DataType.ToString(), rfcTableMetadata[i].NucLength));
                }

                return dataTable;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the equivalent .NET type for a given SAP column type
        /// </summary>
        /// <param name="sapType">Type of the SAP.</param>
        /// <param name="typeLength">Type of the length.</param>
        /// <returns>A .NET Type that corresponds to the SAP column type.</returns>
        private Type GetCorrespondingDotNetType(string sapType, int typeLength)
        {
            // Matches on RfcDataType names as text; any name not listed here falls through to
            // string.
            switch (sapType)
            {
                case "BYTE":
                    return typeof(byte[]);
                case "INT":
                case "INT4":
                    return typeof(int);
                case "INT1":
                    return typeof(byte);
                case "INT2":
                    return typeof(short);
                case "FLOAT":
                    return typeof(double);
                case "DATE":
                    return typeof(DateTime);
                case "STRUCTURE":
                case "TABLE":
                    return typeof(DataTable);
                case "NUM":
                    // NUM fields are digit strings sized by length: lengths up to 9 map to int,
                    // since nine digits always fit, and up to 19 map to long. For example, length
                    // 8 gives int, 12 gives long and 25 gives string.
                    if (typeLength <= 9)
                        return typeof(int);
                    else if (typeLength <= 19)
                        return typeof(long);
                    else
                        return typeof(string);
            }

            return typeof(string);
        }

        /// <summary>
        /// Sets the data column value from rfc column in a datarow.
        /// </summary>
        /// <param name="rfcColumn">The RfcColumn.</param>
        /// <param name="dataRow">The DataRow to set the value to.</param>
        /// <param name="dataColumn">The DataColumn containing the type information.</param>
        private void SetDataColumnValueFromRfcColumn(IRfcField rfcColumn, DataRow dataRow, DataColumn dataColumn)
        {
            // The branch follows the column type, which ConvertRfcTableToDataTable derived from
            // the same SAP type, so the matching typed getter is used.
            if (dataColumn.DataType == typeof(byte[]))
            {
                dataRow[dataColumn.ColumnName] = rfcColumn.GetByteArray();
            }
            else if (dataColumn.DataType == typeof(int))
            {
                dataRow[dataColumn.ColumnName] = rfcColumn.GetInt();
            }
            else if (dataColumn.DataType == typeof(byte))
            {
                dataRow[dataColumn.ColumnName] = rfcColumn.GetByte();
            }
            else if (dataColumn.DataType == typeof(short))
            {
                dataRow[dataColumn.ColumnName] = rfcColumn.GetShort();
            }
            else if (dataColumn.DataType == typeof(double))
            {
                dataRow[dataColumn.ColumnName] = rfcColumn.GetDouble();
            }
            else if (dataColumn.DataType == typeof(long))
            {
                dataRow[dataColumn.ColumnName] = rfcColumn.GetLong();
            }
            else if (dataColumn.DataType == typeof(DateTime))
            {
                // The all-zero SAP date cannot be parsed by XmlConvert, so it becomes 0001-01-01
                // first.
                var sapValue = rfcColumn.GetString().Replace("0000-00-00", "0001-01-01");
                var schemaValue = XmlConvert.ToDateTime(sapValue, XmlDateTimeSerializationMode.Unspecified);

                dataRow[dataColumn.ColumnName] = schemaValue;
            }
            else
            {
                // Other columns take the field's text, with backslashes doubled before quotes are
                // escaped, the same order SetValues uses for scalar strings.
                dataRow[dataColumn.ColumnName] = rfcColumn.GetString().Replace(@"\", @"\\").Replace("\"", @"\""");
            }
        }

        /// <summary>
        /// Transforms a .NET type in a type identified by the front-end,
        /// what means that this function is needed in order to do the teransformation
        /// from backend type to frontend type
        /// </summary>
        /// <param name="type">.NET type to convert</param>
        /// <returns>The equivalent of the .NET data type in inspire type notation</returns>
        private string GetTypeEquivalence(Type type)
        {
            //Checks equivalent types
            if (type == typeof(Int32) || type == typeof(Int32?))
                return "NumberAttribute";
            else if (type == typeof(UInt32) || type == typeof(UInt32?))
                return "NumberAttribute";
            else if (type == typeof(Int16) || type == typeof(Int16?))
                return "NumberAttribute";
            else if (type == typeof(UInt16) || type == typeof(UInt16?))
                return "NumberAttribute";
            else if (type == typeof(Int64) || type == typeof(Int64?))
                return "NumberAttribute";
            else if (type == typeof(UInt64) || type == typeof(UInt64?))
                return "NumberAttribute";
            else if (type == typeof(Single) || type == typeof(Single?))
                return "FloatAttribute";
            else if (type == typeof(Double) || type == typeof(Double?))
                return "FloatAttribute";
            else if (type == typeof(Char) || type == typeof(Char?))
                return "StringAttribute";
            else if (type == typeof(Boolean) || type == typeof(Boolean?))
                return "BoolAttribute";
            else if (type == typeof(String))
                return "StringAttribute";
            else if (type == typeof(Decimal) || type == typeof(Decimal?))
                return "CurrencyAttribute";
            else if (type == typeof(DateTime) || type == typeof(DateTime?))
                return "DateAttribute";
            else if (type == typeof(byte[]))
                return "LetterAttribute";
            else if (type.BaseType != null && type.BaseType == typeof(Enum))
                return "StringAttribute";

            //By default, the type recognized is an object
            // in front-end this type is MasterEntity
            return "MasterEntity";
        }
    }
}
