/*
 * Reads and writes named settings as values directly under the application's registry key in
 * HKEY_LOCAL_MACHINE, whose path comes from ProjectSettings.BaseKeyName. Strings are the base
 * form: GetOptionInt parses what GetOptionString returns, and SetOptionInt writes decimal text
 * through SetOptionString, so the two integer helpers round-trip with each other. GetOptionDword
 * instead reads a value stored as a native DWORD and falls back to a default the caller gives.
 * Each method opens and closes its own key handle per call and swallows every exception, reporting
 * failure only through an empty string, zero, the default or false.
 */
namespace PRIDEVIO
{
    using System;
    using Microsoft.Win32;

    class ApplicationSettings
    {
        // Backup related options
        public const string BACKUP_BASE_DIRECTORY = "backup.base-directory";
        public const string BACKUP_ACCESS_TYPE = "backup.access-type";
        public const string BACKUP_EXTENSIONS = "backup.extensions";
        public const string BACKUP_MIN_SIZE = "backup.size.min";
        public const string BACKUP_MAX_SIZE = "backup.size.max";
        public const string BACKUP_GROUP_FILES = "backup.group-files";
        public const string BACKUP_FILE_NAME_FORMAT = "backup.file-name-format";

        // Various other options
        public const string SHOW_EMPTY_DEVICE_DESCRIPTION_NOTICE = "ShowDescriptionNotice";

        public const string SHOW_ADDS = "adds.show";
        public const string SHOW_ADDS_LIST_URL = "adds.list";
        public const string SHOW_ADDS_REFRESH_INTERVAL = "adds.refreshinterval";

        public const string MAIN_FORM_LOCATION_X = "MainFormLocationX";
        public const string MAIN_FORM_LOCATION_Y = "MainFormLocationY";
        public const string MAIN_FORM_WIDTH = "MainFormWidth";
        public const string MAIN_FORM_HEIGHT = "MainFormHeight";
        public const string MAIN_FORM_WINDOW_STATE = "WindowState";

       public string GetOptionString(string key)
        {
            // The key is opened read-only with OpenSubKey, so reading never creates the base key;
            // a missing key gives null and leaves rs empty.
            RegistryKey hklm = Registry.LocalMachine;
            string path = ProjectSettings.BaseKeyName;
            RegistryKey myKey = null;
            string rs = "";
            try
            {
                myKey = hklm.OpenSubKey(path);
                if (myKey != null)
                {
                    myKey.GetType();
                    Object o;
                    // The empty-string default covers a missing value, and a value of any other
                    // registry type, a DWORD for instance, fails the string test, so the caller
                    // gets "" in both cases.
                    o = myKey.GetValue(key, "");

                    if (o is string)
                    {
                        rs = (string)o;
                    }
                }
            }
            catch (System.ArgumentException ae)
            {
                // Key empty
            }
            catch (System.Security.SecurityException se)
            {
                // Need administrator credentials
            }
            catch (System.Exception e)
            {
                //Some evil stuff happened!
            }
            finally
            {
                // A finally block runs on success and after any swallowed exception, so the handle
                // is released before every return.
                if (myKey != null)
                {
                    // Make sure the subkey is closed, before the function returns.
                     myKey.Close();
                 }
            }

            return rs;

       }


        public bool SetOptionString(string key, string value)
        {
            RegistryKey hklm = Registry.LocalMachine;
            string path = ProjectSettings.BaseKeyName;
            RegistryKey myKey = null;
            bool result = false;

            try
            {
                // CreateSubKey opens the key for writing and creates it first when it is absent,
                // so the first save works even where the key does not exist yet, provided the
                // process may write to HKEY_LOCAL_MACHINE.
                myKey = hklm.CreateSubKey(path);

                if (myKey != null)
                {
                    // A string argument is stored as a registry string, so GetOptionDword will not
                    // match it and returns its default instead.
                    myKey.SetValue(key, value);
                    result = true;
                }
            }
            catch (System.ArgumentException)
            {
                // Key empty
            }
            catch (System.Security.SecurityException)
            {
                // Need administrator credentials
            }
            catch (System.Exception)
            {
                //Some evil stuff happened!
            }
            finally
            {
                if (myKey != null)
                {
                    // Make sure the subkey is closed, before the function returns.
                    myKey.Close();
                }
            }

            return result;
        }

        public int GetOptionInt(string key)
        {
            string value = GetOptionString(key);
            int rs = 0;

            // An empty result, meaning missing or non-string, gives 0 without parsing. For example
            // "42" gives 42, while "abc" raises FormatException and also gives 0.
            if ((value != null) && (value.Length > 0))
            {
                try
                {
                    rs = int.Parse(value);
                }
                catch (FormatException)
                {
                    // Nothing, result is zero already
                }
            }

            return rs;
        }

        public bool SetOptionInt(string key, int value)
        {
             // The number is stored as decimal text, so -7 becomes "-7", which GetOptionInt parses
             // back.
             return SetOptionString(key, value.ToString());
        }

        public int GetOptionDword(string key , int defaultValue)
        {
            RegistryKey hklm = Registry.LocalMachine;
            string path = ProjectSettings.BaseKeyName;
            RegistryKey myKey = null;
            int rs = defaultValue;
            try
            {
                myKey = hklm.OpenSubKey(path);
                if (myKey != null)
                {
                    myKey.GetType();
                    Object o;
                    // DWORD values come back as Int32. Passing defaultValue as the GetValue
                    // default makes a missing value yield it, and any other type, such as a string
                    // written by SetOptionString, fails the int test and also leaves defaultValue.
                    o = myKey.GetValue(key, defaultValue);
                    if (o is int)
                    {
                        rs = (int)o;
                    }
                }
            }
            catch (System.ArgumentException)
            {
                // Key empty
            }
            catch (System.Security.SecurityException)
            {
                // Need administrator credentials
            }
            catch (System.Exception)
            {
                //Some evil stuff happened!
            }
            finally
            {
                if (myKey != null)
                {
                    // Make sure the subkey is closed, before the function returns.
                    myKey.Close();
                }
            }

            return rs;
        }

    }
}
