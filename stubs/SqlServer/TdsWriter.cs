// The token stream that the SQL Server stand-in sends back, and the TDS types it gives MariaDB's columns.
using System.Data.Common;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

public enum TdsType { Int, BigInt, SmallInt, TinyInt, Bit, Decimal, Float, DateTime2, Date, Time, NVarChar, VarBinary, Guid }

public sealed record TdsColumn(string Name, TdsType Type, byte Precision = 0, byte Scale = 0)
{
    // INT→int, BIGINT→bigint, TINYINT(1)/BOOLEAN→bit, DECIMAL→decimal, DOUBLE/FLOAT→float,
    // DATETIME/TIMESTAMP→datetime2, DATE→date, TIME→time, text→nvarchar(max), blobs→varbinary(max).
    public static TdsColumn From(DbColumn c)
    {
        var type = c.DataType ?? typeof(string);
        if (type == typeof(int) || type == typeof(ushort)) return new(c.ColumnName, TdsType.Int);
        if (type == typeof(long) || type == typeof(uint)) return new(c.ColumnName, TdsType.BigInt);
        if (type == typeof(short) || type == typeof(sbyte)) return new(c.ColumnName, TdsType.SmallInt);
        if (type == typeof(byte)) return new(c.ColumnName, TdsType.TinyInt);
        if (type == typeof(bool)) return new(c.ColumnName, TdsType.Bit);
        if (type == typeof(ulong)) return new(c.ColumnName, TdsType.Decimal, 20, 0);
        if (type == typeof(decimal))
        {
            // A C# decimal holds at most 28 digits: keep the scale small enough for SqlClient to read any value back.
            byte scale = (byte)Math.Min(c.NumericScale ?? 0, 10);
            return new(c.ColumnName, TdsType.Decimal, 38, scale);
        }
        if (type == typeof(double) || type == typeof(float)) return new(c.ColumnName, TdsType.Float);
        if (type == typeof(DateTime))
            return new(c.ColumnName, string.Equals(c.DataTypeName, "DATE", StringComparison.OrdinalIgnoreCase) ? TdsType.Date : TdsType.DateTime2);
        if (type == typeof(TimeSpan)) return new(c.ColumnName, TdsType.Time);
        if (type == typeof(byte[])) return new(c.ColumnName, TdsType.VarBinary);
        if (type == typeof(Guid)) return new(c.ColumnName, TdsType.Guid);
        return new(c.ColumnName, TdsType.NVarChar);
    }
}

public sealed class TdsWriter
{
    // SQL_Latin1_General_CP1_CI_AS
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    readonly MemoryStream _buffer = new();

    public byte[] ToArray() => _buffer.ToArray();

    public TdsWriter Byte(byte b) { _buffer.WriteByte(b); return this; }
    public TdsWriter Bytes(ReadOnlySpan<byte> b) { _buffer.Write(b); return this; }
    public TdsWriter UInt16(ushort v) => Bytes(BitConverter.GetBytes(v));
    public TdsWriter UInt16BigEndian(ushort v) => Byte((byte)(v >> 8)).Byte((byte)v);
    public TdsWriter Int32(int v) => Bytes(BitConverter.GetBytes(v));
    public TdsWriter UInt64(ulong v) => Bytes(BitConverter.GetBytes(v));
    public TdsWriter BVarChar(string s) => Byte((byte)s.Length).Bytes(Encoding.Unicode.GetBytes(s));
    public TdsWriter UsVarChar(string s) => UInt16((ushort)s.Length).Bytes(Encoding.Unicode.GetBytes(s));

    // A token with a two-byte length in front of its body.
    TdsWriter Token(byte token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        var bytes = inner.ToArray();
        return Byte(token).UInt16((ushort)bytes.Length).Bytes(bytes);
    }

    public TdsWriter EnvChange(byte type, string newValue, string oldValue) =>
        Token(0xE3, w => w.Byte(type).BVarChar(newValue).BVarChar(oldValue));

    public TdsWriter CollationChange() =>
        Token(0xE3, w => w.Byte(7).Byte((byte)Collation.Length).Bytes(Collation).Byte(0));

    public TdsWriter LoginAck() =>
        Token(0xAD, w => w.Byte(1).Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }).BVarChar("Microsoft SQL Server").Bytes(new byte[] { 16, 0, 0x0F, 0xA0 }));

    public TdsWriter Error(int number, string message, byte severity = 16, string procedure = "") =>
        Token(0xAA, w => w.Int32(number).Byte(1).Byte(severity).UsVarChar(message).BVarChar("stand-in").BVarChar(procedure).Int32(1));

    // DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF), never with a row count.
    public TdsWriter Done(byte token, ushort status) => Byte(token).UInt16(status).UInt16(0).UInt64(0);

    public TdsWriter ReturnStatus(int value) => Byte(0x79).Int32(value);

    public TdsWriter ColumnMetadata(List<TdsColumn> columns)
    {
        Byte(0x81).UInt16((ushort)columns.Count);
        foreach (var c in columns)
        {
            // Every column is marked nullable whatever MariaDB says, where SQL Server reports each
            // column's real nullability.
            Int32(0).UInt16(0x0001);                 // user type, flags: nullable
            switch (c.Type)
            {
                case TdsType.Int: Byte(0x26).Byte(4); break;
                case TdsType.BigInt: Byte(0x26).Byte(8); break;
                case TdsType.SmallInt: Byte(0x26).Byte(2); break;
                case TdsType.TinyInt: Byte(0x26).Byte(1); break;
                case TdsType.Bit: Byte(0x68).Byte(1); break;
                case TdsType.Decimal: Byte(0x6A).Byte(17).Byte(c.Precision).Byte(c.Scale); break;
                case TdsType.Float: Byte(0x6D).Byte(8); break;
                case TdsType.DateTime2: Byte(0x2A).Byte(7); break;
                case TdsType.Date: Byte(0x28); break;
                case TdsType.Time: Byte(0x29).Byte(7); break;
                // Text columns all go out with one fixed collation and no length limit, where SQL
                // Server sends each column's own length and collation.
                case TdsType.NVarChar: Byte(0xE7).UInt16(0xFFFF).Bytes(Collation); break;
                case TdsType.VarBinary: Byte(0xA5).UInt16(0xFFFF); break;
                case TdsType.Guid: Byte(0x24).Byte(16); break;
            }
            BVarChar(c.Name);
        }
        return this;
    }

    public TdsWriter Row(List<TdsColumn> columns, object?[] values)
    {
        Byte(0xD1);
        for (int i = 0; i < columns.Count; i++)
            Value(columns[i], values[i]);
        return this;
    }

    void Value(TdsColumn c, object? v)
    {
        if (v == null)
        {
            if (c.Type is TdsType.NVarChar or TdsType.VarBinary) UInt64(ulong.MaxValue);
            else Byte(0);
            return;
        }
        switch (c.Type)
        {
            case TdsType.Int: Byte(4).Int32(Convert.ToInt32(v)); break;
            case TdsType.BigInt: Byte(8).Bytes(BitConverter.GetBytes(Convert.ToInt64(v))); break;
            case TdsType.SmallInt: Byte(2).Bytes(BitConverter.GetBytes(Convert.ToInt16(v))); break;
            case TdsType.TinyInt: Byte(1).Byte(Convert.ToByte(v)); break;
            case TdsType.Bit: Byte(1).Byte(Convert.ToBoolean(v) ? (byte)1 : (byte)0); break;
            case TdsType.Decimal: Decimal(Convert.ToDecimal(v), c.Scale); break;
            case TdsType.Float: Byte(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
            case TdsType.DateTime2:
            {
                var d = (DateTime)v;
                Byte(8).Bytes(BitConverter.GetBytes(d.TimeOfDay.Ticks).AsSpan(0, 5)).Bytes(BitConverter.GetBytes(d.Date.Subtract(DateTime.MinValue).Days).AsSpan(0, 3));
                break;
            }
            case TdsType.Date: Byte(3).Bytes(BitConverter.GetBytes(((DateTime)v).Date.Subtract(DateTime.MinValue).Days).AsSpan(0, 3)); break;
            case TdsType.Time: Byte(5).Bytes(BitConverter.GetBytes(((TimeSpan)v).Ticks).AsSpan(0, 5)); break;
            case TdsType.NVarChar: Plp(Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) ?? "")); break;
            case TdsType.VarBinary: Plp((byte[])v); break;
            case TdsType.Guid: Byte(16).Bytes(((Guid)v).ToByteArray()); break;
        }
    }

    // Sign byte, then the value times 10^scale as a 16-byte little-endian integer.
    void Decimal(decimal value, byte scale)
    {
        var magnitude = (BigInteger)(Math.Abs(Math.Round(value, scale, MidpointRounding.AwayFromZero)) * (decimal)Math.Pow(10, scale));
        var bytes = new byte[16];
        magnitude.TryWriteBytes(bytes, out _, isUnsigned: true);
        Byte(17).Byte(value < 0 ? (byte)0 : (byte)1).Bytes(bytes);
    }

    void Plp(byte[] data)
    {
        UInt64((ulong)data.Length);
        if (data.Length > 0)
            Int32(data.Length).Bytes(data);
        Int32(0);
    }
}
