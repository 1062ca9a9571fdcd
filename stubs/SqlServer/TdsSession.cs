// One client connection of the SQL Server stand-in: TDS packets in, MariaDB calls, TDS tokens out.
using System.Data;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn;

public sealed class TdsSession
{
    const byte PreLogin = 0x12, Login7 = 0x10, Rpc = 0x03, Attention = 0x06, Reply = 0x04;

    static int _nextSpid = 51;

    readonly Stream _stream;
    readonly string _mariaDbHost;
    readonly int _mariaDbPort;
    readonly ushort _spid = (ushort)Interlocked.Increment(ref _nextSpid);
    int _packetSize = 4096;
    MySqlConnection? _mariaDb;
    string _database = "";

    public TdsSession(Stream stream, string mariaDbHost, int mariaDbPort)
    {
        _stream = stream;
        _mariaDbHost = mariaDbHost;
        _mariaDbPort = mariaDbPort;
    }

    public async Task RunAsync()
    {
        try
        {
            while (true)
            {
                var (type, message) = await ReadMessageAsync();
                switch (type)
                {
                    case PreLogin:
                        await SendAsync(PreLoginReply());
                        break;
                    case Login7:
                        if (!await LoginAsync(message))
                            return;
                        break;
                    case Rpc:
                        await SendAsync(await CallAsync(message));
                        break;
                    case Attention:
                        // Nothing is cancelled here: each message is handled in full before the
                        // next is read, so the attention just gets a DONE, where SQL Server stops
                        // the running request.
                        await SendAsync(new TdsWriter().Done(0xFD, 0x0020));
                        break;
                    default:
                        // A plain SQL batch lands here and gets an error, where SQL Server would
                        // run it.
                        await SendAsync(new TdsWriter().Error(40000, $"The stand-in does not take TDS messages of type {type}.").Done(0xFD, 0x0002));
                        break;
                }
            }
        }
        finally
        {
            if (_mariaDb != null)
                await _mariaDb.DisposeAsync();
        }
    }

    // A message is one or more packets; the last one has the end-of-message bit.
    async Task<(byte Type, byte[] Message)> ReadMessageAsync()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        while (true)
        {
            await _stream.ReadExactlyAsync(header);
            int length = (header[2] << 8) | header[3];
            var body = new byte[length - 8];
            await _stream.ReadExactlyAsync(body);
            message.Write(body);
            if ((header[1] & 0x01) != 0)
                return (header[0], message.ToArray());
        }
    }

    async Task SendAsync(TdsWriter tokens)
    {
        byte[] data = tokens.ToArray();
        int chunk = _packetSize - 8, offset = 0;
        byte packetId = 1;
        do
        {
            int size = Math.Min(chunk, data.Length - offset);
            bool last = offset + size >= data.Length;
            var packet = new byte[size + 8];
            packet[0] = Reply;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((size + 8) >> 8);
            packet[3] = (byte)(size + 8);
            packet[4] = (byte)(_spid >> 8);
            packet[5] = (byte)_spid;
            packet[6] = packetId++;
            Array.Copy(data, offset, packet, 8, size);
            await _stream.WriteAsync(packet);
            offset += size;
        } while (offset < data.Length);
        await _stream.FlushAsync();
    }

    // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the terminator.
    static TdsWriter PreLoginReply()
    {
        var w = new TdsWriter();
        byte[][] values =
        {
            new byte[] { 16, 0, 0x0F, 0xA0, 0, 0 },
            new byte[] { 0x02 },
            new byte[] { 0x00 },
            Array.Empty<byte>(),
            new byte[] { 0x00 },
        };
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            w.Byte((byte)i).UInt16BigEndian((ushort)offset).UInt16BigEndian((ushort)values[i].Length);
            offset += values[i].Length;
        }
        w.Byte(0xFF);
        foreach (var value in values)
            w.Bytes(value);
        return w;
    }

    async Task<bool> LoginAsync(byte[] login)
    {
        string Field(int at) => Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), BitConverter.ToUInt16(login, at + 2) * 2);

        _packetSize = Math.Clamp(BitConverter.ToInt32(login, 8), 512, 32767);
        string user = Field(40);
        var password = new byte[BitConverter.ToUInt16(login, 46) * 2];
        Array.Copy(login, BitConverter.ToUInt16(login, 44), password, 0, password.Length);
        for (int i = 0; i < password.Length; i++)
        {
            byte b = (byte)(password[i] ^ 0xA5);
            password[i] = (byte)((b << 4) | (b >> 4));
        }
        _database = Field(68);

        // User and password go straight to MariaDB, so MariaDB's accounts decide the login, not
        // SQL Server logins.
        var builder = new MySqlConnectionStringBuilder
        {
            Server = _mariaDbHost,
            Port = (uint)_mariaDbPort,
            UserID = user,
            Password = Encoding.Unicode.GetString(password),
            Database = _database,
            ConvertZeroDateTime = true,
            Pooling = false,
        };
        try
        {
            _mariaDb = new MySqlConnection(builder.ConnectionString);
            await _mariaDb.OpenAsync();
        }
        catch (MySqlException)
        {
            await SendAsync(new TdsWriter().Error(18456, $"Login failed for user '{user}'.", 14).Done(0xFD, 0x0002));
            return false;
        }

        int packetSize = _packetSize;
        _packetSize = 4096;
        await SendAsync(new TdsWriter()
            .EnvChange(1, _database, "master")
            .EnvChange(4, packetSize.ToString(), "4096")
            .CollationChange()
            .LoginAck()
            .Done(0xFD, 0));
        _packetSize = packetSize;
        return true;
    }

    // One stored-procedure call: its result sets, then the return status and DONEPROC, or an ERROR token.
    async Task<TdsWriter> CallAsync(byte[] message)
    {
        RpcRequest request;
        try
        {
            request = RpcRequest.Parse(message);
        }
        catch (NotSupportedException ex)
        {
            return new TdsWriter().Error(40000, ex.Message).Done(0xFE, 0x0002);
        }

        var (schema, name) = SplitName(request.ProcedureName);
        try
        {
            using var command = await BuildCallAsync(schema, name, request.Parameters);
            var w = new TdsWriter();
            using (var reader = await command.ExecuteReaderAsync())
            {
                do
                {
                    if (reader.FieldCount == 0)
                        continue;
                    var columns = reader.GetColumnSchema().Select(TdsColumn.From).ToList();
                    w.ColumnMetadata(columns);
                    var values = new object?[columns.Count];
                    while (await reader.ReadAsync())
                    {
                        for (int i = 0; i < values.Length; i++)
                            values[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        w.Row(columns, values);
                    }
                    w.Done(0xFF, 0x0001);
                } while (await reader.NextResultAsync());
            }
            // The return status is always 0 and output parameters are never sent back; SQL Server
            // sends the procedure's RETURN value and output values.
            return w.ReturnStatus(0).Done(0xFE, 0);
        }
        catch (MySqlException ex)
        {
            // MariaDB's error numbers go out unchanged, so they differ from SQL Server's numbers
            // for the same error.
            return new TdsWriter().Error(ex.Number == 0 ? 50000 : ex.Number, ex.Message, 16, name).Done(0xFE, 0x0002);
        }
        catch (ProcedureCallException ex)
        {
            return new TdsWriter().Error(ex.Number, ex.Message, 16, name).Done(0xFE, 0x0002);
        }
    }

    // "[dbo].[name]", "schema.name" or "name": dbo or no schema is the login database, any other schema a database.
    (string Schema, string Name) SplitName(string procedureName)
    {
        var parts = procedureName.Split('.').Select(p => p.Trim('[', ']')).ToArray();
        string name = parts[^1];
        string schema = parts.Length > 1 ? parts[^2] : "";
        // This differs from SQL Server, where every schema sits inside the current database.
        if (schema.Length == 0 || schema.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            schema = _database;
        return (schema, name);
    }

    // CALL db.name(...) with each declared parameter p_X bound to the sent @X, or NULL when it was not sent.
    async Task<MySqlCommand> BuildCallAsync(string schema, string name, List<RpcParameter> sent)
    {
        var declared = new List<string>();
        using (var lookup = new MySqlCommand(
            "SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = @schema AND SPECIFIC_NAME = @name " +
            "AND ROUTINE_TYPE = 'PROCEDURE' AND PARAMETER_NAME IS NOT NULL ORDER BY ORDINAL_POSITION", _mariaDb))
        {
            lookup.Parameters.AddWithValue("@schema", schema);
            lookup.Parameters.AddWithValue("@name", name);
            using var reader = await lookup.ExecuteReaderAsync();
            while (await reader.ReadAsync())
                declared.Add(reader.GetString(0));
        }

        static string Bare(string parameter) =>
            parameter.StartsWith("p_", StringComparison.OrdinalIgnoreCase) ? parameter[2..] : parameter;

        foreach (var parameter in sent)
        {
            if (!declared.Any(d => Bare(d).Equals(parameter.Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase)))
                throw new ProcedureCallException(8145, $"{parameter.Name} is not a parameter for procedure {name}.");
        }

        var command = new MySqlCommand { Connection = _mariaDb };
        var placeholders = new List<string>();
        for (int i = 0; i < declared.Count; i++)
        {
            var match = sent.FirstOrDefault(p => p.Name.TrimStart('@').Equals(Bare(declared[i]), StringComparison.OrdinalIgnoreCase));
            placeholders.Add("@p" + i);
            // A declared parameter that was not sent gets NULL, where SQL Server would use its
            // declared default or raise an error if it has none.
            command.Parameters.AddWithValue("@p" + i, match?.Value ?? DBNull.Value);
        }
        command.CommandText = $"CALL `{schema}`.`{name}`({string.Join(", ", placeholders)})";
        return command;
    }
}

public sealed class ProcedureCallException : Exception
{
    public int Number { get; }

    public ProcedureCallException(int number, string message) : base(message) => Number = number;
}
