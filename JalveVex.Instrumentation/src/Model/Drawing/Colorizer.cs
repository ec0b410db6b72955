using System.Drawing;

namespace JalveVex.Instrumentation.Model.Drawing
{
	/// <summary>
	/// Gives the parts of a scale their colours
	/// </summary>
	[System.ComponentModel.Editor(typeof(Design.ColorizerEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public abstract class Colorizer
	{
		/// <summary>
		/// Returns the colour of the portion (0..1) of the scale, or Color.Empty when the
		/// colorizer leaves it to the element
		/// </summary>
		public abstract Color GetColor(double portion);
	}
}
