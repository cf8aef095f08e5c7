// Stand-in for SQL Server: a small TDS server that hands commands on to MariaDB; only what
// src/SQLHelper.cs's calls need (PRELOGIN/LOGIN7, SQL batches, RPC of procedures and sp_executesql).
// Usage: dotnet TdsServer.dll PORT MYSQLHOST MYSQLPORT
using System.Net;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

static class Program
{
    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        int port = int.Parse(args[0]);
        // It listens on the loopback address only, so clients on other machines cannot connect,
        // unlike SQL Server, which accepts remote TCP connections when that protocol is enabled.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"TDS stand-in on 127.0.0.1:{port}, MariaDB at {args[1]}:{args[2]}");
        while (true)
        {
            var session = new Session(listener.AcceptTcpClient(), args[1], int.Parse(args[2]));
            new Thread(session.Run) { IsBackground = true }.Start();
        }
    }
}

// One client connection, with its own MariaDB connection opened at login.
class Session
{
    readonly TcpClient client;
    readonly NetworkStream net;
    readonly string dbHost;
    readonly int dbPort;
    MySqlConnection db;
    int packetSize = 4096;

    public Session(TcpClient client, string dbHost, int dbPort)
    {
        this.client = client; net = client.GetStream(); this.dbHost = dbHost; this.dbPort = dbPort;
    }

    public void Run()
    {
        try
        {
            // The RESETCONNECTION status bit of a pooled connection's next request is ignored.
            for (byte[] msg; (msg = Receive(out byte type)) != null;)
            {
                var w = new TdsWriter();
                switch (type)
                {
                    // The client's PRELOGIN options are not read. The reply announces that
                    // encryption is not supported, so no TLS handshake follows, unlike SQL Server,
                    // which can encrypt the login.
                    case 0x12: Send(PreLogin()); continue;
                    case 0x10: if (!Login(msg, w)) { Send(w.ToArray()); return; } break;
                    case 0x01: Batch(msg, w); break;
                    case 0x03: Rpc(msg, w); break;
                    // Nothing is cancelled: each request runs to completion before the next
                    // message is read, so the attention is only acknowledged.
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); break; // attention: acknowledge
                    default: w.Error(50000, $"TDS packet type 0x{type:X2} is not handled by the stand-in"); w.Done(0xFD, 2, 0, 0); break;
                }
                Send(w.ToArray());
            }
        }
        catch (IOException) { } // the client went away
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { db?.Dispose(); client.Dispose(); }
    }

    // A whole message: packets joined until the one with the end-of-message status bit.
    byte[] Receive(out byte type)
    {
        type = 0;
        var body = new MemoryStream();
        var head = new byte[8];
        while (true)
        {
            try { net.ReadExactly(head); } catch (EndOfStreamException) { return null; }
            type = head[0];
            var part = new byte[(head[2] << 8 | head[3]) - 8];
            net.ReadExactly(part);
            body.Write(part);
            if ((head[1] & 1) != 0) return body.ToArray();
        }
    }

    // A tabular response, cut into packets of the agreed size.
    void Send(byte[] body)
    {
        int off = 0, max = packetSize - 8;
        byte id = 1;
        do
        {
            int n = Math.Min(max, body.Length - off);
            var pkt = new byte[n + 8];
            pkt[0] = 0x04; pkt[1] = (byte)(off + n == body.Length ? 1 : 0);
            pkt[2] = (byte)((n + 8) >> 8); pkt[3] = (byte)(n + 8); pkt[6] = id++;
            Array.Copy(body, off, pkt, 8, n);
            net.Write(pkt);
            off += n;
        } while (off < body.Length);
    }

    // PRELOGIN answer: version 15.0.2000, encryption NOT_SUP, no instance, no MARS.
    static byte[] PreLogin()
    {
        var opts = new (byte Token, byte[] Data)[] { (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (4, new byte[] { 0 }) };
        var head = new List<byte>();
        var data = new List<byte>();
        int off = opts.Length * 5 + 1;
        foreach (var (token, bytes) in opts)
        {
            head.AddRange(new[] { token, (byte)(off >> 8), (byte)off, (byte)0, (byte)bytes.Length });
            off += bytes.Length;
            data.AddRange(bytes);
        }
        head.Add(0xFF);
        head.AddRange(data);
        return head.ToArray();
    }

    // LOGIN7: user, password and database go on to MariaDB.
    bool Login(byte[] d, TdsWriter w)
    {
        string Str(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
        var pwd = new byte[BitConverter.ToUInt16(d, 46) * 2];
        Array.Copy(d, BitConverter.ToUInt16(d, 44), pwd, 0, pwd.Length);
        for (int i = 0; i < pwd.Length; i++) { int b = pwd[i] ^ 0xA5; pwd[i] = (byte)(b << 4 | b >> 4); }
        string user = Str(40), database = Str(68);
        var cs = new MySqlConnectionStringBuilder
        {
            Server = dbHost, Port = (uint)dbPort, UserID = user, Password = Encoding.Unicode.GetString(pwd),
            Database = database, CharacterSet = "utf8mb4", AllowUserVariables = true, DefaultCommandTimeout = 0,
        };
        Console.WriteLine($"login {user} database {database}");
        try { db = new MySqlConnection(cs.ConnectionString); db.Open(); }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
            w.Error(18456, $"Login failed for user '{user}'. {e.Message}");
            w.Done(0xFD, 2, 0, 0);
            return false;
        }
        int asked = BitConverter.ToInt32(d, 8);
        packetSize = asked >= 512 && asked <= 32767 ? asked : 4096;
        w.EnvChange(1, database, "master");
        w.EnvCollation();
        w.LoginAck();
        w.EnvChange(4, packetSize.ToString(), "4096");
        w.Done(0xFD, 0, 0, 0);
        return true;
    }

    // SQL batch: ALL_HEADERS, then the text.
    void Batch(byte[] d, TdsWriter w)
    {
        int h = BitConverter.ToInt32(d, 0);
        string sql = Encoding.Unicode.GetString(d, h, d.Length - h);
        Log("batch", sql);
        try
        {
            long n = Run(new MySqlCommand(sql, db), w, 0xFD);
            w.Done(0xFD, (ushort)(n >= 0 ? 0x10 : 0), 0, n);
        }
        catch (Exception e) { Fail(w, e, 0xFD); }
    }

    // RPC: ALL_HEADERS, procedure name or id, option flags, parameters.
    void Rpc(byte[] d, TdsWriter w)
    {
        int p = BitConverter.ToInt32(d, 0);
        int nameLen = BitConverter.ToUInt16(d, p); p += 2;
        string name;
        if (nameLen == 0xFFFF) { int id = BitConverter.ToUInt16(d, p); p += 2; name = id == 10 ? "sp_executesql" : "procid " + id; }
        else { name = Encoding.Unicode.GetString(d, p, nameLen * 2); p += nameLen * 2; }
        // The RPC option flags are skipped, so an option such as WITH RECOMPILE has no effect.
        p += 2;
        try
        {
            var prms = TdsReader.Params(d, p);
            name = name.Split('.').Last().Trim('[', ']');
            long n = name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) ? ExecuteSql(prms, w) : Call(name, prms, w);
            w.Done(0xFE, (ushort)(n >= 0 ? 0x10 : 0), 0, n);
        }
        catch (Exception e) { Fail(w, e, 0xFE); }
    }

    // sp_executesql: statement, parameter declarations (not needed), then the @parameters.
    long ExecuteSql(List<RpcParam> prms, TdsWriter w)
    {
        var cmd = new MySqlCommand((string)prms[0].Value, db);
        // The declaration string in the second parameter is ignored, so each value keeps the type
        // it arrived with instead of the declared one.
        foreach (var prm in prms.Skip(2)) cmd.Parameters.AddWithValue(prm.Name, prm.Value);
        Log("sp_executesql", cmd.CommandText);
        long n = Run(cmd, w, 0xFF);
        w.W.Write((byte)0x79); w.W.Write(0); // RETURNSTATUS 0
        return n;
    }

    // A stored procedure: sent parameters matched by name to the declared ones (missing ones NULL);
    // OUT/INOUT parameters go through user variables and come back as RETURNVALUE tokens.
    long Call(string proc, List<RpcParam> prms, TdsWriter w)
    {
        Log("call", proc);
        var q = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS " +
            "WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' " +
            "AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", db);
        q.Parameters.AddWithValue("@name", proc);
        var declared = new List<(string Name, string Mode)>();
        using (var r = q.ExecuteReader())
            while (r.Read()) declared.Add((r.GetString(0), r.GetString(1)));

        var cmd = new MySqlCommand { Connection = db };
        var args = new List<string>();
        var sets = new StringBuilder();
        var outs = new List<(RpcParam Sent, string Var)>();
        for (int i = 0; i < declared.Count; i++)
        {
            // Parameters are matched only by name. One sent without a name matches nothing and its
            // declared parameter gets NULL, whereas SQL Server binds unnamed parameters by
            // position.
            var sent = prms.FirstOrDefault(x => x.Name.TrimStart('@').Equals(declared[i].Name, StringComparison.OrdinalIgnoreCase));
            var value = sent?.Value ?? DBNull.Value;
            if (declared[i].Mode == "IN") { args.Add("@p" + i); cmd.Parameters.AddWithValue("@p" + i, value); continue; }
            string v = "@tds_out" + i;
            args.Add(v);
            sets.Append($"SET {v} = @p{i}; ");
            cmd.Parameters.AddWithValue("@p" + i, declared[i].Mode == "INOUT" ? value : DBNull.Value);
            if (sent != null && sent.Output) outs.Add((sent, v));
        }
        cmd.CommandText = sets + "CALL `" + proc.Replace("`", "``") + "`(" + string.Join(", ", args) + ")";
        long n = Run(cmd, w, 0xFF);
        // The return status is always 0, unlike SQL Server, which sends the procedure's RETURN
        // value.
        w.W.Write((byte)0x79); w.W.Write(0); // RETURNSTATUS 0
        if (outs.Count > 0)
        {
            using var r = new MySqlCommand("SELECT " + string.Join(", ", outs.Select(o => o.Var)), db).ExecuteReader();
            r.Read();
            var schema = r.GetColumnSchema();
            for (int i = 0; i < outs.Count; i++)
            {
                var col = Col.For(outs[i].Sent.Name, schema[i].DataType, schema[i].NumericPrecision, schema[i].NumericScale);
                w.ReturnValue((ushort)prms.IndexOf(outs[i].Sent), outs[i].Sent.Name, col, r.GetValue(i));
            }
        }
        return n;
    }

    // Runs a command, writing each result set as COLMETADATA, ROWs and a DONE (or DONEINPROC).
    // Returns MariaDB's count of affected rows (-1 when none).
    static long Run(MySqlCommand cmd, TdsWriter w, byte done)
    {
        using var r = cmd.ExecuteReader();
        do
        {
            if (r.FieldCount == 0) continue;
            var cols = r.GetColumnSchema().Select(c => Col.For(c.ColumnName, c.DataType ?? typeof(string), c.NumericPrecision, c.NumericScale)).ToList();
            w.ColMetadata(cols);
            long rows = 0;
            while (r.Read())
            {
                w.W.Write((byte)0xD1);
                for (int i = 0; i < cols.Count; i++) w.Value(cols[i], r.GetValue(i));
                rows++;
            }
            w.Done(done, 0x11, 0xC1, rows); // MORE | COUNT, after a SELECT
        } while (r.NextResult());
        return r.RecordsAffected;
    }

    // A failure goes back as an ERROR token (MariaDB's number and message) and a DONE with the error bit.
    static void Fail(TdsWriter w, Exception e, byte done)
    {
        Console.WriteLine("error: " + e.Message);
        w.Error(e is MySqlException m ? (int)m.ErrorCode : 50000, e.Message);
        w.Done(done, 2, 0, 0);
    }

    static void Log(string kind, string text)
    {
        text = text.Replace('\n', ' ').Replace('\r', ' ');
        Console.WriteLine($"{kind}: {(text.Length > 300 ? text[..300] + "..." : text)}");
    }
}
