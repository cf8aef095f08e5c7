// Stand-in for SQL Server, wire format: reads typed RPC parameter values and writes the TDS 7.4
// tokens (COLMETADATA, ROW, DONE, ERROR, ENVCHANGE, LOGINACK, RETURNVALUE) that the stand-in sends.
using System.Numerics;
using System.Text;

// A column or return value as sent to the client: a TDS type chosen from the .NET type MariaDB gave.
class Col
{
    public string Name;
    public byte Type;           // 0x26 INTN, 0x68 BITN, 0x6A DECIMALN, 0x6D FLTN, 0x6F DATETIMN, 0xE7 NVARCHAR
    public byte Len;            // INTN/FLTN/DATETIMN length, DECIMALN's
    public byte Prec, Scale;    // DECIMALN

    public static Col For(string name, Type t, int? prec, int? scale)
    {
        var c = new Col { Name = name, Type = 0xE7 };
        // TimeSpan, Guid and other unlisted types fall through to nvarchar text, and tinyint or
        // smallint values go out as 4-byte int.
        if (t == typeof(bool)) { c.Type = 0x68; c.Len = 1; }
        else if (t == typeof(sbyte) || t == typeof(byte) || t == typeof(short) || t == typeof(ushort) || t == typeof(int)) { c.Type = 0x26; c.Len = 4; }
        else if (t == typeof(uint) || t == typeof(long) || t == typeof(ulong)) { c.Type = 0x26; c.Len = 8; }
        else if (t == typeof(float) || t == typeof(double)) { c.Type = 0x6D; c.Len = 8; }
        else if (t == typeof(DateTime)) { c.Type = 0x6F; c.Len = 8; }
        else if (t == typeof(decimal))
        {
            c.Type = 0x6A; c.Len = 17;
            c.Prec = (byte)Math.Clamp(prec ?? 38, 1, 38);
            c.Scale = (byte)Math.Clamp(scale ?? 0, 0, Math.Min((int)c.Prec, 28)); // 28: the most a .NET decimal holds
        }
        return c;
    }
}

class TdsWriter
{
    public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 }; // Chinese_PRC_CI_AS: LCID 0x0804, code page 936
    readonly MemoryStream ms = new MemoryStream();
    public readonly BinaryWriter W;
    public TdsWriter() { W = new BinaryWriter(ms, Encoding.Unicode); }
    public byte[] ToArray() => ms.ToArray();

    public void BVarchar(string s) { s ??= ""; if (s.Length > 255) s = s[..255]; W.Write((byte)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }
    public void UsVarchar(string s) { s ??= ""; W.Write((ushort)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }

    // A token with a USHORT length after its type byte.
    public void Sized(byte token, Action<TdsWriter> body)
    {
        var t = new TdsWriter(); body(t); var b = t.ToArray();
        W.Write(token); W.Write((ushort)b.Length); W.Write(b);
    }

    public void EnvChange(byte type, string newValue, string oldValue) =>
        Sized(0xE3, t => { t.W.Write(type); t.BVarchar(newValue); t.BVarchar(oldValue); });

    public void EnvCollation() =>
        Sized(0xE3, t => { t.W.Write((byte)7); t.W.Write((byte)5); t.W.Write(Collation); t.W.Write((byte)0); });

    public void LoginAck() => Sized(0xAD, t =>
    {
        t.W.Write((byte)1);                                   // SQL_TSQL
        t.W.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });     // TDS 7.4
        t.BVarchar("Microsoft SQL Server");
        t.W.Write(new byte[] { 15, 0, 0x07, 0xD0 });           // 15.0.2000
    });

    public void Done(byte token, ushort status, ushort curCmd, long count)
    {
        W.Write(token); W.Write(status); W.Write(curCmd); W.Write((ulong)Math.Max(count, 0));
    }

    public void Error(int number, string message) => Sized(0xAA, t =>
    {
        // Every error gets state 1 and class 16, whatever the MariaDB error was, along with a
        // fixed server name.
        t.W.Write(number); t.W.Write((byte)1); t.W.Write((byte)16);
        t.UsVarchar(message); t.BVarchar("tds-standin"); t.BVarchar(""); t.W.Write(1);
    });

    public void TypeInfo(Col c)
    {
        W.Write(c.Type);
        // Every string column is described as nvarchar(4000) with the fixed collation, whatever
        // its real length, unlike SQL Server, which sends each column's declared size.
        if (c.Type == 0xE7) { W.Write((ushort)8000); W.Write(Collation); }
        else W.Write(c.Len);
        if (c.Type == 0x6A) { W.Write(c.Prec); W.Write(c.Scale); }
    }

    public void ColMetadata(IList<Col> cols)
    {
        W.Write((byte)0x81); W.Write((ushort)cols.Count);
        foreach (var c in cols) { W.Write(0u); W.Write((ushort)1); TypeInfo(c); BVarchar(c.Name); }
    }

    public void ReturnValue(ushort ordinal, string name, Col c, object v)
    {
        W.Write((byte)0xAC); W.Write(ordinal); BVarchar(name); W.Write((byte)1);
        W.Write(0u); W.Write((ushort)1); TypeInfo(c); Value(c, v);
    }

    public void Value(Col c, object v)
    {
        bool isNull = v == null || v is DBNull;
        switch (c.Type)
        {
            case 0xE7:
                if (isNull) { W.Write((ushort)0xFFFF); return; }
                // Binary values are sent as UTF-8 text rather than as varbinary.
                var s = v is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                // Longer text is cut at 4000 characters without an error, unlike SQL Server, which
                // sends a value whole.
                if (s.Length > 4000) s = s[..4000];
                W.Write((ushort)(s.Length * 2)); W.Write(Encoding.Unicode.GetBytes(s));
                return;
            case 0x26:
                if (isNull) { W.Write((byte)0); return; }
                W.Write(c.Len);
                if (c.Len == 4) W.Write(Convert.ToInt32(v)); else W.Write(Convert.ToInt64(v));
                return;
            case 0x68:
                if (isNull) { W.Write((byte)0); return; }
                W.Write((byte)1); W.Write((byte)(Convert.ToBoolean(v) ? 1 : 0));
                return;
            case 0x6D:
                if (isNull) { W.Write((byte)0); return; }
                W.Write((byte)8); W.Write(Convert.ToDouble(v));
                return;
            case 0x6F:
                if (isNull) { W.Write((byte)0); return; }
                var d = (DateTime)v;
                uint ticks = (uint)Math.Min(Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3), 25919999);
                W.Write((byte)8); W.Write((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays); W.Write(ticks);
                return;
            case 0x6A:
                if (isNull) { W.Write((byte)0); return; }
                var m = decimal.Round(Convert.ToDecimal(v), c.Scale);
                var bits = decimal.GetBits(m);
                var mant = new BigInteger((uint)bits[0]) + (new BigInteger((uint)bits[1]) << 32) + (new BigInteger((uint)bits[2]) << 64);
                mant *= BigInteger.Pow(10, c.Scale - ((bits[3] >> 16) & 0xFF));
                var mag = new byte[16];
                mant.ToByteArray(isUnsigned: true).AsSpan(0, Math.Min(16, mant.GetByteCount(true))).CopyTo(mag);
                W.Write((byte)17); W.Write((byte)(m < 0 ? 0 : 1)); W.Write(mag);
                return;
        }
    }
}

// One parameter of an RPC request.
class RpcParam
{
    public string Name;
    public bool Output;
    public object Value;
}

static class TdsReader
{
    static Encoding Ansi => Encoding.GetEncoding(936); // the announced collation's code page

    static ushort U16(byte[] d, ref int p) { var v = BitConverter.ToUInt16(d, p); p += 2; return v; }

    // RPC parameters: name, status flags, TYPE_INFO and value, until the end or the next RPC.
    public static List<RpcParam> Params(byte[] d, int p)
    {
        var list = new List<RpcParam>();
        while (p < d.Length && d[p] != 0xFF && d[p] != 0x80)
        {
            int n = d[p++];
            var prm = new RpcParam { Name = Encoding.Unicode.GetString(d, p, n * 2) };
            p += n * 2;
            prm.Output = (d[p++] & 1) != 0;
            prm.Value = Value(d, ref p);
            list.Add(prm);
        }
        return list;
    }

    static object Value(byte[] d, ref int p)
    {
        byte type = d[p++];
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: // INTN BITN FLTN DATETIMN
            {
                p++; int len = d[p++]; int at = p; p += len;
                if (len == 0) return DBNull.Value;
                if (type == 0x68) return d[at] != 0;
                if (type == 0x6D) return len == 4 ? BitConverter.ToSingle(d, at) : BitConverter.ToDouble(d, at);
                if (type == 0x6F) return len == 4
                    ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d, at)).AddMinutes(BitConverter.ToUInt16(d, at + 2))
                    : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d, at)).AddMilliseconds(BitConverter.ToUInt32(d, at + 4) / 0.3);
                return len switch { 1 => d[at], 2 => BitConverter.ToInt16(d, at), 4 => BitConverter.ToInt32(d, at), _ => (object)BitConverter.ToInt64(d, at) };
            }
            case 0x6A: case 0x6C: // DECIMALN NUMERICN
            {
                p++; p++; byte scale = d[p++]; int len = d[p++]; int at = p; p += len;
                if (len == 0) return DBNull.Value;
                var mag = new byte[16]; Array.Copy(d, at + 1, mag, 0, len - 1);
                return new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), d[at] == 0, scale);
            }
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: // BIGVARCHR BIGCHAR NVARCHAR NCHAR
            {
                var enc = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Ansi;
                int max = U16(d, ref p); p += 5; // collation
                if (max != 0xFFFF)
                {
                    int len = U16(d, ref p);
                    if (len == 0xFFFF) return DBNull.Value;
                    p += len; return enc.GetString(d, p - len, len);
                }
                ulong total = BitConverter.ToUInt64(d, p); p += 8; // PLP: chunks until a zero length
                if (total == ulong.MaxValue) return DBNull.Value;
                var buf = new MemoryStream();
                for (int len; (len = BitConverter.ToInt32(d, p)) != 0; p += len) { p += 4; buf.Write(d, p, len); }
                p += 4;
                return enc.GetString(buf.ToArray());
            }
            default:
                // Other types, such as varbinary or uniqueidentifier, throw here and the RPC
                // fails, where SQL Server accepts them.
                throw new NotSupportedException($"TDS parameter type 0x{type:X2} is not handled by the stand-in");
        }
    }
}
