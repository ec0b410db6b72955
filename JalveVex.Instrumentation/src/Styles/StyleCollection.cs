using System.Collections;

namespace JalveVex.Instrumentation.Styles
{
	/// <summary>
	/// Handles a style that was added to a collection
	/// </summary>
	public delegate void StyleEventHandler(Style style);

	/// <summary>
	/// Styles of an instrument
	/// </summary>
	public class StyleCollection : CollectionBase
	{
		/// <summary>
		/// Occurs after a style was added
		/// </summary>
		public event StyleEventHandler Added;

		public Style this[int index]
		{
			get
			{
				return (Style)List[index];
			}
		}

		public void Add(Style style)
		{
			List.Add(style);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (Added != null)
			{
				Added((Style)value);
			}
		}
	}
}
