using JalveVex.Framework;
using JalveVex.Framework.Drawing;

namespace JalveVex.Instrumentation.Model.Design
{
	/// <summary>
	/// Designer of <see cref="RectangleElement"/>.
	/// </summary>
	[ExcludeDocumentation]
	public class RectangleElementDesigner : InstrumentationElementDesigner
	{
		public RectangleElement Rectangle
		{
			get { return Element as RectangleElement; }
		}

		public VectorRectangle Bounds
		{
			get { return Rectangle.Bounds; }
		}

		/// <summary>
		/// The drag gives the corners of the rectangle.
		/// </summary>
		public override void DragNew(Vector startPoint, Vector endPoint)
		{
			Rectangle.Center = (startPoint + endPoint) / 2;
			Rectangle.Size = new Vector(System.Math.Abs(endPoint.X - startPoint.X), System.Math.Abs(endPoint.Y - startPoint.Y));
		}
	}
}
