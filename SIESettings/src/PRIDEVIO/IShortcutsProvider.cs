using System.Collections;

namespace PRIDEVIO
{
    /// <summary>
    /// A page of the main window with keyboard shortcuts. MainForm gives the visible page's
    /// shortcuts hidden menu items: each key is a Shortcut and each value the EventHandler it runs.
    /// </summary>
    public interface IShortcutsProvider
    {
        Hashtable RegisterForShortcuts();

        string GetGroupCode();
    }
}
