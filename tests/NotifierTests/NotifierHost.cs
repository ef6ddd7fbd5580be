using System;
using System.Threading;
using System.Windows.Forms;
using PRIDEVIO;
using SiENotifier;

/// <summary>
/// The notifier's window, started as Program.Main starts it, fed through its "notifier" pipe.
/// </summary>
public sealed class NotifierHost : TestEnvironment, IDisposable
{
    public readonly UiThread<Form1> Ui;

    public NotifierHost()
    {
        Ui = new UiThread<Form1>(() => new Form1(new Mutex()));
    }

    public NotifyIcon Icon
    {
        get { return Private.Field<NotifyIcon>(Ui.Form, "notifyIcon1"); }
    }

    /// <summary>Sends one line as the service does; the reply comes once the notifier handled it.</summary>
    public void Send(string line)
    {
        new SieServiceCommunicator().SendMessageToNotifier(line);
    }

    /// <summary>Clears the last balloon so that a new one can be told from it.</summary>
    public void ClearBalloon()
    {
        Ui.Do(f => { Icon.BalloonTipTitle = ""; Icon.BalloonTipText = ""; });
    }

    public string Balloon
    {
        get { return Ui.Read(f => Icon.BalloonTipTitle + " | " + Icon.BalloonTipText); }
    }

    public void Exit()
    {
        Ui.Do(f => Private.Field<ToolStripMenuItem>(f, "toolStripMenuItem2").PerformClick());
    }

    public void Dispose()
    {
        if (!Ui.Ended(TimeSpan.Zero))
            Exit();
        Ui.Ended(TimeSpan.FromSeconds(10));
    }
}
