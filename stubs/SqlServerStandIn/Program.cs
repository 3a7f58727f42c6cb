// SQL Server's stand-in for MetadataLib's tests and example: a plain replacement for Microsoft SQL Server,
// no part of the library. It listens on 127.0.0.1 at the Port of the library's settings file and speaks the
// part of TDS 7.4 that Mono's managed System.Data.SqlClient uses: PRELOGIN (encryption not supported), LOGIN7
// (any login is taken), SQL batches, RPC sp_executesql with typed parameters, and attention. Each statement is
// translated from the library's T-SQL (Translator.cs) and handed to SQLite, in one database file, which does the
// real work; results go back as COLMETADATA, ROW and DONE tokens, failures as ERROR tokens.
// Usage: SqlServerStandIn <settings.ini> <schema.sql> <database file>   (the database file is made anew)
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

static class Program
{
    static readonly object DbLock = new();
    static SqliteConnection Db = null!;

    static void Main(string[] args)
    {
        var settings = File.ReadAllLines(args[0]).Where(l => !l.TrimStart().StartsWith(';')).Select(l => l.Split('=', 2))
            .Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim(), StringComparer.OrdinalIgnoreCase);
        File.Delete(args[2]);
        Db = new SqliteConnection("Data Source=" + args[2]);
        Db.Open();
        Db.CreateFunction("like", (object? pattern, object? value) =>
            pattern is string p && value != null ? Translator.Like(p, Convert.ToString(value, CultureInfo.InvariantCulture)!) : (bool?)null);
        // getdate() gives local time as text, not a datetime value as in SQL Server; Column.Of
        // sends a result column named GetDate() back as datetime.
        Db.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
        using (var schema = Db.CreateCommand())
        {
            schema.CommandText = File.ReadAllText(args[1]);
            schema.ExecuteNonQuery();
        }
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(settings["Port"]));
        listener.Start();
        Console.WriteLine("SQL Server's stand-in listening on 127.0.0.1:" + settings["Port"]);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
        }
    }

    /// <summary>Runs one batch under the database lock and gives back its tokens.</summary>
    public static TdsWriter Execute(string sql, Dictionary<string, object?> parameters, bool inProc)
    {
        byte done = inProc ? TdsWriter.DoneInProc : TdsWriter.Done;
        var w = new TdsWriter();
        lock (DbLock)
        {
            try
            {
                using var cmd = Db.CreateCommand();
                cmd.CommandText = Translator.Translate(sql, parameters);
                foreach (var p in parameters)
                    cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                using var reader = cmd.ExecuteReader();
                bool results = false;
                do
                {
                    if (reader.FieldCount == 0)
                        continue;
                    results = true;
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    var columns = Enumerable.Range(0, reader.FieldCount).Select(i => Column.Of(reader, i, rows)).ToArray();
                    w.ColMetadata(columns);
                    foreach (var row in rows)
                        w.Row(columns, row);
                    w.WriteDone(done, TdsWriter.DoneMore | TdsWriter.DoneCount, 0xC1, rows.Count);
                } while (reader.NextResult());
                if (!results)
                    w.WriteDone(done, TdsWriter.DoneMore | TdsWriter.DoneCount, CurCmd(cmd.CommandText), reader.RecordsAffected);
            }
            catch (Exception e)
            {
                w = new TdsWriter();
                // Only SQLite constraint failures (code 19) become 2627; every other failure is
                // 50000 with SQLite's message, whereas SQL Server gives each error its own number,
                // such as 207 for an unknown column.
                w.Error(e is SqliteException { SqliteErrorCode: 19 } ? 2627 : 50000, e.Message);
                w.WriteDone(done, TdsWriter.DoneMore | TdsWriter.DoneError, 0, 0);
            }
        }
        return w;
    }

    static ushort CurCmd(string sql)
    {
        string verb = sql.TrimStart().Split(' ', 2)[0].ToUpperInvariant();
        return verb switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
    }
}

/// <summary>One client connection: reads TDS messages and answers each in turn.</summary>
sealed class Session(TcpClient client)
{
    readonly NetworkStream stream = client.GetStream();
    int packetSize = 4096;

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, data) = ReadMessage();
                if (type < 0)
                    return;
                var answer = type switch
                {
                    0x12 => PreLogin(),
                    0x10 => Login(data),
                    0x01 => Batch(data),
                    0x03 => Rpc(data),
                    0x06 => new TdsWriter().WriteDone(TdsWriter.Done, TdsWriter.DoneAttention, 0, 0),
                    _ => throw new InvalidDataException("unknown packet type " + type),
                };
                Send(answer.ToArray());
            }
        }
        catch (Exception)
        {
            // a broken or unreadable stream ends this connection, not the server
        }
        finally
        {
            client.Close();
        }
    }

    (int, byte[]) ReadMessage()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        int type;
        do
        {
            if (stream.ReadAtLeast(header, 8, throwOnEndOfStream: false) < 8)
                return (-1, []);
            type = header[0];
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(body);
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return (type, message.ToArray());
    }

    void Send(byte[] payload)
    {
        int offset = 0;
        byte packetId = 1;
        do
        {
            int length = Math.Min(packetSize - 8, payload.Length - offset);
            bool last = offset + length == payload.Length;
            stream.Write([0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0x33, packetId++, 0]);
            stream.Write(payload, offset, length);
            offset += length;
        } while (offset < payload.Length);
    }

    static TdsWriter PreLogin()
    {
        // options VERSION, ENCRYPTION (2: not supported), INSTOPT, MARS (off); each token, offset, length
        var w = new TdsWriter();
        byte[][] data = [[15, 0, 0x07, 0xD0, 0, 0], [2], [0], [0]];
        int offset = data.Length * 5 + 1;
        for (int i = 0; i < data.Length; i++)
        {
            w.Byte(i == 3 ? (byte)4 : (byte)i).BigEndian16(offset).BigEndian16(data[i].Length);
            offset += data[i].Length;
        }
        w.Byte(0xFF);
        foreach (var d in data)
            w.Bytes(d);
        return w;
    }

    TdsWriter Login(byte[] data)
    {
        // The packet size the client asks for is taken as it is; SQL Server holds it to 512
        // through 32767 bytes.
        packetSize = BitConverter.ToInt32(data, 8);
        string database = Encoding.Unicode.GetString(data, BitConverter.ToUInt16(data, 68), BitConverter.ToUInt16(data, 70) * 2);
        var w = new TdsWriter();
        w.EnvChange(1, database, "master");
        w.Token(0xE3, t => t.Byte(7).Byte(5).Bytes(TdsWriter.Collation).Byte(0));
        w.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
        w.Token(0xAD, t => t.Byte(1).Bytes([0x74, 0, 0, 4]).BVarChar("SQL Server's stand-in").Bytes([15, 0, 0x07, 0xD0]));
        return w.WriteDone(TdsWriter.Done, 0, 0, 0);
    }

    static TdsWriter Batch(byte[] data)
    {
        int headers = BitConverter.ToInt32(data, 0);
        var w = Program.Execute(Encoding.Unicode.GetString(data, headers, data.Length - headers), [], inProc: false);
        return w.EndBatch();
    }

    static TdsWriter Rpc(byte[] data)
    {
        int p = BitConverter.ToInt32(data, 0);
        int nameLength = BitConverter.ToUInt16(data, p);
        string procedure = nameLength == 0xFFFF ? BitConverter.ToUInt16(data, p + 2) == 10 ? "sp_executesql" : "" :
            Encoding.Unicode.GetString(data, p + 2, nameLength * 2);
        p += nameLength == 0xFFFF ? 4 : 2 + nameLength * 2;
        p += 2; // option flags
        var values = new List<KeyValuePair<string, object?>>();
        while (p < data.Length)
        {
            string name = Encoding.Unicode.GetString(data, p + 1, data[p] * 2);
            p += 1 + data[p] * 2 + 1; // name, status flags
            values.Add(new(name, TdsReader.Value(data, ref p)));
        }
        TdsWriter w;
        // Only sp_executesql runs here; any other procedure gets error 2812, which SQL Server
        // gives only for a procedure that does not exist.
        if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0 || values[0].Value is not string sql)
        {
            w = new TdsWriter();
            w.Error(2812, "Could not find stored procedure '" + procedure + "'.");
            w.WriteDone(TdsWriter.DoneInProc, TdsWriter.DoneMore | TdsWriter.DoneError, 0, 0);
        }
        else
        {
            // The first two values are the statement and its parameter declarations. The
            // declarations are dropped, so values keep the types they were sent with, whereas SQL
            // Server converts them to the declared types.
            w = Program.Execute(sql, values.Skip(2).ToDictionary(v => v.Key, v => v.Value), inProc: true);
        }
        w.Byte(0x79).Int32(0); // RETURNSTATUS
        return w.WriteDone(TdsWriter.DoneProc, 0, 0, 0);
    }
}
