using System;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Instrumentation.Mathematics;

namespace JalveVex.Instrumentation
{
	/// <summary>
	/// Base class of slider and progress bar.
	/// </summary>
	public abstract class LinearControl : ValuePresenter
	{
		#region Drawing
		/// <summary>
		/// Draws the static, scale and ticks.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		protected override void DrawStatic(Graphics g)
		{
			DrawScale(g);
		}

		/// <summary>
		/// Draws lines on top and botoom of control
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		/// <param name="c">Color of tick.</param>
		/// <param name="v1">Start point of top tick mark.</param>
		/// <param name="v2">End point of top tick mark.</param>
		/// <param name="v3">End point of bottom tick mark.</param>
		/// <param name="v4">Start point of bottom tick mark.</param>
		private void DrawLine(Graphics g, Color c, Vector v1, Vector v2, Vector v3, Vector v4)
		{
			// Each row of ticks is drawn only when TicksPosition asks for that side; None draws
			// nothing because neither test matches.
			if ((ticksPosition == SliderElementsPosition.TopLeft | ticksPosition == SliderElementsPosition.Both))
				using (Pen pen = new Pen(c))
					g.DrawLine(pen, (int)Math.Round(v1.X, 0), (int)Math.Round(v1.Y, 0), (int)Math.Round(v2.X, 0), (int)Math.Round(v2.Y, 0));

			if ((ticksPosition == SliderElementsPosition.BottomRight | ticksPosition == SliderElementsPosition.Both))
				using (Pen pen = new Pen(c))
					g.DrawLine(pen, (int)Math.Round(v4.X, 0), (int)Math.Round(v4.Y, 0), (int)Math.Round(v3.X, 0), (int)Math.Round(v3.Y, 0));

		}

		/// <summary>
		/// Draws the text with background.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		/// <param name="k">Position of text</param>
		/// <param name="text">Text tp draw</param>
		/// <param name="position">Position of text</param>
		/// <param name="color">Text color</param>
		private void DrawText(Graphics g, decimal k, string text, SliderElementsPosition position, Color color)
		{
			// GetColor expects a percent from 0 to 100, so the 0 to 1 position is scaled first;
			// 0.45 becomes 45.
			Color c = GetColor(k * 100);
			Vector s = new Vector(g.MeasureString(text, Font).ToSize());

			// FromPoint returns the position in control coordinates as a (main, cross) pair, so X
			// is along the scale and Y is across it whatever the orientation.
			Vector scalePoint = FromPoint(k);
			// The top text sits above the scale: half the scale width, the ticks on that side if
			// they are drawn, a gap of 2 and the text height. With width 20, ticks 8 and text 13
			// high, the top is 10 + 8 + 2 + 13 = 33 above the centre line.
			Vector CornerTopLeft = new Vector(this.Direction, scalePoint.X - s[this.Direction] / 2, scalePoint.Y - (this.TicksPosition == SliderElementsPosition.Both || this.TicksPosition == SliderElementsPosition.TopLeft ? this.TicksLenght : 0) - this.ScaleWidth/2- 2 - s.GetSecondaryValue(this.Direction));
			// The bottom text starts just below the scale and any bottom ticks, so its height is
			// not subtracted.
			Vector CornerBottomRight = new Vector(this.Direction, scalePoint.X - s[this.Direction] / 2, scalePoint.Y + (this.TicksPosition == SliderElementsPosition.Both || this.TicksPosition == SliderElementsPosition.BottomRight ? this.TicksLenght : 0) + this.ScaleWidth / 2 + 2);

			// Both matches the top and the bottom branches, so the text is drawn twice.
			if (position == SliderElementsPosition.TopLeft | position == SliderElementsPosition.Both)
			{
				// A transparent background skips the fill, so labels, which always pass
				// Transparent, never get a box.
				if (color != Color.Transparent)
					using (SolidBrush backBrush = new SolidBrush(color))
						g.FillRectangle(backBrush, Round(CornerTopLeft.X), Round(CornerTopLeft.Y), Round(s.Width), Round(s.Height));
				using (SolidBrush textBrush = new SolidBrush(c))
					g.DrawString(text, Font, textBrush, Round(CornerTopLeft.X), Round(CornerTopLeft.Y));
			}

			if (position == SliderElementsPosition.BottomRight | position == SliderElementsPosition.Both)
			{
				if (color != Color.Transparent)
					using (SolidBrush backBrush = new SolidBrush(color))
						g.FillRectangle(backBrush, Round(CornerBottomRight.X), Round(CornerBottomRight.Y), Round(s.Width), Round(s.Height));
				using (SolidBrush textBrush = new SolidBrush(c))
					g.DrawString(text, Font, textBrush, Round(CornerBottomRight.X), Round(CornerBottomRight.Y));
			}

			// Internal text is centred on the scale point itself; the corner is built without a
			// direction, so it is already in screen X and Y.
			if (position == SliderElementsPosition.Internal)
			{
				CornerTopLeft = new Vector(scalePoint[this.Direction] - s.Width / 2, scalePoint.GetSecondaryValue(this.Direction) - s.Height / 2);
				if (color != Color.Transparent)
					using (SolidBrush backBrush = new SolidBrush(color))
						g.FillRectangle(backBrush, Round(CornerTopLeft.X), Round(CornerTopLeft.Y), Round(s.Width), Round(s.Height));
				using (SolidBrush textBrush = new SolidBrush(c))
					g.DrawString(text, Font, textBrush, Round(CornerTopLeft.X), Round(CornerTopLeft.Y));
			}
		}

		/// <summary>
		/// Draws the scale.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		protected virtual void DrawScale(Graphics g)
		{
			// Main ticks run from 0 to ScaleDivisions inclusive, so there is one more tick than
			// divisions, one at each end.
			if (this.TicksPosition != SliderElementsPosition.None) // Ticks.
				for (int mainNotch = 0; mainNotch <= this.ScaleDivisions; mainNotch++)
				{
					Vector mainPoint = FromPoint(mainNotch / (decimal)this.ScaleDivisions);
					Vector mainPoint1 = new Vector(Direction, mainPoint.X, mainPoint.Y - TicksLenght - this.ScaleWidth / 2);
					Vector mainPoint2 = new Vector(Direction, mainPoint.X, mainPoint.Y - this.ScaleWidth / 2);
					Vector mainPoint3 = new Vector(Direction, mainPoint.X, mainPoint.Y + this.ScaleWidth / 2);
					Vector mainPoint4 = new Vector(Direction, mainPoint.X, mainPoint.Y + TicksLenght + this.ScaleWidth / 2);
					this.DrawLine(g, GetColor(mainNotch * 100 / this.ScaleDivisions), mainPoint1, mainPoint2, mainPoint3, mainPoint4);
					// The last main tick has no sub-ticks after it; the inner loop starts at 1 so
					// it never repeats a main tick.
					if (mainNotch != this.ScaleDivisions)
						for (int secondNotch = 1; secondNotch < this.ScaleSubDivisions; secondNotch++)
						{
							// The fraction of a sub-tick is the main step plus a share of one
							// division; with 10 divisions and 5 sub-divisions, main 2 and sub 3
							// gives 0.2 + 0.06 = 0.26.
							decimal value = mainNotch / (decimal)this.ScaleDivisions + secondNotch / (decimal)this.ScaleSubDivisions / ScaleDivisions;
							Vector secondPoint = FromPoint(value);
							// Sub-ticks hang out half as far as main ticks; TicksLenght / 2 is
							// integer division, so a length of 9 gives 4.
							Vector secondPoint1 = new Vector(Direction, secondPoint.X, secondPoint.Y - TicksLenght / 2 - this.ScaleWidth / 2);
							Vector secondPoint2 = new Vector(Direction, secondPoint.X, secondPoint.Y - this.ScaleWidth / 2);
							Vector secondPoint3 = new Vector(Direction, secondPoint.X, secondPoint.Y + this.ScaleWidth / 2);
							Vector secondPoint4 = new Vector(Direction, secondPoint.X, secondPoint.Y + TicksLenght / 2 + this.ScaleWidth / 2);
							this.DrawLine(g, GetColor(value * 100), secondPoint1, secondPoint2, secondPoint3, secondPoint4);
						}
				}

			if (LabelsPosition != SliderElementsPosition.None) // Labels.
			{
				// Custom labels are used only when at least one entry is neither null nor empty;
				// otherwise labels are computed from the value range.
				bool useLabels = false;
				if(labels != null)
					for(int i=0;i < labels.Length;i++)
						if(labels[i] != string.Empty && labels[i] != null)
						{
							useLabels = true;
							break;
						}

				// With custom labels there is one label per entry spread evenly, so n runs up to
				// Length - 1. A single entry gives a count of 0 and is put at the centre (0.5) so
				// nothing is divided by zero.
				int labelsCount = useLabels? labels.Length-1 : ScaleLabelDivisions;
				for (int n = 0; n <= labelsCount; n++)
				{
					// The computed text is built even when a custom label replaces it.
					string s = FormatValue(PercentToValue(labelsCount != 0 ? n / (decimal)(labelsCount) : .5m));
					if(useLabels)
						s = labels[n];

					DrawText(g, labelsCount != 0 ? n / (decimal)(labelsCount) : .5m, s, LabelsPosition, Color.Transparent);
				}
			}
		}

		/// <summary>
		/// draws the active part of slider/bar.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		protected override void DrawDynamic(Graphics g)
		{
			DrawCurrentValue(g);
		}

		/// <summary>
		/// Draws the current value.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		protected virtual void DrawCurrentValue(Graphics g)
		{
			if (ValuePosition != SliderElementsPosition.None)
			{
				// Uses Format directly instead of FormatValue, so the shown value may be formatted
				// differently from the scale labels.
				string s = this.Value.ToString(Format);
				DrawText(g, ValueToPercent(this.Value), s, ValuePosition, ValueBackgroundColor);
			}
		}
		#endregion Drawing

		#region Point - Value calculation
		/// <summary>
		/// Calculates single point on scale from special value (0 - 1)
		/// </summary>
		/// <param name="value">Value to calculate from.</param>
		/// <returns></returns>
		protected Vector FromPoint(decimal value)
		{
			// The result is swapped into (main, cross) order so callers can offset along Y as
			// "across the scale" in both orientations.
			Vector pos = ToPoint(PercentToValue(value));
			return new Vector(pos[Direction], pos.GetSecondaryValue(this.Direction));
		}

		/// <summary>
		/// Calculates the scale poinT from value.
		/// </summary>
		/// <param name="value">Value to calculate from.</param>
		/// <returns>The position on scale.</returns>
		protected override Vector ToPoint(decimal value)
		{
			// Straight linear interpolation; ReverseScale works because StartPoint and EndPoint
			// swap ends, not through a change here.
			return StartPoint + (EndPoint - StartPoint) * ValueToPercent(value);
		}

		/// <summary>
		/// Calculates the value from scale position.
		/// </summary>
		/// <param name="v">Vector to calculate from</param>
		/// <returns></returns>
		protected override decimal ToValue(Vector v)
		{	
			// Only the coordinate along the scale counts; the distance across the bar is ignored.
			// If StartPoint and EndPoint share that coordinate, the divisor is zero.
			return PercentToValue((v[this.Direction] - StartPoint[this.Direction]) / (EndPoint[this.Direction] - StartPoint[this.Direction]));
		}
		#endregion Point - Value calculation
		
		#region Get Color
		/// <summary>
		/// Gets a color for current value.
		/// </summary>
		/// <param name="curentValue">Current value.</param>
		/// <returns>The color.</returns>
		protected virtual Color GetColor(decimal curentValue)
		{
			// Sections are checked in array order and the first one whose MaximumPercent is at or
			// above the value wins, so they must be sorted by ascending MaximumPercent.
			foreach (ColorSection section in SectionsColors)
			{
				if (section.MaximumPercent >= curentValue)
					return section.Color;
			}
			// Reached only when the value is above every section's maximum.
			return Color.Black;
		}
		#endregion Get Color

		#region Properties
		/// <summary>
		/// Color of value background
		/// </summary>
		public Color ValueBackgroundColor
		{
			get { return this.valueBackgroundColor; }
			set
			{
				if (this.valueBackgroundColor != value)
				{
					this.valueBackgroundColor = value;
					// The value background is painted in the dynamic pass, yet this clears the
					// static layer.
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Position of value display.
		/// </summary>
		public SliderElementsPosition ValuePosition
		{
			get { return this.valuePosition; }
			set
			{
				if (this.valuePosition != value)
				{
					this.valuePosition = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets of sets  the bar width.
		/// </summary>
		public int BarWidth
		{
			get { return barWidth; }
			set
			{
				if (this.barWidth != value)
				{
					this.barWidth = value;
					InvalidateStatic();	
				}
			}
		}

		/// <summary>
		/// Gets the center line of control.
		/// </summary>
		protected int CenterLine
		{
			get
			{
				Vector workPoint = new Vector(WorkRectangle.X, WorkRectangle.Y);
				Vector workSize = new Vector(WorkRectangle.Width, WorkRectangle.Height);
				decimal line = (workSize.GetSecondaryValue(this.Direction) / 2) + workPoint.GetSecondaryValue(this.Direction);
				// When labels are only on the bottom/right and the value does not need the
				// top/left side, the bar is pushed toward the top/left edge, leaving the free
				// space for labels.
				bool right = (LabelsPosition == SliderElementsPosition.BottomRight &&
					(ValuePosition == SliderElementsPosition.BottomRight||
					ValuePosition == SliderElementsPosition.None||
					ValuePosition == SliderElementsPosition.Internal));
				bool left = (LabelsPosition == SliderElementsPosition.TopLeft &&
					(ValuePosition == SliderElementsPosition.TopLeft||
					ValuePosition == SliderElementsPosition.None||
					ValuePosition == SliderElementsPosition.Internal));
				
				if (right)
				{
					// 4 pixels of margin plus half the bar, plus the top ticks and another 4 when
					// they are drawn above.
					line = 4 + (BarWidth / 2) + workPoint.GetSecondaryValue(this.Direction);
					if(this.TicksPosition == SliderElementsPosition.TopLeft | this.TicksPosition == SliderElementsPosition.Both)
						line += this.TicksLenght + 4;
				}
				else
					if (left)
					{
						// Mirror case: the bar is pushed toward the bottom/right edge, leaving
						// room above for the labels.
						line = workSize.GetSecondaryValue(this.Direction) - (BarWidth / 2) - 4 + workPoint.GetSecondaryValue(this.Direction);
						if(this.TicksPosition == SliderElementsPosition.BottomRight | this.TicksPosition == SliderElementsPosition.Both)
							line -= this.TicksLenght + 4;
					}
						
				// In every other mix of positions the bar stays in the middle of the work
				// rectangle.
				return Round(line);
			}
		}

		/// <summary>
		/// Gets the start point of control.
		/// </summary>
		protected Vector StartPoint
		{
			get
			{
				// Indent is kept clear at both ends along the scale. The far end is measured from
				// the full control Size minus the work-rectangle offset, not from the work
				// rectangle's own size.
				Vector workPoint = new Vector(WorkRectangle.X, WorkRectangle.Y);
				// Indent reduces the range of slider
				return !ReverseScale ? 
					new Vector(Direction, indent + workPoint[Direction], CenterLine) :
					new Vector(Direction, new Vector(Size)[Direction] - indent - workPoint[Direction], CenterLine);
			}
		}

		/// <summary>
		/// Gets the end point of control.
		/// </summary>
		protected Vector EndPoint
		{
			get
			{
				Vector workPoint = new Vector(WorkRectangle.X, WorkRectangle.Y);
				// The same two points as StartPoint with the ends swapped, so ReverseScale flips
				// the scale direction for drawing and for hit tests alike.
				return ReverseScale ? 
					new Vector(Direction, indent + workPoint[Direction], CenterLine) :
					new Vector(Direction, new Vector(Size)[Direction] - indent - workPoint[Direction], CenterLine);
			}
		}

		/// <summary>
		/// Gets or sets the width of scale.
		/// </summary>
		public int ScaleWidth
		{
			get { return this.scaleWidth; }
			set
			{
				if (this.scaleWidth != value)
				{
					this.scaleWidth = value;
					InvalidateStatic();		
				}
			}
		}

		/// <summary>
		/// Gets or sets distance of left scale border from left border of control (or top from top if orientation is Vertical).
		/// </summary>
		public int Indent
		{
			get { return this.indent; }
			set
			{
				if (value != this.indent)
				{
					this.indent = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets or sets display labels.
		/// Set to Null to display determined labels automatically.
		/// </summary>
		public string[] Labels
		{
			get {return labels;}
			set
			{
				// Null is stored as an empty array, so labels is never null after set and the
				// automatic labels are used.
				if(value == null)
					value = new string[0];
				labels = value;
				InvalidateStatic();
			}
		}

		/// <summary>
		/// Gets or sets the position of ticks.
		/// </summary>
		public SliderElementsPosition TicksPosition
		{
			get { return this.ticksPosition; }
			set
			{
				// Ticks and labels have no centred placement; Internal is treated as Both.
				if(value == SliderElementsPosition.Internal)
					value = SliderElementsPosition.Both;
				if (this.ticksPosition != value)
				{
					this.ticksPosition = value;
					InvalidateStatic();		
				}
			}
		}

		/// <summary>
		/// Gets or sets the position of labels.
		/// </summary>
		public SliderElementsPosition LabelsPosition
		{
			get { return this.labelsPosition; }
			set
			{
				if(value == SliderElementsPosition.Internal)
					value = SliderElementsPosition.Both;
				if (this.labelsPosition != value)
				{
					this.labelsPosition = value;
					InvalidateStatic();		
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of scale divisions.
		/// </summary>
		public int ScaleDivisions
		{
			get { return this.scaleDivisions; }
			set
			{
				// Zero or negative values are ignored silently, because DrawScale divides by
				// ScaleDivisions.
				if (this.scaleDivisions != value && value > 0)
				{
					this.scaleDivisions = value;
					InvalidateStatic();		

				}
			}
		}

		/// <summary>
		/// Gets or sets the number of scale sub divisions.
		/// </summary>
		public int ScaleSubDivisions
		{
			get { return this.scaleSubDivisions; }
			set
			{
				// There is no lower bound; any value of 1 or less only draws no sub-ticks, because
				// the inner loop starts at 1.
				if (value != this.scaleSubDivisions)
				{
					this.scaleSubDivisions = value;
					InvalidateStatic();	
				}
			}
		}

		/// <summary>
		/// Gets or sets the length of ticks hanging out of scale.
		/// </summary>
		public int TicksLenght
		{
			get { return this.ticksLenght; }
			set
			{
				if (value != this.ticksLenght)
				{
					this.ticksLenght = value;
					InvalidateStatic();					
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of labels.
		/// </summary>
		public int ScaleLabelDivisions
		{
			get { return this.scaleLabelDivisions; }
			set
			{
				// Must stay positive for the same reason as ScaleDivisions: label spacing divides
				// by it.
				if (value != this.scaleLabelDivisions && value > 0)
				{
					this.scaleLabelDivisions = value;
					InvalidateStatic();					
				}
			}
		}

		/// <summary>
		/// Gets or sets the orientation.
		/// </summary>
		public Orientation Orientation
		{
			get { return orientation; }
			set
			{
				if (value != orientation)
				{
					orientation = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets the direction
		/// </summary>
		protected Direction Direction
		{
			get { return this.Orientation == Orientation.Horizontal ? Direction.X : Direction.Y; }
		}

		/// <summary>
		/// Gets or sets the sections colors.
		/// </summary>
		public ColorSection[] SectionsColors
		{
			get {return sectionColors;}
			set 
			{
				// Null or empty becomes a single black section up to 100%, so GetColor always has
				// at least one section.
				if(value == null || value.Length == 0)
					value = new ColorSection[]{new ColorSection(Color.Black, 100)};
				this.sectionColors = value;
				InvalidateStatic();	
			}
		}

		/// <summary>
		/// Gets or sets whether to reverse the scale.
		/// </summary>
		public bool ReverseScale
		{
			get { return reverseScale; }
			set
			{
				if (value != reverseScale)
				{
					reverseScale = value;
					InvalidateStatic();
				}
			}
		}
		#endregion Properties

		/// <summary>
		/// Constructor.
		/// </summary>
		protected LinearControl() : base(){}
		
		/// <summary>
		/// The value background color.
		/// </summary>
		private Color valueBackgroundColor = Color.Transparent;

		/// <summary>
		/// The value position.
		/// </summary>
		private SliderElementsPosition valuePosition = SliderElementsPosition.BottomRight;

		/// <summary>
		/// The bar width
		/// </summary>
		private int barWidth = 8;

		/// <summary>
		/// The scale width.
		/// </summary>
		private int scaleWidth = 20;

		/// <summary>
		/// The indent.
		/// </summary>
		private int indent = 16;

		/// <summary>
		/// Holds labels.
		/// </summary>
		private string[] labels = new string[0];

		/// <summary>
		/// The ticks position.
		/// </summary>
		private SliderElementsPosition ticksPosition = SliderElementsPosition.Both;

		/// <summary>
		/// The labels position.
		/// </summary>
		private SliderElementsPosition labelsPosition = SliderElementsPosition.TopLeft;

		/// <summary>
		/// The scale divisions.
		/// </summary>
		private int scaleDivisions = 10;

		/// <summary>
		/// The scale sub divisions.
		/// </summary>
		private int scaleSubDivisions = 5;

		/// <summary>
		/// The ticks length.
		/// </summary>
		private int ticksLenght = 8;

		/// <summary>
		/// The scale label devisions.
		/// </summary>
		private int scaleLabelDivisions = 4;

		/// <summary>
		/// The orientation.
		/// </summary>
		private Orientation orientation = Orientation.Horizontal;

		/// <summary>
		/// The sections colors
		/// </summary>
		private ColorSection[] sectionColors = new ColorSection[]
			{new ColorSection(Color.Black, 60), new ColorSection(Color.SaddleBrown, 80),new ColorSection(Color.Red, 100)};

		/// <summary>
		/// whether to reverse the scale.
		/// </summary>
		private bool reverseScale = false;
	}
}
