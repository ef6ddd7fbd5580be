using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives the test process its own registry, pipe folder and drive folder, and the test language
/// list, before any program code runs. Every test class derives from it.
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
        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        foreach (string file in Directory.GetFiles(Path.Combine(baseDir, "testdata", "languages")))
            File.Copy(file, Path.Combine(baseDir, "languages", Path.GetFileName(file)), true);
    }
}
