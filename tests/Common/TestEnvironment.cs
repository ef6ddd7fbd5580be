using System;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives the test process its own registry, pipe folder, drive folder, device log and "open" log,
/// and the test language list, before any program code runs. Every test class derives from it.
/// </summary>
public abstract class TestEnvironment
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "pridevio-tests-" + Guid.NewGuid().ToString("N"));
    public static readonly string Drives = Path.Combine(Root, "drives");

    static TestEnvironment()
    {
        Directory.CreateDirectory(Drives);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.SetEnvironmentVariable("SIE_PIPE_DIR", Path.Combine(Root, "pipes"));
        Environment.SetEnvironmentVariable("SIE_DRIVES_DIR", Drives);
        Environment.SetEnvironmentVariable("SIE_DEVICE_LOG", Path.Combine(Root, "devices.db"));
        Environment.SetEnvironmentVariable("SIE_OPEN_LOG", Path.Combine(Root, "opened.txt"));
        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        // stubs/explorer, where a test project ships it, opens what the console hands the shell
        Environment.SetEnvironmentVariable("PATH", baseDir + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        foreach (string file in Directory.GetFiles(Path.Combine(baseDir, "testdata", "languages")))
            File.Copy(file, Path.Combine(baseDir, "languages", Path.GetFileName(file)), true);
    }

    /// <summary>Waits up to ten seconds for a condition that another thread or process makes true.</summary>
    protected static bool Eventually(Func<bool> condition)
    {
        for (int i = 0; i < 100; i++)
        {
            if (condition())
                return true;
            Thread.Sleep(100);
        }
        return false;
    }
}
