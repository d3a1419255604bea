namespace Mirilix.SDK
{
	/// <summary>
	/// One open document of the host application.
	/// </summary>
	public abstract class ANativeDoc
	{
		protected string m_sFullName = "";
		protected APageSetup m_oPageSetup;

		public string FullName
		{
			get { return m_sFullName; }
		}

		public APageSetup PageSetup
		{
			get { return m_oPageSetup; }
		}

		/// <summary> Attaches the host's own document object. </summary>
		public abstract void Initialize(object pNativeDoc);
	}
}
