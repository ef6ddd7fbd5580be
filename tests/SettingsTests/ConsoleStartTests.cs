/*
 * Starts the settings console in ConsoleHost and checks its behaviour at start and close. An
 * expired trial leaves only About enabled, and the window's bounds are saved to the registry on
 * close and restored at the next start. F1 leaves the shortcuts in place, and the change log reads
 * and writes its show-at-start flag. The banner list keeps only http and https lines from a served
 * list, and the service watch disables the Devices and Reporting pages while the service is
 * stopped. The service fixture is shared by the class.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PRIDEVIO;
using Xunit;

/// <summary>Start, licence gate, window position, help, change log, banners and the service watch.</summary>
public class ConsoleStartTests : TestEnvironment, IClassFixture<ServiceStandIn>
{
    private readonly ServiceStandIn service;

    public ConsoleStartTests(ServiceStandIn service)
    {
        this.service = service;
    }

    /// <summary>
    /// Opens or creates the product key with write access; callers dispose it.
    /// </summary>
    private static RegistryKey Settings()
    {
        return Registry.LocalMachine.CreateSubKey(ProjectSettings.BaseKeyName);
    }

    [Fact]
    public void ExpiredTrialOpensOnAboutOnlyWithTheExpiredCaption()
    {
        using (var console = new ConsoleHost())
        {
            Assert.True(MainForm.WasExpired);
            UserControl[] pages = console.Ui.Read(f => Private.Field<UserControl[]>(f, "userControls"));
            // The flags follow the page order devices, reporting, settings, about, so only About
            // is visible and only its button is enabled.
            Assert.Equal(new[] { false, false, false, true }, console.Ui.Read(f => pages.Select(p => p.Visible).ToArray()));
            Assert.Equal(new[] { false, false, false, true }, console.Ui.Read(f => Private.Field<CheckBox[]>(f, "userCheckBoxes").Select(b => b.Enabled).ToArray()));
            Assert.False(console.Ui.Read(f => Private.Field<Button>(f, "btnApply").Enabled));
            Assert.Equal("PRIDEVIO - the trial period has expired", console.Ui.Read(f => f.Text));
        }
    }

    [Fact]
    public void PositionAndSizeAreSavedOnCloseAndRestoredAtStart()
    {
        using (var console = new ConsoleHost())
        {
            // Leaving the using closes the window, which saves the bounds.
            console.Ui.Do(f => { f.Location = new System.Drawing.Point(40, 30); f.Size = new System.Drawing.Size(640, 560); });
        }
        // The width is stored as a string, so the assert compares it with "640".
        using (RegistryKey key = Settings())
            Assert.Equal("640", key.GetValue("MainFormWidth"));
        using (var console = new ConsoleHost())
        {
            Assert.Equal(new System.Drawing.Size(640, 560), console.Ui.Read(f => f.Size));
            Assert.Equal(new System.Drawing.Point(40, 30), console.Ui.Read(f => f.Location));
        }
    }

    [Fact]
    public void F1StaysOnEveryPageAndIsQuietWithoutAManual()
    {
        using (var console = new ConsoleHost())
        {
            console.ShowPage(1);
            // Clicks the F1 entry on the Reporting page; no manual is present, so no message box
            // may appear.
            console.Ui.Do(f => f.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Shortcut == Shortcut.F1).PerformClick());
            // Help must not disturb the other shortcuts: the first menu item still carries F5.
            Assert.Equal(Shortcut.F5, console.Ui.Read(f => f.Menu.MenuItems[0].Shortcut));
            Assert.Empty(console.TakeMessages());
        }
    }

    [Fact]
    public void ChangeLogShowsTheFileAndCanStopShowingAtStart()
    {
        // Turns the flag on first, so the window opens with its box checked whatever an earlier
        // test stored.
        new LiveUpdaterRegistry().ShowChangelog = true;
        var ui = new UiThread<ChangeLog>(() => new ChangeLog());
        Assert.StartsWith("Version 1.0.0.1", ui.Read(f => Private.Field<TextBox>(f, "LogTextBox").Text));
        Assert.True(ui.Read(f => Private.Field<CheckBox>(f, "cbShowAtStart").Checked));
        // Unchecking and closing writes the flag back, which a fresh LiveUpdaterRegistry then
        // reads as false.
        ui.Do(f => { Private.Field<CheckBox>(f, "cbShowAtStart").Checked = false; f.Close(); });
        Assert.True(ui.Ended(TimeSpan.FromSeconds(10)));
        Assert.False(new LiveUpdaterRegistry().ShowChangelog);
    }

    [Fact]
    public void BannerListKeepsTheWebAddressesOfTheAddsList()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:40180/");
        listener.Start();
        // Serves a single request with four lines: two web addresses, an ftp address and plain
        // text.
        new Thread(() =>
        {
            HttpListenerContext context = listener.GetContext();
            byte[] list = Encoding.UTF8.GetBytes("http://localhost/a.html\r\nftp://localhost/b\r\nnot a link\r\nhttps://localhost/c.html\r\n");
            context.Response.OutputStream.Write(list, 0, list.Length);
            context.Response.Close();
        }) { IsBackground = true }.Start();
        using (RegistryKey key = Settings())
        {
            // Banners are turned on and pointed at the local listener; the finally turns them off
            // again.
            key.SetValue(ApplicationSettings.SHOW_ADDS, "1");
            key.SetValue(ApplicationSettings.SHOW_ADDS_LIST_URL, "http://localhost:40180/adds.txt");
        }
        try
        {
            using (var console = new ConsoleHost())
            {
                // The private method takes one argument, passed as null.
                console.Call(console.Ui.Form, "GetAdvertisementLinks", new object[] { null });
                // Trace: of the four served lines only the http and https ones are kept, in list
                // order.
                Assert.Equal(new[] { "http://localhost/a.html", "https://localhost/c.html" }, console.Ui.Read(f => Private.Field<System.Collections.Generic.List<string>>(f, "addUrls").ToArray()));
            }
        }
        finally
        {
            listener.Stop();
            using (RegistryKey key = Settings())
                key.SetValue(ApplicationSettings.SHOW_ADDS, "0");
        }
    }

    [Fact]
    public void StoppedServiceDisablesDevicesAndReportingUntilItRunsAgain()
    {
        using (var console = new ConsoleHost())
        {
            console.ShowPage(0);
            // Starts watching the service for this window on its UI thread.
            console.Ui.Do(f => PRIDEVIO.Program.WatchService(f));
            ControlDevices devices = console.Page<ControlDevices>();
            ControlReporting reporting = console.Page<ControlReporting>();
            try
            {
                service.Stop();
                // Eventually retries the condition, because the pages follow the service state
                // only after a delay.
                Assert.True(Eventually(() => !console.Ui.Read(f => devices.Enabled) && !console.Ui.Read(f => reporting.Enabled)));
            }
            finally
            {
                // Restarting in finally keeps the shared service running for the other tests even
                // when the assert fails.
                service.Start();
            }
            Assert.True(Eventually(() => console.Ui.Read(f => devices.Enabled && reporting.Enabled)));
        }
    }
}
