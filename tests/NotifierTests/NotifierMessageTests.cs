/*
 * Sends lines to the notifier through its pipe and checks the tray icon's balloon, visibility,
 * icon and blink timer. NotifierHost is one shared class fixture, and xUnit builds this class anew
 * for each test. That is why the constructor resets the icon and balloon each time. Each Send
 * returns only once the notifier has handled the line, so the asserts can read the icon right
 * away.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Languages;
using PRIDEVIO;
using Xunit;

/// <summary>Lines sent to the running notifier's pipe, and what the tray icon shows for each.</summary>
public class NotifierMessageTests : TestEnvironment, IClassFixture<NotifierHost>
{
    private readonly NotifierHost notifier;

    public NotifierMessageTests(NotifierHost notifier)
    {
        this.notifier = notifier;
        // Another test hides the icon, and a hidden icon gets no balloon, so every test starts
        // with it visible whatever order the tests run in.
        notifier.Ui.Do(f => notifier.Icon.Visible = true);
        notifier.ClearBalloon();
    }

    [Fact]
    public void DeviceConnectedShowsItsBalloonForARealDeviceOnly()
    {
        // A third field of 1 is expected to leave the balloon empty; 0 gives the connected
        // balloon.
        notifier.Send("sie_device_changed:1:1");
        Assert.Equal(" | ", notifier.Balloon);

        notifier.Send("sie_device_changed:1:0");
        Assert.Equal("Device connected | A USB device was connected to this computer.", notifier.Balloon);
    }

    [Fact]
    public void TrialReminderShowsOncePerSixHoursAndExpiryAlways()
    {
        // The test uses the icon's Tag as the time of the last reminder: null lets one show, a
        // second within six hours shows nothing, and a time seven hours back lets it show again.
        notifier.Ui.Do(f => notifier.Icon.Tag = null);
        notifier.Send("sie_trial:1");
        Assert.Equal("Trial period | The trial period ends in 1 day", notifier.Balloon);

        notifier.ClearBalloon();
        notifier.Send("sie_trial:5");
        Assert.Equal(" | ", notifier.Balloon);

        notifier.Ui.Do(f => notifier.Icon.Tag = DateTime.Now.AddHours(-7));
        notifier.Send("sie_trial:5");
        Assert.Equal("Trial period | The trial period ends in 5 days", notifier.Balloon);

        notifier.Send("sie_trial_expired");
        Assert.Equal("Trial period | The trial period of PRIDEVIO has expired.", notifier.Balloon);
    }

    [Fact]
    public void PanicModeAndRebootShowTheirBalloons()
    {
        notifier.Send("mode_panic:0");
        Assert.Equal(" | ", notifier.Balloon);
        notifier.Send("mode_panic:1");
        Assert.Equal("Panic mode | PRIDEVIO is in panic mode: every USB device is blocked.", notifier.Balloon);

        notifier.Send("need-reboot:x");
        Assert.StartsWith("Restart needed | PRIDEVIO detected that you need to restart", notifier.Balloon);
    }

    [Fact]
    public void IconCanBeHiddenSwappedAndBlinked()
    {
        notifier.Send("sie_show_notifier:0");
        Assert.False(notifier.Ui.Read(f => notifier.Icon.Visible));
        notifier.Send("sie_device_changed:1:0");
        Assert.Equal(" | ", notifier.Balloon);
        notifier.Send("sie_show_notifier:1");
        Assert.True(notifier.Ui.Read(f => notifier.Icon.Visible));

        System.Drawing.Icon before = notifier.Ui.Read(f => notifier.Icon.Icon);
        notifier.Send("sie_no_network:1");
        System.Drawing.Icon noNetwork = notifier.Ui.Read(f => notifier.Icon.Icon);
        Assert.NotSame(before, noNetwork);
        notifier.Send("sie_no_network:0");
        Assert.NotSame(noNetwork, notifier.Ui.Read(f => notifier.Icon.Icon));

        notifier.Send("sie_get_rights:x");
        Assert.True(notifier.Ui.Read(f => Private.Field<System.Timers.Timer>(f, "smallBlinkTimer").Enabled));
        // The blink timer is expected to have stopped on its own within 2.5 seconds.
        System.Threading.Thread.Sleep(2500);
        Assert.False(notifier.Ui.Read(f => Private.Field<System.Timers.Timer>(f, "smallBlinkTimer").Enabled));
    }

    [Fact]
    public void LanguageLineSwitchesTheBalloonTexts()
    {
        try
        {
            // Language 1 is the test language list that TestEnvironment copies in, which is where
            // the "Test:" title comes from.
            notifier.Send("language:1");
            notifier.Send("sie_device_changed:1:0");
            Assert.Equal("Test: device connected | A USB device was connected to this computer.", notifier.Balloon);

            // An index with no language behind it is expected to leave language 1 in place.
            notifier.Send("language:7");
            Assert.Equal(1, LanguagesManager.GetInstance().GetCurrentLang());
        }
        finally
        {
            // Restores language 0 so that the other tests, which share this notifier, see the
            // default texts.
            notifier.Send("language:0");
        }
        Assert.Equal(0, LanguagesManager.GetInstance().GetCurrentLang());
    }

    /// <summary>Serves the "service" pipe in this process and keeps every request.</summary>
    private sealed class ServiceRecorder
    {
        /// <summary>
        /// The callback runs on the pipe server's thread, so adding to Requests is locked.
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        /// <summary>
        /// Held in a field so that the delegate given to native code stays alive as long as the
        /// recorder does, which GC.KeepAlive below ensures until the asserts.
        /// </summary>
        public readonly SiENativeImports.ProcessMessageDelegate Callback;

        public ServiceRecorder()
        {
            Callback = (string message, ref IntPtr reply, ref int size) =>
            {
                lock (Requests) Requests.Add(message);
                byte[] ok = Encoding.UTF8.GetBytes("OK");
                reply = Marshal.AllocHGlobal(ok.Length);
                Marshal.Copy(ok, 0, reply, ok.Length);
                size = ok.Length;
                return 0;
            };
            SiENativeImports.SieStartPipeServer("service", Callback);
        }
    }

    [Fact]
    public void TrustedDeviceTestRunsTheProgramAndReportsItsResult()
    {
        string folder = Path.Combine(Drives, "E", "td");
        Directory.CreateDirectory(folder);
        // tdtester exits with 3 when its first argument is -gtd and with 0 otherwise; failing
        // always exits 0.
        File.WriteAllText(Path.Combine(folder, "tdtester"), "#!/bin/sh\n[ \"$1\" = \"-gtd\" ] && exit 3\nexit 0\n");
        File.WriteAllText(Path.Combine(folder, "failing"), "#!/bin/sh\nexit 0\n");
        Process.Start("chmod", "+x " + folder + "/tdtester " + folder + "/failing").WaitForExit();
        var service = new ServiceRecorder();

        // Drives/E stands for drive E:, so E:\td\failing is the script above. It is expected to
        // give no balloon and, as the assert on Requests shows, to send nothing to the service.
        notifier.Send("sie_td_app:E:\\td\\failing");
        Assert.Equal(" | ", notifier.Balloon);

        notifier.Send("sie_td_app:E:\\td\\tdtester");
        int pid = Process.GetCurrentProcess().Id;
        // Two reports carry this process's id, since the notifier runs in the test process. The
        // last one carries 3, the exit code of the -gtd run.
        Assert.Equal(new[] { "PUT:TRUSTED:" + pid, "PUT:TRUSTED:" + pid, "PUT:TRUSTED:3" }, service.Requests);
        Assert.Equal("Trusted device | A trusted device was connected and tested.", notifier.Balloon);
        GC.KeepAlive(service);
    }
}
