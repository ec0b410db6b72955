using System.Drawing;
using System.ComponentModel;

namespace JalveVex.Instrumentation
{
	#region ColorSection
	/// <summary>
	/// Defines range of one color;
 	/// </summary>
	public class ColorSection
	{
		/// <summary>
		/// holds the color.
		/// </summary>
		private Color color = Color.Black;
		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		[Browsable(true)]
		public Color Color
		{
			get {return color;}
			set
			{
				if(color != value)
				{
					color = value;
				}
			}
		}

		/// <summary>
		/// Holds the maximum percent.
		/// </summary>
		private decimal maximumPercent = 100;
		/// <summary>
		/// Gets or sets the maximum percent.
		/// </summary>
		[Browsable(true)]
		public decimal MaximumPercent
		{
			get {return maximumPercent;}
			set
			{
				if(maximumPercent != value)
				{
					maximumPercent = value;
				}
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ColorSection() : base()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="color">The color</param>
		/// <param name="maximumPercent">Maximum percent.</param>
		public ColorSection(Color color, decimal maximumPercent) : base()
		{
			this.color = color;
			this.maximumPercent = maximumPercent;
		}

		public override string ToString()
		{
			// Shown in a property editor as, for example, "Color [Red] - 80%".
			return color + " - " + maximumPercent + "%";
		}
	}
	#endregion ColorSection
}
