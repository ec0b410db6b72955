using System.Collections;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Intermediate points of a needle, in order from its start
	/// </summary>
	public class NeedlePointCollection : CollectionBase
	{
		public NeedlePoint this[int index]
		{
			get
			{
				return (NeedlePoint)List[index];
			}
		}
	}
}
