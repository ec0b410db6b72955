using System;
using System.Drawing;
using JalveVex.Instrumentation.Mathematics;
namespace JalveVex.Instrumentation {
	/// <summary>
	/// <para>Base class for Toggle and future classes of switches.</para>
	/// </summary>
	public abstract class SwitchBase : Widget{
		private bool _checked=false;
		private Orientation orientation=Orientation.Vertical;
		private bool reverse=false;
		/// <summary>
		/// <para>Occurs when <see cref="Checked"/> property is changed.</para>
		/// </summary>
		public event EventHandler CheckedChanged;
		/// <summary>
		/// 	<para>Invokes all sbscribers of <b>CheckedChanged</b> event.</para>
		/// </summary>
		/// <param name="e"><para>Event data.</para></param>
		protected virtual void OnCheckedChanged(EventArgs e) {
			if (CheckedChanged!=null) CheckedChanged(this,e);
		}
		/// <summary>
		/// <para>Checks if point (X,Y) is in "checked" position.</para>
		/// </summary>
		/// <param name="x"><para>Point X coordinate.</para></param>
		/// <param name="y"><para>Point Y coordinate.</para></param>
		/// <returns></returns>
		protected virtual bool IsCheckedPoint(int x,int y) {
			// ^ binds more loosely than <, so this is (coordinate < half) XOR Reverse. For a
			// vertical toggle it compares Y: with a work height of 94, a click at y=30 gives
			// 30<47, so Checked is true unless Reverse is set.
			return new Vector(x,y).GetSecondaryValue(Direction)<new Vector(WorkRectangle.Width,WorkRectangle.Height).GetSecondaryValue(Direction)/2^Reverse;
		}
		/// <summary>
		/// <para>Overrides Control.OnMouseDown(<paramref name="mevent"/>).</para>
		/// </summary>
		/// <param name="mevent"></param>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs mevent) {
			// Only the left button changes the state. The base is called afterwards, so MouseDown
			// handlers see the new Checked value.
			if (mevent.Button==System.Windows.Forms.MouseButtons.Left)
				Checked=IsCheckedPoint(mevent.X,mevent.Y);
			base.OnMouseDown (mevent);
		}
		/// <summary>
		/// <para>Overrides Control.OnMouseMove(<paramref name="e"/>).</para>
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e) {
			// While the mouse is captured, dragging back and forth across the midline flips the
			// switch.
			if (Capture)
				Checked=IsCheckedPoint(e.X,e.Y);
			base.OnMouseMove (e);
		}
		/// <summary>
		/// <para>Gets or sets value of toggle position.</para>
		/// </summary>
		public bool Checked {
			get { return _checked;}
			set {
				// CheckedChanged is raised only on a real change, so repeated moves within the
				// same half raise no events.
				if (_checked!=value) {
					_checked=value;
					// The position is painted in the dynamic layer, so a plain Invalidate is
					// enough.
					Invalidate();
					OnCheckedChanged(new EventArgs());
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets orientation of the toggle. Toggle will be 
		/// switching along its trusting direction.</para>
		/// </summary>
		public Orientation Orientation {
			get {
				return orientation;
			}
			set {
				if (value!=orientation) {
					orientation=value;
					InvalidateStatic();
				}
			}
		}
		/// <summary>
		/// <para>Returns <see cref="JalveVex.Instrumentation.Mathematics.Direction.Y"/> 
		/// if the toggle is horizontal and <see cref="JalveVex.Instrumentation.Mathematics.Direction.X"/>
		/// if it is vertical.</para>
		/// </summary>
		protected JalveVex.Instrumentation.Mathematics.Direction Direction {
			get {
				// The naming is inverted on purpose. With Direction.Y, Vector(Direction, a, b)
				// stores a in Y and b in X, which transposes layout code written for a vertical
				// toggle.
				if (Orientation==Instrumentation.Orientation.Horizontal) return Mathematics.Direction.Y;
				return Mathematics.Direction.X;
			}
		}
		/// <summary>
		/// <para>Gets or sets trust direction for the toggle. If true, the
		/// checked and unchecked positions are swapped.</para>
		/// </summary>
		public bool Reverse {
			get {
				return reverse;
			}
			set {
				if (value!=reverse) {
					reverse=value;
					InvalidateStatic();
				}
			}
		}
	}
	/// <summary>
	/// <para>Implements JalveVex.Instrumentation toggle switch.</para>
	/// <para>Inherits from <see cref="SwitchBase"/></para>
	/// <para>See Also: JalveVex.Instrumentation object model: <see cref="Toggle"/></para>
	/// </summary>
	public class Toggle : SwitchBase {
		private Size ledSize=new Size(20,10);
		private Color activeLedColor=Color.LightGreen;
		private Color inactiveLedColor=Color.Green;
		private FaceStyle faceStyle=FaceStyle.RaisedNotch;
		private Color faceColor=Color.DarkGray;
		private Color notchLightColor=Color.FromKnownColor(KnownColor.ControlLightLight);
		private Color notchDarkColor=Color.Gray;
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="Toggle"/> class.</para>
		/// </summary>
		public Toggle() {
			BackColor=Color.DimGray;
		}
		/// <summary>
		/// <para>Overrides Widget.DrawStatic(<paramref name="g"/>).</para>
		/// </summary>
		/// <param name="g"><para>Graphics object to draw.</para></param>
		protected override void DrawStatic(Graphics g) {
			base.DrawStatic(g);
			using (SolidBrush brush=new SolidBrush(BackColor))
				g.FillRectangle(brush,WorkRectangle);
		}
		/// <summary>
		/// <para>Overrides Widget.DrawDynamic(<paramref name="g"/>).</para>
		/// </summary>
		/// <param name="g"><para>Graphics object to draw.</para></param>
		protected override void DrawDynamic(Graphics g) {
			base.DrawDynamic(g);
			// This is Checked XOR Reverse. When true, the face sits in the first half of the
			// travel.
			bool isDown=(Checked && !Reverse) || (!Checked && Reverse);
			Rectangle r=WorkRectangle;
			// Building these with Direction puts X across the toggle and Y along its travel in
			// both orientations. Wrapping the result with Direction again swaps the axes back to
			// screen coordinates, because the swap undoes itself.
			Vector start=new Vector(Direction,r.X,r.Y);
			Vector size=new Vector(Direction,r.Width,r.Height);
			Vector start2,size2,ledStart,ledSize;
			Pen pf=new Pen(NotchLightColor);
			Pen pd=new Pen(NotchDarkColor);
			// The face covers half of the travel. For example, with a length of 94 it is 47 long
			// and starts either at start.Y or at start.Y+47.
			size2=new Vector(Direction,size.Width,size.Height/2);
			if (isDown) start2=new Vector(Direction,start.X,start.Y);
			else start2=new Vector(Direction,start.X,start.Y+size.Height/2);
			using (SolidBrush brush=new SolidBrush(FaceColor))
				g.FillRectangle(brush,Round(start2.X),Round(start2.Y),Round(size2.Width),Round(size2.Height));
			// Two light lines on the top and left edges and two dark lines on the bottom and right
			// edges give the face a raised edge two pixels thick.
			g.DrawLine(pf,(int)start2.X,(int)start2.Y,(int)(start2.X+size2.Width),(int) start2.Y);
			g.DrawLine(pf,(int)start2.X,(int)start2.Y,(int)start2.X,(int) (start2.Y+size2.Height));
			g.DrawLine(pf,(int)(start2.X+1),(int)(start2.Y+1),(int)(start2.X+size2.Width-1),(int) (start2.Y+1));
			g.DrawLine(pf,(int)(start2.X+1),(int)(start2.Y+1),(int)(start2.X+1),(int)(start2.Y+size2.Height-1));
			g.DrawLine(pd,(int)(start2.X+size2.Width),(int)(start2.Y+size2.Height),(int)(start2.X+size2.Width),(int) start2.Y);
			g.DrawLine(pd,(int)(start2.X+size2.Width),(int)(start2.Y+size2.Height),(int)start2.X,(int) (start2.Y+size2.Height));
			g.DrawLine(pd,(int)(start2.X+size2.Width-1),(int)(start2.Y+size2.Height-1),(int)(start2.X+size2.Width-1),(int) (start2.Y+1));
			g.DrawLine(pd,(int)(start2.X+size2.Width-1),(int)(start2.Y+size2.Height-1),(int)(start2.X+1),(int) (start2.Y+size2.Height-1));
			// RaisedNotch swaps the pens, which inverts the color order of each notch's line pair.
			if (faceStyle==FaceStyle.RaisedNotch) {
				pd.Dispose();
				pd=new Pen(NotchLightColor);
				pf.Dispose();
				pf=new Pen(NotchDarkColor);
			}
			Brush b;
			// The LED is centered across the toggle and placed 3 px inside one end of the face.
			// For example, a width of 34 and an LED width of 20 give an offset of 7.
			if (Checked) {
				if (Reverse)
					ledStart=new Vector(Direction,start.X+size.Width/2-LedSize.Width/2,start.Y+size.Y-3-LedSize.Height);
				else ledStart=new Vector(Direction,start.X+size.Width/2-LedSize.Width/2,start.Y+3);
				b=new SolidBrush(activeLedColor);
			}
			else {
				if (Reverse)
					ledStart=new Vector(Direction,start.X+size.Width/2-LedSize.Width/2,start.Y+size.Height/2-3-LedSize.Height);
				else ledStart=new Vector(Direction,start.X+size.Width/2-LedSize.Width/2,start.Y+size.Height/2+3);
				b=new SolidBrush(inactiveLedColor);
			}
			// The LED's width runs across the toggle and its height along it, in either
			// orientation.
			ledSize=new Vector(Direction,LedSize.Width,LedSize.Height);
			g.FillRectangle(b,Round(ledStart.X),Round(ledStart.Y),Round(ledSize.X),Round(ledSize.Y));
			b.Dispose();
			if (FaceStyle!=FaceStyle.Smooth) {
				// maxY is the limit along the travel and ticY is the position of the first notch.
				// With start.Y=0, a length of 100, an LED 10 long, no Reverse and isDown, notches
				// fall at 18, 21 … 48, which is 11 notches.
				decimal maxY;
				decimal ticY;
				if (Reverse) {
					maxY=size.Height/2-5-LedSize.Height;
					ticY=start.Y+5;
				}
				else {
					maxY=size.Height/2-2;
					ticY=start.Y+8+LedSize.Height;
				}
				// When the face is in the second half, both bounds move along by half the length.
				if (!isDown) {
					maxY+=size.Height/2;
					ticY+=size.Height/2;
				}
				while (ticY<=maxY) {
					ledStart=new Vector(Direction,start.X+3,ticY);
					// ledSize is reused here as the line's end point; each notch spans from 3 px
					// to 4 px inside the two sides.
					ledSize=new Vector(Direction,start.X+size.Width-4,ticY);
					g.DrawLine(pd,(int)ledStart.X,(int)ledStart.Y,(int)ledSize.X,(int)ledSize.Y);
					ledStart=new Vector(Direction,start.X+3,ticY+1);
					ledSize=new Vector(Direction,start.X+size.Width-4,ticY+1);
					g.DrawLine(pf,(int)ledStart.X,(int)ledStart.Y,(int)ledSize.X,(int)ledSize.Y);
					ticY+=3;
				}
			}
			pd.Dispose();
			pf.Dispose();
		}
		/// <summary>
		/// <para>Gets or sets size of led.</para>
		/// </summary>
		public Size LedSize {
			get { return ledSize;}
			set {
				if (ledSize!=value) {
					ledSize=value;
					// The LED is drawn in the dynamic layer, so the static layer is kept.
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets color of the led in active state.</para>
		/// </summary>
		public Color ActiveLedColor {
			get {
				return activeLedColor;
			}
			set {
				if (activeLedColor!=value) {
					activeLedColor=value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets color of the led in inactive state.</para>
		/// </summary>
		public Color InactiveLedColor {
			get {
				return inactiveLedColor;
			}
			set {
				if (inactiveLedColor!=value) {
					inactiveLedColor=value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets the <see cref="FaceStyle"/> for the toggle.</para>
		/// </summary>
		public FaceStyle FaceStyle {
			get { return faceStyle;}
			set {
				if (faceStyle!=value) {
					faceStyle=value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets color of the face.</para>
		/// </summary>
		public Color FaceColor {
			get {
				return faceColor;
			}
			set {
				if (faceColor!=value) {
					faceColor=value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets color of the notches' light sides.</para>
		/// </summary>
		public Color NotchLightColor {
			get { return notchLightColor;}
			set {
				if (notchLightColor!=value) {
					notchLightColor=value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets color of the notches' dark sides.</para>
		/// </summary>
		public Color NotchDarkColor {
			get { return notchDarkColor;}
			set {
				if (notchDarkColor!=value) {
					notchDarkColor=value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Overrides Widget.DefaultControlSize.</para>
		/// </summary>
		protected override Size DefaultControlSize {
			get {
				return new Size(40,100);
			}
		}
	}
}
