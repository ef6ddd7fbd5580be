/*
 * Declares the entry points of two native libraries. One supplies string getters for the
 * application, version, service and registry base key names. The other provides a named-pipe
 * server and client driven by managed callbacks, plus a call that takes a command line and a
 * timeout in milliseconds.
 */
using System;
using System.Runtime.InteropServices;

namespace PRIDEVIO
{
    // The Sie interop class provides wrappered methods for the native Sie functions
    // exported from native DLL's 
    public class SiENativeImports
    {
        // delegate to process an incoming message
        public delegate int ProcessMessageDelegate(
            [MarshalAs(UnmanagedType.LPTStr)] string szMessage,
            ref IntPtr replyHGlobal,
            ref int replySizeBytes);

        // delegate to process the outgoing reply
        public delegate void ProcessRelpyDelegate(
            [MarshalAs(UnmanagedType.LPTStr)] string replyChunk,
            int charCount);

        //Functions from SieService.dll

        [DllImport("SiEService.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern
        string SiEGetApplicationName();

        [DllImport("SiEService.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern
        string SiEGetVersion();

        [DllImport("SiEService.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern
        string SiEGetServiceName();

        [DllImport("SiEService.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern
        string SiEGetRegistryBaseKeyName();

        //Functions from SiENamedPipesClient.dll

        [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto)]
        public static extern
        int SieStartPipeServer(string pipeName, ProcessMessageDelegate callback);

        /// <summary>
        /// The delegate given to SieStartPipeServer must stay referenced from managed code until
        /// the server is stopped, because the runtime may collect a delegate that only native code
        /// holds.
        /// </summary>
        [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto)]
        public static extern
        int SieStopPipeServer();

        /// <summary>
        /// With CharSet.Auto, strings here are marshalled as UTF-16 on current Windows, which
        /// matches the Unicode getters above.
        /// </summary>
        [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto)]
        public static extern
        int
            SieSendPipeRequest(string serverType, string request, ProcessRelpyDelegate callback);

        [DllImport("SiENamedPipesClient.dll", CharSet = CharSet.Auto)]
        public static extern uint RunTrustedProcessAndWaitForExitCode
            (string commandLine, uint timeOutMilliseconds);
    }
}
