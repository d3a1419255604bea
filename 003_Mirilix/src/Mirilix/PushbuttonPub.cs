using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

using Mirilix.Registration;
using Mirilix.Utilities;

namespace Mirilix
{
	/// <summary>
	/// What every part of the program shares: its name, its log and the registration check.
	/// </summary>
	public static class PushbuttonPub
	{
		public const string APP_NAME = "Pushbutton PDF";
		public const string REG_KEY = @"Software\Mirilix Software\Pushbutton PDF";

		/// <summary> The program's log. </summary>
		public static readonly Logger log = new Logger();

		/// <summary> Numbers stored in settings are written in the invariant format. </summary>
		public static IFormatProvider NFI
		{
			get { return NumberFormatInfo.InvariantInfo; }
		}

		/// <summary> The document a batch conversion was started from, null outside batch mode. </summary>
		public static string BatchCompatibilityActiveFile { get; set; }

		public static string GetVersion()
		{
			return typeof(PushbuttonPub).Assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// The serial number stored for the first of the product codes that has one, "" when none.
		/// </summary>
		public static string GetSerialNumber(int[] pProductCodes)
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(REG_KEY);
			if (rk == null)
				return "";
			try
			{
				foreach (int code in pProductCodes)
				{
					string serial = rk.GetValue("Serial" + code) as string;
					if (!string.IsNullOrEmpty(serial))
						return serial;
				}
			}
			finally
			{
				rk.Close();
			}
			return "";
		}

		/// <summary>
		/// Asks the registration service whether the product is registered. Unless silent, the
		/// user is told when it is not.
		/// </summary>
		public static bool ShowRegister(IntPtr pHwnd, int[] pProductCodes, bool pSilent)
		{
			bool registered = RegistrationService.IsRegistered(pProductCodes, GetSerialNumber(pProductCodes));
			log.Log("PushbuttonPub.ShowRegister()", "Registered: " + registered);
			if (!registered && !pSilent)
				MessageBox.Show(Control.FromHandle(pHwnd), APP_NAME + " is not registered.", APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return registered;
		}
	}
}
