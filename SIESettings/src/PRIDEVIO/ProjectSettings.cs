/*
 * Gathers product-wide names and addresses in one place. The application, version, service and
 * registry base key names come from the native service library, while the mutex name, web
 * addresses, installer name and display flags are constants. The registry key names are computed
 * once, when the class is first used, and the registry classes here build all their access on
 * BaseKeyName.
 */
namespace PRIDEVIO
{
    class ProjectSettings
    {
        public static string ApplicationName
        {
            // Each read calls into the native library again, and nothing is cached.
            get { return SiENativeImports.SiEGetApplicationName(); }
        }

        public static string ApplicationVersion
        {
            get { return SiENativeImports.SiEGetVersion(); }
        }


        public static string ServiceName
        {
            get { return SiENativeImports.SiEGetServiceName(); }
        }

        public static string SiEMutex
        {
            get { return "sie.settings.F315ABFE7372"; }
        }

        /// <summary>
        /// Static initializers run in text order, so this field must stay above the two names
        /// derived from it; otherwise they would see null and become just their suffixes.
        /// </summary>
        private static string PRIDEVIO_BASE_KEYNAME = SiENativeImports.SiEGetRegistryBaseKeyName();

        
        private static string PRIDEVIO_NOTIFICATIONS_KEYNAME = PRIDEVIO_BASE_KEYNAME + @"\Notifications";

        public static string BaseKeyName
        {
            get { return PRIDEVIO_BASE_KEYNAME ; }
        }
        public static string NotificationKeyName
        {
            get { return PRIDEVIO_NOTIFICATIONS_KEYNAME; }
        }        

        /// <summary>
        /// This is the same text as the base key name with one backslash appended.
        /// </summary>
        private static string SIE_PASSWORD_KEYNAME = PRIDEVIO_BASE_KEYNAME + "\\";

        public static string PasswordKeyName
        {
            get { return SIE_PASSWORD_KEYNAME; }
        }

        public static string OnlineHelpLink
        {
            get
            { return "http://www.vendor.example/support.html"; }
        }
        
        public static string FAQLink
        {
            get
            { return "http://www.vendor.example/app4.php?la=en&n2=Secure%20it%20Easy%20TM&short=&fullpath=&type=app&top="; }
        }

        public static int GetDefaultLanguageIndex
        {
            get
            { return 0; }
        }

        public static bool ShowVid
        {
            get
            { return true; }
        }

        public static bool ShowPid
        {
            get
            { return true; }
        }

        public static string ApplicationPurchaseLink
        {
            get
            { return "https://secure.shareit.com/shareit/checkout.html?PRODUCT[YOUR_PRODUCT_ID]=1&stylefrom=YOUR_PRODUCT_ID&backlink=http%3A%2F%2Fwww.vendor.example"; }
        }

        public static string ApplicationUpdateCheckLink
        {
            get
            { return "http://www.vendor.example/liveupdate/Secure-it-Easy/DorteNo_Generic_Release/SecureItEasy.ver"; }
        }

        public static string ApplicationUpdateDownloadLink
        {
            // The address is built from ApplicationInstallerName on each read, so renaming the
            // installer changes the download address too.
            get
            { return "http://www.vendor.example/liveupdate/Secure-it-Easy/DorteNo_Generic_Release/"+ ApplicationInstallerName; }
        }

        public static string ApplicationInstallerName
        {
            get
            { return "SecureItEasy.exe"; }
        }
    }
}
