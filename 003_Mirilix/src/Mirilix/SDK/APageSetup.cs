using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Mirilix.SDK
{
	/// <summary>
	/// A page setup: a hash of values, margins and paper sizes in points (72 to the inch). It is
	/// the application's default (values from the add-in), the user's Custom setup, or a shared
	/// setup kept as one file in the site's shared folder.
	/// </summary>
	public abstract class APageSetup
	{
		private const string USE_PAGE_SETUP = "UsePageSetup";
		private const string GLOBAL_SELECTED = "GlobalPageSetupSelected";
		private const string EXTENSION = ".pagesetup";

		private readonly string m_sAppName;
		private Hashtable m_oValues = new Hashtable();
		private Hashtable m_oLoaded = new Hashtable();
		private readonly Hashtable m_oGlobals = new Hashtable();
		/// <summary> The shared setup in use. </summary>
		private string m_sGlobalName;

		protected APageSetup(string pAppName)
		{
			m_sAppName = pAppName;
		}

		/// <summary>
		/// The application's default page setup, with its paper list under "Medias".
		/// </summary>
		protected abstract Hashtable GetDefaultValues(ANativeDoc pDoc);

		public string NativePageSetupName
		{
			get { return m_sAppName + " Default"; }
		}

		private static string GetGlobalFolder(string pAppName)
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mirilix Software", "Pushbutton PDF", pAppName, "PageSetups");
		}

		private string UserFile
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mirilix Software", "Pushbutton PDF", m_sAppName, "PageSetup" + EXTENSION); }
		}

		private string GetGlobalFile(string pName)
		{
			return Path.Combine(GetGlobalFolder(m_sAppName), pName + EXTENSION);
		}

		/// <summary> Whether this user may write the application's shared page setups. </summary>
		public static bool IsGlobalWritable(string pAppName)
		{
			try
			{
				DirectoryInfo folder = Directory.CreateDirectory(GetGlobalFolder(pAppName));
				if ((folder.Attributes & FileAttributes.ReadOnly) != 0)
					return false;
				string probe = Path.Combine(folder.FullName, "write.probe");
				File.WriteAllText(probe, "");
				File.Delete(probe);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public string[] GlobalPageSetupNames
		{
			get
			{
				string folder = GetGlobalFolder(m_sAppName);
				if (!Directory.Exists(folder))
					return new string[0];
				string[] names = Directory.GetFiles(folder, "*" + EXTENSION);
				for (int i = 0; i < names.Length; i++)
					names[i] = Path.GetFileNameWithoutExtension(names[i]);
				Array.Sort(names, StringComparer.OrdinalIgnoreCase);
				return names;
			}
		}

		/// <summary> The shared setup chosen as the site's default, "" when none. </summary>
		public string DefaultPageSetup
		{
			get { return File.Exists(DefaultFile) ? File.ReadAllText(DefaultFile).Trim() : ""; }
			set { File.WriteAllText(DefaultFile, value); }
		}

		private string DefaultFile
		{
			get { return Path.Combine(GetGlobalFolder(m_sAppName), "DefaultPageSetup"); }
		}

		public object Get(string pKey)
		{
			return m_oValues[pKey];
		}

		public string GetString(string pKey)
		{
			return Convert.ToString(m_oValues[pKey], PushbuttonPub.NFI);
		}

		public double GetDouble(string pKey)
		{
			double value;
			double.TryParse(GetString(pKey), System.Globalization.NumberStyles.Float, PushbuttonPub.NFI, out value);
			return value;
		}

		public int GetInt(string pKey)
		{
			return (int)GetDouble(pKey);
		}

		public bool GetBool(string pKey)
		{
			string value = GetString(pKey);
			return value == "1" || value.ToLower() == "true";
		}

		public void Set(string pKey, object pValue)
		{
			m_oValues[pKey] = Convert.ToString(pValue, PushbuttonPub.NFI);
		}

		/// <summary> Reads the saved selection and the values of the setup it names. </summary>
		public void Load(ANativeDoc pDoc)
		{
			Hashtable user = ReadFile(UserFile);
			m_sGlobalName = (string)user[GLOBAL_SELECTED];
			m_oValues[USE_PAGE_SETUP] = user[USE_PAGE_SETUP];
			m_oValues[GLOBAL_SELECTED] = m_sGlobalName;
			Initialize(pDoc, (pbPageSetupTypeEnu)Math.Max(0, Math.Min(2, GetInt(USE_PAGE_SETUP))));
			m_oLoaded = (Hashtable)m_oValues.Clone();
		}

		/// <summary>
		/// Fills the values from the application's default, the Custom setup or the shared setup in
		/// use. The saved selection is kept.
		/// </summary>
		public void Initialize(ANativeDoc pDoc, pbPageSetupTypeEnu pType)
		{
			Hashtable values = GetDefaultValues(pDoc);
			if (pType == pbPageSetupTypeEnu.pbPageSetupTypeCustom)
				Merge(values, ReadFile(UserFile));
			else if (pType == pbPageSetupTypeEnu.pbPageSetupTypeSite && m_sGlobalName != null)
				Merge(values, GetGlobal(m_sGlobalName));
			values[USE_PAGE_SETUP] = m_oValues[USE_PAGE_SETUP];
			values[GLOBAL_SELECTED] = m_oValues[GLOBAL_SELECTED];
			m_oValues = values;
		}

		/// <summary> Fills the values from the shared setup of that name. </summary>
		public void InitalizeGlobal(ANativeDoc pDoc, string pName)
		{
			m_sGlobalName = pName;
			Initialize(pDoc, pbPageSetupTypeEnu.pbPageSetupTypeSite);
		}

		/// <summary> Reads every shared setup again. </summary>
		public void LoadGlobalPageSetups(ANativeDoc pDoc)
		{
			m_oGlobals.Clear();
			foreach (string name in GlobalPageSetupNames)
				GetGlobal(name);
		}

		private Hashtable GetGlobal(string pName)
		{
			if (!m_oGlobals.ContainsKey(pName))
				m_oGlobals[pName] = ReadFile(GetGlobalFile(pName));
			return (Hashtable)m_oGlobals[pName];
		}

		/// <summary>
		/// Saves the selection, and the values of the chosen setup: Custom for the user, a shared
		/// setup named pName when the shared setups are writable.
		/// </summary>
		public void Update(ANativeDoc pDoc, string pName)
		{
			Hashtable user = ReadFile(UserFile);
			switch (GetInt(USE_PAGE_SETUP))
			{
				case 1:
					user = (Hashtable)m_oValues.Clone();
					break;
				case 2:
					m_sGlobalName = pName;
					if (IsGlobalWritable(m_sAppName))
						AddGlobal(pName);
					break;
			}
			user[USE_PAGE_SETUP] = m_oValues[USE_PAGE_SETUP];
			user[GLOBAL_SELECTED] = m_oValues[GLOBAL_SELECTED];
			WriteFile(UserFile, user);
			m_oLoaded = (Hashtable)m_oValues.Clone();
		}

		/// <summary> Goes back to the state last loaded or saved. </summary>
		public void Restore()
		{
			m_oValues = (Hashtable)m_oLoaded.Clone();
			m_sGlobalName = (string)m_oValues[GLOBAL_SELECTED];
		}

		/// <summary> Saves the current values as the shared setup pName. </summary>
		public void AddGlobal(string pName)
		{
			Hashtable values = (Hashtable)m_oValues.Clone();
			values.Remove(USE_PAGE_SETUP);
			values.Remove(GLOBAL_SELECTED);
			WriteFile(GetGlobalFile(pName), values);
			m_oGlobals[pName] = values;
		}

		public void DeleteGlobal(string pName)
		{
			File.Delete(GetGlobalFile(pName));
			m_oGlobals.Remove(pName);
		}

		private static void Merge(Hashtable pInto, Hashtable pValues)
		{
			foreach (DictionaryEntry entry in pValues)
				pInto[entry.Key] = entry.Value;
		}

		private static Hashtable ReadFile(string pFile)
		{
			Hashtable values = new Hashtable();
			if (File.Exists(pFile))
			{
				foreach (string line in File.ReadAllLines(pFile))
				{
					int split = line.IndexOf('=');
					if (split > 0)
						values[line.Substring(0, split)] = line.Substring(split + 1);
				}
			}
			return values;
		}

		/// <summary> Writes the string values; the paper list comes from the application. </summary>
		private static void WriteFile(string pFile, Hashtable pValues)
		{
			StringBuilder text = new StringBuilder();
			foreach (DictionaryEntry entry in pValues)
			{
				if (entry.Value is IConvertible)
					text.Append(entry.Key).Append('=').Append(Convert.ToString(entry.Value, PushbuttonPub.NFI)).AppendLine();
			}
			Directory.CreateDirectory(Path.GetDirectoryName(pFile));
			File.WriteAllText(pFile, text.ToString());
		}
	}
}
