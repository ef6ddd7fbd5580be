using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace PRIDEVIO
{
    /// <summary>
    /// The settings password and its hint, kept in the registry at ProjectSettings.PasswordKeyName.
    /// Only a hash of the password is stored; an empty password means none is set.
    /// </summary>
    public sealed class PasswordKeeper
    {
        private const string PasswordValue = "SettingsPassword";
        private const string HintValue = "SettingsPasswordHint";

        public static readonly PasswordKeeper Instance = new PasswordKeeper();

        private PasswordKeeper()
        {
        }

        public bool IsEmpty
        {
            get { return Read(PasswordValue).Length == 0; }
        }

        /// <summary>Stores the new password; an empty one clears it. False when the registry refuses.</summary>
        public bool SetPassword(string password)
        {
            return Write(PasswordValue, password.Length == 0 ? "" : Hash(password));
        }

        /// <summary>True when the password is the stored one.</summary>
        public bool Loggin(string password)
        {
            return Read(PasswordValue) == (password.Length == 0 ? "" : Hash(password));
        }

        public string LoadHint()
        {
            return Read(HintValue);
        }

        public bool SetHint(string hint)
        {
            return Write(HintValue, hint);
        }

        private static string Hash(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
        }

        private static string Read(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ProjectSettings.PasswordKeyName))
                return key == null ? "" : key.GetValue(name, "") as string ?? "";
        }

        private static bool Write(string name, string value)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProjectSettings.PasswordKeyName))
                    key.SetValue(name, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
