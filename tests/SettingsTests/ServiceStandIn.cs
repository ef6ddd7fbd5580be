using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using PRIDEVIO;

/// <summary>
/// The device service's stand-in, started as the README starts it, on a new device log, and fed
/// through its commands as a tester would.
/// </summary>
public sealed class ServiceStandIn : TestEnvironment, IDisposable
{
    private static readonly string Program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SiEServiceStandIn.exe");
    private Process process;

    public ServiceStandIn()
    {
        File.Delete(Environment.GetEnvironmentVariable("SIE_DEVICE_LOG"));
        Start();
    }

    public static bool Answers
    {
        get { return SiENativeImports.SieSendPipeRequest("service", "GET:REGISTERED", null) == 0; }
    }

    public void Start()
    {
        process = Mono(null, true);
        Eventually(() => Answers);
    }

    public void Stop()
    {
        process.Kill();
        process.WaitForExit();
    }

    /// <summary>Runs one of its commands (plug, unplug, file, send) and waits for it.</summary>
    public string Run(string arguments)
    {
        using (Process command = Mono(arguments, false))
        {
            string output = command.StandardOutput.ReadToEnd();
            command.WaitForExit();
            if (command.ExitCode != 0)
                throw new InvalidOperationException(arguments + ": " + command.StandardError.ReadToEnd());
            return output;
        }
    }

    private static Process Mono(string arguments, bool serve)
    {
        // mono reads a backslash in a command line as an escape
        var start = new ProcessStartInfo("mono", "\"" + Program + "\" " + (arguments ?? "").Replace("\\", "\\\\"))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        Process started = Process.Start(start);
        if (serve)
        {
            started.OutputDataReceived += delegate { };
            started.ErrorDataReceived += delegate { };
            started.BeginOutputReadLine();
            started.BeginErrorReadLine();
        }
        return started;
    }

    public void Dispose()
    {
        if (!process.HasExited)
            Stop();
    }
}
