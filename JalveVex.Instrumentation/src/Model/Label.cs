using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Text centered in a rectangle, painted with the element's fill
	/// </summary>
	[Designer(typeof(LabelDesigner), typeof(ElementDesigner))]
	public class Label : RectangleElement
	{
		#region Fields

		private string text = string.Empty;
		private FontDescriptor font;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the text
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue("")]
		[Category("Data")]
		[Editor(typeof(TextEditor), typeof(UITypeEditor))]
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				if (text != value)
				{
					text = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the font; without one of its own the element uses its style's font
		/// </summary>
		[XSerializable]
		[Category("Appearance")]
		public FontDescriptor Font
		{
			get
			{
				return GetFont(font);
			}
			set
			{
				if (font != value)
				{
					font = value;
					Invalidate();
				}
			}
		}

		private bool ShouldSerializeFont()
		{
			return font != null;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The text is painted with the fill, black without one; no font means no text.
		/// </summary>
		protected override void DrawContent(PaintArguments args)
		{
			FontDescriptor textFont = Font;
			if (textFont == null || Text == null || Text.Length == 0)
			{
				return;
			}
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				args.Stream.DrawString(Text, textFont, Fill != null ? Fill : new SolidFill(Color.Black), Bounds, format);
			}
		}

		#endregion
	}
}
