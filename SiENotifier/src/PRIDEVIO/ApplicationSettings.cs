/*
 * Reads and writes named option values under the application's registry key in HKEY_LOCAL_MACHINE,
 * whose path comes from ProjectSettings.BaseKeyName. Every accessor opens the key, touches one
 * value and closes the key in a finally block, so no handle stays open between calls. Failures of
 * any kind are swallowed: getters fall back to an empty string, zero or the caller's default, and
 * the setter returns false. Integers written through SetOptionInt are stored as strings and read
 * back by GetOptionInt, while GetOptionDword reads only native DWORD values, so the two integer
 * paths cannot read each other's data.
 */
using Microsoft.Win32;
using System;

namespace PRIDEVIO
{
    //class that gets the application settings from the system registry
    class ApplicationSettings
    {
        /// <summary>
        /// Value names under the base key; the backup.* and adds.* names are dotted, the main form
        /// placement names are not.
        /// </summary>
        public const string BACKUP_BASE_DIRECTORY = "backup.base-directory";
        public const string BACKUP_ACCESS_TYPE = "backup.access-type";
        public const string BACKUP_EXTENSIONS = "backup.extensions";
        public const string BACKUP_MIN_SIZE = "backup.size.min";
        public const string BACKUP_MAX_SIZE = "backup.size.max";
        public const string BACKUP_GROUP_FILES = "backup.group-files";
        public const string BACKUP_FILE_NAME_FORMAT = "backup.file-name-format";

        public const string SHOW_EMPTY_DEVICE_DESCRIPTION_NOTICE = "ShowDescriptionNotice";
        public const string SHOW_ADDS = "adds.show";
        public const string SHOW_ADDS_LIST_URL = "adds.list";
        public const string SHOW_ADDS_REFRESH_INTERVAL = "adds.refreshinterval";

        public const string MAIN_FORM_LOCATION_X = "MainFormLocationX";
        public const string MAIN_FORM_LOCATION_Y = "MainFormLocationY";
        public const string MAIN_FORM_WIDTH = "MainFormWidth";
        public const string MAIN_FORM_HEIGHT = "MainFormHeight";
        public const string MAIN_FORM_WINDOW_STATE = "WindowState";

        /// <summary>
        /// Opens the key read-only. A missing key, a missing value, a value that is not a string (a
        /// DWORD, for example) or any exception all yield the empty string, so callers cannot tell
        /// an absent value from a stored empty one.
        /// </summary>
        public string GetOptionString(string key)
        {
            RegistryKey machine = Registry.LocalMachine;
            string baseKeyName = ProjectSettings.BaseKeyName;
            RegistryKey subkey = null;

            string value = "";

            try
            {
                subkey = machine.OpenSubKey(baseKeyName);

                if (subkey != null)
                {
                    subkey.GetType();     //standard warning 
                    Object valueObj = subkey.GetValue(key, "");

                    if (valueObj is String)
                    {
                        value = (String)valueObj;
                    }
                }
            }
            catch (ArgumentException) { }
            catch (System.Security.SecurityException) { }
            catch (Exception) { }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }


            return value;
        }

        /// <summary>
        /// CreateSubKey opens the key for writing and creates it when it is absent. Writing under
        /// HKEY_LOCAL_MACHINE usually needs administrative rights, and any refusal ends in a caught
        /// exception and a false result.
        /// </summary>
        public bool SetOptionString(string key, string value)
        {
            RegistryKey machine = Registry.LocalMachine;
            string baseKeyName = ProjectSettings.BaseKeyName;
            RegistryKey subkey = null;

            bool success = false;

            try
            {
                subkey = machine.CreateSubKey(baseKeyName);

                if (subkey != null)
                {
                    subkey.SetValue(key, value);
                    success = true;
                }
            }
            catch (ArgumentException) { }
            catch (System.Security.SecurityException) { }
            catch (Exception) { }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            return success;
        }


        /// <summary>
        /// Parses the string form, so "42" gives 42, while a missing value or "abc" gives 0. A
        /// stored zero therefore looks the same as no value.
        /// </summary>
        public int GetOptionInt(string key)
        {
            string value = GetOptionString(key);

            int inttValue = 0;

            if (value != null && value.Length != 0)
            {
                try
                {
                    inttValue = Int32.Parse(value);
                }
                catch (FormatException) { }
            }


            return inttValue;
        }

        public bool SetOptionInt(string key, int value)
        {
            return SetOptionString(key, value.ToString());
        }

        /// <summary>
        /// Returns defaultValue unless the value exists and comes back as an int, which is how the
        /// registry API returns a REG_DWORD. A string value "1" still yields the default.
        /// </summary>
        public int GetOptionDword(string key, int defaultValue)
        {
            RegistryKey machine = Registry.LocalMachine;
            string baseKeyName = ProjectSettings.BaseKeyName;
            RegistryKey subkey = null;

            int value = defaultValue;

            try
            {
                subkey = machine.OpenSubKey(baseKeyName);

                if (subkey != null)
                {
                    subkey.GetType();     //standard warning 
                    Object valueObj = subkey.GetValue(key, defaultValue);

                    if (valueObj is int)
                    {
                        value = (int)valueObj;
                    }
                }
            }
            catch (ArgumentException) { }
            catch (System.Security.SecurityException) { }
            catch (Exception) { }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }
            return value;
        }
    }
}
