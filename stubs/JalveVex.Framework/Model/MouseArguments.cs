// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.Windows.Forms;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Model
{
	/// <summary>
	/// A mouse event of a view: X and Y are the point in model units.
	/// </summary>
	public class MouseArguments
	{
		MouseButtons button;
		bool ctrl;
		double x;
		double y;

		public MouseArguments(MouseButtons button, bool ctrl, double x, double y)
		{
			this.button = button;
			this.ctrl = ctrl;
			this.x = x;
			this.y = y;
		}

		public MouseButtons Button
		{
			get { return button; }
		}

		/// <summary>True when the Ctrl key was down.</summary>
		public bool Ctrl
		{
			get { return ctrl; }
		}

		public double X
		{
			get { return x; }
		}

		public double Y
		{
			get { return y; }
		}

		/// <summary>
		/// The mouse point in model units. All elements of a model share its coordinates, so the
		/// element (which may be null) does not change the result.
		/// </summary>
		public Vector GetPosition(IElement element)
		{
			return new Vector(x, y);
		}
	}
}
