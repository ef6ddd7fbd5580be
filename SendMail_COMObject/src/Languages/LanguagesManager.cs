using System;
using System.Reflection;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PRIDEVIO;
using System.ComponentModel;

namespace Languages
{
	internal struct LanguagesFile
	{
		public string m_Filename;
		public string m_Name;
		public string m_tld;
		public int m_Index;
	}

	internal struct TranslationItem
	{
		public Control ctrl_item;
		public Component comp_item;
		public string property;
		public PARSER parser;
	}
	
    public delegate bool PARSER();
	internal class LanguagesManager
	{
		private static LanguagesManager instance;
		private ArrayList m_Languages = null;
		private Hashtable m_RegisteredItems;
		
		private int current_lang;
		public int GetCurrentLang()
		{
			return current_lang;
		}
		private Hashtable m_LanguageItems = new Hashtable();
		private Hashtable m_DefaultLanguageItems= new Hashtable();
		
        public string m_LanguagesListFilename = @"languages\LanguagesList.xml";

		private LanguagesManager()
		{
			m_Languages = new ArrayList();
			m_RegisteredItems = new Hashtable();      
			m_LanguagesListFilename = GetFullFilePath(m_LanguagesListFilename);
			// make sure it is loaded.
			Refresh();
		}

		private string GetFullFilePath(string languageFile)
		{

			if (languageFile.IndexOf(':') == 1)
			{
				return languageFile;
			}

			string tempname = languageFile;
			tempname = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, languageFile.Replace('\\', Path.DirectorySeparatorChar));

			return tempname;
		}

		public void Refresh()
		{
			// reload languages.
			LoadLanguages();
			LoadDefaultLanguage(0);
		}

		public static LanguagesManager GetInstance()
		{
			if (instance == null)
			{
				instance = new LanguagesManager();
			}

			return instance;
		}

		/// <summary>
		/// Returns a list of available Languages
		/// </summary>
		/// <returns>an ArrayList with LanguageItems inside.</returns>
		public ArrayList GetLanguages()
		{
			ArrayList languages = new ArrayList();
			// create a new arraylist with only the name and index items
			int i=0;
			foreach (LanguagesFile lang in m_Languages)
			{
				LanguagesItem l = new LanguagesItem();
				l.index = i;
				l.Name = lang.m_Name;
				languages.Add(l);
				i++;
			}
			return languages;
		}

		private string GetLangName(int idx)
		{
			foreach(LanguagesFile file in m_Languages)
			{
				if (file.m_Index == idx)
					return file.m_tld;
			}
			return null;
		}

		public string GetSelectedLang()
		{
			return GetLangName(GetCurrentLang());
		}
		public string GetDefaultLang()
		{
			return GetLangName(0);
		}
		private void AddLanguage(int index, string filename, string name, string tld)
		{
			LanguagesFile file;
			file.m_Filename = filename;
			file.m_Name = name;
			file.m_Index = index;
			file.m_tld = tld;
			m_Languages.Add(file);
		}
		/// <summary>
		/// Loads a list of available languages from the known language file.
		/// </summary>
		public void LoadLanguages()
		{
			m_Languages.Clear();
			XmlNode n;
			LanguagesFile lang = new LanguagesFile();
			if (File.Exists(m_LanguagesListFilename)==false) return;
			TextReader f = File.OpenText(m_LanguagesListFilename);

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try { doc.Load(f); } finally { f.Close(); }
			XmlNodeList langs = doc.GetElementsByTagName("Language");
			int nDefault = PRIDEVIO.ProjectSettings.GetDefaultLanguageIndex;
			int i = 0;
			bool isValid;
			foreach(XmlNode node in langs)
			{
				// reset data
				lang.m_Name="";
				lang.m_Filename="";
				lang.m_Index=i;
				++i;
				lang.m_tld="";
				isValid = true;
				// read data
				n = node.FirstChild;
				do
				{	
					switch(n.Name)
					{
						case "tld":
							lang.m_tld = n.FirstChild.Value;
							break;
						case "name" :
							lang.m_Name=n.FirstChild.Value;
							break;
						case "filename" :
							if (File.Exists(GetFullFilePath(n.FirstChild.Value)))
							{
								lang.m_Filename=GetFullFilePath(n.FirstChild.Value);
							}
							else
							{
								isValid = false;
							}
							break;
						case "default" :
							if (n.FirstChild.Value == "Yes")
							nDefault = lang.m_Index;
							break;
					}
					n = n.NextSibling;
				}
				while( n!=null);
				
				if (isValid)
					AddLanguage(lang.m_Index, lang.m_Filename, lang.m_Name, lang.m_tld);
			}

			// check for current selected language in registry
			PRIDEVIO.LiveUpdaterRegistry reg = new PRIDEVIO.LiveUpdaterRegistry();
			int rIdx = reg.GetLanguageIndex();

			if (rIdx >=0 && rIdx < m_Languages.Count)
			{
				current_lang = rIdx;
			} else
			{
				current_lang = nDefault;                            
			}	
			LoadLanguage(current_lang);			
		}

		public bool LoadDefaultLanguage(int idx)
		{
			m_DefaultLanguageItems.Clear();
			if (idx >= m_Languages.Count) return false;
			LanguagesFile lang = (LanguagesFile) m_Languages[idx];

			TextReader f = File.OpenText(lang.m_Filename);
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try { doc.Load(f); } finally { f.Close(); }
			XmlNodeList groups = doc.GetElementsByTagName("group");

			string group = "";
			XmlNode i;
			foreach(XmlNode node in groups)
			{
				// get group name
				foreach(XmlAttribute attr in node.Attributes)
				{
					if (attr.Name == "name") 
					{
						group = attr.Value;
						break;
					}
				}

				// get items and strings
				i = node.FirstChild;
				while (true)
				{
					switch(i.Name) 
					{
						case "item" :
							foreach(XmlAttribute attr in i.Attributes)
							{
								if (attr.Name=="name" && m_DefaultLanguageItems.ContainsKey(group + "." + attr.Value)==false)
								{
									m_DefaultLanguageItems.Add(group + "." + attr.Value,i.FirstChild!=null?i.FirstChild.Value:"");
									break;
								}
							}
							break;
					}
					if (i == node.LastChild) break;
					i = i.NextSibling;
				}
			}
			return true;
		}

		/// <summary>
		/// Loads Language Items from a file
		/// </summary>
		/// <param name="idx">Index of the Language in Languages array</param>
		/// <returns>True or False</returns>
		public bool LoadLanguage(int idx)
		{
			m_LanguageItems.Clear();
			if (idx >= m_Languages.Count) return false;
			LanguagesFile lang = (LanguagesFile) m_Languages[idx];

			TextReader f = File.OpenText(lang.m_Filename);
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try { doc.Load(f); } finally { f.Close(); }

			XmlNodeList groups = doc.GetElementsByTagName("group");

			string group = "";
			XmlNode i;
			foreach(XmlNode node in groups)
			{
				// get group name
				foreach(XmlAttribute attr in node.Attributes)
				{
					if (attr.Name == "name") 
					{
						group = attr.Value;
						break;
					}
				}

				// get items and strings
				i = node.FirstChild;
				while (true)
				{
					switch(i.Name) 
					{
						case "item" :
							foreach(XmlAttribute attr in i.Attributes)
							{
								if (attr.Name=="name" && m_LanguageItems.ContainsKey(group + "." + attr.Value)==false)
								{
									 m_LanguageItems.Add(group + "." + attr.Value,i.FirstChild!=null?i.FirstChild.Value:"");
									break;
								}
							}
							break;
					}
					if (i == node.LastChild) break;
					i = i.NextSibling;
				}
			}
			return true;
		}

		public bool ChangeLanguage(int newIdx)
		{
            PRIDEVIO.LiveUpdaterRegistry reg =new PRIDEVIO.LiveUpdaterRegistry();
			if (newIdx >= 0 && newIdx < m_Languages.Count)
			{
                reg.SetLanguageIndex(newIdx);
				current_lang = newIdx;
				return this.LoadLanguage(newIdx);
			}
			return false;
		}

		/// <summary>
		/// Returns a string representation for a phrase found in the language file. 
		/// </summary>
		/// <param name="_Group">The group of the word (form element group name)</param>
		/// <param name="_Word">The identifier of the word. </param>
		/// <returns>The translated string.</returns>
		public string Translate(string _Group, string _Word)
		{
			if (m_LanguageItems.ContainsKey(_Group + "." + _Word))
			{
				string translation = (string)m_LanguageItems[_Group + "." + _Word];
				return translation.Replace("[APPNAME]",PRIDEVIO.ProjectSettings.ApplicationName);
			}
			else if (m_DefaultLanguageItems.ContainsKey(_Group + "." + _Word))
			{
				string translation = (string)m_DefaultLanguageItems[_Group + "." + _Word];
				return translation.Replace("[APPNAME]",PRIDEVIO.ProjectSettings.ApplicationName);
			}
			return "";
		}

		/// <summary>
		/// Registers a Control item for a given translation tag.
		/// </summary>
		/// <param name="_tag">The translation tag. (see LanguagesManager.Translate)</param>
		/// <param name="_item">The Control item.</param>
		/// <param name="_property">The property that should be translated.</param>
		/// <returns>true or false if there has already been a registered item for a tag.</returns>

        public bool RegisterItem(string _tag, Control _item, string _property) 
        {
                TranslationItem val;
                val.ctrl_item = _item;
                val.comp_item = null;
                val.property = _property;
                val.parser = null;
				try
				{
					m_RegisteredItems.Add(_tag, val);
				}
				catch (ArgumentException exe)
				{
					Console.WriteLine("LanguagesManager.RegisterItem1 - item already exists. " + exe.Message);
					return false;
				}
                return true;
        }
                
		/// <summary>
		/// Registers a Component item for a given translation tag.
		/// </summary>
		/// <param name="_tag">The translation tag. (see LanguagesManager.Translate)</param>
		/// <param name="_item">The component item (MenuItem).</param>
		/// <param name="_property">The property that should be translated.</param>
		/// <returns>true or false if there has already been a registered item for a tag.</returns>
        public bool RegisterItem(string _tag, Component _item, string _property) 
        {
                TranslationItem val;
                val.comp_item = _item;
                val.ctrl_item = null;
                val.property = _property;
                val.parser = null;
				try
				{
					m_RegisteredItems.Add(_tag, val);
				}
				catch (ArgumentException exe)
				{
					Console.WriteLine("LanguagesManager.RegisterItem2 - item already exists. " + exe.Message);
					return false;
				}
                return true;
        }

		/// <summary>
		/// Registers a Control item for a given translation tag with a custom parser.
		/// </summary>
		/// <param name="_tag">The translation tag. (see LanguagesManager.Translate)</param>
		/// <param name="_item">The Control item.</param>
		/// <param name="_property">The property that should be translated.</param>
		/// <param name="_parser">The parser method reference.</param>
		/// <returns>true or false if there has already been a registered item for a tag.</returns>
        public bool RegisterItem(string _tag, Control _item, string _property, PARSER parser) 
        {
                TranslationItem val;
                val.ctrl_item = _item;
                val.comp_item = null;
                val.property = _property;
                val.parser = parser;
				try
				{
					m_RegisteredItems.Add(_tag, val);
				}
				catch (ArgumentException exe)
				{
					Console.WriteLine("LanguagesManager.RegisterItem3 - item already exists. " + exe.Message);
					return false;
				}
                return true;
        }
                
		/// <summary>
		/// Registers a Component item for a given translation tag with a custom parser.
		/// </summary>
		/// <param name="_tag">The translation tag. (see LanguagesManager.Translate)</param>
		/// <param name="_item">The component item (MenuItem).</param>
		/// <param name="_property">The property that should be translated.</param>
		/// <param name="_parser">The parser method reference.</param>
		/// <returns>true or false if there has already been a registered item for a tag.</returns> 
        public bool RegisterItem(string _tag, Component _item, string _property, PARSER parser) 
        {
                TranslationItem val;
                val.comp_item = _item;
                val.ctrl_item = null;
                val.property = _property;
                val.parser = parser;
				try
				{
					m_RegisteredItems.Add(_tag, val);
				}
				catch (ArgumentException exe)
				{
					Console.WriteLine("LanguagesManager.RegisterItem4 - item already exists. " + exe.Message);
					return false;
				}
                return true;
        }

		/// <summary>
		/// Unregister a Control item from the Languages Manager.
		/// </summary>
		/// <param name="_tag">The translation tag. (see LanguagesManager.Translate)</param>
		/// <param name="_item">The Control item.</param>
		/// <param name="_property">The property that should be translated.</param>
		/// <returns>true or false if it has been unregistered properly.</returns>

        public bool UnregisterItem(string _tag, Control _item, string _property) 
        {
            m_RegisteredItems.Remove(_tag);
		    return true;
		}

		/// <summary>
		/// Unregister a Control item from the Languages Manager.
		/// </summary>
		/// <param name="_tag">The translation tag. (see LanguagesManager.Translate)</param>
		/// <param name="_item">The component item (MenuItem).</param>
		/// <param name="_property">The property that should be translated.</param>
		/// <returns>true or false if it has been unregistered properly.</returns>
		public bool UnregisterItem(string _tag, Component _item, string _property) 
		{
			m_RegisteredItems.Remove(_tag);
		    return true;
		}

		/// <summary>
		/// Does the actual translation for all registered Items. 
		/// </summary>
		public void TranslateAll()
		{
			TranslationItem t;
			string[] arr;
            char[] splitter = {'.'};
            string translate = "";
			foreach(string p in m_RegisteredItems.Keys) 
			{
				if (m_RegisteredItems.ContainsKey(p))
				{
					t = (TranslationItem) m_RegisteredItems[p];
					// split the group and the tag value so that we can get the string from the 
					// translation file.
					arr = p.Split(splitter);
                    translate = Translate(arr[0], arr[1]);
					// check if translation was ok and we should proceed.
                    if (translate != "")
					{
						if (t.parser != null) 
						{
							t.parser();                                    
						}
                        else if (t.ctrl_item != null)
                        {
                            SetProperty(t.ctrl_item, t.property, translate);
                        } 
                        else 
						{
							SetProperty(t.comp_item, t.property, translate);
                        }					
					}
                    translate = null;					
				}
			}
		}


		/// <summary>
		/// Changes the value of a property for a given Component.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="propertyName"></param>
		/// <param name="value"></param>
		private void SetProperty(Control control, string propertyName, object value)
		{
			PropertyInfo property = control.GetType().GetProperty(propertyName);
			if (property != null)
			{
				property.SetValue(control, 
					Convert.ChangeType(value, property.PropertyType),
					null
					);
			}
		}

		/// <summary>
		/// Changes the value of a property for a given Component.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="propertyName"></param>
		/// <param name="value"></param>
		private void SetProperty(Component control, string propertyName, object value)
		{
			PropertyInfo property = control.GetType().GetProperty(propertyName);
			if (property != null)
			{
				property.SetValue(control, 
					Convert.ChangeType(value, property.PropertyType),
					null
					);
			}
		}
	}
}
