using System.ComponentModel.Design;

namespace JalveVex.Instrumentation
{
	/// <summary>
	/// Edits the <see cref="ColorSection"/> array of <b>CircularControl.SectionsColors</b>.
	/// </summary>
	public class ColorSectionsCollectionEditor : ArrayEditor
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ColorSectionsCollectionEditor() : base(typeof(ColorSection[]))
		{
		}
	}
}
