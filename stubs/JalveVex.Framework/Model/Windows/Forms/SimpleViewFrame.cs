// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model.Viewing;
using View = JalveVex.Framework.Model.Viewing.View;

namespace JalveVex.Framework.Model.Windows.Forms
{
	/// <summary>
	/// A double-buffered control that shows the view of its manager and passes the mouse to its tool.
	/// </summary>
	public class SimpleViewFrame : Control
	{
		ViewManager manager;

		public SimpleViewFrame()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			manager = new ViewManager(this);
		}

		public ViewManager Manager
		{
			get { return manager; }
		}

		public View View
		{
			get { return manager.View; }
		}

		/// <summary>Where the document is shown, in control pixels: from (0,0) to its size at the zoom.</summary>
		public VectorRectangle ViewRectangle
		{
			get { return new VectorRectangle(Vector.Empty, View.Size); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			View.Paint(e.Graphics, e.ClipRectangle);
		}

		/// <summary>Mouse data for the tool: the point in model units.</summary>
		MouseArguments CreateArguments(MouseButtons button, int x, int y)
		{
			VectorRectangle r = ViewRectangle;
			Vector point = View.FromView(new Vector(x - r.Left, y - r.Top));
			return new MouseArguments(button, (ModifierKeys & Keys.Control) != 0, point.X, point.Y);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			Capture = true;
			manager.Tool.MouseDown(CreateArguments(e.Button, e.X, e.Y));
			Cursor = manager.Tool.GetCursor();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			manager.Tool.MouseMove(CreateArguments(e.Button, e.X, e.Y));
			Cursor = manager.Tool.GetCursor();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Capture = false;
			manager.Tool.MouseUp(CreateArguments(e.Button, e.X, e.Y));
			Cursor = manager.Tool.GetCursor();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Point p = PointToClient(MousePosition);
			manager.Tool.MouseLeave(CreateArguments(MouseButtons, p.X, p.Y));
		}
	}
}
