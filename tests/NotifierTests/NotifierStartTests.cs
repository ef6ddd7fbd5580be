/*
 * Drives the tray notifier through NotifierHost on its UI thread and checks how it starts and how
 * it stops. The mode.tray registry value set to zero hides the icon, while no value shows it with
 * both menu entries translated. The settings entry launches the console process. Exit shuts both
 * the window and the notifier pipe. Registry changes are undone in finally blocks, so later tests
 * start with no tray value.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using PRIDEVIO;
using Xunit;

/// <summary>Start (tray setting, menu texts) and Exit of the notifier.</summary>
public class NotifierStartTests : TestEnvironment
{
    /// <summary>
    /// Writes the mode.tray value under the product key, or removes it for null; DeleteValue is
    /// told not to throw when the value is already absent, so the reset works from any starting
    /// state.
    /// </summary>
    private static void SetTray(object value)
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProjectSettings.BaseKeyName))
        {
            if (value == null)
                key.DeleteValue("mode.tray", false);
            else
                key.SetValue("mode.tray", value);
        }
    }

    [Fact]
    public void StartsWithTranslatedMenuAndHidesTheIconWhenTheTraySettingIsZero()
    {
        // A zero hides the icon; the finally removes the value again, so the second host below and
        // any later test see no setting.
        SetTray(0);
        try
        {
            using (var notifier = new NotifierHost())
                Assert.False(notifier.Ui.Read(f => notifier.Icon.Visible));
        }
        finally
        {
            SetTray(null);
        }

        // With the value removed the icon is visible, which is the default this block checks.
        using (var notifier = new NotifierHost())
        {
            Assert.True(notifier.Ui.Read(f => notifier.Icon.Visible));
            Assert.Equal("PRIDEVIO Settings", notifier.Ui.Read(f => Private.Field<System.Windows.Forms.ToolStripMenuItem>(f, "toolStripMenuItem1").Text));
            Assert.Equal("Exit", notifier.Ui.Read(f => Private.Field<System.Windows.Forms.ToolStripMenuItem>(f, "toolStripMenuItem2").Text));
        }
    }

    [Fact]
    public void SettingsEntryStartsTheConsole()
    {
        // Program.Main makes the notifier's folder the working folder
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        using (var notifier = new NotifierHost())
            notifier.Ui.Do(f => Private.Field<System.Windows.Forms.ToolStripMenuItem>(f, "toolStripMenuItem1").PerformClick());
        // Polls the console's pipe up to 300 times at 100 ms, about 30 seconds, until a ping
        // returns 0; the assert after the loop fails if it never did.
        try
        {
            // the console's Devices page serves this pipe once it runs
            for (int i = 0; i < 300 && SiENativeImports.SieSendPipeRequest("settings-console", "ping", null) != 0; i++)
                Thread.Sleep(100);
            Assert.Equal(0, SiENativeImports.SieSendPipeRequest("settings-console", "ping", null));
        }
        finally
        {
            // the console this test started: it has this test's pipe folder
            string pipes = "SIE_PIPE_DIR=" + Environment.GetEnvironmentVariable("SIE_PIPE_DIR") + "\0";
            // Only processes whose command line names SIESettings.exe and whose environment holds
            // this test's SIE_PIPE_DIR entry, ended by the NUL that separates /proc environ
            // entries, are killed, so consoles of other runs are left running.
            foreach (Process process in Process.GetProcesses().Where(p => Read(p.Id, "cmdline").Contains("SIESettings.exe") && Read(p.Id, "environ").Contains(pipes)))
                process.Kill();
        }
    }

    /// <summary>
    /// Reads a /proc file of a process; a process that has ended or cannot be read gives an empty
    /// string, which matches neither filter above.
    /// </summary>
    private static string Read(int process, string file)
    {
        try
        {
            return File.ReadAllText("/proc/" + process + "/" + file);
        }
        catch (Exception)
        {
            return "";
        }
    }

    [Fact]
    public void ExitStopsThePipeServerAndTheWindow()
    {
        var notifier = new NotifierHost();
        // The first request shows the pipe server answers before Exit.
        Assert.Equal(0, SiENativeImports.SieSendPipeRequest("notifier", "sie_show_notifier:1", null));

        notifier.Exit();

        // Ended waits up to ten seconds for the UI thread; after that the same request must fail
        // with a nonzero result.
        Assert.True(notifier.Ui.Ended(TimeSpan.FromSeconds(10)));
        Assert.NotEqual(0, SiENativeImports.SieSendPipeRequest("notifier", "sie_show_notifier:1", null));
    }
}
