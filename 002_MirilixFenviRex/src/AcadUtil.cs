using System;
using System.Collections;
using System.IO;
using System.Web;
using Microsoft.Win32;

using Mirilix.Utilities;


namespace Mirilix.FenviRex
{
	/// <summary>
	/// This class wraps an hwnd so we can make winforms modal dialogs return
	/// to acad properly.
	/// </summary>
	internal class WinWrapper : System.Windows.Forms.IWin32Window
	{
		private IntPtr hwnd;

		public WinWrapper(IntPtr handle)
		{
			hwnd = handle;
		}
		
		public IntPtr Handle
		{
			get { return hwnd; }
		}
	}
	
	/// <summary>
	/// A class of utility helper methods for AutoCAD.
	/// </summary>
	public class AcadUtil
	{
		private const string CLASS_NAME = "FenviRex.AcadUtil.";

		/// <summary>
		/// Gets a list of the job option names to display in the dropdown
		/// menu.  This will return an empty list if the settings can't be
		/// read or the settings folder doesn't exist.
		/// </summary>
		public static ArrayList GetJobOptions()
		{
			ArrayList joNames = new ArrayList();
			string settingsFolder = "";

			try
			{
				RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"Software\Mirilix Software\Pushbutton PDF\AutoCAD");
				if (reg != null)
				{
					// A missing SettingsFolder value leaves settingsFolder null, and GetFiles then
					// throws into the catch below, so the menu gets an empty list.
					settingsFolder = (string)reg.GetValue("SettingsFolder");
					reg.Close();

					// Only names ending in .JobOptions are listed; each is cut to its bare name,
					// so a preset saved as Press.JobOptions shows in the menu as Press.
					string[] fileNames = Directory.GetFiles(settingsFolder, "*.JobOptions");
					for (int i = 0; i < fileNames.Length; i++)
						fileNames[i] = System.IO.Path.GetFileNameWithoutExtension(fileNames[i]);
					joNames.AddRange(fileNames);
				}
			}
			catch (Exception e)
			{
				// Any failure here, including a missing folder, is logged and swallowed so the
				// caller never sees an exception.
				PushbuttonPub.log.Err(CLASS_NAME + "GetJobOptions()", null, e);
			}
			return joNames;
		}
	}
}
