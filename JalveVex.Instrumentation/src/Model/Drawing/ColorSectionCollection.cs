using System.Collections;

namespace JalveVex.Instrumentation.Model.Drawing
{
	/// <summary>
	/// Sections of a SectionsColorizer, in any order
	/// </summary>
	public class ColorSectionCollection : CollectionBase
	{
		public void Add(ColorSection section)
		{
			List.Add(section);
		}

		public void Remove(ColorSection section)
		{
			List.Remove(section);
		}
	}
}
