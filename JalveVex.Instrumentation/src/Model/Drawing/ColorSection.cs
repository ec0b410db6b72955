/*
 * Holds one colour and portion pair that SectionsColorizer.GetColor reads, choosing the section
 * with the smallest Portion not below the asked portion.
 */
using System.ComponentModel;
using System.Drawing;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model.Drawing
{
	/// <summary>
	/// Colour of a scale section that ends at Portion (0..1)
	/// </summary>
	public class ColorSection
	{
		private Color color = Color.Black;
		private double portion = 0;

		/// <summary>
		/// A section made here starts black at portion 0, matching the DefaultValue attributes.
		/// </summary>
		public ColorSection()
		{
		}

		public ColorSection(Color color, double portion)
		{
			this.color = color;
			this.portion = portion;
		}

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

		[XSerializable]
		[DefaultValue(0.0)]
		public double Portion
		{
			get
			{
				return portion;
			}
			set
			{
				portion = value;
			}
		}
	}
}
