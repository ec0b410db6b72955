using System.Collections;
using System.ComponentModel;
using JalveVex.Framework;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.CommandsModel;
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
		/// A new element, already put into its parent, gets its name.
		/// </summary>
		public override void InitNew()
		{
			SetNewName();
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
		/// The [ControlPoint] properties of the element and of this designer.
		/// </summary>
		ArrayList GetPoints()
		{
			ArrayList result = new ArrayList();
			foreach (object owner in new object[] { Element, this })
			{
				foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(owner))
				{
					ControlPointAttribute attribute = property.Attributes[typeof(ControlPointAttribute)] as ControlPointAttribute;
					if (attribute != null && attribute.IsElementProperty == (owner == Element))
					{
						result.Add(new PointDescriptor(property, attribute, owner));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The control point of the element or of this designer lying within 4 pixels of the point (view pixels).
		/// </summary>
		public override object GetAdornment(Vector point, View view)
		{
			foreach (PointDescriptor descriptor in GetPoints())
			{
				if ((view.ToView(Element, descriptor.Position) - point).Abs() <= 4)
				{
					return descriptor;
				}
			}
			return null;
		}

		/// <summary>
		/// Marks every control point.
		/// </summary>
		public override void PaintAdornments(GraphicStream stream, View view)
		{
			foreach (PointDescriptor descriptor in GetPoints())
			{
				DrawMovingPoint(stream, view.ToView(Element, descriptor.Position));
			}
		}

		/// <summary>
		/// Moves the free Move and MovePoint control points of the element.
		/// </summary>
		public override Command Move(Vector offset)
		{
			CompositeCommand result = new CompositeCommand();
			foreach (PointDescriptor descriptor in GetPoints())
			{
				PointMode mode = descriptor.Attribute.Mode;
				if (descriptor.Element == Element && (mode == PointMode.Move || mode == PointMode.MovePoint) && descriptor.GetPointType() == PointType.Free)
				{
					Vector old = descriptor.Position;
					result.Commands.Add(new ChangePropertyCommand(Element, descriptor.Property, old + offset, old));
				}
			}
			result.Execute();
			return result;
		}
	}
}
