/*
 * Colorizer giving every portion of a scale the same colour, black by default.
 */
using System.ComponentModel;
using System.Drawing;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model.Drawing
{
	/// <summary>
	/// Colours the whole scale with one colour
	/// </summary>
	public class SingleColorColorizer : Colorizer
	{
		private Color color = Color.Black;

		[XSerializable]
		[DefaultValue(typeof(Color), "Black")]
		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}

		/// <summary>
		/// The portion is ignored; Color.Empty comes back only if Color was set to it.
		/// </summary>
		public override Color GetColor(double portion)
		{
			return color;
		}
	}
}
