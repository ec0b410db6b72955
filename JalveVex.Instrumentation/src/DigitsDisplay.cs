/*
 * Draws seven-segment style digit strings onto a Graphics surface. A static table maps each
 * supported character to a bitmask of lit segments. CalculateRegions builds one polygon per
 * segment from the size properties only when the cache is empty and stores it in segmentPaths;
 * every size setter except DigitSpace empties that cache. PaintString runs CalculateRegions before
 * any PaintDigit call, and PaintDigit fills all seven polygons in the active or inactive colour by
 * reading the mask one bit per segment. Colons, periods and commas are drawn as small squares
 * instead of segment masks.
 */
using System;
using System.Drawing;
using JalveVex.Instrumentation.Mathematics;

namespace JalveVex.Instrumentation
{
	public class DigitsDisplay
	{
		/// <summary>
		/// Keys are chars and values are boxed segment masks that PaintString unboxes as Segments.
		/// PaintString skips any character missing from this table, other than ':', '.' and ',',
		/// without moving the pen.
		/// </summary>
		private static System.Collections.Hashtable CharSegments;

		/// <summary>
		/// Runs once for the type and fills the table for digits 0 to 9, space (no segments lit)
		/// and minus (middle segment only).
		/// </summary>
		static DigitsDisplay()
		{
			CharSegments = new System.Collections.Hashtable();
			CharSegments.Add('0', (byte)Segments.Top | (byte)Segments.Bottom | (byte)Segments.LeftTop
				| (byte)Segments.RightTop | (byte)Segments.LeftBottom | (byte)Segments.RightBottom);
			
			// Example: '1' lights RightTop (0x8) and RightBottom (0x20), giving mask 0x28, so
			// PaintDigit fills only paths 3 and 5 in the active colour.
			CharSegments.Add('1', Segments.RightTop | Segments.RightBottom);
			
			CharSegments.Add('2', (byte)Segments.Top | (byte)Segments.RightTop | (byte)Segments.Middle
				| (byte)Segments.LeftBottom | (byte)Segments.Bottom);
			
			CharSegments.Add('3', (byte)Segments.Top | (byte)Segments.RightTop | (byte)Segments.Middle | (byte)Segments.RightBottom
				| (byte)Segments.Bottom);
			
			CharSegments.Add('4', (byte)Segments.LeftTop | (byte)Segments.RightTop | (byte)Segments.Middle
				| (byte)Segments.RightBottom);
			
			CharSegments.Add('5', (byte)Segments.Top | (byte)Segments.LeftTop | (byte)Segments.Middle
				| (byte)Segments.RightBottom | (byte)Segments.Bottom);
			
			CharSegments.Add('6', (byte)Segments.Top | (byte)Segments.LeftTop | (byte)Segments.Middle
				| (byte)Segments.LeftBottom | (byte)Segments.RightBottom | (byte)Segments.Bottom);
			
			CharSegments.Add('7', Segments.Top | Segments.RightTop | Segments.RightBottom);
			
			CharSegments.Add('8', Segments.All);
			
			CharSegments.Add('9', (byte)Segments.Top | (byte)Segments.LeftTop | (byte)Segments.RightTop
				| (byte)Segments.Middle | (byte)Segments.RightBottom | (byte)Segments.Bottom);
			
			CharSegments.Add(' ', Segments.None);
			
			CharSegments.Add('-', Segments.Middle);
		}

		public DigitsDisplay()
		{
		}

		/// <summary>
		/// Fields are set directly here, which works because a new instance has no cached segment
		/// paths yet; only SegmentThickness goes through its setter.
		/// </summary>
		public DigitsDisplay(Color activeColor, int digitHeight, int digitSpace, int digitWidth, Color inactiveColor, int segmentSpace, int segmentThickness)
		{
			this.activeColor = activeColor;
			this.digitHeight = digitHeight;
			this.digitSpace = digitSpace;
			this.digitWidth = digitWidth;
			this.inactiveColor = inactiveColor;
			this.segmentSpace = segmentSpace;
			this.SegmentThickness = segmentThickness;
		}

		#region Properties

		public int DigitWidth
		{
			get
			{
				return digitWidth;
			}
			set
			{
				if (this.digitWidth != value)
				{
					this.digitWidth = value;
					// Width, height, thickness and segment gap all feed the polygon coordinates,
					// so a change drops the cache and the next PaintString rebuilds it.
					ClearRegions();
				}
			}
		}
		
		public int DigitHeight
		{
			get
			{
				return digitHeight;
			}
			set
			{
				if (this.digitHeight != value)
				{
					this.digitHeight = value;
					ClearRegions();
				}
			}
		}
		
		/// <summary>
		/// Only the pen advance in PaintString uses this value, not the segment shapes, so the
		/// cached paths are kept.
		/// </summary>
		public int DigitSpace
		{
			get
			{
				return digitSpace;
			}
			set
			{
				if (this.digitSpace != value)
				{
					this.digitSpace = value;
				}
			}
		}
	
		public int SegmentThickness
		{
			get
			{
				return segmentThickness;
			}
			set
			{
				if (this.segmentThickness != value)
				{
					this.segmentThickness = value;
					ClearRegions();
				}
			}
		}
		
		public int SegmentSpace
		{
			get
			{
				return segmentSpace;
			}
			set
			{
				if (this.segmentSpace != value)
				{
					this.segmentSpace = value;
					ClearRegions();
				}
			}
		}
		
		/// <summary>
		/// Colours are read when brushes are created on each paint, so no cache has to be cleared.
		/// </summary>
		public Color ActiveColor
		{
			get
			{
				return activeColor;
			}
			set
			{
				if (this.activeColor != value)
				{
					this.activeColor = value;
				}
			}
		}
		
		public Color InactiveColor
		{
			get
			{
				return inactiveColor;
			}
			set
			{
				if (this.inactiveColor != value)
				{
					this.inactiveColor = value;
				}
			}
		}
		
		#endregion

		#region Private

		/// <summary>
		/// Default geometry in pixels: a 12 x 24 digit, 3 between digits, and segments 2 thick set
		/// 1 in from each corner.
		/// </summary>
		private int digitWidth = 12;
		private int digitHeight = 24;
		private int digitSpace = 3;
		private int segmentThickness = 2;
		private int segmentSpace = 1;
		
		private Color activeColor = Color.Lime;
		private Color inactiveColor = Color.DarkGreen;

		private void ClearRegions()
		{
			segmentPaths = null;
		}

		private void AddSegmentRegion(int num, Vector[] path)
		{
			
		}

		/// <summary>
		/// Seven point lists, where index i matches bit i of the Segments mask; null means they
		/// must be rebuilt before painting.
		/// </summary>
		private Vector[][] segmentPaths;

		/// <summary>
		/// Coordinates are local to the digit, with the origin at its top-left corner.
		/// </summary>
		private void CalculateRegions()
		{
			if(segmentPaths == null)
			{
				segmentPaths = new Vector[7][];
				
				// Integer division happens before the conversion to decimal, so an odd height is
				// floored: 25 gives 12, the same as 24.
				decimal edgeShift = digitHeight/2;
				decimal diagonalOffset = segmentThickness/2;
				
				// Top bar is a trapezoid that narrows inward; with defaults its corners are (1,0),
				// (11,0), (9,2), (3,2).
				segmentPaths[0] = new Vector[] {
												   new Vector(segmentSpace, 0), // top left
												   new Vector(digitWidth-segmentSpace, 0), // top right
												   new Vector(digitWidth-segmentSpace-segmentThickness,segmentThickness), // in - right
												   new Vector(segmentSpace+segmentThickness,segmentThickness) // in - left
											   };

				segmentPaths[1] = new Vector[] {
												   new Vector(segmentSpace, digitHeight), // bottom left
												   new Vector(digitWidth-segmentSpace, digitHeight), // bottom right
												   new Vector(digitWidth-segmentSpace-segmentThickness,digitHeight-segmentThickness), // in - right
												   new Vector(segmentSpace+segmentThickness,digitHeight-segmentThickness) // in - left
											   };

				// Upper-left bar runs from the top down to half height; with defaults (0,1),
				// (0,11), (2,9), (2,3).
				segmentPaths[2] = new Vector[] {
												   new Vector(0,segmentSpace), // top left
												   new Vector(0,edgeShift-segmentSpace), // bottom left
												   new Vector(segmentThickness, edgeShift-segmentSpace-segmentThickness), // in - bottom
												   new Vector(segmentThickness, segmentSpace+segmentThickness) // in - top
											   };

				segmentPaths[3] = new Vector[] {
												   new Vector(digitWidth,segmentSpace), // top right
												   new Vector(digitWidth,edgeShift-segmentSpace), // bottom right
												   new Vector(digitWidth-segmentThickness, edgeShift-segmentSpace-segmentThickness), // in - bottom
												   new Vector(digitWidth-segmentThickness, segmentSpace+segmentThickness) //in - top
											   };

				// Lower-left bar mirrors the upper one about half height; with defaults (0,23),
				// (0,13), (2,15), (2,21).
				segmentPaths[4] = new Vector[] {
												   new Vector(0,digitHeight-segmentSpace), // bottom left
												   new Vector(0,digitHeight-edgeShift+segmentSpace), // top left
												   new Vector(segmentThickness,digitHeight-edgeShift+segmentSpace+segmentThickness), // in - top
												   new Vector(segmentThickness,digitHeight-segmentSpace-segmentThickness) // in - bottom
											   };

				segmentPaths[5] = new Vector[] {
												   new Vector(digitWidth,digitHeight-segmentSpace), // bottom right
												   new Vector(digitWidth,digitHeight-edgeShift+segmentSpace), // top right
												   new Vector(digitWidth-segmentThickness,digitHeight-edgeShift+segmentSpace+segmentThickness), // in - top
												   new Vector(digitWidth-segmentThickness,digitHeight-segmentSpace-segmentThickness) // in - bottom
											   };

				// Middle bar is a hexagon pointed at both ends, using half the thickness as the
				// slant; with defaults (1,12), (2,11), (10,11), (11,12), (10,13), (2,13).
				segmentPaths[6] = new Vector[] {
												   new Vector(segmentSpace,edgeShift), // left
												   new Vector(segmentSpace+diagonalOffset,edgeShift-diagonalOffset), // top left
												   new Vector(digitWidth-segmentSpace-diagonalOffset,edgeShift-diagonalOffset), // top right
												   new Vector(digitWidth-segmentSpace,edgeShift), // right 
												   new Vector(digitWidth-segmentSpace-diagonalOffset,edgeShift+diagonalOffset), // bottom right
												   new Vector(segmentSpace+diagonalOffset,edgeShift+diagonalOffset) // bottom left
											   };
			}
		}

		/// <summary>
		/// Bit order matches segmentPaths indices 0 to 6: top, bottom, left top, right top, left
		/// bottom, right bottom, middle. All is the seven bits together.
		/// </summary>
		[Flags]
		private enum Segments : int
		{
			Top = 0x1,
			Bottom = 0x2,
			LeftTop = 0x4,
			RightTop = 0x8,
			LeftBottom = 0x10,
			RightBottom = 0x20,
			Middle = 0x40,
			None = 0x00,
			All = 0x7F,
		}

		/// <summary>
		/// Needs segmentPaths built first. All seven segments are filled, so unlit ones still show
		/// in the inactive colour. The lowest bit of the mask picks the colour for path i and is
		/// then shifted out so the next bit serves the next path.
		/// </summary>
		private void PaintDigit(Graphics g, Vector pos, Segments digit)
		{
			Brush activeBrush = new SolidBrush(activeColor);
			Brush inactiveBrush = new SolidBrush(inactiveColor);
			int seg = (int)digit;
			
			for (int i = 0; i < 7; ++i)
			{
				Point[] points = new Point[segmentPaths[i].Length];

				for (int j = 0; j < points.Length; j++)
				{
					// Moves each digit-local point by the pen position and rounds it to a whole
					// pixel.
					points[j].X = (int)Math.Round(segmentPaths[i][j].X+pos.X,0);
					points[j].Y = (int)Math.Round(segmentPaths[i][j].Y+pos.Y,0);
				}
				if (segmentPaths[i] != null)
				{
					Brush brush;
					if ((seg & 0x01) == 0x01)
					{
						brush = activeBrush;
					}
					else
					{
						brush = inactiveBrush;
					}
					g.FillPolygon(brush,points);
					seg >>= 1;
				}
			}
			// Both brushes are created and disposed for each digit.
			activeBrush.Dispose();
			inactiveBrush.Dispose();
		}

		#endregion

		/// <summary>
		/// Text is drawn left to right from pos, which marks the top-left of the first digit; pos
		/// is advanced only in this local copy.
		/// </summary>
		public void PaintString(Graphics g, Vector pos, string text)
		{
			CalculateRegions(); //recalculate the regions (if everything went all right they wont be recalculated)

			Brush activeBrush = new SolidBrush(activeColor);

			foreach (char c in text)
			{
				if (CharSegments.ContainsKey(c))
				{
					PaintDigit(g,pos,(Segments)CharSegments[c]);
					// Each segment character moves the pen by width plus gap, 15 pixels with
					// defaults.
					pos.X += digitSpace + digitWidth;
				}
				else if (c == ':')
				{
					// Colon dots sit at 3/10 and 7/10 of the height using integer arithmetic, so
					// height 24 gives offsets 7 and 16; each dot is a square with sides of segment
					// thickness.
					g.FillRectangle(activeBrush,(int)Math.Round(pos.X,0),(int)Math.Round(pos.Y+digitHeight*3/10,0),segmentThickness,segmentThickness);
					g.FillRectangle(activeBrush,(int)Math.Round(pos.X,0),(int)Math.Round(pos.Y+digitHeight*7/10,0),segmentThickness,segmentThickness);
					// Punctuation moves the pen only by the gap plus one dot width, 5 pixels with
					// defaults.
					pos.X += digitSpace + SegmentThickness;
				}
				else if (c == '.' || c == ',')
				{
					// The point is placed at the digit's bottom edge, just below the bottom
					// segment.
					g.FillRectangle(activeBrush,(int)Math.Round(pos.X,0),(int)Math.Round(pos.Y+digitHeight,0),segmentThickness,segmentThickness);
					pos.X += digitSpace + SegmentThickness;
				}
			}
			activeBrush.Dispose();
		}
	}
}
