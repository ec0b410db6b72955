/*
 * Draws a row of Divisions equal LED blocks along the control's main axis and lights them in
 * proportion to Value. The static layer paints every block in the inactive colour bands. The
 * dynamic layer then paints the first Round(ValueToPercent(Value)*Divisions) blocks on top in the
 * active bands. Both layers go through DrawLevel, which colours each block with the first section
 * whose MaximumPercent covers that block's position.
 */
using JalveVex.Instrumentation;
using JalveVex.Instrumentation.Mathematics;
using System.Drawing;

namespace JalveVex.Instrumentation
{
	public class Level : LinearControl
	{
		public Level()
		{
			
		}

		public int Divisions
		{
			get
			{
				return divisions;
			}
			set
			{
				if (this.divisions != value)
				{
					this.divisions = value;
					InvalidateStatic();
				}
			}
		}

		public int Space
		{
			get
			{
				return space;
			}
			set
			{
				// A negative gap is ignored and the old value stays.
				if (this.space != value && value >= 0)
				{
					this.space = value;
					InvalidateStatic();
				}
			}
		}

		public ColorSection[] ActiveColorSection
		{
			get
			{
				return activeColorSection;
			}
			set
			{
				// Null or empty input becomes one black section reaching 100, so the stored array
				// is never null or empty.
				if (value == null || value.Length == 0)
				{
					value = new ColorSection[1] {new ColorSection(Color.Black,100)};
				}
				activeColorSection = value;
				InvalidateStatic();
			}
		}

		public ColorSection[] InactiveColorSection
		{
			get
			{
				return inactiveColorSection;
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					value = new ColorSection[1] {new ColorSection(Color.Black,100)};
				}
				inactiveColorSection = value;
				InvalidateStatic();
			}
		}

		#region Private

		private int divisions = 10;
		private int space = 1;

        /// <summary>
        /// Sections must rise by MaximumPercent because GetColor takes the first match: with these,
        /// blocks up to 50 % are lime, up to 80 % yellow and the rest red.
        /// </summary>
        private ColorSection[] activeColorSection = new ColorSection[]
													{new ColorSection(Color.Lime,50),
													new ColorSection(Color.Yellow,80),
													new ColorSection(Color.Red,100)};
		
		private ColorSection[] inactiveColorSection = new ColorSection[]
													{new ColorSection(Color.DarkGreen,50),
													new ColorSection(Color.Olive,80),
													new ColorSection(Color.Firebrick,100)};

		private void DrawLevel(Graphics g, ColorSection[] sections, int count)
		{
			// direction is -1 for a reversed scale, which makes block offsets and sizes run back
			// from the far end; PositiveRectangle later turns the negative sizes into normal
			// rectangles.
			int direction = ReverseScale ? -1 : 1;

			Vector topLeft = new Vector(WorkRectangle.X, WorkRectangle.Y);
			Vector size = new Vector(WorkRectangle.Width, WorkRectangle.Height);
			// Block length shares out the length minus both indents among Divisions blocks with
			// Space between them, cut to whole pixels. Example: length 200, Indent 5, Space 1,
			// Divisions 10 gives 191/10 - 1 = 18.1, so 18.
			Vector ledSize = new Vector(Direction,(int)(direction*((size[Direction] - 2*Indent + Space)/Divisions - Space)), BarWidth);
			// Pixels left over after the cut; in the example 191 - 19*10 = 1.
			int lightDiff = (int)(size[Direction] - 2*Indent + Space - (direction*ledSize[Direction]+Space) * Divisions);
			Vector start = new Vector(Direction,topLeft[Direction]+Indent*direction+(ReverseScale?size[Direction]:0)-direction,CenterLine-BarWidth/2m);

			for (int i = 0; i < count; i++)
			{
				Vector ledPos = new Vector(Direction,start[Direction]+i*(ledSize[Direction]+direction*Space),start.GetSecondaryValue(Direction)); 
				VectorRectangle ledRect;

				// Leftover pixels go one each to the first lightDiff blocks, which grow one pixel
				// longer, and later blocks shift by the whole remainder. In the example block 0
				// covers offsets 1 to 19 and block 1 starts at 21, so the gap of 1 is kept.
				if (i >= lightDiff)
				{
					ledRect = new VectorRectangle(new Vector(Direction,ledPos[Direction]+direction*(lightDiff+1),ledPos.GetSecondaryValue(Direction)),new Vector(Direction,ledSize[Direction],ledSize.GetSecondaryValue(Direction)));
				}
				else
				{
					ledRect = new VectorRectangle(new Vector(Direction,ledPos[Direction]+direction*(i+1),ledPos.GetSecondaryValue(Direction)),new Vector(Direction,ledSize[Direction]+direction,ledSize.GetSecondaryValue(Direction)));
				}

				// Colour is chosen from the block's upper end in percent: block i of 10 maps to
				// (i+1)*10.
				using (SolidBrush brush = new SolidBrush(GetColor((i+1)/(decimal)Divisions*100,sections)))
					g.FillRectangle(
					brush,
					ledRect.PositiveRectangle().Round()
					);
			}
		}

		protected override void DrawDynamic(Graphics g)
		{
			// Lit blocks are drawn over the inactive ones that DrawStatic painted.
			DrawLevel(g, ActiveColorSection, Round(ValueToPercent(Value)*Divisions));

			base.DrawDynamic(g);
		}		

		protected override void DrawStatic(Graphics g)
		{
			base.DrawStatic (g);

			DrawLevel(g, InactiveColorSection, Divisions);
		}

		/// <summary>
		/// Returns black when no section reaches the value.
		/// </summary>
		private Color GetColor(decimal curentValue, ColorSection[] sections)
		{
			foreach(ColorSection cs in sections)
			{
				if (cs.MaximumPercent >= curentValue)
				{
					return cs.Color;
				}
			}
			return Color.Black;
		}

		protected override Size DefaultControlSize
		{
			get
			{
				return new Size(200,100);
			}
		}

		#endregion

	}
}
