using System.ComponentModel;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Drawing;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Panel: a rectangle filled with the element's fill and edged with a bevel
	/// </summary>
	public class Frame : RectangleElement
	{
		#region Fields

		private BevelStyle bevelStyle = BevelStyle.Raised;
		private BevelBase bevel;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the style of the standard bevel used when Bevel is not set
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(BevelStyle.Raised)]
		[Category("Appearance")]
		public BevelStyle BevelStyle
		{
			get
			{
				return bevelStyle;
			}
			set
			{
				if (bevelStyle != value)
				{
					bevelStyle = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the bevel; it takes precedence over BevelStyle
		/// </summary>
		[XSerializable]
		[DefaultValue(null)]
		[Category("Appearance")]
		public BevelBase Bevel
		{
			get
			{
				return bevel;
			}
			set
			{
				if (bevel != value)
				{
					bevel = value;
					Invalidate();
				}
			}
		}

		#endregion

		#region Methods

		protected override void DrawContent(PaintArguments args)
		{
			args.Stream.FillRectangle(Fill, Bounds);
			BevelBase current = Bevel;
			if (current == null)
			{
				StandardBevel standard = new StandardBevel();
				standard.Style = BevelStyle;
				current = standard;
			}
			current.Paint(args.Stream, Bounds);
		}

		#endregion
	}
}
