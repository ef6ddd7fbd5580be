using System;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Runs a form the way a program does, with its own message loop on its own thread, and lets a
/// test read or act on it from that thread.
/// </summary>
public sealed class UiThread<TForm> where TForm : Form
{
    private readonly Thread thread;
    public TForm Form { get; private set; }

    public UiThread(Func<TForm> create)
    {
        var ready = new ManualResetEvent(false);
        Exception failure = null;
        thread = new Thread(() =>
        {
            try
            {
                Form = create();
                // Ready once the shown form has handled its first messages (a form may remake
                // its window while it first paints).
                EventHandler idle = null;
                idle = (s, e) => { Application.Idle -= idle; ready.Set(); };
                Form.Shown += (s, e) => Application.Idle += idle;
                Application.Run(Form);
            }
            catch (Exception e)
            {
                failure = e;
                ready.Set();
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        if (!ready.WaitOne(TimeSpan.FromSeconds(60)))
            throw new TimeoutException("the form did not load");
        if (failure != null)
            throw new InvalidOperationException("the form did not start", failure);
    }

    public T Read<T>(Func<TForm, T> read)
    {
        return (T)Invoke(new Func<T>(() => read(Form)));
    }

    public void Do(Action<TForm> action)
    {
        Invoke(new MethodInvoker(() => action(Form)));
    }

    /// <summary>Waits out the moments when mono remakes the form's window.</summary>
    private object Invoke(Delegate call)
    {
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                return Form.Invoke(call);
            }
            catch (InvalidOperationException) when (attempt < 100 && !Form.IsDisposed)
            {
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>Waits until the form's message loop has ended.</summary>
    public bool Ended(TimeSpan timeout)
    {
        return thread.Join(timeout);
    }
}

public static class Private
{
    /// <summary>Reads a private field of a form or of an object it holds.</summary>
    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);
    }
}
