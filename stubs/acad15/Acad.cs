// Stand-in for the CAD host's automation interface (acad15): the application, its documents,
// layouts, named views, preferences, system variables and plotting, with only what the add-in
// uses. A drawing is a small text file listing its layouts ("layout <tab order> <name>"), its named
// views ("view <name>") and the layout it was left on ("active <name>"); the model is always tab 0.
// Plotting a layout, or a view of it, with a plotter configuration found in the printer
// configuration folder writes a small page file naming what was plotted and with which plotter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Mirilix.Interop.acad15
{
	public enum AcRegenType
	{
		acActiveViewport = 0,
		acAllViewports = 1
	}

	public class AcadApplication
	{
		public AcadApplication(string pVersion, string pHostFolder)
		{
			Version = pVersion;
			Preferences = new AcadPreferences(pHostFolder);
			Documents = new AcadDocuments(this);
		}

		public string Version { get; private set; }
		public AcadPreferences Preferences { get; private set; }
		public AcadDocuments Documents { get; private set; }
		public AcadDocument ActiveDocument { get; set; }

		public event Action NewDrawing;
		public event Action<string> EndOpen;
		public event Action<string> BeginSave;

		internal void RaiseNewDrawing()
		{
			if (NewDrawing != null) NewDrawing();
		}

		internal void RaiseEndOpen(string pFileName)
		{
			if (EndOpen != null) EndOpen(pFileName);
		}

		internal void RaiseBeginSave(string pFileName)
		{
			if (BeginSave != null) BeginSave(pFileName);
		}

		/// <summary> Closes every drawing without saving. </summary>
		public void Quit()
		{
			foreach (AcadDocument doc in new ArrayList(Documents.m_oList))
				doc.Close(false);
		}
	}

	/// <summary> The host's collections: counted and enumerated. </summary>
	public class AcadCollection<T> : IEnumerable
	{
		internal readonly List<T> m_oList = new List<T>();

		public int Count
		{
			get { return m_oList.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_oList.GetEnumerator();
		}
	}

	public class AcadDocuments : AcadCollection<AcadDocument>
	{
		private readonly AcadApplication m_oApp;
		private int m_iNewCount;

		internal AcadDocuments(AcadApplication pApp)
		{
			m_oApp = pApp;
		}

		/// <summary> A new, unsaved drawing. </summary>
		public AcadDocument Add()
		{
			AcadDocument doc = Activate(new AcadDocument(m_oApp, "", "Drawing" + ++m_iNewCount + ".dwg", new string[0]));
			m_oApp.RaiseNewDrawing();
			return doc;
		}

		public AcadDocument Open(string pFileName)
		{
			string fullName = Path.GetFullPath(pFileName);
			AcadDocument doc = Activate(new AcadDocument(m_oApp, fullName, Path.GetFileName(fullName), File.ReadAllLines(fullName)));
			m_oApp.RaiseEndOpen(fullName);
			return doc;
		}

		private AcadDocument Activate(AcadDocument pDoc)
		{
			m_oList.Add(pDoc);
			m_oApp.ActiveDocument = pDoc;
			return pDoc;
		}
	}

	public class AcadDocument
	{
		private static int s_iNextHwnd = 0x1000;
		private readonly AcadApplication m_oApp;
		private readonly Dictionary<string, short> m_oVariables = new Dictionary<string, short>(StringComparer.OrdinalIgnoreCase) {
			{ "ACADLSPASDOC", 1 }, { "PLQUIET", 0 }, { "FILEDIA", 1 } };

		internal AcadDocument(AcadApplication pApp, string pFullName, string pName, string[] pLines)
		{
			m_oApp = pApp;
			FullName = pFullName;
			Name = pName;
			HWND = s_iNextHwnd++;
			Saved = pFullName.Length > 0;
			Layouts = new AcadLayouts();
			Views = new AcadViews();
			Plot = new AcadPlot(pApp, this);
			Layouts.m_oList.Add(new AcadLayout("Model", 0));
			string active = "Model";
			foreach (string line in pLines)
			{
				string[] parts = line.Trim().Split(new[] { ' ' }, 2);
				if (parts[0] == "layout")
				{
					string[] layout = parts[1].Split(new[] { ' ' }, 2);
					Layouts.m_oList.Add(new AcadLayout(layout[1], int.Parse(layout[0])));
				}
				else if (parts[0] == "view")
					Views.m_oList.Add(new AcadView(parts[1]));
				else if (parts[0] == "active")
					active = parts[1];
			}
			ActiveLayout = Layouts.Item(active);
		}

		/// <summary> The drawing file, "" until the drawing is saved. </summary>
		public string FullName { get; private set; }
		public string Name { get; private set; }
		public int HWND { get; private set; }
		public bool Saved { get; private set; }
		public AcadLayouts Layouts { get; private set; }
		public AcadViews Views { get; private set; }
		public AcadLayout ActiveLayout { get; set; }
		public AcadPlot Plot { get; private set; }

		/// <summary> The stand-in shows no drawing, so there is nothing to regenerate. </summary>
		public void Regen(AcRegenType pWhichViewports)
		{
		}

		public object GetVariable(string pName)
		{
			if (!m_oVariables.ContainsKey(pName))
				throw new ArgumentException("Unknown system variable " + pName);
			return m_oVariables[pName];
		}

		public void SetVariable(string pName, object pValue)
		{
			GetVariable(pName);
			m_oVariables[pName] = Convert.ToInt16(pValue);
		}

		public void Save()
		{
			m_oApp.RaiseBeginSave(FullName);
			List<string> lines = new List<string>();
			foreach (AcadLayout layout in Layouts)
			{
				if (layout.TabOrder > 0)
					lines.Add("layout " + layout.TabOrder + " " + layout.Name);
			}
			foreach (AcadView view in Views)
				lines.Add("view " + view.Name);
			lines.Add("active " + ActiveLayout.Name);
			File.WriteAllLines(FullName, lines);
			Saved = true;
		}

		public void Close(bool pSaveChanges)
		{
			if (pSaveChanges && FullName.Length > 0)
				Save();
			m_oApp.Documents.m_oList.Remove(this);
			if (m_oApp.ActiveDocument == this)
				m_oApp.ActiveDocument = m_oApp.Documents.Count > 0 ? m_oApp.Documents.m_oList[m_oApp.Documents.Count - 1] : null;
		}
	}

	public class AcadLayouts : AcadCollection<AcadLayout>
	{
		public AcadLayout Item(string pName)
		{
			AcadLayout layout = m_oList.Find(l => l.Name == pName);
			if (layout == null)
				throw new ArgumentException("No layout " + pName);
			return layout;
		}
	}

	public class AcadLayout
	{
		internal AcadLayout(string pName, int pTabOrder)
		{
			Name = pName;
			TabOrder = pTabOrder;
			ViewToPlot = "";
		}

		public string Name { get; private set; }
		public int TabOrder { get; private set; }
		/// <summary> The named view plotted instead of the whole layout, "" for the layout. </summary>
		public string ViewToPlot { get; set; }
	}

	public class AcadViews : AcadCollection<AcadView>
	{
	}

	public class AcadView
	{
		internal AcadView(string pName)
		{
			Name = pName;
		}

		public string Name { get; private set; }
	}

	public class AcadPlot
	{
		private readonly AcadApplication m_oApp;
		private readonly AcadDocument m_oDoc;

		internal AcadPlot(AcadApplication pApp, AcadDocument pDoc)
		{
			m_oApp = pApp;
			m_oDoc = pDoc;
		}

		/// <summary>
		/// Plots the active layout, or its view to plot, into pPlotFile with the plotter
		/// configuration pPlotConfig of the printer configuration folder; false when there is none.
		/// </summary>
		public bool PlotToFile(string pPlotFile, string pPlotConfig)
		{
			if (pPlotConfig.Length == 0 || !File.Exists(Path.Combine(m_oApp.Preferences.Files.PrinterConfigPath, pPlotConfig)))
				return false;
			AcadLayout layout = m_oDoc.ActiveLayout;
			File.WriteAllText(pPlotFile, m_oDoc.Name + "\n" + (layout.ViewToPlot.Length > 0 ? "view " + layout.ViewToPlot : "layout " + layout.Name) + "\nplotter " + pPlotConfig);
			return true;
		}
	}

	public class AcadPreferences
	{
		internal AcadPreferences(string pHostFolder)
		{
			Files = new AcadPreferencesFiles(pHostFolder);
			Profiles = new AcadPreferencesProfiles();
			System = new AcadPreferencesSystem();
		}

		public AcadPreferencesFiles Files { get; private set; }
		public AcadPreferencesProfiles Profiles { get; private set; }
		public AcadPreferencesSystem System { get; private set; }
	}

	public class AcadPreferencesFiles
	{
		private string m_sPrinterConfigPath;

		/// <summary> The host's own folders lie in pHostFolder, as its installation laid them. </summary>
		internal AcadPreferencesFiles(string pHostFolder)
		{
			PrinterConfigPath = Directory.CreateDirectory(Path.Combine(pHostFolder, "Plotters")).FullName;
			PrinterDescPath = Directory.CreateDirectory(Path.Combine(PrinterConfigPath, "PMP Files")).FullName;
			DriversPath = Directory.CreateDirectory(Path.Combine(pHostFolder, "Drv")).FullName;
		}

		public string PrinterDescPath { get; private set; }
		public string DriversPath { get; private set; }

		/// <summary> The host refuses a folder that does not exist. </summary>
		public string PrinterConfigPath
		{
			get { return m_sPrinterConfigPath; }
			set
			{
				if (!Directory.Exists(value))
					throw new ArgumentException("No folder " + value);
				m_sPrinterConfigPath = value;
			}
		}
	}

	public class AcadPreferencesProfiles
	{
		public string ActiveProfile
		{
			get { return "<<Unnamed Profile>>"; }
		}
	}

	public class AcadPreferencesSystem
	{
		public bool SingleDocumentMode { get; set; }
	}
}
