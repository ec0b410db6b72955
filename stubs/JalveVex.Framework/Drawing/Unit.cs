// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.ComponentModel;
using System.Globalization;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// A unit of length. K is its size in the internal unit (1/300 inch), the unit of all model coordinates.
	/// </summary>
	[TypeConverter(typeof(UnitConverter))]
	public sealed class Unit
	{
		static readonly Unit internalUnit = new Unit("InternalUnit", "iu", 1);
		static readonly Unit pixel = new Unit("Pixel", "px", 300.0 / 96);
		static readonly Unit inch = new Unit("Inch", "in", 300);
		static readonly Unit centimeter = new Unit("Centimeter", "cm", 300 / 2.54);
		static readonly Unit millimeter = new Unit("Millimeter", "mm", 30 / 2.54);
		static readonly Unit point = new Unit("Point", "pt", 300.0 / 72);
		internal static readonly Unit[] All = { internalUnit, pixel, inch, centimeter, millimeter, point };

		readonly string name;
		readonly string shortName;
		readonly double k;

		Unit(string name, string shortName, double k)
		{
			this.name = name;
			this.shortName = shortName;
			this.k = k;
		}

		/// <summary>The model unit, 1/300 inch.</summary>
		public static Unit InternalUnit
		{
			get { return internalUnit; }
		}

		/// <summary>1/96 inch.</summary>
		public static Unit Pixel
		{
			get { return pixel; }
		}

		public static Unit Inch
		{
			get { return inch; }
		}

		public static Unit Centimeter
		{
			get { return centimeter; }
		}

		public static Unit Millimeter
		{
			get { return millimeter; }
		}

		/// <summary>1/72 inch.</summary>
		public static Unit Point
		{
			get { return point; }
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>The suffix of the unit in expressions ("px", "cm", ...).</summary>
		public string ShortName
		{
			get { return shortName; }
		}

		/// <summary>Size of the unit in internal units.</summary>
		public double K
		{
			get { return k; }
		}

		public static double Convert(double value, Unit from, Unit to)
		{
			return value * from.k / to.k;
		}

		/// <summary>Returns the unit with this short name, or null.</summary>
		public static Unit FromShortName(string shortName)
		{
			foreach (Unit unit in All)
				if (unit.shortName == shortName)
					return unit;
			return null;
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// Converts a Unit to and from its name ("Pixel", "Centimeter").
	/// </summary>
	public class UnitConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);
			foreach (Unit unit in Unit.All)
				if (unit.Name == text.Trim())
					return unit;
			throw new FormatException("Unknown unit: " + text);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Unit)
				return ((Unit)value).Name;
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(Unit.All);
		}
	}

	/// <summary>
	/// Kind of quantity a property holds. Only named by the library (an alias in RectangleElement.cs).
	/// </summary>
	public enum PropertyUnits
	{
		None
	}
}
