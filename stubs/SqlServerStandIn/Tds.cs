// TDS tokens of SQL Server's stand-in: the parameter values it reads and the tokens it writes.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

enum SqlType { Int, SmallInt, BigInt, Bit, DateTime, Float, NVarChar }

/// <summary>A result column: its name and the SQL Server type it goes back as.</summary>
sealed record Column(string Name, SqlType Type, bool Long)
{
    /// <summary>
    /// The schema's declared type where the column has one; an expression goes by its values (integers as int,
    /// or bigint where one is too large), and GetDate() is a datetime.
    /// </summary>
    public static Column Of(SqliteDataReader reader, int i, List<object[]> rows)
    {
        string name = reader.GetName(i);
        var values = rows.Select(r => r[i]).Where(v => v is not DBNull).ToList();
        string declared;
        try { declared = reader.GetDataTypeName(i).ToLowerInvariant(); } catch (InvalidOperationException) { declared = ""; }
        SqlType type = declared switch
        {
            "int" => SqlType.Int,
            "smallint" => SqlType.SmallInt,
            "bit" => SqlType.Bit,
            "datetime" => SqlType.DateTime,
            "float" => SqlType.Float,
            _ when name.Equals("GetDate()", StringComparison.OrdinalIgnoreCase) => SqlType.DateTime,
            _ when declared.Contains("char") => SqlType.NVarChar,
            _ => values.FirstOrDefault() switch
            {
                long => values.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue) ? SqlType.Int : SqlType.BigInt,
                double => SqlType.Float,
                _ => SqlType.NVarChar,
            },
        };
        // Text goes back as 8000-byte nvarchar unless a value in this result passes 4000
        // characters, and then as nvarchar(max); SQL Server decides this from the column's
        // declared length, not from the rows sent.
        bool isLong = type == SqlType.NVarChar && values.Any(v => Convert.ToString(v, CultureInfo.InvariantCulture)!.Length > 4000);
        return new Column(name, type, isLong);
    }
}

/// <summary>Builds the tokens of one answer (little-endian, as TDS has it but for packet headers).</summary>
sealed class TdsWriter
{
    public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    /// <summary>SQL_Latin1_General_CP1_CI_AS</summary>
    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    static readonly DateTime Epoch = new(1900, 1, 1);

    readonly MemoryStream buffer = new();
    int lastDone = -1;

    public byte[] ToArray() => buffer.ToArray();
    public TdsWriter Byte(byte b) { buffer.WriteByte(b); return this; }
    public TdsWriter Bytes(byte[] b) { buffer.Write(b); return this; }
    public TdsWriter Int16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
    public TdsWriter Int32(int v) => Bytes(BitConverter.GetBytes(v));
    public TdsWriter BigEndian16(int v) => Byte((byte)(v >> 8)).Byte((byte)v);
    public TdsWriter BVarChar(string s) => Byte((byte)s.Length).Bytes(Encoding.Unicode.GetBytes(s));
    public TdsWriter UsVarChar(string s) => Int16(s.Length).Bytes(Encoding.Unicode.GetBytes(s));

    /// <summary>A token with a two-byte length before its body.</summary>
    public TdsWriter Token(byte type, Action<TdsWriter> body)
    {
        var t = new TdsWriter();
        body(t);
        return Byte(type).Int16((int)t.buffer.Length).Bytes(t.ToArray());
    }

    public TdsWriter EnvChange(byte type, string newValue, string oldValue) =>
        Token(0xE3, t => t.Byte(type).BVarChar(newValue).BVarChar(oldValue));

    public TdsWriter Error(int number, string message) =>
        Token(0xAA, t => t.Int32(number).Byte(1).Byte(16).UsVarChar(message).BVarChar("SQL Server's stand-in").BVarChar("").Int32(1));

    public TdsWriter WriteDone(byte token, ushort status, ushort curCmd, long rows)
    {
        if (token == Done)
            lastDone = (int)buffer.Length;
        return Byte(token).Int16(status).Int16(curCmd).Bytes(BitConverter.GetBytes(rows));
    }

    /// <summary>The batch's last DONE says that no more results follow.</summary>
    public TdsWriter EndBatch()
    {
        var bytes = buffer.GetBuffer();
        bytes[lastDone + 1] &= unchecked((byte)~DoneMore);
        return this;
    }

    public void ColMetadata(Column[] columns)
    {
        Byte(0x81).Int16(columns.Length);
        foreach (var c in columns)
        {
            Int32(0).Int16(0x0001); // user type, flags: nullable
            _ = c.Type switch
            {
                SqlType.Int => Byte(0x26).Byte(4),
                SqlType.SmallInt => Byte(0x26).Byte(2),
                SqlType.BigInt => Byte(0x26).Byte(8),
                SqlType.Bit => Byte(0x68).Byte(1),
                SqlType.DateTime => Byte(0x6F).Byte(8),
                SqlType.Float => Byte(0x6D).Byte(8),
                _ => Byte(0xE7).Int16(c.Long ? 0xFFFF : 8000).Bytes(Collation),
            };
            BVarChar(c.Name);
        }
    }

    public void Row(Column[] columns, object[] row)
    {
        Byte(0xD1);
        for (int i = 0; i < columns.Length; i++)
        {
            object v = row[i];
            var inv = CultureInfo.InvariantCulture;
            if (columns[i].Type == SqlType.NVarChar)
            {
                byte[]? text = v is DBNull ? null : Encoding.Unicode.GetBytes(Convert.ToString(v, inv)!);
                if (!columns[i].Long)
                    _ = text == null ? Int16(0xFFFF) : Int16(text.Length).Bytes(text);
                else if (text == null)
                    Bytes(BitConverter.GetBytes(ulong.MaxValue));
                else
                    Bytes(BitConverter.GetBytes((ulong)text.Length)).Int32(text.Length).Bytes(text).Int32(0);
                continue;
            }
            byte[] value = v is DBNull ? [] : columns[i].Type switch
            {
                SqlType.Int => BitConverter.GetBytes(Convert.ToInt32(v, inv)),
                SqlType.SmallInt => BitConverter.GetBytes(Convert.ToInt16(v, inv)),
                SqlType.BigInt => BitConverter.GetBytes(Convert.ToInt64(v, inv)),
                SqlType.Bit => [(byte)(v is string s ? (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToDouble(v, inv) != 0 ? 1 : 0)],
                SqlType.Float => BitConverter.GetBytes(Convert.ToDouble(v, inv)),
                _ => DateTimeBytes(DateTime.Parse(Convert.ToString(v, inv)!, inv)),
            };
            Byte((byte)value.Length).Bytes(value);
        }
    }

    /// <summary>datetime: days since 1900-01-01, then three-hundredths of a second since midnight.</summary>
    static byte[] DateTimeBytes(DateTime d) =>
        [.. BitConverter.GetBytes((d.Date - Epoch).Days), .. BitConverter.GetBytes((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3))];
}

/// <summary>Reads the typed parameter values of an RPC request.</summary>
static class TdsReader
{
    public static object? Value(byte[] d, ref int p)
    {
        byte type = d[p++];
        switch (type)
        {
            case 0x26 or 0x68 or 0x6D or 0x6F: // INTN, BITN, FLTN, DATETIMN
            {
                int length = d[p + 1];
                p += 2 + length;
                if (length == 0)
                    return null;
                var v = d.AsSpan(p - length, length);
                return (type, length) switch
                {
                    (0x26, 1) => v[0],
                    (0x26, 2) => BitConverter.ToInt16(v),
                    (0x26, 4) => BitConverter.ToInt32(v),
                    (0x26, _) => BitConverter.ToInt64(v),
                    (0x68, _) => v[0] != 0,
                    (0x6D, 4) => BitConverter.ToSingle(v),
                    (0x6D, _) => BitConverter.ToDouble(v),
                    (_, 4) => new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(v)).AddMinutes(BitConverter.ToUInt16(v[2..])),
                    _ => new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v)).AddMilliseconds(BitConverter.ToUInt32(v[4..]) / 0.3),
                };
            }
            case 0xE7 or 0xEF or 0xA7 or 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
            {
                // The five collation bytes are skipped and varchar text is read as Latin-1
                // whatever collation the parameter carries; SQL Server uses the collation's code
                // page, and code page 1252 differs from Latin-1 at 0x80 to 0x9F.
                var encoding = type is 0xE7 or 0xEF ? Encoding.Unicode : Encoding.Latin1;
                bool plp = BitConverter.ToUInt16(d, p) == 0xFFFF;
                p += 2 + 5;
                if (!plp)
                {
                    int length = BitConverter.ToUInt16(d, p);
                    p += 2 + (length == 0xFFFF ? 0 : length);
                    return length == 0xFFFF ? null : encoding.GetString(d, p - length, length);
                }
                if (BitConverter.ToUInt64(d, p) == ulong.MaxValue)
                {
                    p += 8;
                    return null;
                }
                var text = new MemoryStream();
                for (p += 8; BitConverter.ToInt32(d, p) is int chunk && chunk > 0; p += 4 + chunk)
                    text.Write(d, p + 4, chunk);
                p += 4;
                return encoding.GetString(text.ToArray());
            }
            case 0x63: // NTEXT
            {
                int length = BitConverter.ToInt32(d, p + 9);
                p += 13 + Math.Max(length, 0);
                return length < 0 ? null : Encoding.Unicode.GetString(d, p - length, length);
            }
            default:
                // Other parameter types that SQL Server accepts, such as decimal or varbinary,
                // throw here, and Session.Run then ends the connection.
                throw new InvalidDataException($"parameter type 0x{type:X2} is not supported");
        }
    }
}
