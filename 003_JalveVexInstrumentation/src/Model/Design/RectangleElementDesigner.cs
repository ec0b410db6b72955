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
	}
}
