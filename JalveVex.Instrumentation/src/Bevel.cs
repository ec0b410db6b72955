using System;
using System.Drawing;
namespace JalveVex.Instrumentation {
	/// <summary>
	/// <para>Implements control's bevel.</para>
	/// </summary>
	public class Bevel {
		private BevelStyle style;
		private bool outterBorder;
		private bool innerBorder;
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="Bevel"/> class.</para>
		/// </summary>
		public Bevel(BevelStyle style,bool outterBorder,bool innerBorder) {
			this.style=style;
			this.innerBorder=innerBorder;
			this.outterBorder=outterBorder;
		}
		/// <summary>
		/// <para>Returns the margin through which control's workrectangle is padded 
		/// due to bevel styles and border flags.</para>
		/// </summary>
		public int GetMargin() {
			// None gives 0, the single-line styles give 1 and the double and frame styles give 2,
			// plus 1 for each border. For example, DoubleRaised with both borders gives 4.
			int res=0;
			if (style==BevelStyle.None) res=0;
			else if (style==BevelStyle.Flat || style==BevelStyle.Single 
				|| style==BevelStyle.Raised || style==BevelStyle.Lowered) res=1;
			else res=2;
			if (outterBorder) res++;
			if (innerBorder) res++;
			return res;
		}
		/// <summary>
		/// <para>Draws bevel.</para>
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		public void Draw(Graphics g,Rectangle r) {
			if (style!=BevelStyle.None) {
				Point start=r.Location;
				// end is the far corner, which DrawLine includes; Widget passes Size-1, so this is
				// the last pixel.
				Point end=new Point(r.Location.X+r.Size.Width,r.Location.Y+r.Size.Height);
				// The outer border takes the outermost ring, so the bevel lines move in by one.
				if (outterBorder) {
					using (Pen pen=new Pen(Color.Black))
						g.DrawRectangle(pen,r);
					start.X++;
					start.Y++;
					end.X--;
					end.Y--;
				}
				Pen PenLight=new Pen(SystemColors.ControlLightLight);
				Pen PenDark=new Pen(SystemColors.ControlDark);
				Pen P1=null;
				Pen P2=null;
				switch (style) {
					case BevelStyle.Flat:
						P1=PenDark;
						P2=PenDark;
						break;
					case BevelStyle.Single:
						P1=new Pen(Color.Black);
						P2=new Pen(Color.Black);
						break;
					case BevelStyle.Double:
						P1=new Pen(Color.Black);
						P2=new Pen(Color.Black);
						break;
					case BevelStyle.Lowered:
						P1=PenDark;
						P2=PenLight;
						break;
					case BevelStyle.Raised:
						P1=PenLight;
						P2=PenDark;
						break;
					case BevelStyle.DoubleLowered:
						P1=PenDark;
						P2=PenLight;
						break;
					case BevelStyle.DoubleRaised:
						P1=PenLight;
						P2=PenDark;
						break;
					case BevelStyle.FrameLowered:
						P1=PenDark;
						P2=PenLight;
						break;
					case BevelStyle.FrameRaised:
						P1=PenLight;
						P2=PenDark;
						break;
				}
				// P1 draws the top and left edges and P2 the bottom and right; a light P1 reads as
				// raised.
				g.DrawLine(P1,start.X,start.Y,start.X,end.Y);
				g.DrawLine(P1,start.X,start.Y,end.X,start.Y);
				g.DrawLine(P2,start.X,end.Y,end.X,end.Y);
				g.DrawLine(P2,end.X,start.Y,end.X,end.Y);
				if (style==BevelStyle.Double || style==BevelStyle.DoubleRaised || style==BevelStyle.DoubleLowered 
						|| style==BevelStyle.FrameLowered || style==BevelStyle.FrameRaised) {
					// The frame styles swap the colors for the inner ring to form a groove or
					// ridge; the Double styles repeat the same colors.
					if (style==BevelStyle.FrameLowered || style==BevelStyle.FrameRaised) {
						Pen temp=P1;
						P1=P2;
						P2=temp;
					}
					start.X++;
					start.Y++;
					end.X--;
					end.Y--;
					g.DrawLine(P1,start.X,start.Y,start.X,end.Y);
					g.DrawLine(P1,start.X,start.Y,end.X,start.Y);
					g.DrawLine(P2,start.X,end.Y,end.X,end.Y);
					g.DrawLine(P2,end.X,start.Y,end.X,end.Y);
				}
				P1.Dispose();
				P2.Dispose();
				PenLight.Dispose();
				PenDark.Dispose();
				if (innerBorder) {
					// The inner border is drawn one pixel inside the last bevel ring.
					Rectangle rect=new Rectangle(start.X+1,start.Y+1,end.X-start.X-2,end.Y-start.Y-2);
					using (Pen pen=new Pen(Color.Black))
						g.DrawRectangle(pen,rect);
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets a <see cref="BevelStyle"/> value as the bevel style.</para>
		/// </summary>
		public BevelStyle Style {
			get {
				return style;
			}
			set {
				// These setters do not repaint. Changing a Bevel that is already assigned to a
				// Widget shows only after its static layer is rebuilt, for example by assigning
				// Widget.Bevel again.
				style=value;
			}
		}
		/// <summary>
		/// <para>Specifies whether the bevel has an additional border.</para>
		/// </summary>
		public bool OutterBorder {
			get {
				return outterBorder;
			}
			set {
				outterBorder=value;
			}
		}
		/// <summary>
		/// <para>Specifies whether the bevel has an additional inner border.</para>
		/// </summary>
		public bool InnerBorder {
			get {
				return innerBorder;
			}
			set {
				innerBorder=value;
			}
		}
	}
}
