using System;
using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.Builder
{
    /// <summary>
    /// Walks the fields of a configuration memory one after another in one direction: encoding
    /// writes each field's value at its place, decoding sets each field from its place. A builder
    /// lists its fields once for both, so that decoding what it encoded gives the same values.
    /// </summary>
    internal class ConfigurationFields
    {
        #region Variables
        private static readonly DateTime dateEpoch = new DateTime(2000, 1, 1);
        private readonly byte[] data;
        private readonly int offset;
        private int position;
        #endregion

        #region Properties
        /// <summary>
        /// True while encoding, false while decoding.
        /// </summary>
        public bool IsEncoding { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// Fields of the configuration that starts at offset of data.
        /// </summary>
        public ConfigurationFields(byte[] data, int offset, bool isEncoding)
        {
            this.data = data;
            this.offset = offset;
            IsEncoding = isEncoding;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Moves to the place at (from the configuration's start) for the next field.
        /// </summary>
        public ConfigurationFields At(int at)
        {
            position = at;
            return this;
        }

        public void Byte(Func<byte> get, Action<byte> set)
        {
            Field(1, get, set, (d, o, v) => d[o] = v, (d, o) => d[o]);
        }

        /// <summary>
        /// A byte, 1 for true.
        /// </summary>
        public void Bool(Func<bool> get, Action<bool> set)
        {
            Byte(() => (byte)(get() ? 1 : 0), v => set(v != 0));
        }

        public void UInt16(Func<ushort> get, Action<ushort> set)
        {
            Field(2, get, set, ConfigurationMemory.SetUInt16, ConfigurationMemory.GetUInt16);
        }

        public void Int32(Func<int> get, Action<int> set)
        {
            Field(4, get, set, ConfigurationMemory.SetInt32, ConfigurationMemory.GetInt32);
        }

        public void UInt32(Func<uint> get, Action<uint> set)
        {
            Int32(() => (int)get(), v => set((uint)v));
        }

        public void Single(Func<float> get, Action<float> set)
        {
            Field(4, get, set, ConfigurationMemory.SetSingle, ConfigurationMemory.GetSingle);
        }

        /// <summary>
        /// A number the device keeps as a 32-bit float.
        /// </summary>
        public void SingleAsDouble(Func<double> get, Action<double> set)
        {
            Single(() => (float)get(), v => set(v));
        }

        /// <summary>
        /// A text of at most length bytes.
        /// </summary>
        public void String(int length, Func<string> get, Action<string> set)
        {
            Field(length, get, set, (d, o, v) => ConfigurationMemory.SetString(d, o, length, v), (d, o) => ConfigurationMemory.GetString(d, o, length));
        }

        /// <summary>
        /// A serial number as four BCD bytes.
        /// </summary>
        public void SerialNumber(Func<SerialNumberType> get, Action<SerialNumberType> set)
        {
            Field(4, get, set, (d, o, v) => Array.Copy(v.Data, 0, d, o, 4), ConfigurationMemory.GetSerialNumber);
        }

        /// <summary>
        /// A time in whole seconds since 2000-01-01 (32 bits); 0 stands for a time not set.
        /// </summary>
        public void Date(Func<DateTime> get, Action<DateTime> set)
        {
            Int32(() => get() == default(DateTime) ? 0 : (int)(get() - dateEpoch).TotalSeconds,
                v => set(v == 0 ? default(DateTime) : dateEpoch.AddSeconds(v)));
        }

        private void Field<T>(int length, Func<T> get, Action<T> set, Action<byte[], int, T> write, Func<byte[], int, T> read)
        {
            if (IsEncoding)
            {
                write(data, offset + position, get());
            }
            else
            {
                set(read(data, offset + position));
            }
            position += length;
        }
        #endregion
    }
}
