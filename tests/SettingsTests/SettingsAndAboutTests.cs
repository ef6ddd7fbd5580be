/*
 * Tests for the Settings and About pages of the console and for the password dialog, driven
 * through ConsoleHost and UiThread by setting private fields and invoking private handlers by
 * name. IClassFixture gives all of these tests one ServiceStandIn process. They share process-wide
 * state: the LocalMachine settings key, the PasswordKeeper.Instance singleton, the language
 * manager, WebRequest.DefaultWebProxy, the pipe server, and the file named by SIE_OPEN_LOG. Tests
 * that change this state put it back in finally blocks, or at their end, so that later tests start
 * with no password, language 0, automatic updates off and the original proxy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Languages;
using Microsoft.Win32;
using PRIDEVIO;
using Xunit;

/// <summary>The Settings and About pages, and the password dialog.</summary>
public class SettingsAndAboutTests : TestEnvironment, IClassFixture<ServiceStandIn>
{
    private static RegistryKey Settings()
    {
        // CreateSubKey opens the key, creating it if it is missing; callers dispose the key they
        // receive.
        return Registry.LocalMachine.CreateSubKey(ProjectSettings.BaseKeyName);
    }

    [Fact]
    public void NoticeSettingIsSavedByApplyAndReadAtStart()
    {
        using (var console = new ConsoleHost())
        {
            // Page 2 is the page that holds ControlSettings.
            console.ShowPage(2);
            console.Ui.Do(f => console.Page<ControlSettings>().setShowNotice(true));
            // Apply saves the choice: true is stored as "0", and false, below, as "1".
            console.Apply();
        }
        using (RegistryKey key = Settings())
            Assert.Equal("0", key.GetValue(ApplicationSettings.SHOW_EMPTY_DEVICE_DESCRIPTION_NOTICE));
        using (var console = new ConsoleHost())
        {
            // A new console reads the saved "0" back as a checked box.
            Assert.True(console.Ui.Read(f => f.getcbShowNotice()));
            console.ShowPage(2);
            console.Ui.Do(f => console.Page<ControlSettings>().setShowNotice(false));
            console.Apply();
        }
        using (RegistryKey key = Settings())
            Assert.Equal("1", key.GetValue(ApplicationSettings.SHOW_EMPTY_DEVICE_DESCRIPTION_NOTICE));
    }

    [Fact]
    public void LanguageSwitchTranslatesTheConsoleAndTellsTheNotifier()
    {
        var notifier = new List<string>();
        SiENativeImports.ProcessMessageDelegate record = (string message, ref IntPtr reply, ref int size) =>
        {
            // The lock is there because the pipe callback can run on a thread other than the
            // test's.
            lock (notifier) notifier.Add(message);
            return 0;
        };
        SiENativeImports.SieStartPipeServer("notifier", record);
        try
        {
            using (var console = new ConsoleHost())
            {
                console.ShowPage(2);
                // Index 1 selects the second language; it takes effect only through Apply.
                console.Ui.Do(f => Private.Field<ComboBox>(console.Page<ControlSettings>(), "comboLanguages").SelectedIndex = 1);
                console.Apply();
                // After Apply, the devices page already shows the translated button text.
                Assert.Equal("Test refresh", console.Ui.Read(f => Private.Field<Button>(console.Page<ControlDevices>(), "buttonRefresh").Text));
            }
            // The notifier receives exactly one message, naming the chosen index.
            Assert.Equal(new[] { "language:1" }, notifier);
        }
        finally
        {
            // Language 0 is restored so that later tests see the default texts.
            LanguagesManager.GetInstance().ChangeLanguage(0);
            SiENativeImports.SieStopPipeServer();
            GC.KeepAlive(record);
        }
    }

    [Fact]
    public void PasswordIsSetThenChangedOnlyWithTheOldOne()
    {
        // An empty password clears any password left by an earlier test.
        PasswordKeeper.Instance.SetPassword("");
        // With no password set, the old-password field is left untouched.
        Assert.Equal("The password was saved.", Password(null, "s3cret", "s3cret", "my hint"));
        Assert.True(PasswordKeeper.Instance.Loggin("s3cret"));
        Assert.Equal("my hint", PasswordKeeper.Instance.LoadHint());

        // A wrong old password or a pair of new passwords that do not match leaves the stored
        // password unchanged, as the next check shows.
        Assert.Equal("The old password is not correct.", Password("wrong", "other", "other", "h"));
        Assert.Equal("The new passwords do not match.", Password("s3cret", "other", "typo", "h"));
        Assert.True(PasswordKeeper.Instance.Loggin("s3cret"));
        Assert.Equal("The password was saved.", Password("s3cret", "other", "other", "new hint"));
        Assert.True(PasswordKeeper.Instance.Loggin("other"));
        Assert.False(PasswordKeeper.Instance.Loggin("s3cret"));

        // Saving an empty new password clears the password and drops the hint as well.
        Assert.Equal("The password was saved.", Password("other", "", "", "dropped"));
        Assert.True(PasswordKeeper.Instance.IsEmpty);
        Assert.Equal("", PasswordKeeper.Instance.LoadHint());
    }

    [Fact]
    public void FailedTriesKeepOneCheckAndEnterInTheHintAfterAChangeLeavesOkClosingTheDialog()
    {
        PasswordKeeper.Instance.SetPassword("s3cret");
        // The dialog runs on its own UI thread, and every field access below goes through Do or
        // Read on that thread.
        var ui = new UiThread<PasswordManager>(() => new PasswordManager());
        Button ok = Private.Field<Button>(ui.Form, "MyOKButton");
        TextBox hint = Private.Field<TextBox>(ui.Form, "HintTextBox");
        ui.Do(f =>
        {
            Private.Field<TextBox>(f, "OldPasswordTextBox").Text = "wrong";
            // OK is enabled by hand so that three clicks with the wrong old password reach the
            // click handler.
            ok.Enabled = true;
            for (int i = 0; i < 3; i++)
                ok.PerformClick();
        });
        // Reads the button's private Events list through reflection to count the Click handlers;
        // it must still hold one, so failed tries must not add handlers.
        var events = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ok);
        Assert.Single(((Delegate)events[typeof(Control).GetField("ClickEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)]).GetInvocationList());

        Assert.Equal("The password was saved.", ui.Read(f =>
        {
            Private.Field<TextBox>(f, "OldPasswordTextBox").Text = "s3cret";
            Private.Field<TextBox>(f, "NewPasswordTextBox1").Text = "other";
            Private.Field<TextBox>(f, "NewPasswordTextBox2").Text = "other";
            ok.PerformClick();
            // Pressing Enter ('\r') in the hint box after a successful change must leave the saved
            // message in place.
            f.GetType().GetMethod("HintTextBox_KeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { hint, new KeyPressEventArgs('\r') });
            return Private.Field<Label>(f, "MessageLabel").Text;
        }));
        Assert.True(PasswordKeeper.Instance.Loggin("other"));
        // One more OK click after the change closes the dialog, and the thread must end within 10
        // seconds.
        ui.Do(f => ok.PerformClick());
        Assert.True(ui.Ended(TimeSpan.FromSeconds(10)));
        // The password is cleared again for the tests that follow.
        PasswordKeeper.Instance.SetPassword("");
    }

    /// <summary>Fills the password dialog as a user would, presses OK and returns its message.</summary>
    private static string Password(string old, string first, string second, string hint)
    {
        // Each call opens a new dialog on a new UI thread.
        var ui = new UiThread<PasswordManager>(() => new PasswordManager());
        try
        {
            return ui.Read(f =>
            {
                if (old != null)
                    Private.Field<TextBox>(f, "OldPasswordTextBox").Text = old;
                Private.Field<TextBox>(f, "NewPasswordTextBox1").Text = first;
                Private.Field<TextBox>(f, "NewPasswordTextBox2").Text = second;
                Private.Field<TextBox>(f, "HintTextBox").Text = hint;
                Button ok = Private.Field<Button>(f, "MyOKButton");
                // OK is enabled by hand before the click, so the result rests on the click handler
                // alone.
                ok.Enabled = true;
                ok.PerformClick();
                return Private.Field<Label>(f, "MessageLabel").Text;
            });
        }
        finally
        {
            // The dialog is always closed, and its thread given up to 10 seconds to end, even when
            // Read threw.
            ui.Do(f => f.Close());
            ui.Ended(TimeSpan.FromSeconds(10));
        }
    }

    [Fact]
    public void PasswordButtonOpensThePasswordDialog()
    {
        using (var console = new ConsoleHost())
        {
            var opened = new List<string>();
            // Records the type of each form shown, closes it, and reports it as handled.
            console.Answer = form => { opened.Add(form.GetType().Name); form.Close(); return true; };
            console.ShowPage(2);
            // Invokes the button's private click handler directly on the settings page.
            console.Call(console.Page<ControlSettings>(), "btnPassword_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "PasswordManager" }, opened);
        }
    }

    [Fact]
    public void AboutShowsVersionAndExpiryRefusesTheSerialAndOpensThePurchasePage()
    {
        string opened = Environment.GetEnvironmentVariable("SIE_OPEN_LOG");
        // The open log is deleted, so the later existence check can only pass after a new open.
        File.Delete(opened);
        using (var console = new ConsoleHost())
        {
            ControlAbout about = console.Page<ControlAbout>();
            Assert.Equal("Version 1.0.0.1", console.Ui.Read(f => Private.Field<Label>(about, "labelVersion").Text));
            Assert.Equal("The trial period has expired.", console.Ui.Read(f => Private.Field<Label>(about, "DaysRemainingLabel").Text));

            bool typed = false;
            // Forms other than RegisterApplication still go to the earlier handler, which is the
            // one that collects the messages read by TakeMessages.
            Func<Form, bool> messages = console.Answer;
            console.Answer = form =>
            {
                if (!(form is RegisterApplication))
                    return messages(form);
                // On the first showing the serial is typed and OK is queued with BeginInvoke, so
                // the click runs after this callback returns. Returning false leaves the form
                // open.
                if (!typed)
                {
                    typed = true;
                    Private.Field<TextBox>(form, "EntryTextBox").Text = "ABCD-1234";
                    form.BeginInvoke(new MethodInvoker(Private.Field<Button>(form, "OkButton").PerformClick));
                    return false;
                }
                // While the refusal box is open the form stays unanswered; once the box is gone
                // the form is closed and true is returned.
                if (Application.OpenForms.OfType<SiEMessageBox>().Any())
                    return false;
                form.Close();
                return true;
            };
            console.Call(about, "EnterSerialButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "The serial number was refused." }, console.TakeMessages());
            // The window title also reports that the trial has expired.
            Assert.Equal("PRIDEVIO - the trial period has expired", console.Ui.Read(f => f.Text));

            console.Ui.Do(f => Private.Field<Button>(about, "PurchaseButton").PerformClick());
            // The purchase button is expected to add an "open" line with the purchase link to the
            // open log.
            Assert.True(Eventually(() => File.Exists(opened)));
            Assert.Contains("open " + ProjectSettings.ApplicationPurchaseLink, File.ReadAllText(opened));
        }
    }

    [Fact]
    public void UpdateCheckRunsAtStartWhenDueAndOnDemandDownloadsAndRunsANewerVersion()
    {
        // The port was free when it was checked; the update server below is started on it later.
        int port = FreePort();
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        // what http_proxy does for the console: the update links reach the update server's stand-in
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        new LiveUpdaterRegistry().SetAutoUpdateEnabled(true);
        // Date -1 makes an update check due, so the console checks at start and IsTimeForUpdate
        // becomes false.
        new LiveUpdaterRegistry().SetDate(-1);
        string saved = null;
        try
        {
            using (var console = new ConsoleHost())
            {
                Assert.True(new LiveUpdaterRegistry().IsAutoUpdateEnabled());
                Assert.True(Eventually(() => !new LiveUpdaterRegistry().IsTimeForUpdate()));

                ControlAbout about = console.Page<ControlAbout>();
                console.Call(about, "buttonCheckForUpdates_Click", null, EventArgs.Empty);
                // Nothing is listening on the port yet, so the check cannot reach the update
                // server.
                Assert.Equal(new[] { "The update server could not be reached." }, console.TakeMessages());
                using (new UpdateServer("1.0.0.1", port))
                    console.Call(about, "buttonCheckForUpdates_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "You have the latest version." }, console.TakeMessages());

                // Unchecking the box writes the registry at once, without Apply.
                console.Ui.Do(f => Private.Field<CheckBox>(about, "cbAutoCheckForUpdates").Checked = false);
                Assert.False(new LiveUpdaterRegistry().IsAutoUpdateEnabled());

                string installer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallerStandIn.exe");
                string offered = null;
                // first into a folder no one may write in, root included
                string target = "/sys/" + ProjectSettings.ApplicationInstallerName;
                Func<Form, bool> messages = console.Answer;
                // The download dialog is driven in two stages. While the Download button is
                // visible, the offer text is recorded, the save path is set when target is not
                // null, and the download starts. Later, Run is pressed only once the file exists
                // at the installer's full length.
                console.Answer = form =>
                {
                    var update = form as SelleTix.DownloadUpdate;
                    if (update == null)
                        return messages(form);
                    Button download = Private.Field<Button>(update, "DownloadButton");
                    if (download.Visible)
                    {
                        offered = Private.Field<Label>(update, "DownloadDescription").Text;
                        update.PathToSave = target ?? update.PathToSave;
                        download.PerformClick();
                        return false;
                    }
                    saved = update.PathToSave;
                    Button run = Private.Field<Button>(update, "CancelDownload");
                    if (run.Text != "Run" || !File.Exists(saved) || new FileInfo(saved).Length != new FileInfo(installer).Length)
                        return false;
                    run.PerformClick();
                    return true;
                };
                using (new UpdateServer("1.2.0.0", port))
                    console.Call(about, "buttonCheckForUpdates_Click", null, EventArgs.Empty);
                // Saving under /sys fails, and this message is the one shown.
                Assert.Equal(new[] { "The update could not be downloaded." }, console.TakeMessages());
                // With target set to null, the next run keeps the dialog's own save path.
                target = null;

                string opened = Environment.GetEnvironmentVariable("SIE_OPEN_LOG");
                File.Delete(opened);
                using (new UpdateServer("1.2.0.0", port))
                {
                    Button check = Private.Field<Button>(about, "buttonCheckForUpdates");
                    // The click is queued with BeginInvoke so that Do returns and the test can
                    // poll the open log while the download runs.
                    console.Ui.Do(f => { check.Enabled = true; f.BeginInvoke(new MethodInvoker(check.PerformClick)); });
                    Assert.True(Eventually(() => File.Exists(opened)));
                }
                Assert.Equal("A new version is available: version 1.2.0.0.", offered);
                Assert.Equal(File.ReadAllBytes(installer), File.ReadAllBytes(saved));
                // The installer must have been started from the exact saved file.
                Assert.Equal("installer started from " + Path.GetFullPath(saved), File.ReadAllText(opened).Trim());
                // The console closes itself after it starts the installer.
                Assert.True(Eventually(() => console.Ui.Form.IsDisposed));
            }
        }
        finally
        {
            WebRequest.DefaultWebProxy = proxy;
            new LiveUpdaterRegistry().SetAutoUpdateEnabled(false);
            // The downloaded installer is removed only when a path was recorded.
            if (saved != null)
                File.Delete(saved);
        }
    }

    [Fact]
    public void UpdateCheckTakesAnEmptyAnswerAsNoVersionAndWeighsEachVersionPartWhole()
    {
        // An empty answer means no version, so false is returned.
        Assert.False(new SelleTix.Updater(AnswerOnce("")).CheckNewVersion("1.0.0.1"));
        // Each version part is compared as a number: 19 > 15 gives true, and 9 < 15 gives false,
        // even though "9" sorts after "15" as text.
        Assert.True(new SelleTix.Updater(AnswerOnce("1.19.0.0")).CheckNewVersion("1.15.0.0"));
        Assert.False(new SelleTix.Updater(AnswerOnce("1.9.0.0")).CheckNewVersion("1.15.0.0"));
    }

    /// <summary>A web server that answers one request with the given body; returns its link.</summary>
    private static string AnswerOnce(string body)
    {
        // Port 0 lets the system pick a free port, which is read back for the link.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (var reader = new StreamReader(client.GetStream()))
            {
                // Reads and discards the request lines up to the blank line that ends the headers.
                while (reader.ReadLine() != "")
                {
                }
                // The body goes out as ASCII, so Content-Length equals its character count.
                byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n" + body);
                client.GetStream().Write(answer, 0, answer.Length);
            }
            // The listener stops after answering one request, so each link serves exactly one
            // answer.
            listener.Stop();
        }) { IsBackground = true }.Start();
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/version.ver";
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The port is read before the listener stops, and is then free for the caller.
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>The update server's stand-in, started as the README starts it.</summary>
    private sealed class UpdateServer : IDisposable
    {
        private readonly Process process;

        public UpdateServer(string version, int port)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Runs the update-server script with python3, passing the version it offers, the port
            // and the installer file it serves.
            process = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" {1} --port {2} --installer \"{3}\"",
                Path.Combine(folder, "update-server"), version, port, Path.Combine(folder, "InstallerStandIn.exe")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Waits for the server's first output line, so the constructor returns only after the
            // server has started.
            process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // Kill and WaitForExit make sure the port is released before the next server is
            // started.
            process.Kill();
            process.WaitForExit();
        }
    }
}
