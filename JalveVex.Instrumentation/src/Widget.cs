using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using JalveVex.Instrumentation.Design;
using System.Reflection;
using Microsoft.Win32;
namespace JalveVex.Instrumentation {
	/// <summary>
	///	Provides basic Control functionality for controls derived from it as well as using System.Drawing.Bitmaps as laxers helping to smooth control redrow.
	///	<para>Inherits from System.Windows.Forms.Control</para>
	///	<para>See Also: JalveVex.Instrumentation object model: <see cref="Widget"/></para>
	///	</summary>
	public abstract class Widget: Control {
        private IContainer components;
		private Bitmap staticLayer;
		private Bitmap buffer;
		/// <summary>
		/// The bitmaps are freed whether or not disposing is true; the components container is
		/// freed only on an explicit Dispose.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components!=null) components.Dispose();
			if (buffer!=null) {
				buffer.Dispose();
				buffer=null;
			}
			if (staticLayer!=null) {
				staticLayer.Dispose();
				staticLayer=null;
			}
			base.Dispose(disposing);
		}
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

		private bool updateStatic=true;
		/// <summary>
		/// Static, so it is shared by every Widget in the process: the check and any notice run at
		/// most once per process, on the first paint of any widget.
		/// </summary>
		private static bool validated;
		Bevel bevel=new Bevel(BevelStyle.None,false,false);
		/// <summary>
		/// <para>Initializes a new instance of the <b>Widget</b> class.</para>
		/// </summary>
		protected Widget() {
            InitializeComponent();
        }
		/// <summary>
		/// <para>Gets or sets the bevel that frames the <b>Widget</b> control.</para>
		/// </summary>
		public Bevel Bevel {
			get { return bevel; }
			set {
				bevel=value;
				InvalidateStatic();
			}
		}
		/// <summary>
		/// <para>Gets a <see cref="Rectangle"/> structure that represents the client rectangle where 
		/// all user-controlled widgets should be placed.</para>
		/// </summary>
		protected virtual Rectangle WorkRectangle {
			get {
				Rectangle r=new Rectangle(0,0,Size.Width,Size.Height);
				// For example, a 100x100 control with a margin of 3 gives a work rectangle of
				// (3,3,94,94).
				int margin=bevel.GetMargin();
				r.Inflate(-margin,-margin);
				return r;
			}
		}
		/// <summary>
		/// <para>Gets a <see cref="Size"/> structure that represents a default control's size.</para>
		/// </summary>
		protected virtual Size DefaultControlSize {
			get {
				return new Size(100,100);
			}
		}
		/// <summary>
		/// <para>Overrides <b>Control.DefaultSize</b> with <see cref="DefaultControlSize"/>.</para>
		/// </summary>
		protected override Size DefaultSize {
			get { return DefaultControlSize; }
		}
		/// <summary>
		/// <para>Override this method in derived classes to draw static image layer
		/// for your control. Every time control redrows itself this static layer is used instead
		/// of calling DrawStatic recursively to increase performance. Call InvalidateStatic method
		/// and you static layer will be updated in system resize event as well.</para>
		/// <para>The static layer works fine if your control does bot change dramatically
		/// inside of client rectangle.</para>
		/// </summary>
		/// <param name="g"><para>Graphics object to draw.</para></param>
		protected virtual void DrawStatic(Graphics g) {}
		/// <summary>
		/// <para>Override this method in derived classes to draw dynamic image layer for
		/// your control. This image will be copied to top of his layers after each 
		/// system redraw. Use this method to draw user controlable layer of your control such 
		/// as Needle.</para>
		/// </summary>
		/// <param name="g"><para>Graphics object to draw.</para></param>
		protected virtual void DrawDynamic(Graphics g) {}
		/// <summary>
		/// <para>Invalidates control static layer rendering.</para>
		/// </summary>
		protected void InvalidateStatic() {
			// Disposing the layer makes OnPaint allocate a new one at the current size, and
			// updateStatic makes OnPaint redraw it.
			updateStatic=true;
			if (staticLayer!=null) {
				staticLayer.Dispose();
				staticLayer=null;
			}
			Invalidate();
		}
		/// <summary>
		/// <para>Override this method to make your own bevel drawing.</para>
		/// </summary>
		/// <param name="g"><para>Graphics object to draw.</para></param>
		protected virtual void DrawBevel(Graphics g){
			// DrawRectangle covers x through x+width, so the size is reduced by one to keep the
			// right and bottom edges inside the bitmap.
			bevel.Draw(g,new Rectangle(0,0,Size.Width-1,Size.Height-1));
		}
		/// <summary>
		/// <para>Overrides <b>Control.OnPaint</b>(<paramref name="pe"/>).</para>
		/// </summary>
		/// <param name="pe"><para>Overrided parameter.</para></param>
		protected override void OnPaint(PaintEventArgs pe) {
			if (!validated) {
				// The notice is only considered at design time; at run time needAbout starts false
				// and nothing is shown.
				bool needAbout=Site!=null && Site.DesignMode;
				try {
					Assembly ass=typeof(Widget).Assembly;
					string fileName=ass.GetName().Name.ToLower()+".dll";
					byte[] input=System.Text.Encoding.ASCII.GetBytes(fileName);
					HashAlgorithm hash= new SHA1CryptoServiceProvider();
					byte[] fileHash=hash.ComputeHash(input);
					RegistryKey jalveVexKey = Registry.CurrentUser.OpenSubKey(@"Software\alvaTix.Net");
					byte[] key=(byte[])jalveVexKey.GetValue("Instrumentation Widgets for Mobile Devices (CF 2.0)");
					if (key.Length==20) {
						int i=0;
						for(;i<fileHash.Length;i++) {
							if (i>=key.Length) break;
							if (fileHash[i]!=key[i]) break;
						}
						if(i==20) needAbout=false;
					}
				}
				catch{}
				// This is set before the notice is shown, so a paint while the notice is open does
				// not show it again: the notice appears once per process, not once per paint.
				validated=true;
				if (needAbout) {
					using(AboutForm frm=new AboutForm())
						frm.ShowDialog();
				}
			}
			base.OnPaint(pe);
			// Both bitmaps are created lazily at the current size; OnResize drops them so they
			// always match the control.
			if (buffer==null)
				buffer=new Bitmap(Width,Height);
			if (staticLayer==null)
				staticLayer=new Bitmap(Width,Height);
			if (updateStatic) {
				Graphics gstat=Graphics.FromImage(staticLayer);
				// A new bitmap starts transparent, so it is filled with BackColor first. The bevel
				// is drawn after DrawStatic so that it stays on top.
				using(SolidBrush back=new SolidBrush(BackColor))
					gstat.FillRectangle(back,0,0,Width,Height);
				DrawStatic(gstat);
				DrawBevel(gstat);
				gstat.Dispose();
				updateStatic=false;
			}
			{
				Graphics g=Graphics.FromImage(buffer);
				// Copying the whole static layer erases the previous frame's dynamic drawing
				// before DrawDynamic runs again.
				g.DrawImage(staticLayer,0,0);
				DrawDynamic(g);
				// One blit to the screen keeps the control flicker-free; the empty
				// OnPaintBackground relies on this covering every pixel.
				pe.Graphics.DrawImage(buffer,0,0);
				g.Dispose();
			}
		}
		#region Standard code
		/// <summary>
		/// <para>Canceles system background redrow routine.</para>
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e) {}
		/// <summary>
		/// <para>Overrides <b>Control.OnResize()</b>(<paramref name="e"/>).</para>
		/// </summary>
		/// <param name="e"><para>Control parameter.</para></param>
		protected override void OnResize(EventArgs e) {
			if (buffer!=null) {
				buffer.Dispose();
				buffer=null;
			}
			if (staticLayer!=null) {
				staticLayer.Dispose();
				staticLayer=null;
			}
			InvalidateStatic();
			base.OnResize(e);
		}
		/// <summary>
		/// <para>Returns rounded (Truncate.X(Math.Round(<paramref name="value"/>, 0)). Usefull for VB.Net.</para>
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected int Round(decimal value) {
			// Math.Round on decimal rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
			return (int) Math.Round(value,0);
		}
		public override Color BackColor {
			get { return base.BackColor; }
			set {
				// Setting the same color does not rebuild the static layer.
				if (base.BackColor!=value) {
					base.BackColor=value;
					InvalidateStatic();
				}
			}
		}
		#endregion
	}
}
