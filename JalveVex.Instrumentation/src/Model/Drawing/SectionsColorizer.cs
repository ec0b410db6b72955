using System.Drawing;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model.Drawing
{
	/// <summary>
	/// Colours the scale by sections: each section colours the portions above the previous
	/// section's portion, up to its own
	/// </summary>
	public class SectionsColorizer : Colorizer
	{
		private ColorSectionCollection colorSections = new ColorSectionCollection();

		[XSerializable]
		public ColorSectionCollection ColorSections
		{
			get
			{
				return colorSections;
			}
		}

		/// <summary>
		/// The section with the smallest portion not below the given one decides; above the last
		/// section there is no colour.
		/// </summary>
		public override Color GetColor(double portion)
		{
			ColorSection found = null;
			foreach (ColorSection section in colorSections)
			{
				if (section.Portion >= portion && (found == null || section.Portion < found.Portion))
				{
					found = section;
				}
			}
			return found != null ? found.Color : Color.Empty;
		}
	}
}
