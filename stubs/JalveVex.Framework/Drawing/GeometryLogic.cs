// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// Plane geometry helpers. Angles are in radians, turning from the X axis towards the Y axis.
	/// </summary>
	public static class GeometryLogic
	{
		/// <summary>Turns the point about the center by the angle.</summary>
		public static Vector RotateVector(Vector point, Vector center, double angle)
		{
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			Vector d = point - center;
			return new Vector(center.X + d.X * cos - d.Y * sin, center.Y + d.X * sin + d.Y * cos);
		}

		/// <summary>
		/// Distance from the center of the ellipse inscribed in the bounds to its edge, in the direction of the angle.
		/// </summary>
		public static double GetEllipseRadius(VectorRectangle bounds, double angle)
		{
			double a = Math.Abs(bounds.Width) / 2;
			double b = Math.Abs(bounds.Height) / 2;
			if (a == 0 || b == 0)
				return 0;
			double bc = b * Math.Cos(angle);
			double @as = a * Math.Sin(angle);
			return a * b / Math.Sqrt(bc * bc + @as * @as);
		}

		/// <summary>The smallest rectangle holding all the points.</summary>
		public static VectorRectangle GetPolygonBox(Vector[] points)
		{
			if (points == null || points.Length == 0)
				return VectorRectangle.Empty;
			double minX = points[0].X, minY = points[0].Y, maxX = minX, maxY = minY;
			foreach (Vector p in points)
			{
				minX = Math.Min(minX, p.X);
				minY = Math.Min(minY, p.Y);
				maxX = Math.Max(maxX, p.X);
				maxY = Math.Max(maxY, p.Y);
			}
			return new VectorRectangle(minX, minY, maxX - minX, maxY - minY);
		}

		/// <summary>Tells whether the point lies inside the polygon (even-odd rule).</summary>
		public static bool IsIncludePoint(Vector[] polygon, Vector point)
		{
			bool inside = false;
			for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
			{
				Vector a = polygon[i], b = polygon[j];
				if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// The rotation about the center that turns the direction at the angle onto the Y axis (direction pi/2), i.e. a
		/// turn by pi/2 - angle. An angle of pi/2 gives the identity.
		/// </summary>
		public static Matrix GetTransformMatrix(Vector center, double angle)
		{
			Matrix matrix = new Matrix();
			matrix.RotateAt((float)Vector.ToDegrees(Math.PI / 2 - angle), center);
			return matrix;
		}

		/// <summary>Applies the matrix to the point.</summary>
		public static Vector MultiplyVector(Vector point, Matrix matrix)
		{
			float[] m = matrix.Elements;
			return new Vector(m[0] * point.X + m[2] * point.Y + m[4], m[1] * point.X + m[3] * point.Y + m[5]);
		}
	}
}
