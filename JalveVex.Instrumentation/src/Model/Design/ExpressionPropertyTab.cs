/*
 * Adds an Expressions tab to the property grid that lists only the [Calculable] properties of an
 * Element, each wrapped in an ExpressionPropertyDescriptor so the grid edits their bindings rather
 * than their values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;

namespace JalveVex.Instrumentation.Model.Design
{
	/// <summary>
	/// Property-grid tab that shows the [Calculable] properties of an element as expressions.
	/// </summary>
	public class ExpressionPropertyTab : PropertyTab
	{
		public override string TabName
		{
			get { return "Expressions"; }
		}

		public override Bitmap Bitmap
		{
			get { return new Bitmap(typeof(ExpressionPropertyTab), "SyntaxOK.bmp"); }
		}

		public override PropertyDescriptorCollection GetProperties(object component, System.Attribute[] attributes)
		{
			PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);
			// A component that is not an Element gets the empty collection, so the tab stays
			// blank.
			if (component is Element)
			{
				foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component, new System.Attribute[] { CalculableAttribute.Yes }))
				{
					result.Add(new ExpressionPropertyDescriptor(property));
				}
			}
			return result;
		}
	}
}
