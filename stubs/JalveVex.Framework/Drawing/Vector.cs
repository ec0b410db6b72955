// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// A point or a size in the plane (double components). Angles are in radians.
	/// </summary>
	[TypeConverter(typeof(VectorConverter))]
	public struct Vector
	{
		double x;
		double y;

		/// <summary>The vector (0, 0).</summary>
		public static readonly Vector Empty = new Vector(0, 0);

		public Vector(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public Vector(Size size) : this(size.Width, size.Height)
		{
		}

		public double X
		{
			get { return x; }
		}

		public double Y
		{
			get { return y; }
		}

		/// <summary>Same as X, for vectors used as sizes.</summary>
		public double Width
		{
			get { return x; }
		}

		/// <summary>Same as Y, for vectors used as sizes.</summary>
		public double Height
		{
			get { return y; }
		}

		/// <summary>
		/// Gets or sets the length; setting it rescales the vector and keeps its direction.
		/// </summary>
		public double Length
		{
			get { return Abs(); }
			set
			{
				double length = Abs();
				if (length != 0)
				{
					x = x * value / length;
					y = y * value / length;
				}
			}
		}

		/// <summary>Direction angle in radians, from the X axis towards the Y axis.</summary>
		public double Rotation
		{
			get { return Math.Atan2(y, x); }
		}

		public double Abs()
		{
			return Math.Sqrt(x * x + y * y);
		}

		/// <summary>The vector turned a quarter turn: (Y, -X).</summary>
		public Vector GetPerpendicular()
		{
			return new Vector(y, -x);
		}

		/// <summary>
		/// Returns the foot of the perpendicular from this point to the line through the two points.
		/// </summary>
		public Vector GetProjection(Vector lineStart, Vector lineEnd)
		{
			Vector d = lineEnd - lineStart;
			double dd = d.x * d.x + d.y * d.y;
			if (dd == 0)
				return lineStart;
			return lineStart + d * (((x - lineStart.x) * d.x + (y - lineStart.y) * d.y) / dd);
		}

		public Vector ConvertUnits(Unit from, Unit to)
		{
			return new Vector(Unit.Convert(x, from, to), Unit.Convert(y, from, to));
		}

		public static Vector FromPolar(double length, double angle)
		{
			return new Vector(length * Math.Cos(angle), length * Math.Sin(angle));
		}

		public static double ToRadians(double degrees)
		{
			return degrees * Math.PI / 180;
		}

		public static double ToDegrees(double radians)
		{
			return radians * 180 / Math.PI;
		}

		public static Vector operator +(Vector a, Vector b)
		{
			return new Vector(a.x + b.x, a.y + b.y);
		}

		public static Vector operator -(Vector a, Vector b)
		{
			return new Vector(a.x - b.x, a.y - b.y);
		}

		public static Vector operator *(Vector v, double k)
		{
			return new Vector(v.x * k, v.y * k);
		}

		public static Vector operator /(Vector v, double k)
		{
			return new Vector(v.x / k, v.y / k);
		}

		public static bool operator ==(Vector a, Vector b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector a, Vector b)
		{
			return !(a == b);
		}

		public static explicit operator Vector(Size size)
		{
			return new Vector(size);
		}

		public static implicit operator PointF(Vector v)
		{
			return new PointF((float)v.x, (float)v.y);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector && this == (Vector)obj;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() * 31);
		}

		/// <summary>Invariant "x;y" text, as in the instrument streams.</summary>
		public override string ToString()
		{
			return x.ToString("R", CultureInfo.InvariantCulture) + ";" + y.ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>Parses the invariant "x;y" text.</summary>
		internal static Vector Parse(string text)
		{
			string[] parts = text.Split(';');
			if (parts.Length != 2)
				throw new FormatException("A vector is written as \"x;y\": " + text);
			return new Vector(double.Parse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture),
				double.Parse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Converts a Vector to and from its invariant "x;y" text.
	/// </summary>
	public class VectorConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
				return Vector.Parse(text);
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Vector)
				return value.ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
