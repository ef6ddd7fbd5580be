using System;
using Microsoft.Win32;
using PRIDEVIO;
using Xunit;

/// <summary>Start (tray setting, menu texts) and Exit of the notifier.</summary>
public class NotifierStartTests : TestEnvironment
{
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

        using (var notifier = new NotifierHost())
        {
            Assert.True(notifier.Ui.Read(f => notifier.Icon.Visible));
            Assert.Equal("PRIDEVIO Settings", notifier.Ui.Read(f => UiThread<SiENotifier.Form1>.Field<System.Windows.Forms.ToolStripMenuItem>(f, "toolStripMenuItem1").Text));
            Assert.Equal("Exit", notifier.Ui.Read(f => UiThread<SiENotifier.Form1>.Field<System.Windows.Forms.ToolStripMenuItem>(f, "toolStripMenuItem2").Text));
        }
    }

    [Fact]
    public void ExitStopsThePipeServerAndTheWindow()
    {
        var notifier = new NotifierHost();
        Assert.Equal(0, SiENativeImports.SieSendPipeRequest("notifier", "sie_show_notifier:1", null));

        notifier.Exit();

        Assert.True(notifier.Ui.Ended(TimeSpan.FromSeconds(10)));
        Assert.NotEqual(0, SiENativeImports.SieSendPipeRequest("notifier", "sie_show_notifier:1", null));
    }
}
