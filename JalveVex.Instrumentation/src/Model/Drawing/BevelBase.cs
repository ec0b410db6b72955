using JalveVex.Framework.Drawing;

namespace JalveVex.Instrumentation.Model.Drawing
{
	/// <summary>
	/// Edge of a frame
	/// </summary>
	public abstract class BevelBase
	{
		/// <summary>
		/// Paints the edge just inside the bounds
		/// </summary>
		public abstract void Paint(GraphicStream stream, VectorRectangle bounds);
	}
}
