using System.ComponentModel;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Styles
{
	/// <summary>
	/// Named set of stroke, fill and font that elements refer to by name
	/// </summary>
	public class Style
	{
		#region Fields

		private string name = string.Empty;
		private Stroke stroke;
		private Fill fill;
		private FontDescriptor font = new FontDescriptor();

		#endregion

		#region Constructors

		public Style()
		{
		}

		public Style(string name, Stroke stroke, Fill fill)
		{
			this.name = name;
			this.stroke = stroke;
			this.fill = fill;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name elements use to refer to the style
		/// </summary>
		[XSerializable]
		[DefaultValue("")]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Gets or sets the stroke, or null for none
		/// </summary>
		[XSerializable]
		[DefaultValue(null)]
		public Stroke Stroke
		{
			get
			{
				return stroke;
			}
			set
			{
				stroke = value;
			}
		}

		/// <summary>
		/// Gets or sets the fill, or null for none
		/// </summary>
		[XSerializable]
		[DefaultValue(null)]
		public Fill Fill
		{
			get
			{
				return fill;
			}
			set
			{
				fill = value;
			}
		}

		/// <summary>
		/// Gets or sets the font
		/// </summary>
		[XSerializable]
		[DefaultValue(null)]
		public FontDescriptor Font
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
			}
		}

		#endregion
	}
}
