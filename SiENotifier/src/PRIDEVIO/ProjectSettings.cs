/*
 * Holds static names and links in one place: registry key paths, the settings mutex name, web
 * links and fixed feature flags. The base registry key name is fetched once from the native
 * service library when the class is first used, and the notification and password key paths are
 * built from it. ApplicationName, ApplicationVersion and ServiceName, by contrast, call into the
 * library on every read.
 */
namespace PRIDEVIO
{
    //generic setting class
    class ProjectSettings
    {
        /// <summary>
        /// Static initializers run in textual order, so the base name is set before the two derived
        /// paths use it. A failure in this native call surfaces as a TypeInitializationException
        /// the first time the class is touched.
        /// </summary>
        private static string PRIDEVIO_BASE_KEYNAME = SiENativeImports.SiEGetRegistryBaseKeyName();
        /// <summary>
        /// With a base of A, these become A\Notifications and A\ with a trailing backslash.
        /// </summary>
        private static string PRIDEVIO_NOTIFICATIONS_KEYNAME = PRIDEVIO_BASE_KEYNAME + "\\Notifications";
        private static string SIE_PASSWORD_KEYNAME = PRIDEVIO_BASE_KEYNAME + "\\";
        
        //keep this duplicated link to be able to open the settings from notifier
        public static string ApplicationName
        {
            get
            {
                return SiENativeImports.SiEGetApplicationName();
            }
        }

        public static string ApplicationVersion
        {
            get
            {
                return SiENativeImports.SiEGetVersion();
            }
        }

        public static string ServiceName
        {
            get
            {
                return SiENativeImports.SiEGetServiceName();
            }
        }

        /// <summary>
        /// Name of a named mutex. Form1 opens it only to test whether it exists, and from that
        /// decides between restoring a running settings process and starting a new one.
        /// </summary>
        public static string SiEMutex   
        {
            get
            {
                return "sie.settings.F315ABFE7372";
            }
        }

        //repeating this code here to speed up the notifier's popup
        public static string BaseKeyName
        {
            get
            {
                return PRIDEVIO_BASE_KEYNAME;
            }
        }

        public static string NotificationKeyName
        {
            get
            {
                return PRIDEVIO_NOTIFICATIONS_KEYNAME;
            }
        }

        public static string PasswordKeyName
        {
            get
            {
                //repeating this code here to speed up the notifier's popup
                return SIE_PASSWORD_KEYNAME;
            }
        }
        //end repeated code

        #region HELP AND WEB

        public static string OnlineHelpLink
        {
            get
            {
                return @"http://www.vendor.example/support.html";
            }
        }

        public static string FAQLink
        {
            get
            {
                return @"http://www.vendor.example/app4.php?la=en&n2=Secure%20it%20Easy%20TM&short=&fullpath=&type=app&top=";
            }
        }

        #endregion

        /// <summary>
        /// Fixed values: language index 0, and ShowVid and ShowPid always true.
        /// </summary>
        public static int GetDefaultLanguageIndex   //GetDefaultLanguageIndex  [property]
        {
            get
            {
                return 0;
            }
        }

        public static bool ShowVid
        {
            get
            {
                return true;
            }
        }

        public static bool ShowPid
        {
            get
            {
                return true;
            }
        }
        


        #region ONLINE LINKS

        public static string ApplicationPurchaseLink
        {
            get
            {
                return @"https://secure.shareit.com/shareit/checkout.html?PRODUCT[PRODUCT_ID]=1&stylefrom=PRODUCT_ID&backlink=http%3A%2F%2Fwww.vendor.example";
            }
        }

        public static string ApplicationUpdateCheckLink
        {
            get
            {
                return @"http://www.vendor.example/liveupdate/Secure-it-Easy/DorteNo_Generic_Release/SecureItEasy.ver";
            }
        }

        public static string ApplicationUpdateDownloadLink
        {
            get
            {
                // Built from ApplicationInstallerName, so renaming the installer also changes the
                // download path.
                return @"http://www.vendor.example/liveupdate/Secure-it-Easy/DorteNo_Generic_Release/" + ApplicationInstallerName;
            }
        }

        public static string ApplicationInstallerName
        {
            get
            {
                return @"SecureItEasy.exe";
            }
        }

        #endregion
    }
}
