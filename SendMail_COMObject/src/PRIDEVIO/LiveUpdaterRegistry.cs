/*
 * Keeps update-check, auto-update, changelog and language settings as values under the
 * ProjectSettings.BaseKeyName key in HKEY_LOCAL_MACHINE. Each public accessor opens the key,
 * creating it if absent, touches one value and then closes it, so no handle stays open between
 * calls. If the key cannot be opened, readers return false or -1 and writers return false, and
 * nothing is thrown.
 */
using System;
using System.Globalization;
using Microsoft.Win32;

namespace PRIDEVIO
{
	internal class LiveUpdaterRegistry
	{
        private RegistryKey sieKey;

        public bool IsOpen = false;
        bool create = true;
        public RegistryKey SiEKey
        {
            get
            {
                return this.sieKey;
            }
        }

		private void Close()
		{
			if (IsOpen) 
			{
                this.sieKey.Close();
				IsOpen = false;
			}
		}

		/// <summary>
		/// Exceptions such as missing rights to HKEY_LOCAL_MACHINE are swallowed, so callers learn
		/// of a failure only through the returned IsOpen.
		/// </summary>
		private bool Open()
		{
			if (IsOpen) return true;
			try
			{
                sieKey = Registry.LocalMachine.OpenSubKey(ProjectSettings.BaseKeyName, true);
				
				if (sieKey != null) 
				{
					IsOpen = true;
				} 
				else 
				{
					if (create) 
					{
						sieKey = Registry.LocalMachine.CreateSubKey(ProjectSettings.BaseKeyName);
					}
				}
				if (sieKey != null) 
				{
					IsOpen = true;
				}
			} 
			catch (Exception)
			{
			}       
			return IsOpen;
		}

		public bool GetDate(ref DateTime date)
		{
			if (!IsOpen) Open();
			if (!IsOpen) return false;
			object o = SiEKey.GetValue("DateForUpdateCheck");
			if (o != null && o is string) 
			{
				// An unparseable value sets date to DateTime.MinValue and an absent one leaves the
				// caller's value unchanged, yet the method still returns true.
				DateTime.TryParse((string)o, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
			}
			Close();
			return true;
		}

		public bool SetDate(int nDays)
		{            
			if (!IsOpen) Open();
			if (!IsOpen) return false;
            
			DateTime date = DateTime.Today.AddDays(nDays);
            
			// The date is written in the invariant culture so that GetDate can parse it back
			// whatever the user's locale is.
			String szDate = date.ToString(CultureInfo.InvariantCulture);
			try 
			{
				SiEKey.SetValue("DateForUpdateCheck", szDate);
			}
			catch (Exception)
			{
				Close();
				return false;
			}
			Close();
			return true;
		}

		public bool IsTimeForUpdate()
		{	 
			if (!IsOpen) Open();
			if (!IsOpen) 
			{
				SetDate(0);
				return true;
			}

			DateTime dToday = DateTime.Today;
			DateTime dRegistry = new DateTime();

			GetDate(ref dRegistry);

			// A missing value leaves dRegistry at DateTime.MinValue, so a check is due. A stored
			// date three days ahead makes Compare negative and the result false.
			if (DateTime.Compare(dToday, dRegistry) >= 0) return true; 
			return false; 
		}
			

		public bool SetAutoUpdateEnabled(bool enabled)
		{
			if (!IsOpen) Open();
			if (!IsOpen) return false;

			try 
			{
                SiEKey.SetValue("AutoCheckForUpdates", enabled?1:0);
			}
			catch (Exception)
			{
				Close();
				return false;
			}
			Close();
			return true;
		}

		public bool IsAutoUpdateEnabled()
		{
			if (!IsOpen) Open();
			if (!IsOpen) return false;

			object o = SiEKey.GetValue("AutoCheckForUpdates");
			if (o != null && o is int) 
			{
				if ((int)o==1) 
				{
					Close();
					return true;
				};
			}
			Close();
			return false;
		}

		public bool SetLanguageIndex(int index)
		{
			if (!this.IsOpen) Open();
			if (!this.IsOpen) return false;

			try 
			{
				SiEKey.SetValue("LanguageIndex", index);
			}
			catch (Exception)
			{
				Close();
				return false;
			}
			Close();
			return true;
		}

		public int GetLanguageIndex()
		{       
			if (!IsOpen) Open();
			// A return of -1 makes LanguagesManager.LoadLanguages fall back to its default index.
			if (!IsOpen) return -1;

			object o = SiEKey.GetValue("LanguageIndex");
			if (o != null && o is int) 
			{
				Close();
				return (int) o;
			}
			Close();
			return -1;
		}

		public bool ShowChangelog
		{
			get
			{
				if (!IsOpen) Open();
				if (!IsOpen) return false;
				object o = SiEKey.GetValue("AlwaysShowLog");
				if (o != null &&  o is int ) 
				{
					Close();
					return Convert.ToBoolean(Convert.ToInt32(o));
				}
				Close();
				return false;
			}
			set
			{
				if (!this.IsOpen) Open();
				if (!this.IsOpen) return;
				try 
				{
					SiEKey.SetValue("AlwaysShowLog", Convert.ToInt32(value)); 
				}
				catch (Exception)
				{}
				Close();
			}
		}
       }
}
