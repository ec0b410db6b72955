using System.Collections;
using System.ComponentModel;
using System.Drawing;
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
		/// A new element, already put into its parent, gets its name, and is visible at once: a stroke
		/// of width 1 and, where it writes text, an 8 point font.
		/// </summary>
		public override void InitNew()
		{
			SetNewName();
			Element element = Element as Element;
			element.Stroke = new SimpleStroke();
			PropertyDescriptor font = TypeDescriptor.GetProperties(element)["Font"];
			if (font != null)
			{
				font.SetValue(element, new FontDescriptor("Microsoft Sans Serif", 8));
			}
		}

		/// <summary>
		/// Paints what the designer adds to the element; an instrument with ShowGrid gets its grid lines.
		/// </summary>
		public virtual void Paint(PaintArguments args, View view)
		{
			Instrument instrument = Element as Instrument;
			if (instrument != null && instrument.ShowGrid)
			{
				Stroke stroke = new SimpleStroke(LineStyle.Solid, Color.Gainsboro, 0);
				for (double x = 0; x <= instrument.Size.X; x += instrument.GridStep)
				{
					args.Stream.DrawLine(stroke, new Vector(x, 0), new Vector(x, instrument.Size.Y));
				}
				for (double y = 0; y <= instrument.Size.Y; y += instrument.GridStep)
				{
					args.Stream.DrawLine(stroke, new Vector(0, y), new Vector(instrument.Size.X, y));
				}
			}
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
		/// The control point of the element or of this designer lying within 4 view pixels of the point.
		/// </summary>
		public override object GetAdornment(Vector point, View view)
		{
			foreach (PointDescriptor descriptor in GetPoints())
			{
				if ((view.ToView(Element, descriptor.Position) - view.ToView(Element, point)).Abs() <= 4)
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
