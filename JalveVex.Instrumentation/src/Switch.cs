/*
 * Paints a two-position switch whose face, LED and optional notch lines all come from DrawDynamic.
 * The face is split at half its length into a plain light half and a half made of a thin depth
 * strip plus a wider band, and which half is which depends on whether exactly one of Checked and
 * Reverse holds. The LED sits near the near edge, or near the far edge when Reverse is set, and
 * moves inward by depth while unchecked. Each property setter calls Invalidate because this class
 * draws only in DrawDynamic.
 */
using System.Drawing;
using JalveVex.Instrumentation.Mathematics;

namespace JalveVex.Instrumentation
{
	public class Switch : SwitchBase
	{
		public Size LedSize
		{
			get
			{
				return ledSize;
			}
			set
			{
				if (this.ledSize != value)
				{
					this.ledSize = value;
					Invalidate();
				}
			}
		}

		public Color ActiveLedColor
		{
			get
			{
				return activeLedColor;
			}
			set
			{
				if (this.activeLedColor != value)
				{
					this.activeLedColor = value;
					Invalidate();
				}
			}
		}

		public Color InactiveLedColor
		{
			get
			{
				return inactiveLedColor;
			}
			set
			{
				if (this.inactiveLedColor != value)
				{
					this.inactiveLedColor = value;
					Invalidate();
				}
			}
		}

		public int Depth
		{
			get
			{
				return depth;
			}
			set
			{
				if (this.depth != value)
				{
					this.depth = value;
					Invalidate();
				}
			}
		}

		public FaceStyle FaceStyle
		{
			get
			{
				return faceStyle;
			}
			set
			{
				if (this.faceStyle != value)
				{
					this.faceStyle = value;
					Invalidate();
				}
			}
		}

		public Color DarkColor
		{
			get
			{
				return darkColor;
			}
			set
			{
				if (this.darkColor != value)
				{
					this.darkColor = value;
					Invalidate();
				}
			}
		}

		public Color MiddleColor
		{
			get
			{
				return middleColor;
			}
			set
			{
				if (this.middleColor != value)
				{
					this.middleColor = value;
					Invalidate();
				}
			}
		}

		public Color LightColor
		{
			get
			{
				return lightColor;
			}
			set
			{
				if (this.lightColor != value)
				{
					this.lightColor = value;
					Invalidate();
				}
			}
		}

		public Color LightLightColor
		{
			get
			{
				return lightLightColor;
			}
			set
			{
				if (this.lightLightColor != value)
				{
					this.lightLightColor = value;
					Invalidate();
				}
			}
		}

		public Color NotchLightColor
		{
			get
			{
				return notchLightColor;
			}
			set
			{
				if (this.notchLightColor != value)
				{
					this.notchLightColor = value;
					Invalidate();
				}
			}
		}

		public Color NotchDarkColor
		{
			get
			{
				return notchDarkColor;
			}
			set
			{
				if (this.notchDarkColor != value)
				{
					this.notchDarkColor = value;
					Invalidate();
				}
			}
		}

		#region Private

		/// <summary>
		/// Default LED is 20 x 10 pixels; depth is the 4-pixel strip used for the edge bands, the
		/// LED shift and the notch range.
		/// </summary>
		private Size ledSize = new Size(20,10);
		private Color activeLedColor = Color.LightGreen;
		private Color inactiveLedColor = Color.Green;
		private int depth = 4;
		private FaceStyle faceStyle = FaceStyle.RaisedNotch;
		private Color darkColor = Color.Gray;
		private Color middleColor = Color.DarkGray;
		private Color lightColor = Color.Silver;
		private Color lightLightColor = Color.Gainsboro;
		private Color notchLightColor = SystemColors.ControlLightLight;
		private Color notchDarkColor = SystemColors.ControlDark;
		
		protected override void DrawDynamic(Graphics g)
		{
			base.DrawDynamic (g);

			// True when exactly one of Checked and Reverse is set; it chooses which face layout
			// below is drawn.
			bool outer = Checked && !Reverse || !Checked && Reverse;

			VectorRectangle clickableZone = WorkRectangle; 
			Vector controlTopLeft = new Vector(Direction, clickableZone.X, clickableZone.Y);
			Vector controlSize = new Vector(Direction,  clickableZone.Width, clickableZone.Height);
			// choiceSize is half the length, semisizeMiddle is half the length minus depth, and
			// semisizeMiddle2 is a strip depth thick. Example: length 100 and depth 4 give 50, 46
			// and 4.
			Vector choiceSize = new Vector(Direction, controlSize.X,  controlSize.Y/2);
			Vector semisizeMiddle = new Vector(Direction,controlSize.X,  controlSize.Y/2-depth); 
			Vector semisizeMiddle2 =
				new Vector(Direction, controlSize.X,  depth);
			Vector controlTopLeftOuter;
			Vector controlTopLeftInner;
			VectorRectangle drawTopOuter;
			VectorRectangle drawButtomOuter;
			VectorRectangle drawButtomInner;
			VectorRectangle drawTopInner;
 
			VectorRectangle drawMiddle;
			// First half LightColor; from the midpoint a LightLightColor band (46 in the example)
			// and then a DarkColor strip (4) ending at the far edge.
			if(outer)
			{
				controlTopLeftOuter = new Vector(Direction, controlTopLeft.X, controlTopLeft.Y + controlSize.Y/2);
				controlTopLeftInner=new Vector(Direction,  controlTopLeft.X, controlTopLeft.Y + controlSize.Y - depth);
				
				drawTopOuter = new VectorRectangle(controlTopLeft, choiceSize).PositiveRectangle();
				drawButtomOuter = new VectorRectangle(controlTopLeftInner, semisizeMiddle2).PositiveRectangle();
				drawButtomInner = new VectorRectangle(
					controlTopLeftOuter,
					semisizeMiddle).PositiveRectangle();
				
				using (SolidBrush brush = new SolidBrush(LightColor))
					g.FillRectangle(brush,drawTopOuter.Round());
				using (SolidBrush brush = new SolidBrush(LightLightColor))
					g.FillRectangle(brush, drawButtomInner.Round());
				using (SolidBrush brush = new SolidBrush(DarkColor))
					g.FillRectangle(brush, drawButtomOuter.Round());
			}
			else
			{
				// A LightLightColor strip of depth at the near edge, a MiddleColor band up to the
				// midpoint, then the second half in LightColor.
				controlTopLeftOuter=new Vector(Direction, controlTopLeft.X, controlTopLeft.Y + depth); 
				controlTopLeftInner=new Vector(Direction, controlTopLeft.X, controlTopLeft.Y + controlSize.Y/2); 
				drawTopInner = new VectorRectangle(
					controlTopLeft,
					semisizeMiddle2).PositiveRectangle();
				drawMiddle = new VectorRectangle(
					controlTopLeftOuter,
					semisizeMiddle).PositiveRectangle();
				drawButtomOuter = new VectorRectangle(controlTopLeftInner, choiceSize).PositiveRectangle();

				using (SolidBrush brush = new SolidBrush(LightLightColor))
					g.FillRectangle(brush,drawTopInner.Round());
				using (SolidBrush brush = new SolidBrush(MiddleColor))
					g.FillRectangle(brush, drawMiddle.Round());
				using (SolidBrush brush = new SolidBrush(LightColor))
					g.FillRectangle(brush,drawButtomOuter.Round());
			}

			// LED

			Brush ledBrush;

			if(Checked)
			{
				ledBrush = new SolidBrush(activeLedColor);
			}
			else
			{
				ledBrush = new SolidBrush(inactiveLedColor);
			}

			Vector ledCorner;
			Vector ledSizePrivate;

			if (!Reverse)
			{
				if(!Checked)
				{
					// LED is centred across the width (width 40 and LED 20 give offset 10), sits 3
					// pixels from the near edge, and is pushed depth further in while unchecked.
					ledCorner = new Vector(Direction,controlTopLeft.X + (controlSize.X/2-ledSize.Width/2),controlTopLeft.Y+3+depth);
				}
				else
				{
					ledCorner = new Vector(Direction,controlTopLeft.X + (controlSize.X/2-ledSize.Width/2),controlTopLeft.Y+3);
				}
				ledSizePrivate = new Vector(Direction,ledSize.Width,ledSize.Height);
			}
			else
			{
				if(!Checked)
				{
					// With Reverse the corner sits on the far side, 4 pixels from the far edge,
					// and the size is negative; PositiveRectangle turns it into a normal
					// rectangle, spanning 10 to 30 across a width of 40.
					ledCorner = new Vector(Direction,controlTopLeft.X + controlSize.X-(controlSize.X/2-ledSize.Width/2),controlTopLeft.Y+ controlSize.Y-4-depth);
				}
				else
				{
					ledCorner = new Vector(Direction,controlTopLeft.X + controlSize.X-(controlSize.X/2-ledSize.Width/2),controlTopLeft.Y+ controlSize.Y-4);
				}
				ledSizePrivate = new Vector(Direction,-ledSize.Width,-ledSize.Height);
			}

			VectorRectangle ledRect = new VectorRectangle(ledCorner, ledSizePrivate).PositiveRectangle();

			g.FillRectangle(ledBrush, ledRect.Round());
			ledBrush.Dispose();

			// Notch lines are drawn as pairs one pixel apart, every 3 pixels, across the width,
			// inset 2 at the start and 4 at the end.
			if (FaceStyle != FaceStyle.Smooth)
			{
				
				decimal to;
				decimal curentY;

				// Without Reverse the lines run from 4 past the midpoint to the far edge, ending
				// depth sooner when checked; length 100 unchecked gives pairs at 54, 57, ... 99,
				// sixteen in all.
				to = controlTopLeft.Y+controlSize.Height;
				curentY = controlTopLeft.Y+controlSize.Height/2+4;

				if (Checked)
				{
					to -= depth;
				}

				// Reverse moves the range into the first half; when checked both ends are pushed
				// in by depth, so the lines run from 4 + depth to the midpoint.
				if (Reverse)
				{
					to -= controlSize.Height/2;
					curentY -= controlSize.Height/2;
					if (Checked)
					{
						to += depth;
						curentY += depth;
					}
				}

				Pen cutDarkPen;
				Pen cutLightPen;


				// By default the first line of each pair uses NotchLightColor and the second
				// NotchDarkColor; RaisedNotch swaps them.
				cutDarkPen = new Pen(NotchLightColor);
				cutLightPen = new Pen(NotchDarkColor);
				

				if (this.faceStyle == FaceStyle.RaisedNotch)
				{
					cutLightPen.Dispose();
					cutLightPen = new Pen(NotchLightColor);
					cutDarkPen.Dispose();
					cutDarkPen = new Pen(NotchDarkColor);
				}
				
				while(curentY <= to)
				{
					Vector from = new Vector(Direction, controlTopLeft.X+2, curentY);
					Vector toVect = new Vector(Direction, controlTopLeft.X+controlSize.Width-4, curentY);
					g.DrawLine(cutDarkPen,(int)from.X, (int)from.Y,(int)toVect.X, (int)toVect.Y);
					
					from = new Vector(Direction, controlTopLeft.X+2, curentY+1);
					toVect = new Vector(Direction, controlTopLeft.X+controlSize.Width-4, curentY+1);
					g.DrawLine(cutLightPen, (int)from.X, (int)from.Y,(int)toVect.X, (int)toVect.Y);

					curentY += 3;
				}
				cutDarkPen.Dispose();
				cutLightPen.Dispose();
			}
		}
		#endregion

		protected override Size DefaultControlSize
		{
			get
			{
				return new Size(40,100);
			}
		}
	}

}
