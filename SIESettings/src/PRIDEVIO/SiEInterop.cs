/*
 * Declares user32 entry points for registering a system-wide window message, posting or sending a
 * message, and bringing a window to the front.
 */
using System;
using System.Runtime.InteropServices;

namespace PRIDEVIO
{
    public class SiEInterop
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool PostMessage(int hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);


        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// This is the standard Win32 handle value that makes a posted message go to every
        /// top-level window.
        /// </summary>
        public const int HWND_BROADCAST = 0xffff;

        public SiEInterop(){ }
    }
}
