/*
 * Declares the P/Invoke entry points the program uses. SiEInterop holds Win32 window-messaging
 * calls from user32. SiENativeImports holds the product's native service library, which supplies
 * the name, version, service and registry key, together with its named-pipe client. The pipe
 * callbacks are ordinary delegates, so a caller must keep each delegate instance alive for as long
 * as native code can still invoke it; otherwise the garbage collector may reclaim it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PRIDEVIO
{
  public class SiEInterop
  {
    /// <summary>
    /// When passed as hWnd to PostMessage or SendMessage, this handle delivers the message to all
    /// top-level windows.
    /// </summary>
    public const int HWND_BROADCAST = 0xffff;

    /// http://msdn.microsoft.com/en-us/library/ms644936(VS.85).aspx
    [DllImport("user32.dll", CharSet=CharSet.Auto, SetLastError=true)]
    public static extern uint RegisterWindowMessage(string lpString);

    /// http://msdn.microsoft.com/en-us/library/ms644944(VS.85).aspx
    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool PostMessage(int hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet=CharSet.Auto)]
    public static extern int SendMessage (IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int SetForegroundWindow(IntPtr hWnd);
  }

  public class SiENativeImports
  {

    /// <summary>
    /// All four imports use Unicode marshalling, so the native exports must return wide strings.
    /// </summary>
    [DllImport("SiEService.dll", CharSet = CharSet.Unicode)]
    public static extern string SiEGetApplicationName();

    [DllImport("SiEService.dll", CharSet = CharSet.Unicode)]
    public static extern string SiEGetVersion();

    [DllImport("SiEService.dll", CharSet = CharSet.Unicode)]
    public static extern string SiEGetServiceName();

    [DllImport("SiEService.dll", CharSet = CharSet.Unicode)]
    public static extern string SiEGetRegistryBaseKeyName();

    public delegate Int32 ProcessMessageDelegate([MarshalAs(UnmanagedType.LPTStr)] string szMessage, ref IntPtr replyHGlobal, ref Int32 replySizeBytes);

    [DllImport("SiENamedPipesClient.dll", CharSet=CharSet.Auto)]
    public static extern Int32 SieStartPipeServer(string pipeName, ProcessMessageDelegate callback);

    [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto)]
    public static extern Int32 SieStopPipeServer();


    public delegate void ProcessRelpyDelegate([MarshalAs(UnmanagedType.LPTStr)] string replyChunk, Int32 charCount);
    [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto)]
    public static extern Int32 SieSendPipeRequest(string serverType, string request, ProcessRelpyDelegate callback);

    [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto)]
    public static extern UInt32 RunTrustedProcessAndWaitForExitCode(string commandLine, UInt32 timeOutMilliseconds);
  }
}
