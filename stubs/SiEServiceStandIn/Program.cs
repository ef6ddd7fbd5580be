// Stand-in for the device service, the Windows service that blocks USB devices through a driver
// and keeps the device log; it is not rebuilt here. It answers every command the programs send to
// the "service" pipe from its own store, the device-log database (003 DevicesLog.sql, SQLite), and
// lets a tester plug and unplug devices, record file accesses and send any line to a pipe (README).
// Licence answers never change: not registered, 0 days left, every serial refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Mono.Data.Sqlite;

/// <summary>
/// With no arguments, Main serves the "service" pipe. It first writes the database path into the
/// registry under the service's base key and opens the database once, which runs DevicesLog.sql.
/// Answer then turns each request into a UTF-8 reply in unmanaged memory. Reply splits a request
/// into verb:name and the rest, answers the licence commands without the database, and answers the
/// others from tables d and dl. The plug, unplug and file commands write rows as a device would: an
/// option given without a value counts as "1", and Log refuses a device that has no row in d. Plug
/// and unplug then announce the change on the notifier and settings-console pipes. Each command
/// opens its own connection, so the schema script runs again every time.
/// </summary>
static class Program
{
    delegate int ProcessMessage([MarshalAs(UnmanagedType.LPTStr)] string message, ref IntPtr reply, ref int replySize);
    delegate void ProcessReply([MarshalAs(UnmanagedType.LPTStr)] string chunk, int charCount);

    [DllImport("SiENamedPipesClient.dll")]
    static extern int SieStartPipeServer(string pipeName, ProcessMessage callback);
    [DllImport("SiENamedPipesClient.dll")]
    static extern int SieStopPipeServer();
    [DllImport("SiENamedPipesClient.dll")]
    static extern int SieSendPipeRequest(string serverType, string request, ProcessReply callback);
    [DllImport("SiEService.dll", CharSet = CharSet.Unicode)]
    static extern string SiEGetRegistryBaseKeyName();

    const string Usage = @"Usage: SiEServiceStandIn.exe                 serve the ""service"" pipe until Ctrl+C
       SiEServiceStandIn.exe plug --vid 0781 --pid 5567 --serial SN1 [--vendor V] [--product P]
           [--friendly F] [--description D] [--type 1] [--capacity BYTES] [--letters EF]
           [--remote] [--reboot] [--user U] [--time ""yyyy-MM-dd HH:mm:ss""]
       SiEServiceStandIn.exe unplug --vid 0781 --pid 5567 --serial SN1 [--user U] [--time T]
       SiEServiceStandIn.exe file --vid 0781 --pid 5567 --serial SN1 --name E:\dir\file.txt
           [--action read|write|create|delete|rename] [--type txt] [--user U] [--time T]
       SiEServiceStandIn.exe send PIPE LINE             send one line to a pipe, print the reply
The database is $SIE_DEVICE_LOG, else DevicesLog.db beside this program.";

    static readonly string[] Actions = { "read", "write", "create", "delete", "rename" };
    static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
    static readonly string DatabasePath = Path.GetFullPath(Environment.GetEnvironmentVariable("SIE_DEVICE_LOG") ?? Path.Combine(Folder, "DevicesLog.db"));

    static int Main(string[] args)
    {
        try
        {
            if (args.Length == 0)
                return Serve();
            if (args[0] == "send" && args.Length == 3)
                return Send(args[1], args[2]);
            var options = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i++)
            {
                if (!args[i].StartsWith("--"))
                    throw new ArgumentException("unexpected " + args[i]);
                bool flag = i + 1 == args.Length || args[i + 1].StartsWith("--");
                options[args[i].Substring(2)] = flag ? "1" : args[++i];
            }
            switch (args[0])
            {
                case "plug": return Plug(options);
                case "unplug": return Unplug(options);
                case "file": return RecordFile(options);
            }
            Console.Error.WriteLine(Usage);
            return 2;
        }
        catch (Exception e) when (e is ArgumentException || e is KeyNotFoundException || e is FormatException)
        {
            Console.Error.WriteLine(e.Message);
            Console.Error.WriteLine(Usage);
            return 2;
        }
    }

    // ---- the store ----

    static SqliteConnection Open()
    {
        var connection = new SqliteConnection("Data Source=" + DatabasePath + ";Version=3");
        connection.Open();
        Command(connection, "PRAGMA busy_timeout = 5000").ExecuteNonQuery();
        Command(connection, File.ReadAllText(Path.Combine(Folder, "DevicesLog.sql"))).ExecuteNonQuery();
        return connection;
    }

    static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
    {
        var command = new SqliteCommand(sql, connection);
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("@p" + i, values[i]);
        return command;
    }

    /// <summary>One row a line, columns separated by tabs, as UsbDeviceRegistry reads them.</summary>
    static string Rows(SqliteCommand command)
    {
        var text = new StringBuilder();
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                    text.Append(i == 0 ? "" : "\t").Append(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                text.Append('\n');
            }
        }
        return text.ToString();
    }

    // ---- the "service" pipe ----

    static int Serve()
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SiEGetRegistryBaseKeyName()))
            key.SetValue("DeviceLogDatabase", DatabasePath);
        Open().Dispose();
        ProcessMessage callback = Answer;
        if (SieStartPipeServer("service", callback) != 0)
        {
            Console.Error.WriteLine("Another service answers the \"service\" pipe already.");
            return 1;
        }
        Console.WriteLine("Serving the \"service\" pipe; device log " + DatabasePath + ". Ctrl+C stops.");
        var stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        stop.WaitOne();
        SieStopPipeServer();
        GC.KeepAlive(callback);
        return 0;
    }

    static int Answer(string message, ref IntPtr reply, ref int replySize)
    {
        string answer;
        try
        {
            answer = Reply(message);
        }
        catch (Exception e)
        {
            answer = "ERROR: " + e.Message;
        }
        Console.WriteLine("<- " + message + "\n-> " + answer.TrimEnd('\n').Replace("\n", "\n   "));
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        reply = Marshal.AllocHGlobal(Math.Max(bytes.Length, 1));
        Marshal.Copy(bytes, 0, reply, bytes.Length);
        replySize = bytes.Length;
        return 0;
    }

    const string DeviceOfLogRow = " LEFT JOIN d ON d.m_dwVid = dl.m_dwVid AND d.m_dwPid = dl.m_dwPid AND d.m_szSerialNo = dl.m_szSerialNo";
    const string LastDeviceColumns = "printf('%04X', dl.m_dwPid), printf('%04X', dl.m_dwVid), dl.m_szSerialNo, dl.m_szDescription, dl.m_szProductName,"
        + " dl.m_szVendorName, dl.m_szUserName, dl.m_dwDeviceType, COALESCE(d.m_szUserDescription, ''), dl.m_qwCapacity";

    static string Reply(string message)
    {
        // verb:name[:rest]; a date or a description in the rest may hold colons itself
        string[] parts = message.Split(new[] { ':' }, 3);
        string command = parts.Length > 1 ? parts[0] + ":" + parts[1] : message;
        string rest = parts.Length > 2 ? parts[2] : null;
        switch (command)
        {
            case "GET:REGISTERED": return "NO";
            case "GET:DAYSREMAINING": return "0";
            case "PUT:SERIAL": return "ERROR: the serial is refused";
            case "PUT:TRUSTED":
                Console.WriteLine("Trusted-device test: " + rest);
                return "OK";
        }
        using (SqliteConnection c = Open())
        {
            switch (command)
            {
                case "GET:LISTALL":
                    return Rows(Command(c, "SELECT id, m_szClass, m_szEnumerator, m_szService, m_Guid, m_szDeviceId, m_szHardwareID,"
                        + " m_szDescription, m_szFriendlyName, m_dwVid, m_dwPid, m_szSerialNo, m_szVendorName, m_szProductName,"
                        + " m_bAuthorized, m_szUserDescription, m_dwDeviceType, m_bPluggedIn, m_qwCapacity, m_szDriveLetters,"
                        + " m_dwConnectionMode FROM d ORDER BY id"));
                case "PUT:ENABLE":
                case "PUT:DISABLE":
                    if (Command(c, "UPDATE d SET m_bAuthorized = @p0 WHERE id = @p1", command == "PUT:ENABLE" ? 1 : 0, Id(rest)).ExecuteNonQuery() == 0)
                        return "ERROR: unknown device";
                    return Convert.ToInt64(Command(c, "SELECT m_bNeedReboot FROM d WHERE id = @p0", Id(rest)).ExecuteScalar()) != 0 ? "OK|REBOOT" : "OK";
                case "PUT:DESCRIPTION":
                    string[] idAndText = (rest ?? "").Split(new[] { ':' }, 2);
                    return Command(c, "UPDATE d SET m_szUserDescription = @p0 WHERE id = @p1", idAndText.Length > 1 ? idAndText[1] : "", Id(idAndText[0]))
                        .ExecuteNonQuery() == 0 ? "ERROR: unknown device" : "OK";
                case "PUT:DELETE":
                    return Command(c, "DELETE FROM d WHERE id = @p0", Id(rest)).ExecuteNonQuery() == 0 ? "ERROR: unknown device" : "OK";
                case "GET:CLEARLOG":
                    Command(c, "DELETE FROM dl").ExecuteNonQuery();
                    return "OK";
                case "GET:LAST10DEVICES":
                    return Rows(Command(c, "SELECT " + LastDeviceColumns + " FROM dl" + DeviceOfLogRow + " WHERE dl.evtType = 1 ORDER BY dl.m_sysTime DESC, dl.id DESC LIMIT 10"));
                case "GET:LAST10FILES":
                    return Rows(Command(c, "SELECT m_szFileName, m_szDescription, m_szUserName, m_szFileType, evtType FROM dl"
                        + " WHERE evtType >= 5 ORDER BY m_sysTime DESC, id DESC LIMIT 10"));
                case "GET:MOST10DEVICES":
                    // every log row of a device counts; the names come from its latest row
                    return Rows(Command(c, "SELECT printf('%X', g.n), " + LastDeviceColumns
                        + " FROM (SELECT COUNT(*) AS n, MAX(id) AS last FROM dl WHERE m_sysTime >= @p0 GROUP BY m_dwVid, m_dwPid, m_szSerialNo) g"
                        + " JOIN dl ON dl.id = g.last" + DeviceOfLogRow
                        + " ORDER BY g.n DESC, g.last DESC LIMIT 10", rest ?? ""));
                case "GET:MOST10FILES":
                    return Rows(Command(c, "SELECT g.n, dl.m_szFileName, dl.m_szDescription, dl.m_szUserName, dl.m_szFileType, dl.evtType"
                        + " FROM (SELECT COUNT(*) AS n, MAX(id) AS last FROM dl WHERE evtType >= 5 AND m_sysTime >= @p0 GROUP BY m_szFileName) g"
                        + " JOIN dl ON dl.id = g.last ORDER BY g.n DESC, g.last DESC LIMIT 10", rest ?? ""));
            }
        }
        return "ERROR: unknown command";
    }

    static long Id(string text)
    {
        return long.Parse(text ?? "", CultureInfo.InvariantCulture);
    }

    // ---- the device side, for tries ----

    static int Plug(Dictionary<string, string> o)
    {
        long vid = Hex(o["vid"]), pid = Hex(o["pid"]);
        string serial = o["serial"];
        string ids = string.Format("USB\\VID_{0:X4}&PID_{1:X4}", vid, pid);
        using (SqliteConnection c = Open())
        {
            Command(c, "INSERT OR IGNORE INTO d (m_dwVid, m_dwPid, m_szSerialNo) VALUES (@p0, @p1, @p2)", vid, pid, serial).ExecuteNonQuery();
            Command(c, "UPDATE d SET m_szClass = 'USB', m_szEnumerator = 'USB', m_szDeviceId = @p3, m_szHardwareID = @p4,"
                + " m_szDescription = @p5, m_szFriendlyName = @p6, m_szVendorName = @p7, m_szProductName = @p8, m_dwDeviceType = @p9,"
                + " m_qwCapacity = @p10, m_szDriveLetters = @p11, m_dwConnectionMode = @p12, m_bNeedReboot = @p13, m_bPluggedIn = 1"
                + " WHERE m_dwVid = @p0 AND m_dwPid = @p1 AND m_szSerialNo = @p2",
                vid, pid, serial, ids + "\\" + serial, ids, Option(o, "description", "USB Device"), Option(o, "friendly", ""),
                Option(o, "vendor", ""), Option(o, "product", ""), long.Parse(Option(o, "type", "1")),
                long.Parse(Option(o, "capacity", "0")), Option(o, "letters", "").ToUpperInvariant(),
                o.ContainsKey("remote") ? 1 : 0, o.ContainsKey("reboot") ? 1 : 0).ExecuteNonQuery();
            Log(c, o, 1, "", "");
        }
        Announce("sie_device_changed:1:0");
        return 0;
    }

    static int Unplug(Dictionary<string, string> o)
    {
        using (SqliteConnection c = Open())
        {
            Command(c, "UPDATE d SET m_bPluggedIn = 0, m_szDriveLetters = '' WHERE m_dwVid = @p0 AND m_dwPid = @p1 AND m_szSerialNo = @p2",
                Hex(o["vid"]), Hex(o["pid"]), o["serial"]).ExecuteNonQuery();
            Log(c, o, 2, "", "");
        }
        Announce("sie_device_changed:0:0");
        return 0;
    }

    static int RecordFile(Dictionary<string, string> o)
    {
        int action = Array.IndexOf(Actions, Option(o, "action", "read"));
        if (action < 0)
            throw new ArgumentException("unknown action " + o["action"]);
        string name = o["name"];
        string type = Option(o, "type", Path.GetExtension(name.Replace('\\', '/')).TrimStart('.').ToLowerInvariant());
        using (SqliteConnection c = Open())
            Log(c, o, 5 + action, name, type);
        return 0;
    }

    /// <summary>Logs an event of a known device, with its names, the time and the user.</summary>
    static void Log(SqliteConnection c, Dictionary<string, string> o, int eventType, string fileName, string fileType)
    {
        string time = Option(o, "time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        int logged = Command(c, "INSERT INTO dl (m_sysTime, evtType, m_dwVid, m_dwPid, m_szSerialNo, m_szFriendlyName, m_szProductName,"
            + " m_szVendorName, m_szDescription, m_dwDeviceType, m_qwCapacity, m_szUserName, m_szFileName, m_szFileType)"
            + " SELECT @p0, @p1, m_dwVid, m_dwPid, m_szSerialNo, m_szFriendlyName, m_szProductName, m_szVendorName, m_szDescription,"
            + " m_dwDeviceType, m_qwCapacity, @p2, @p3, @p4 FROM d WHERE m_dwVid = @p5 AND m_dwPid = @p6 AND m_szSerialNo = @p7",
            time, eventType, Option(o, "user", Environment.UserName), fileName, fileType, Hex(o["vid"]), Hex(o["pid"]), o["serial"]).ExecuteNonQuery();
        if (logged == 0)
            throw new ArgumentException("unknown device: plug it first");
        Console.WriteLine("Logged event " + eventType + " at " + time);
    }

    static string Option(Dictionary<string, string> o, string name, string fallback)
    {
        string value;
        return o.TryGetValue(name, out value) ? value : fallback;
    }

    static long Hex(string text)
    {
        return long.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
    }

    /// <summary>Tells the notifier and the settings console, as the service does; either may be closed.</summary>
    static void Announce(string line)
    {
        SieSendPipeRequest("notifier", line, null);
        SieSendPipeRequest("settings-console", "sie_device_changed", null);
    }

    static int Send(string pipe, string line)
    {
        var reply = new StringBuilder();
        ProcessReply callback = (chunk, count) => reply.Append(chunk);
        int result = SieSendPipeRequest(pipe, line, callback);
        GC.KeepAlive(callback);
        if (result != 0)
        {
            Console.Error.WriteLine("Nobody serves the pipe \"" + pipe + "\".");
            return 1;
        }
        Console.WriteLine(reply.ToString());
        return 0;
    }
}
