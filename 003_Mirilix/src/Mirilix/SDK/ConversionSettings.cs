using System;
using System.Collections;
using Microsoft.Win32;

namespace Mirilix.SDK
{
	/// <summary>
	/// One application's conversion settings: string values by key, kept in the registry under
	/// HKCU\Software\Mirilix Software\Pushbutton PDF\&lt;AppName&gt;.
	/// </summary>
	public class ConversionSettings
	{
		private readonly string m_sAppName;
		private Hashtable m_oValues = new Hashtable();
		private Hashtable m_oSaved = new Hashtable();
		/// <summary> Values used for keys that hold nothing. </summary>
		protected readonly Hashtable m_oDefaults = new Hashtable();

		public ConversionSettings(string pAppName)
		{
			m_sAppName = pAppName;
			// The last entry is the default one, stored as "-1".
			m_oDefaults["ImageResolutionList"] = new ArrayList(new string[] { "72", "150", "300", "600", "1200", "[Default]" });
			Reload();
		}

		public string AppName
		{
			get { return m_sAppName; }
		}

		private string RegKey
		{
			get { return PushbuttonPub.REG_KEY + "\\" + m_sAppName; }
		}

		public object Get(string pKey)
		{
			return m_oValues.ContainsKey(pKey) ? m_oValues[pKey] : m_oDefaults[pKey];
		}

		public string GetString(string pKey)
		{
			object value = Get(pKey);
			return value == null ? "" : value.ToString();
		}

		public bool GetBool(string pKey)
		{
			string value = GetString(pKey);
			return value == "1" || value.ToLower() == "true";
		}

		public int GetInt(string pKey)
		{
			int value;
			int.TryParse(GetString(pKey), out value);
			return value;
		}

		/// <summary> Bools are stored as "1" and "0", other values as their text. </summary>
		public void SetString(string pKey, object pValue)
		{
			if (pValue is bool)
				pValue = (bool)pValue ? "1" : "0";
			m_oValues[pKey] = Convert.ToString(pValue, PushbuttonPub.NFI);
		}

		/// <summary> Saves the values. </summary>
		public void Update()
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegKey);
			foreach (DictionaryEntry entry in m_oValues)
				rk.SetValue((string)entry.Key, entry.Value);
			rk.Close();
			m_oSaved = (Hashtable)m_oValues.Clone();
		}

		/// <summary> Goes back to the values last saved or read. </summary>
		public void Restore()
		{
			m_oValues = (Hashtable)m_oSaved.Clone();
		}

		/// <summary> Reads the saved values again. </summary>
		public void Reload()
		{
			m_oSaved = new Hashtable();
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegKey);
			if (rk != null)
			{
				foreach (string name in rk.GetValueNames())
					m_oSaved[name] = Convert.ToString(rk.GetValue(name), PushbuttonPub.NFI);
				rk.Close();
			}
			Restore();
		}

		/// <summary> A copy of the values for one conversion job. </summary>
		public JobOpts GetJobOptsCopy()
		{
			Hashtable values = (Hashtable)m_oDefaults.Clone();
			foreach (DictionaryEntry entry in m_oValues)
				values[entry.Key] = entry.Value;
			return new JobOpts(values);
		}
	}
}
