// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Model
{
	/// <summary>
	/// What an element paints on: the stream, and the part to repaint (model units; Empty = all).
	/// </summary>
	public class PaintArguments
	{
		GraphicStream stream;
		VectorRectangle clipRectangle;

		public PaintArguments(GraphicStream stream, VectorRectangle clipRectangle)
		{
			this.stream = stream;
			this.clipRectangle = clipRectangle;
		}

		public GraphicStream Stream
		{
			get { return stream; }
		}

		public VectorRectangle ClipRectangle
		{
			get { return clipRectangle; }
		}
	}
}
