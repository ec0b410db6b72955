/*
 * Holds one text string that the serializer reads and writes through Text. The setter only stores
 * the value.
 */
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	public class TextItem
	{
		#region  fields and props

		string text;

		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValueAttribute("")]
		public string Text
		{
			get { return text; }
			set
			{
				text = value;
			}
		}
		#endregion
	}
}
