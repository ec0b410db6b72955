using System.Drawing;
using JalveVex.Instrumentation.Mathematics;
using System.Drawing.Imaging;

namespace JalveVex.Instrumentation
{
	/// <summary>
	/// Slider.
	/// </summary>
	public class Slider : LinearControl
	{
		#region Drawing
		/// <summary>
		/// Draws the static, scale and ticks.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		protected override void DrawStatic(Graphics g)
		{
			// The inactive bar is drawn first so the ticks and labels of the scale paint over it.
			DrawInactiveBar(g);
			base.DrawStatic(g);
		}

		/// <summary>
		/// Draws the active bar.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		protected virtual void DrawActiveBar(Graphics g)
		{
			// The start and size are given along the scale, and the end is the current value, so
			// the width can be negative when the ends are swapped; PositiveRectangle normalises it
			// before filling.
			Vector topLeftActiveBar = new Vector(Direction, StartPoint[Direction], CenterLine - BarWidth / 2);
			Vector sizeActiveBar = new Vector(Direction, ToPoint(Value)[Direction] - StartPoint[Direction], BarWidth);
			VectorRectangle activeBarRectangle = new VectorRectangle(topLeftActiveBar, sizeActiveBar);
			using (SolidBrush brush = new SolidBrush(ActiveBarColor))
				g.FillRectangle(brush, activeBarRectangle.PositiveRectangle().Round());
		}

		/// <summary>
		/// Draws the inactive bar.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		protected virtual void DrawInactiveBar(Graphics g)
		{
			Vector topLeftInactiveBar = new Vector(Direction, StartPoint[Direction], CenterLine - BarWidth / 2);
			Vector sizeInactiveBar = new Vector(Direction, EndPoint[Direction] - StartPoint[Direction], BarWidth);
			VectorRectangle inactiveBarRectangle = new VectorRectangle(topLeftInactiveBar, sizeInactiveBar);
			using (SolidBrush brush = new SolidBrush(InactiveBarColor))
				g.FillRectangle(brush, inactiveBarRectangle.PositiveRectangle().Round());
		}

		/// <summary>
		/// Draws the slider.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		protected virtual void DrawSlider(Graphics g)
		{
			if (SliderImage != null)
			{
				ImageAttributes attributes = new ImageAttributes();
				// Pixels of exactly this colour in the image are left undrawn.
				attributes.SetColorKey(imageTransparentColor, imageTransparentColor);
				// The image is drawn at its own size, centred on the slider rectangle, so
				// SliderSize does not scale it.
				g.DrawImage(SliderImage,
					new System.Drawing.Rectangle(
					(int)(SliderRectangle.X + SliderRectangle.Width / 2 - SliderImage.Size.Width/2),
					(int)(SliderRectangle.Y + SliderRectangle.Height/2 - SliderImage.Size.Height/2),
					SliderImage.Width, SliderImage.Height), 0, 0, SliderImage.Width, SliderImage.Height, GraphicsUnit.Pixel, attributes);
				attributes.Dispose();
			}
			else
			{
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)SliderRectangle.X, (int)SliderRectangle.Y, (int)SliderRectangle.Width, (int)SliderRectangle.Height);
				using (SolidBrush brush = new SolidBrush(SliderBarColor))
					g.FillRectangle(brush, rect);
				// Shrinking by 3 on every side leaves a 3-pixel border of SliderBarColor around
				// the LED fill; a slider smaller than 6 pixels leaves no LED area.
				rect.Inflate(-3, -3);
				using (SolidBrush brush = new SolidBrush(LedColor))
					g.FillRectangle(brush, rect);
			}
		}
		
		/// <summary>
		/// Draws active part of Slider.
		/// </summary>
		protected override void DrawDynamic(Graphics g)
		{
			// The order sets the layers: active bar, then the thumb over it, then the value text
			// on top.
			DrawActiveBar(g);
			DrawSlider(g);
			DrawCurrentValue(g);
		}
		#endregion Drawing
		
		#region Properties
		/// <summary>
		/// Gets the slider rectangle
		/// </summary>
		private VectorRectangle SliderRectangle
		{
			get
			{
				Vector p = ToPoint(Value);
				// ToPoint returns screen X and Y here, not the (main, cross) pair of FromPoint, so
				// the thumb is centred on the real point.
				return new VectorRectangle(p.X - SliderSize.Width / 2,p.Y - SliderSize.Height / 2, SliderSize.Width, SliderSize.Height);
			}
		}

		/// <summary>
		/// Gets or sets the size of slider.
		/// </summary>
		public Size SliderSize
		{
			get { return this.sliderSize; }
			set
			{
				if (this.sliderSize != value)
				{
					this.sliderSize = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets or sets the slider color.
		/// </summary>
		public Color SliderBarColor
		{
			get { return this.sliderBarColor; }
			set
			{
				if (value != this.sliderBarColor)
				{
					this.sliderBarColor = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets or sets the active bar color.
		/// </summary>
		public Color ActiveBarColor
		{
			get { return this.activeBarColor; }
			set
			{
				if (value != this.activeBarColor)
				{
					this.activeBarColor = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets or sets the inactive bar color.
		/// </summary>
		public Color InactiveBarColor
		{
			get { return this.inactiveBarColor; }
			set
			{
				if (value != this.inactiveBarColor)
				{
					this.inactiveBarColor = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image drawn on slider.
		/// </summary>
		public Image SliderImage
		{
			get { return sliderImage; }
			set
			{
				if (value != sliderImage)
				{
					sliderImage = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets transparency color in background image.
		/// </summary>
		public Color ImageTransparentColor
		{
			get { return imageTransparentColor; }
			set
			{
				if(imageTransparentColor != value)
				{
					imageTransparentColor = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of led
		/// </summary>
		public Color LedColor
		{
			get { return ledColor; }
			set
			{
				if (value != ledColor)
				{
					ledColor = value;
					Invalidate();
				}
			}
		}
		#endregion Properties

		/// <summary>
		/// Gets the size of control by default.
		/// </summary>
		protected override Size DefaultControlSize
		{
			get { return new Size(200, 100);}
		}

		/// <summary>
		/// Holds size of slider.
		/// </summary>
		private Size sliderSize = new Size(10, 20);

		/// <summary>
		/// Holds color of slider.
		/// </summary>
		private Color sliderBarColor = Color.Gray;

		/// <summary>
		/// Holds color of active bar.
		/// </summary>
		private Color activeBarColor = Color.Red;

		/// <summary>
		/// Holds color of inactive bar.
		/// </summary>
		private Color inactiveBarColor = Color.DarkBlue;

		/// <summary>
		/// Transparent color in SliderImage
		/// </summary>
		private Color imageTransparentColor = Color.Transparent;

		/// <summary>
		/// The led color.
		/// </summary>
		private Color ledColor = Color.LightGreen;

		/// <summary>
		/// An image to be drawn on slider;
		/// </summary>
		private Image sliderImage;
	}
}
