using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PRIDEVIO;

/// <summary>
/// The settings console's main window on its own message loop. The licence gate leaves only About
/// open (the stand-ins never register), so ShowPage opens another page behind it, as a click on
/// its tab button would. Dialogs the window opens are answered by Answer, by default taking the
/// message of each SiEMessageBox and pressing its first button.
/// </summary>
public sealed class ConsoleHost : TestEnvironment, IDisposable
{
    public readonly UiThread<MainForm> Ui;
    public readonly List<string> Messages = new List<string>();
    public Func<Form, bool> Answer;
    private readonly HashSet<Form> answered = new HashSet<Form>();
    private volatile bool ended;

    public ConsoleHost()
    {
        // Texts register with the one language manager of the process, the first window keeping
        // each: every window here starts them afresh, as a program of its own would.
        Private.Field<System.Collections.Hashtable>(Languages.LanguagesManager.GetInstance(), "m_RegisteredItems").Clear();
        Answer = form =>
        {
            if (!(form is SiEMessageBox))
                return false;
            lock (Messages)
                Messages.Add(Private.Field<Label>(form, "MessageLabel").Text);
            form.DialogResult = DialogResult.Yes;
            return true;
        };
        Ui = new UiThread<MainForm>(() =>
        {
            var watch = new Timer { Interval = 100 };
            watch.Tick += AnswerDialogs;
            watch.Start();
            return new MainForm();
        });
    }

    private void AnswerDialogs(object sender, EventArgs e)
    {
        if (ended)
        {
            ((Timer)sender).Stop();
            return;
        }
        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
        {
            if (form.Visible && !(form is MainForm) && !answered.Contains(form) && Answer(form))
                answered.Add(form);
        }
    }

    public string[] TakeMessages()
    {
        lock (Messages)
        {
            string[] taken = Messages.ToArray();
            Messages.Clear();
            return taken;
        }
    }

    public T Page<T>() where T : UserControl
    {
        return Private.Field<UserControl[]>(Ui.Form, "userControls").OfType<T>().Single();
    }

    /// <summary>Opens page index (0 devices, 1 reporting, 2 settings, 3 about) behind the licence gate.</summary>
    public void ShowPage(int index)
    {
        Ui.Do(f =>
        {
            UserControl[] pages = Private.Field<UserControl[]>(f, "userControls");
            CheckBox[] buttons = Private.Field<CheckBox[]>(f, "userCheckBoxes");
            pages[index].Enabled = true;
            buttons[index].Enabled = true;
            Invoke(f, "userCheckBox_Click", buttons[index], EventArgs.Empty);
        });
    }

    public void Apply()
    {
        Ui.Do(f => f.btnApply_Click(null, null));
    }

    /// <summary>Calls a private method of the window, a page or one of its parts on the window's thread.</summary>
    public object Call(object owner, string method, params object[] arguments)
    {
        return Ui.Read(f => Invoke(owner, method, arguments));
    }

    private static object Invoke(object owner, string method, params object[] arguments)
    {
        return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, arguments);
    }

    public void Dispose()
    {
        ended = true;
        // Application.Exit from a dialog (the update's Run) leaves mono's loop waiting with no window
        if (Ui.Form.IsDisposed)
            return;
        if (!Ui.Ended(TimeSpan.Zero))
            Ui.Do(f => f.Close());
        Ui.Ended(TimeSpan.FromSeconds(10));
    }
}
