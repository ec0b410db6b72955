// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.ComponentModel;
using System.Drawing;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model.CommandsModel;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Framework.Model.Design
{
	/// <summary>
	/// Design-time behaviour of an element: creation, adornments, what may be done with it.
	/// Adornments are painted in view pixels.
	/// </summary>
	public class ElementDesigner
	{
		IElement element;
		IServiceProvider provider;

		/// <summary>Gives the designer its element and the provider of the design services.</summary>
		public virtual void Initialize(IElement element, IServiceProvider provider)
		{
			this.element = element;
			this.provider = provider;
		}

		public IElement Element
		{
			get { return element; }
		}

		protected object GetService(Type service)
		{
			return provider != null ? provider.GetService(service) : null;
		}

		/// <summary>The adornment (control point) at the point (model units), or null.</summary>
		public virtual object GetAdornment(Vector point, View view)
		{
			return null;
		}

		/// <summary>Sets the defaults of an element just created.</summary>
		public virtual void InitNew()
		{
		}

		/// <summary>Shapes a new element from the drag of its creation (model units).</summary>
		public virtual void DragNew(Vector startPoint, Vector endPoint)
		{
		}

		public virtual bool CanDelete
		{
			get { return true; }
		}

		public virtual bool CanMove
		{
			get { return true; }
		}

		/// <summary>Moves the element by the offset (model units); returns the change done, or null.</summary>
		public virtual Command Move(Vector offset)
		{
			return null;
		}

		/// <summary>Whether the element may be put into the parent.</summary>
		public virtual bool IsValidParent(ICompositeElement parent)
		{
			return parent != null;
		}

		public virtual void PaintAdornments(GraphicStream stream, View view)
		{
		}

		/// <summary>Marks a point that can be dragged: a small square.</summary>
		protected void DrawMovingPoint(GraphicStream stream, Vector point)
		{
			stream.DrawRectangle(Color.Blue, new VectorRectangle(point - new Vector(3, 3), new Vector(6, 6)));
		}

		/// <summary>Marks a rotation handle: a line from the center and a small circle.</summary>
		protected void PaintRotatePoint(GraphicStream stream, Vector center, Vector point)
		{
			Stroke stroke = new SimpleStroke(LineStyle.Dot, Color.Blue, 1);
			stream.DrawLine(stroke, center, point);
			stream.DrawCircle(stroke, point, 4);
		}

		/// <summary>A line with an arrow head at its end.</summary>
		protected void DrawArrow(GraphicStream stream, Stroke stroke, Vector start, Vector end)
		{
			stream.DrawLine(stroke, start, end);
			Vector back = start - end;
			if(back.Abs() == 0)
				return;
			back.Length = 8;
			stream.DrawLine(stroke, end, GeometryLogic.RotateVector(end + back, end, 0.4));
			stream.DrawLine(stroke, end, GeometryLogic.RotateVector(end + back, end, -0.4));
		}
	
		/// <summary>The value of the named property of the component, or null when it has none.</summary>
		internal static object GetProperty(object component, string name)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(component)[name];
			return property != null ? property.GetValue(component) : null;
		}
	}
}
