using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        return Registry.LocalMachine.CreateSubKey(ProjectSettings.BaseKeyName);
    }

    [Fact]
    public void NoticeSettingIsSavedByApplyAndReadAtStart()
    {
        using (var console = new ConsoleHost())
        {
            console.ShowPage(2);
            console.Ui.Do(f => console.Page<ControlSettings>().setShowNotice(true));
            console.Apply();
        }
        using (RegistryKey key = Settings())
            Assert.Equal("0", key.GetValue(ApplicationSettings.SHOW_EMPTY_DEVICE_DESCRIPTION_NOTICE));
        using (var console = new ConsoleHost())
        {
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
            lock (notifier) notifier.Add(message);
            return 0;
        };
        SiENativeImports.SieStartPipeServer("notifier", record);
        try
        {
            using (var console = new ConsoleHost())
            {
                console.ShowPage(2);
                console.Ui.Do(f => Private.Field<ComboBox>(console.Page<ControlSettings>(), "comboLanguages").SelectedIndex = 1);
                console.Apply();
                Assert.Equal("Test refresh", console.Ui.Read(f => Private.Field<Button>(console.Page<ControlDevices>(), "buttonRefresh").Text));
            }
            Assert.Equal(new[] { "language:1" }, notifier);
        }
        finally
        {
            LanguagesManager.GetInstance().ChangeLanguage(0);
            SiENativeImports.SieStopPipeServer();
            GC.KeepAlive(record);
        }
    }

    [Fact]
    public void PasswordIsSetThenChangedOnlyWithTheOldOne()
    {
        PasswordKeeper.Instance.SetPassword("");
        Assert.Equal("The password was saved.", Password(null, "s3cret", "s3cret", "my hint"));
        Assert.True(PasswordKeeper.Instance.Loggin("s3cret"));
        Assert.Equal("my hint", PasswordKeeper.Instance.LoadHint());

        Assert.Equal("The old password is not correct.", Password("wrong", "other", "other", "h"));
        Assert.Equal("The new passwords do not match.", Password("s3cret", "other", "typo", "h"));
        Assert.True(PasswordKeeper.Instance.Loggin("s3cret"));
        Assert.Equal("The password was saved.", Password("s3cret", "other", "other", "new hint"));
        Assert.True(PasswordKeeper.Instance.Loggin("other"));
        Assert.False(PasswordKeeper.Instance.Loggin("s3cret"));

        Assert.Equal("The password was saved.", Password("other", "", "", "dropped"));
        Assert.True(PasswordKeeper.Instance.IsEmpty);
        Assert.Equal("", PasswordKeeper.Instance.LoadHint());
    }

    /// <summary>Fills the password dialog as a user would, presses OK and returns its message.</summary>
    private static string Password(string old, string first, string second, string hint)
    {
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
                ok.Enabled = true;
                ok.PerformClick();
                return Private.Field<Label>(f, "MessageLabel").Text;
            });
        }
        finally
        {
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
            console.Answer = form => { opened.Add(form.GetType().Name); form.Close(); return true; };
            console.ShowPage(2);
            console.Call(console.Page<ControlSettings>(), "btnPassword_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "PasswordManager" }, opened);
        }
    }

    [Fact]
    public void AboutShowsVersionAndExpiryRefusesTheSerialAndOpensThePurchasePage()
    {
        string opened = Environment.GetEnvironmentVariable("SIE_OPEN_LOG");
        File.Delete(opened);
        using (var console = new ConsoleHost())
        {
            ControlAbout about = console.Page<ControlAbout>();
            Assert.Equal("Version 1.0.0.1", console.Ui.Read(f => Private.Field<Label>(about, "labelVersion").Text));
            Assert.Equal("The trial period has expired.", console.Ui.Read(f => Private.Field<Label>(about, "DaysRemainingLabel").Text));

            bool typed = false;
            Func<Form, bool> messages = console.Answer;
            console.Answer = form =>
            {
                if (!(form is RegisterApplication))
                    return messages(form);
                if (!typed)
                {
                    typed = true;
                    Private.Field<TextBox>(form, "EntryTextBox").Text = "ABCD-1234";
                    form.BeginInvoke(new MethodInvoker(Private.Field<Button>(form, "OkButton").PerformClick));
                    return false;
                }
                if (Application.OpenForms.OfType<SiEMessageBox>().Any())
                    return false;
                form.Close();
                return true;
            };
            console.Call(about, "EnterSerialButton_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "The serial number was refused." }, console.TakeMessages());
            Assert.Equal("PRIDEVIO - the trial period has expired", console.Ui.Read(f => f.Text));

            console.Ui.Do(f => Private.Field<Button>(about, "PurchaseButton").PerformClick());
            Assert.True(Eventually(() => File.Exists(opened)));
            Assert.Contains("open " + ProjectSettings.ApplicationPurchaseLink, File.ReadAllText(opened));
        }
    }

    [Fact]
    public void UpdateCheckRunsAtStartWhenDueAndOnDemandTellingWhyItFailed()
    {
        new LiveUpdaterRegistry().SetAutoUpdateEnabled(true);
        new LiveUpdaterRegistry().SetDate(-1);
        try
        {
            using (var console = new ConsoleHost())
            {
                Assert.True(new LiveUpdaterRegistry().IsAutoUpdateEnabled());
                Assert.True(Eventually(() => !new LiveUpdaterRegistry().IsTimeForUpdate()));

                ControlAbout about = console.Page<ControlAbout>();
                console.Call(about, "buttonCheckForUpdates_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "The update server could not be reached." }, console.TakeMessages());

                console.Ui.Do(f => Private.Field<CheckBox>(about, "cbAutoCheckForUpdates").Checked = false);
                Assert.False(new LiveUpdaterRegistry().IsAutoUpdateEnabled());
            }
        }
        finally
        {
            new LiveUpdaterRegistry().SetAutoUpdateEnabled(false);
        }
    }
}
