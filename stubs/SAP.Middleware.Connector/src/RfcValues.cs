// Stand-in for the SAP .NET Connector: the values of functions, structures and tables, kept in
// the form of their ABAP type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAP.Middleware.Connector
{
    /// <summary>
    /// A field of a structure or table row.
    /// </summary>
    public interface IRfcField
    {
        /// <summary>The field's metadata.</summary>
        RfcFieldMetadata Metadata { get; }
        /// <summary>The table the field holds.</summary>
        IRfcTable GetTable();
        /// <summary>A new empty table of the field's type when createNew is set, else the one it holds.</summary>
        IRfcTable GetTable(bool createNew);
        /// <summary>The structure the field holds.</summary>
        IRfcStructure GetStructure();
        /// <summary>A new empty structure of the field's type when createNew is set, else the one it holds.</summary>
        IRfcStructure GetStructure(bool createNew);
        /// <summary>Sets the value, converted to the field's type.</summary>
        void SetValue(object value);
        /// <summary>The value as bytes.</summary>
        byte[] GetByteArray();
        /// <summary>The value as an integer.</summary>
        int GetInt();
        /// <summary>The value as a byte.</summary>
        byte GetByte();
        /// <summary>The value as a short integer.</summary>
        short GetShort();
        /// <summary>The value as a long integer.</summary>
        long GetLong();
        /// <summary>The value as a floating-point number.</summary>
        double GetDouble();
        /// <summary>The value as text (yyyy-MM-dd for dates).</summary>
        string GetString();
    }

    /// <summary>
    /// A structure: one value for each field.
    /// </summary>
    public interface IRfcStructure
    {
        /// <summary>The structure's type.</summary>
        RfcStructureMetadata Metadata { get; }
        /// <summary>The field of the name.</summary>
        IRfcField this[string name] { get; }
        /// <summary>Sets the field's value, converted to its type.</summary>
        void SetValue(string name, object value);
    }

    /// <summary>
    /// A table: rows of one structure, one of them current.
    /// </summary>
    public interface IRfcTable
    {
        /// <summary>The table's type.</summary>
        RfcTableMetadata Metadata { get; }
        /// <summary>How many rows the table has.</summary>
        int RowCount { get; }
        /// <summary>The index of the current row; -1 when the table is empty.</summary>
        int CurrentIndex { get; set; }
        /// <summary>The current row.</summary>
        IRfcStructure CurrentRow { get; }
        /// <summary>Adds an empty row after the current one and makes it current.</summary>
        void Insert();
    }

    /// <summary>
    /// The values of a list of elements, each kept in the form of its type.
    /// </summary>
    public abstract class RfcDataContainer
    {
        #region Variables
        private readonly Dictionary<string, RfcElementMetadata> elements = new Dictionary<string, RfcElementMetadata>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        #endregion

        #region Constructors
        /// <summary>
        /// A container holding the initial value of each element.
        /// </summary>
        protected RfcDataContainer(IEnumerable<RfcElementMetadata> elements)
        {
            foreach (RfcElementMetadata element in elements)
            {
                this.elements.Add(element.Name, element);
                values.Add(element.Name, InitialValue(element));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The metadata of the element.
        /// </summary>
        public RfcElementMetadata GetElementMetadata(string name)
        {
            RfcElementMetadata element;
            if (!elements.TryGetValue(name, out element))
                throw new ArgumentException("No element " + name + ".", nameof(name));
            return element;
        }

        /// <summary>
        /// Sets the element's value, converted to its type.
        /// </summary>
        public void SetValue(string name, object value)
        {
            RfcElementMetadata element = GetElementMetadata(name);
            values[name] = value == null ? InitialValue(element) : Convert(element, value);
        }

        /// <summary>
        /// The element's value: text for CHAR, NUM, DATE, TIME and STRING, bytes for BYTE and XSTRING,
        /// a number for the numeric types.
        /// </summary>
        public object GetObject(string name)
        {
            GetElementMetadata(name);
            return values[name];
        }

        /// <summary>
        /// The element's value as text.
        /// </summary>
        public string GetString(string name)
        {
            object value = GetObject(name);
            var bytes = value as byte[];
            return bytes != null ? BitConverter.ToString(bytes).Replace("-", "") : System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The structure the element holds.
        /// </summary>
        public IRfcStructure GetStructure(string name)
        {
            return (IRfcStructure)GetObject(name);
        }

        /// <summary>
        /// The table the element holds.
        /// </summary>
        public IRfcTable GetTable(string name)
        {
            return (IRfcTable)GetObject(name);
        }

        internal static object InitialValue(RfcElementMetadata element)
        {
            switch (element.DataType)
            {
                case RfcDataType.NUM: return new string('0', element.NucLength);
                case RfcDataType.BCD: return 0m;
                case RfcDataType.DATE: return "0000-00-00";
                case RfcDataType.TIME: return "00:00:00";
                case RfcDataType.BYTE: return new byte[element.NucLength];
                case RfcDataType.XSTRING: return new byte[0];
                case RfcDataType.INT1: return (byte)0;
                case RfcDataType.INT2: return (short)0;
                case RfcDataType.INT4: return 0;
                case RfcDataType.FLOAT: return 0d;
                case RfcDataType.STRUCTURE: return new RfcStructure(element.ValueMetadataAsStructureMetadata);
                case RfcDataType.TABLE: return new RfcTable(element.ValueMetadataAsTableMetadata);
                default: return string.Empty;
            }
        }

        private static object Convert(RfcElementMetadata element, object value)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            switch (element.DataType)
            {
                case RfcDataType.CHAR:
                    string text = System.Convert.ToString(value, invariant);
                    return element.NucLength > 0 && text.Length > element.NucLength ? text.Substring(0, element.NucLength) : text;
                case RfcDataType.NUM:
                    return System.Convert.ToInt64(value, invariant).ToString("D" + element.NucLength, invariant);
                case RfcDataType.BCD: return System.Convert.ToDecimal(value, invariant);
                case RfcDataType.DATE:
                    return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd", invariant) : System.Convert.ToString(value, invariant);
                case RfcDataType.TIME:
                    return value is DateTime ? ((DateTime)value).ToString("HH:mm:ss", invariant) : System.Convert.ToString(value, invariant);
                case RfcDataType.BYTE:
                case RfcDataType.XSTRING: return (byte[])value;
                case RfcDataType.INT1: return System.Convert.ToByte(value, invariant);
                case RfcDataType.INT2: return System.Convert.ToInt16(value, invariant);
                case RfcDataType.INT4: return System.Convert.ToInt32(value, invariant);
                case RfcDataType.FLOAT: return System.Convert.ToDouble(value, invariant);
                case RfcDataType.STRUCTURE: return (IRfcStructure)value;
                case RfcDataType.TABLE: return (IRfcTable)value;
                default: return System.Convert.ToString(value, invariant);
            }
        }
        #endregion
    }

    /// <summary>
    /// A structure: one value for each field.
    /// </summary>
    public class RfcStructure : RfcDataContainer, IRfcStructure
    {
        #region Constructors
        /// <summary>
        /// A structure of the type with the initial value in each field.
        /// </summary>
        public RfcStructure(RfcStructureMetadata metadata) : base(metadata.Fields)
        {
            Metadata = metadata;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The structure's type.
        /// </summary>
        public RfcStructureMetadata Metadata { get; }

        /// <summary>
        /// The field of the name.
        /// </summary>
        public IRfcField this[string name]
        {
            get { return new RfcField(this, (RfcFieldMetadata)GetElementMetadata(name)); }
        }
        #endregion
    }

    /// <summary>
    /// A field of a structure, read and written through the structure.
    /// </summary>
    internal class RfcField : IRfcField
    {
        #region Variables
        private readonly RfcStructure structure;
        #endregion

        #region Constructors
        internal RfcField(RfcStructure structure, RfcFieldMetadata metadata)
        {
            this.structure = structure;
            Metadata = metadata;
        }
        #endregion

        #region Properties
        public RfcFieldMetadata Metadata { get; }
        #endregion

        #region Methods
        public IRfcTable GetTable()
        {
            return GetTable(false);
        }

        public IRfcTable GetTable(bool createNew)
        {
            return createNew ? (IRfcTable)RfcDataContainer.InitialValue(Metadata) : structure.GetTable(Metadata.Name);
        }

        public IRfcStructure GetStructure()
        {
            return GetStructure(false);
        }

        public IRfcStructure GetStructure(bool createNew)
        {
            return createNew ? (IRfcStructure)RfcDataContainer.InitialValue(Metadata) : structure.GetStructure(Metadata.Name);
        }

        public void SetValue(object value)
        {
            structure.SetValue(Metadata.Name, value);
        }

        public byte[] GetByteArray()
        {
            return (byte[])structure.GetObject(Metadata.Name);
        }

        public int GetInt()
        {
            return Convert.ToInt32(structure.GetObject(Metadata.Name), CultureInfo.InvariantCulture);
        }

        public byte GetByte()
        {
            return Convert.ToByte(structure.GetObject(Metadata.Name), CultureInfo.InvariantCulture);
        }

        public short GetShort()
        {
            return Convert.ToInt16(structure.GetObject(Metadata.Name), CultureInfo.InvariantCulture);
        }

        public long GetLong()
        {
            return Convert.ToInt64(structure.GetObject(Metadata.Name), CultureInfo.InvariantCulture);
        }

        public double GetDouble()
        {
            return Convert.ToDouble(structure.GetObject(Metadata.Name), CultureInfo.InvariantCulture);
        }

        public string GetString()
        {
            return structure.GetString(Metadata.Name);
        }
        #endregion
    }

    /// <summary>
    /// A table: rows of one structure, one of them current.
    /// </summary>
    public class RfcTable : IRfcTable
    {
        #region Variables
        private readonly List<RfcStructure> rows = new List<RfcStructure>();
        #endregion

        #region Constructors
        /// <summary>
        /// An empty table of the type.
        /// </summary>
        public RfcTable(RfcTableMetadata metadata)
        {
            Metadata = metadata;
            CurrentIndex = -1;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The table's type.
        /// </summary>
        public RfcTableMetadata Metadata { get; }

        /// <summary>
        /// How many rows the table has.
        /// </summary>
        public int RowCount
        {
            get { return rows.Count; }
        }

        /// <summary>
        /// The index of the current row; -1 when the table is empty.
        /// </summary>
        public int CurrentIndex { get; set; }

        /// <summary>
        /// The current row.
        /// </summary>
        public IRfcStructure CurrentRow
        {
            get { return rows[CurrentIndex]; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds an empty row after the current one and makes it current.
        /// </summary>
        public void Insert()
        {
            CurrentIndex++;
            rows.Insert(CurrentIndex, new RfcStructure(Metadata.LineType));
        }
        #endregion
    }

    /// <summary>
    /// A call of a function: a value for each parameter.
    /// </summary>
    public interface IRfcFunction
    {
        /// <summary>The metadata of the parameter.</summary>
        RfcElementMetadata GetElementMetadata(string name);
        /// <summary>Sets the parameter's value, converted to its type.</summary>
        void SetValue(string name, object value);
        /// <summary>The parameter's value.</summary>
        object GetObject(string name);
        /// <summary>The parameter's value as text.</summary>
        string GetString(string name);
        /// <summary>The structure the parameter holds.</summary>
        IRfcStructure GetStructure(string name);
        /// <summary>The table the parameter holds.</summary>
        IRfcTable GetTable(string name);
        /// <summary>Runs the function on the destination's system with the values set.</summary>
        void Invoke(RfcDestination destination);
    }

    /// <summary>
    /// A call of a function: a value for each parameter.
    /// </summary>
    public class RfcFunction : RfcDataContainer, IRfcFunction
    {
        #region Constructors
        internal RfcFunction(RfcFunctionMetadata metadata) : base(metadata.Parameters.Cast<RfcElementMetadata>())
        {
            Metadata = metadata;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The function's metadata.
        /// </summary>
        public RfcFunctionMetadata Metadata { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Runs the function on the destination's system with the values set; the system writes the
        /// outputs back into the parameters.
        /// </summary>
        public void Invoke(RfcDestination destination)
        {
            destination.System.Run(this);
        }
        #endregion
    }
}
