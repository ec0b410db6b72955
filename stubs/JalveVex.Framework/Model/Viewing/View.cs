// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.Drawing;
using System.Drawing.Drawing2D;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Model.Viewing
{
	/// <summary>
	/// Presents a model in a frame: paints it and converts between model units and view pixels.
	/// </summary>
	public abstract class View
	{
		ViewManager manager;
		Zoom zoom = new Zoom(1);

		protected View(ViewManager manager)
		{
			this.manager = manager;
		}

		public ViewManager Manager
		{
			get { return manager; }
		}

		/// <summary>Gets or sets the zoom; setting it repaints.</summary>
		public Zoom Zoom
		{
			get { return zoom; }
			set
			{
				zoom = value;
				if(manager != null)
					manager.Invalidate();
			}
		}

		/// <summary>View pixels per model unit.</summary>
		protected internal virtual double ViewScale
		{
			get { return zoom.Scale; }
		}

		/// <summary>Size of the shown document in view pixels.</summary>
		public virtual Vector Size
		{
			get { return Vector.Empty; }
		}

		/// <summary>Converts a point of the element (model units) to view pixels.</summary>
		public Vector ToView(IElement element, Vector point)
		{
			return point * ViewScale;
		}

		/// <summary>Converts a point in view pixels to model units.</summary>
		public Vector FromView(Vector point)
		{
			return point / ViewScale;
		}

		/// <summary>The element at the point (model units), or null.</summary>
		public virtual IElement GetElementAt(Vector point)
		{
			return null;
		}

		/// <summary>Paints the content; the stream works in model units.</summary>
		public virtual void PaintContent(PaintArguments args)
		{
		}

		/// <summary>
		/// Paints the content and then the manager's tool on the frame's graphics, whose origin is the
		/// document's corner; the clip is not used (all is painted).
		/// </summary>
		public void Paint(Graphics graphics, Rectangle clip)
		{
			GraphicsState state = graphics.Save();
			float k = (float)ViewScale;
			graphics.ScaleTransform(k, k);
			PaintArguments args = new PaintArguments(new GDIPlusStream(graphics), VectorRectangle.Empty);
			PaintContent(args);
			if(manager != null && manager.Tool != null)
				manager.Tool.Paint(args);
			graphics.Restore(state);
		}

		/// <summary>Called when the manager replaces this view.</summary>
		protected internal virtual void Detach()
		{
		}
	}

	/// <summary>
	/// A view that shows nothing.
	/// </summary>
	public class EmptyView : View
	{
		public EmptyView(ViewManager manager) : base(manager)
		{
		}
	}
}
