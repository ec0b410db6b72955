// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Drawing;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// A rectangle given by its location and size (double components). Width and height may be negative.
	/// </summary>
	public struct VectorRectangle
	{
		double x;
		double y;
		double width;
		double height;

		/// <summary>The rectangle (0, 0, 0, 0).</summary>
		public static readonly VectorRectangle Empty = new VectorRectangle(0, 0, 0, 0);

		public VectorRectangle(double x, double y, double width, double height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public VectorRectangle(Vector location, Vector size) : this(location.X, location.Y, size.X, size.Y)
		{
		}

		public Vector Location
		{
			get { return new Vector(x, y); }
		}

		public Vector Size
		{
			get { return new Vector(width, height); }
		}

		public double Width
		{
			get { return width; }
		}

		public double Height
		{
			get { return height; }
		}

		public double Left
		{
			get { return x; }
		}

		public double Top
		{
			get { return y; }
		}

		public double Right
		{
			get { return x + width; }
		}

		public double Bottom
		{
			get { return y + height; }
		}

		public Vector Center
		{
			get { return new Vector(x + width / 2, y + height / 2); }
		}

		public Vector TopLeft
		{
			get { return new Vector(Left, Top); }
		}

		public Vector TopRight
		{
			get { return new Vector(Right, Top); }
		}

		public Vector BottomLeft
		{
			get { return new Vector(Left, Bottom); }
		}

		public Vector BottomRight
		{
			get { return new Vector(Right, Bottom); }
		}

		/// <summary>
		/// Returns the same area with a non-negative width and height.
		/// </summary>
		public VectorRectangle GetPositiveRectangle()
		{
			return new VectorRectangle(Math.Min(x, x + width), Math.Min(y, y + height), Math.Abs(width), Math.Abs(height));
		}

		/// <summary>
		/// Tells whether the point lies inside the rectangle or on its border.
		/// </summary>
		public bool Contains(Vector point)
		{
			VectorRectangle r = GetPositiveRectangle();
			return point.X >= r.Left && point.X <= r.Right && point.Y >= r.Top && point.Y <= r.Bottom;
		}

		public static implicit operator RectangleF(VectorRectangle r)
		{
			return new RectangleF((float)r.x, (float)r.y, (float)r.width, (float)r.height);
		}
	}
}
