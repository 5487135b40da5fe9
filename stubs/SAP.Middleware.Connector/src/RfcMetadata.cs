// Stand-in for the SAP .NET Connector: metadata of functions, parameters, structures and tables,
// built by whoever sets up the in-memory SAP system.
using System.Collections.Generic;

namespace SAP.Middleware.Connector
{
    /// <summary>
    /// The name and type of a parameter or field.
    /// </summary>
    public abstract class RfcElementMetadata
    {
        #region Constructors
        /// <summary>
        /// An element of a scalar type and length.
        /// </summary>
        protected RfcElementMetadata(string name, RfcDataType dataType, int nucLength)
        {
            Name = name;
            DataType = dataType;
            NucLength = nucLength;
        }

        /// <summary>
        /// An element holding a structure.
        /// </summary>
        protected RfcElementMetadata(string name, RfcStructureMetadata structure)
            : this(name, RfcDataType.STRUCTURE, 0)
        {
            ValueMetadataAsStructureMetadata = structure;
        }

        /// <summary>
        /// An element holding a table.
        /// </summary>
        protected RfcElementMetadata(string name, RfcTableMetadata table)
            : this(name, RfcDataType.TABLE, 0)
        {
            ValueMetadataAsTableMetadata = table;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The element's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The element's type.
        /// </summary>
        public RfcDataType DataType { get; }

        /// <summary>
        /// The length in characters (digits for NUM, bytes for BYTE); 0 for types of any length.
        /// </summary>
        public int NucLength { get; }

        /// <summary>
        /// The structure type of a STRUCTURE element; null for others.
        /// </summary>
        public RfcStructureMetadata ValueMetadataAsStructureMetadata { get; }

        /// <summary>
        /// The table type of a TABLE element; null for others.
        /// </summary>
        public RfcTableMetadata ValueMetadataAsTableMetadata { get; }
        #endregion
    }

    /// <summary>
    /// A field of a structure.
    /// </summary>
    public class RfcFieldMetadata : RfcElementMetadata
    {
        #region Constructors
        /// <summary>
        /// A field of a scalar type and length.
        /// </summary>
        public RfcFieldMetadata(string name, RfcDataType dataType, int nucLength = 0) : base(name, dataType, nucLength)
        {
        }

        /// <summary>
        /// A field holding a structure.
        /// </summary>
        public RfcFieldMetadata(string name, RfcStructureMetadata structure) : base(name, structure)
        {
        }

        /// <summary>
        /// A field holding a table.
        /// </summary>
        public RfcFieldMetadata(string name, RfcTableMetadata table) : base(name, table)
        {
        }
        #endregion
    }

    /// <summary>
    /// A parameter of a function.
    /// </summary>
    public class RfcParameterMetadata : RfcElementMetadata
    {
        #region Constructors
        /// <summary>
        /// A parameter of a scalar type and length.
        /// </summary>
        public RfcParameterMetadata(string name, RfcDirection direction, RfcDataType dataType, int nucLength = 0, bool optional = false, string defaultValue = null)
            : base(name, dataType, nucLength)
        {
            Direction = direction;
            Optional = optional;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// A parameter holding a structure.
        /// </summary>
        public RfcParameterMetadata(string name, RfcDirection direction, RfcStructureMetadata structure, bool optional = false)
            : base(name, structure)
        {
            Direction = direction;
            Optional = optional;
        }

        /// <summary>
        /// A parameter holding a table.
        /// </summary>
        public RfcParameterMetadata(string name, RfcDirection direction, RfcTableMetadata table, bool optional = false)
            : base(name, table)
        {
            Direction = direction;
            Optional = optional;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Which way the parameter carries its value.
        /// </summary>
        public RfcDirection Direction { get; }

        /// <summary>
        /// Whether the caller may leave the parameter out.
        /// </summary>
        public bool Optional { get; }

        /// <summary>
        /// The value the parameter takes when left out; null when none.
        /// </summary>
        public string DefaultValue { get; }
        #endregion
    }

    /// <summary>
    /// A structure type: its fields in order.
    /// </summary>
    public class RfcStructureMetadata
    {
        #region Variables
        private readonly List<RfcFieldMetadata> fields = new List<RfcFieldMetadata>();
        #endregion

        #region Constructors
        /// <summary>
        /// A structure type of the given fields.
        /// </summary>
        public RfcStructureMetadata(string name, params RfcFieldMetadata[] fields)
        {
            Name = name;
            this.fields.AddRange(fields);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The type's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// How many fields the structure has.
        /// </summary>
        public int FieldCount
        {
            get { return fields.Count; }
        }

        /// <summary>
        /// The field at the index.
        /// </summary>
        public RfcFieldMetadata this[int index]
        {
            get { return fields[index]; }
        }

        internal IEnumerable<RfcFieldMetadata> Fields
        {
            get { return fields; }
        }
        #endregion
    }

    /// <summary>
    /// A table type: the structure of its rows.
    /// </summary>
    public class RfcTableMetadata
    {
        #region Constructors
        /// <summary>
        /// A table type whose rows have the line type.
        /// </summary>
        public RfcTableMetadata(string name, RfcStructureMetadata lineType)
        {
            Name = name;
            LineType = lineType;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The type's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The structure of the rows.
        /// </summary>
        public RfcStructureMetadata LineType { get; }
        #endregion
    }

    /// <summary>
    /// An ABAP exception that a function can raise.
    /// </summary>
    public class RfcExceptionMetadata
    {
        #region Constructors
        /// <summary>
        /// An exception of the key, described by the documentation.
        /// </summary>
        public RfcExceptionMetadata(string key, string documentation)
        {
            Key = key;
            Documentation = documentation;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The exception's key.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// What the exception means.
        /// </summary>
        public string Documentation { get; }
        #endregion
    }

    /// <summary>
    /// A function: its parameters in order and the ABAP exceptions it can raise.
    /// </summary>
    public class RfcFunctionMetadata
    {
        #region Variables
        private readonly string description;
        private readonly List<RfcParameterMetadata> parameters = new List<RfcParameterMetadata>();
        private readonly List<RfcExceptionMetadata> exceptions = new List<RfcExceptionMetadata>();
        #endregion

        #region Constructors
        /// <summary>
        /// A function of the name with no parameters yet.
        /// </summary>
        public RfcFunctionMetadata(string name, string description)
        {
            Name = name;
            this.description = description;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The function's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// How many parameters the function has.
        /// </summary>
        public int ParameterCount
        {
            get { return parameters.Count; }
        }

        /// <summary>
        /// The parameter at the index.
        /// </summary>
        public RfcParameterMetadata this[int index]
        {
            get { return parameters[index]; }
        }

        /// <summary>
        /// How many ABAP exceptions the function can raise.
        /// </summary>
        public int ExceptionCount
        {
            get { return exceptions.Count; }
        }

        internal IEnumerable<RfcParameterMetadata> Parameters
        {
            get { return parameters; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// What the function does.
        /// </summary>
        public string GetDescription()
        {
            return description;
        }

        /// <summary>
        /// The ABAP exception at the index.
        /// </summary>
        public RfcExceptionMetadata GetAbapException(int index)
        {
            return exceptions[index];
        }

        /// <summary>
        /// Adds a parameter after the others.
        /// </summary>
        public void AddParameter(RfcParameterMetadata parameter)
        {
            parameters.Add(parameter);
        }

        /// <summary>
        /// Adds an ABAP exception the function can raise.
        /// </summary>
        public void AddException(RfcExceptionMetadata exception)
        {
            exceptions.Add(exception);
        }
        #endregion
    }
}
