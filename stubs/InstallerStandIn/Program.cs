// Stand-in for the application's installer: the update server's stand-in (stubs/update-server)
// serves this program's bytes as the installer, the settings console downloads them and its Run
// button starts the saved file. It installs nothing: it prints that it was started and from which
// path, and appends that line to SIE_OPEN_LOG when set, as stubs/explorer does.
using System;
using System.IO;
using System.Reflection;

static class Program
{
    static void Main()
    {
        string line = "installer started from " + Assembly.GetEntryAssembly().Location;
        Console.WriteLine(line);
        string log = Environment.GetEnvironmentVariable("SIE_OPEN_LOG");
        if (!string.IsNullOrEmpty(log))
            File.AppendAllText(log, line + Environment.NewLine);
    }
}
