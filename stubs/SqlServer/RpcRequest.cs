// The RPC request of the SQL Server stand-in: procedure name and parameters as System.Data.SqlClient sends them.
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

public sealed record RpcParameter(string Name, object? Value);

public sealed class RpcRequest
{
    public string ProcedureName { get; private set; } = "";
    public List<RpcParameter> Parameters { get; } = new();

    readonly byte[] _data;
    int _pos;

    RpcRequest(byte[] data) => _data = data;

    public static RpcRequest Parse(byte[] data)
    {
        var r = new RpcRequest(data);
        r._pos = (int)r.UInt32();                   // skip ALL_HEADERS
        int nameLength = r.UInt16();
        // A procedure named by id rather than by name throws in this stub, while SQL Server
        // accepts either.
        if (nameLength == 0xFFFF)
            throw new NotSupportedException("The stand-in takes stored procedures by name only.");
        r.ProcedureName = r.Unicode(nameLength * 2);
        r.UInt16();                                 // option flags
        while (r._pos < data.Length && data[r._pos] != 0x80 && data[r._pos] != 0xFF)
        {
            string name = r.Unicode(r.Byte() * 2);
            byte status = r.Byte();
            object? value = r.Value();
            r.Parameters.Add(new RpcParameter(name, (status & 0x02) != 0 ? null : value));
        }
        return r;
    }

    byte Byte() => _data[_pos++];
    ushort UInt16() { var v = BitConverter.ToUInt16(_data, _pos); _pos += 2; return v; }
    uint UInt32() { var v = BitConverter.ToUInt32(_data, _pos); _pos += 4; return v; }
    byte[] Bytes(int n) { var v = _data.AsSpan(_pos, n).ToArray(); _pos += n; return v; }
    string Unicode(int byteCount) { var v = Encoding.Unicode.GetString(_data, _pos, byteCount); _pos += byteCount; return v; }

    static ulong LittleEndian(byte[] b)
    {
        ulong v = 0;
        for (int i = b.Length - 1; i >= 0; i--)
            v = (v << 8) | b[i];
        return v;
    }

    // TYPE_INFO, then the value; null for SQL NULL.
    object? Value()
    {
        byte type = Byte();
        switch (type)
        {
            case 0x26: // INTN
            {
                Byte();
                int n = Byte();
                if (n == 0) return null;
                var b = Bytes(n);
                return n switch { 1 => (object)b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
            }
            case 0x68: // BITN
            {
                Byte();
                int n = Byte();
                return n == 0 ? null : Byte() != 0;
            }
            case 0x6A: // DECIMALN
            case 0x6C: // NUMERICN
            {
                Byte();
                Byte();
                byte scale = Byte();
                int n = Byte();
                if (n == 0) return null;
                bool positive = Byte() == 1;
                var magnitude = new BigInteger(Bytes(n - 1), isUnsigned: true);
                decimal d = (decimal)magnitude / (decimal)BigInteger.Pow(10, scale);
                return positive ? d : -d;
            }
            case 0x6D: // FLTN
            {
                Byte();
                int n = Byte();
                if (n == 0) return null;
                var b = Bytes(n);
                return n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            }
            case 0x6E: // MONEYN
            {
                Byte();
                int n = Byte();
                if (n == 0) return null;
                if (n == 4) return BitConverter.ToInt32(Bytes(4)) / 10000m;
                long high = BitConverter.ToInt32(Bytes(4));
                long low = BitConverter.ToUInt32(Bytes(4));
                return ((high << 32) | low) / 10000m;
            }
            case 0x6F: // DATETIMN
            {
                Byte();
                int n = Byte();
                if (n == 0) return null;
                if (n == 4)
                    return new DateTime(1900, 1, 1).AddDays(UInt16()).AddMinutes(UInt16());
                int days = BitConverter.ToInt32(Bytes(4));
                uint ticks = UInt32();
                return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * (TimeSpan.TicksPerSecond / 300.0)));
            }
            case 0x28: // DATEN
            {
                int n = Byte();
                return n == 0 ? null : DateTime.MinValue.AddDays(LittleEndian(Bytes(3)));
            }
            case 0x29: // TIMEN
            {
                byte scale = Byte();
                int n = Byte();
                return n == 0 ? null : TimeSpan.FromTicks(Ticks(Bytes(n), scale));
            }
            case 0x2A: // DATETIME2N
            case 0x2B: // DATETIMEOFFSETN
            {
                byte scale = Byte();
                int n = Byte();
                if (n == 0) return null;
                int timeLength = n - (type == 0x2A ? 3 : 5);
                long ticks = Ticks(Bytes(timeLength), scale);
                var value = DateTime.MinValue.AddDays(LittleEndian(Bytes(3))).AddTicks(ticks);
                return type == 0x2A ? value : value.AddMinutes(BitConverter.ToInt16(Bytes(2)));
            }
            case 0x24: // GUID
            {
                Byte();
                int n = Byte();
                return n == 0 ? null : new Guid(Bytes(16));
            }
            case 0xE7: // NVARCHAR
            case 0xEF: // NCHAR
            case 0xA7: // BIGVARCHR
            case 0xAF: // BIGCHAR
            {
                ushort maxLength = UInt16();
                Bytes(5);                           // collation
                var bytes = maxLength == 0xFFFF ? Plp() : ShortLengthBytes();
                if (bytes == null) return null;
                // The collation bytes are skipped and varchar data is always read as Latin-1,
                // whereas SQL Server decodes it by the code page of the sent collation.
                return type is 0xE7 or 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
            }
            case 0xA5: // BIGVARBIN
            case 0xAD: // BIGBINARY
            {
                ushort maxLength = UInt16();
                return maxLength == 0xFFFF ? Plp() : ShortLengthBytes();
            }
            default:
                // Any type not listed throws, so the call ends in an error token, where SQL Server
                // would accept parameters such as xml or table-valued ones.
                throw new NotSupportedException($"The stand-in does not take parameters of TDS type 0x{type:X2}.");
        }
    }

    static long Ticks(byte[] time, byte scale) => (long)LittleEndian(time) * (long)Math.Pow(10, 7 - scale);

    byte[]? ShortLengthBytes()
    {
        ushort n = UInt16();
        return n == 0xFFFF ? null : Bytes(n);
    }

    // Partially length-prefixed: total length (all ones for NULL), then chunks until a zero-length one.
    byte[]? Plp()
    {
        ulong total = LittleEndian(Bytes(8));
        if (total == ulong.MaxValue) return null;
        var result = new MemoryStream();
        for (uint chunk = UInt32(); chunk != 0; chunk = UInt32())
            result.Write(Bytes((int)chunk));
        return result.ToArray();
    }
}
