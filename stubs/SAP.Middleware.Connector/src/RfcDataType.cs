// Stand-in for the SAP .NET Connector (not served by NuGet): the members that 002 calls, with an
// in-memory SAP system (InMemorySapSystem) in place of the server.
namespace SAP.Middleware.Connector
{
    /// <summary>
    /// The ABAP type of a parameter or field.
    /// </summary>
    public enum RfcDataType
    {
        /// <summary>Text of fixed length.</summary>
        CHAR,
        /// <summary>Digits of fixed length.</summary>
        NUM,
        /// <summary>Packed decimal number.</summary>
        BCD,
        /// <summary>Date, yyyy-MM-dd.</summary>
        DATE,
        /// <summary>Time, HH:mm:ss.</summary>
        TIME,
        /// <summary>Bytes of fixed length.</summary>
        BYTE,
        /// <summary>Text of any length.</summary>
        STRING,
        /// <summary>Bytes of any length.</summary>
        XSTRING,
        /// <summary>1-byte integer.</summary>
        INT1,
        /// <summary>2-byte integer.</summary>
        INT2,
        /// <summary>4-byte integer.</summary>
        INT4,
        /// <summary>Floating-point number.</summary>
        FLOAT,
        /// <summary>A structure of fields.</summary>
        STRUCTURE,
        /// <summary>A table of rows of one structure.</summary>
        TABLE
    }

    /// <summary>
    /// Which way a function parameter carries its value.
    /// </summary>
    public enum RfcDirection
    {
        /// <summary>Into the function.</summary>
        IMPORT,
        /// <summary>Out of the function.</summary>
        EXPORT,
        /// <summary>Into and out of the function.</summary>
        CHANGING,
        /// <summary>A table, into and out of the function.</summary>
        TABLES
    }
}
