using System.Collections;

namespace Mirilix.SDK
{
	/// <summary>
	/// The settings of one conversion job, kept apart from the settings they were copied from.
	/// </summary>
	public class JobOpts
	{
		private readonly Hashtable m_oValues;

		public JobOpts(Hashtable pValues)
		{
			m_oValues = pValues;
		}

		public JobOpts Copy()
		{
			return new JobOpts((Hashtable)m_oValues.Clone());
		}
	}
}
