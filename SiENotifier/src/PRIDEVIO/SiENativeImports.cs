/*
 * Declares P/Invoke entry points in three groups: a few user32 message functions, name and version
 * getters exported by a native service library, and a named-pipe library. The pipe library both
 * runs a pipe server that calls a managed callback and sends requests whose replies arrive in
 * chunks. Managed delegates handed to native code must stay reachable for as long as the native
 * side may call them, which is why Form1 holds its message callback with a GCHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace PRIDEVIO
{
    public class SiEInterop
    {
        /// <summary>
        /// Passed as hWnd to PostMessage, this handle value sends the message to every top-level
        /// window.
        /// </summary>
        public const int HWND_BROADCAST = 0xffff;

        [DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 RegisterWindowMessage(String lpString);

        [DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool PostMessage(int hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SetForegroundWindow(IntPtr hWnd);
    }

    //class that imports the c++ dll
    public class SiENativeImports
    {
        /// <summary>
        /// With a string return type, the marshaler copies the native string and frees the buffer
        /// with CoTaskMemFree, so the native side must allocate the buffer that way.
        /// </summary>
        [DllImport("SiEService.dll", CharSet = CharSet.Unicode,
        EntryPoint = "SiEGetApplicationName")]
        public static extern string SiEGetApplicationName();

        [DllImport("SiEService.dll", CharSet = CharSet.Unicode,
        EntryPoint = "SiEGetVersion")]
        public static extern string SiEGetVersion();

        [DllImport("SiEService.dll", CharSet = CharSet.Unicode,
        EntryPoint = "SiEGetServiceName")]
        public static extern string SiEGetServiceName();

        [DllImport("SiEService.dll", CharSet = CharSet.Unicode,
        EntryPoint = "SiEGetRegistryBaseKeyName")]
        public static extern string SiEGetRegistryBaseKeyName();

        // C# callback will be called by native dll when "message" arrives from the application  
        public delegate int ProcessMessageDelegate([MarshalAs(UnmanagedType.LPTStr)] string szMessage,
                                                    ref IntPtr replyHGlobal,
                                                    ref int replySizeBytes
                                                    );

        // C# callback will be called by native dll for every part of the reply from the server
        public delegate void ProcessRelpyDelegate([MarshalAs(UnmanagedType.LPTStr)] string replyChunk,
                                                    int charCount
                                                    );

        
        /// <summary>
        /// Form1's callback always sets the reply pointer and size to zero and returns 0.
        /// </summary>
        [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto,
        EntryPoint = "SieStartPipeServer")]
        public static extern int SieStartPipeServer(string pipeName, ProcessMessageDelegate callback);

        [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto,
        EntryPoint = "SieStopPipeServer")]
        public static extern int SieStopPipeServer();

        [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto,
        EntryPoint = "SieSendPipeRequest")]
        public static extern int SieSendPipeRequest(string serverType, string request, ProcessRelpyDelegate callback);     

        /// <summary>
        /// The exit code comes back as a uint; Form1 casts it to int, so codes with the top bit set
        /// read as negative.
        /// </summary>
        [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto,
        EntryPoint = "RunTrustedProcessAndWaitForExitCode")]
        public static extern uint RunTrustedProcessAndWaitForExitCode(string commandLine, uint timeOutMilliseconds);
    }
}
