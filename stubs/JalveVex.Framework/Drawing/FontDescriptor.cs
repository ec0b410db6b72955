// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.ComponentModel;
using System.Drawing;
using JalveVex.Framework.Serialization;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// Describes the font of a text: family name and size in points; the property grid expands it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FontDescriptor
	{
		string familyName = "Microsoft Sans Serif";
		double size = 8.25;

		public FontDescriptor()
		{
		}

		public FontDescriptor(string familyName, double size)
		{
			this.familyName = familyName;
			this.size = size;
		}

		[XSerializable]
		public string FamilyName
		{
			get { return familyName; }
			set { familyName = value; }
		}

		/// <summary>Size in points.</summary>
		[XSerializable]
		[DefaultValue(8.25)]
		public double Size
		{
			get { return size; }
			set { size = value; }
		}

		/// <summary>
		/// Creates the font with an em size of Size * scale world units. Drawing on a Graphics whose world unit is
		/// the internal unit, scale Unit.Convert(1, Unit.Point, Unit.InternalUnit) gives the true point size.
		/// </summary>
		public Font ToFont(double scale)
		{
			return new Font(familyName, (float)(size * scale), FontStyle.Regular, GraphicsUnit.World);
		}
	}
}
