namespace Mirilix.SDK.GUI
{
	/// <summary>
	/// An entry of the page setup list, shown by its name.
	/// </summary>
	public class PageSetupListItem
	{
		/// <summary>
		/// The kind, the index among the shared setups and whether the entry is read-only tell
		/// where the entry stands; the tab keeps them by the entry's position in its list.
		/// </summary>
		public PageSetupListItem(pbPageSetupTypeEnu pType, string pName, int pIndex, bool pDisabled)
		{
			Name = pName;
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
