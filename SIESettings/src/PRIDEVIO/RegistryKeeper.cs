/*
 * Holds one shared handle to the application's registry key under HKEY_LOCAL_MACHINE, opened
 * writable and created when it is absent, and reads and writes typed values through it.
 * GetInstance creates the single instance lazily. Every ReadValue and SetValue first calls Open,
 * which closes the previous handle and opens the key again. Reads return false and leave the
 * caller's ref argument unchanged when the value is missing or of another type, and writes return
 * false when the registry call throws.
 */
using System;
using Microsoft.Win32;


namespace PRIDEVIO
{
    class RegistryKeeper
    {
        /// <summary>
        /// Set on the first GetInstance call and never reset afterwards.
        /// </summary>
        private static RegistryKeeper instance;

        private RegistryKey m_regKey;
        /// <summary>
        /// True only while m_regKey holds a handle from a successful Open; Close resets it.
        /// </summary>
        public bool IsOpen;

        private RegistryKeeper()
        {
            Open();
        }


        public static RegistryKeeper GetInstance()
        {
            if (instance == null)
               {
                   instance = new RegistryKeeper();
               }
            return instance;
        }

        // Mono keeps one state per key name for all its handles, and a handle of the same key closed
        // elsewhere ends this one: the key is opened anew for each use.
        private bool Open()
        {
            // Close resets IsOpen first, so if the open below throws, IsOpen stays false and the
            // method reports failure.
            Close();

            try
            {
                m_regKey = Registry.LocalMachine.OpenSubKey(ProjectSettings.BaseKeyName, true);

                // Key doesn't exist. Create it.
                if(m_regKey==null)
                {
                    // CreateSubKey returns the key already opened for writing, which matches the
                    // writable open above.
                    m_regKey = Registry.LocalMachine.CreateSubKey(ProjectSettings.BaseKeyName);
                }

                if(m_regKey != null)
                    IsOpen = true;

            }
            catch (System.Exception)
            {
                //Some evil stuff happened!
            }

            return IsOpen;
        }

        private void Close()
        {
            if (!IsOpen)
               { return; }

           m_regKey.Close();
           IsOpen = false;
        }

        public bool ReadValue(string value, ref UInt32 data)
        {
            if (!Open()) return false;

               object o = m_regKey.GetValue(value);
               if ((o != null) && (o is System.Int32))
               {
                   // The unchecked cast keeps the bits unchanged, so a stored -1 reads back as
                   // 4294967295.
                   data = unchecked((uint)(int)o);
                   return true;
               }
            return false;
        }



        public bool SetValue(string value, UInt32 data)
        {
            // The result of Open is ignored. If it failed, the SetValue below throws on the null
            // or closed handle, and the catch returns false.
            Open();

            try
            {
                // A DWORD is kept as an Int32, which ReadValue expects back.
                m_regKey.SetValue(value, unchecked((int)data), Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (System.Exception )
            {
                //Some evil stuff happened!
                return false;
            }

            return true;
        }

        public bool ReadValue(string value, ref UInt64 data)
        {
            if (!Open()) return false;

            object o = m_regKey.GetValue(value);
            if ((o != null) && (o is System.Int64))
            {
                // QWORD values come back as Int64 and are reinterpreted bit for bit, the same way
                // as in the DWORD case.
                data = unchecked((ulong)(long)o);
                return true;
            }
            return false;
        }

        public bool SetValue(string value, UInt64 data)
        {
            Open();

            try
            {
                m_regKey.SetValue(value, data, Microsoft.Win32.RegistryValueKind.QWord);
            }
            catch (System.Exception)
            {
                //Some evil stuff happened!
                return false;
            }

            return true;
        }

        public bool ReadValue(string value, ref String data)
        {
            if (!Open()) return false;

            object o = m_regKey.GetValue(value);
            if ((o != null) && (o is System.String))
            {
                data = (string)o;
                return true;
            }
            return false;
        }

        public bool SetValue(string value, string data)
        {
            Open();

            try
            {
                m_regKey.SetValue(value, data, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (System.Exception)
            {
                //Some evil stuff happened!
                return false;
            }

            return true;
        }
    }
}
