using System.ComponentModel;
using JalveVex.Framework;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Instrumentation.Model.Design
{
	/// <summary>
	/// Designer of the instrument elements: naming, design-time painting and the control points.
	/// </summary>
	[ExcludeDocumentation]
	public class InstrumentationElementDesigner : ElementDesigner
	{
		/// <summary>
		/// Gives the element the first free name of its type in the instrument: Circle1, Circle2, ...
		/// </summary>
		public virtual void SetNewName()
		{
			Element element = Element as Element;
			Instrument instrument = element.Instrument;
			string prefix = element.GetType().Name;
			int i = 1;
			while (instrument != null && instrument.GetByName(prefix + i) != null)
			{
				i++;
			}
			element.Name = prefix + i;
		}

		/// <summary>
		/// Paints what the designer adds to the element.
		/// </summary>
		public virtual void Paint(PaintArguments args, View view)
		{
			PaintContent(args);
		}

		protected virtual void PaintContent(PaintArguments args)
		{
		}

		/// <summary>
		/// The control point of the element or of this designer lying within 4 pixels of the point (view pixels).
		/// </summary>
		public override object GetAdornment(Vector point, View view)
		{
			foreach (object owner in new object[] { Element, this })
			{
				foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(owner))
				{
					ControlPointAttribute attribute = property.Attributes[typeof(ControlPointAttribute)] as ControlPointAttribute;
					if (attribute != null && attribute.IsElementProperty == (owner == Element)
						&& (view.ToView(Element, (Vector)property.GetValue(owner)) - point).Abs() <= 4)
					{
						return new PointDescriptor(property, attribute, owner);
					}
				}
			}
			return null;
		}
	}
}
