// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Model
{
	/// <summary>
	/// An element of a model: paints itself, answers hit tests and receives the mouse input of a view.
	/// All coordinates are model units (the internal unit).
	/// </summary>
	public interface IElement
	{
		/// <summary>Paints the element and its children.</summary>
		void Paint(PaintArguments args);
		/// <summary>The smallest rectangle that holds the element.</summary>
		VectorRectangle GetBoundedBox();
		/// <summary>The deepest element hit at the point, or null.</summary>
		IElement GetElementAt(Vector point);
		void MouseDown(MouseArguments args);
		void MouseMove(MouseArguments args);
		void MouseUp(MouseArguments args);
		void MouseEnter(MouseArguments args);
		void MouseLeave(MouseArguments args);
	}

	/// <summary>
	/// An element that holds other elements.
	/// </summary>
	public interface ICompositeElement : IElement
	{
	}

	/// <summary>
	/// The root of a model; tells the views when it must be repainted.
	/// </summary>
	public interface IRootElement : ICompositeElement
	{
		event InvalidateEventHandler Invalidated;
	}
}
