using System.ComponentModel;
using System.IO;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Element that holds child elements; they paint after it, in collection order.
	/// </summary>
	[Designer(typeof(CompositeDesigner), typeof(ElementDesigner))]
	public class Composite : Element, ICompositeElement
	{
		#region Fields

		private ElementCollection elements;

		#endregion

		#region Constructor

		public Composite()
		{
			elements = new ElementCollection(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the child elements
		/// </summary>
		[XSerializable]
		[Browsable(false)]
		public ElementCollection Elements
		{
			get
			{
				return elements;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Searches this element and all its descendants for the given name; null if none has it.
		/// </summary>
		public Element GetByName(string name)
		{
			if (Name == name)
			{
				return this;
			}
			foreach (Element element in elements)
			{
				Composite composite = element as Composite;
				Element result = composite != null ? composite.GetByName(name) : (element.Name == name ? element : null);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Evaluates the own bindings, then those of the children
		/// </summary>
		public override void Recalculate()
		{
			base.Recalculate();
			foreach (Element element in elements)
			{
				element.Recalculate();
			}
		}

		public override void Paint(PaintArguments args)
		{
			base.Paint(args);
			foreach (Element element in elements)
			{
				element.Paint(args);
			}
		}

		/// <summary>
		/// Returns the box of all children
		/// </summary>
		public override VectorRectangle GetBoundedBox()
		{
			VectorRectangle result = VectorRectangle.Empty;
			foreach (Element element in elements)
			{
				result = Union(result, element.GetBoundedBox());
			}
			return result;
		}

		/// <summary>
		/// The children are asked last to first, so the one painted on top wins.
		/// </summary>
		public override IElement GetElementAt(Vector point)
		{
			for (int i = elements.Count - 1; i >= 0; i--)
			{
				IElement result = elements[i].GetElementAt(point);
				if (result != null)
				{
					return result;
				}
			}
			return base.GetElementAt(point);
		}

		/// <summary>
		/// Reads an element tree from the given file
		/// </summary>
		public static Element Read(string fileName)
		{
			return XSerializationManager.Read(fileName) as Element;
		}

		/// <summary>
		/// Reads an element tree from the given stream
		/// </summary>
		public static Element Read(Stream stream)
		{
			return XSerializationManager.Read(stream) as Element;
		}

		#endregion
	}
}
