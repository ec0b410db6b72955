// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Model
{
	/// <summary>
	/// What an element paints on: the stream (elements paint whole, so the clip is not kept).
	/// </summary>
	public class PaintArguments
	{
		GraphicStream stream;

		public PaintArguments(GraphicStream stream, VectorRectangle clipRectangle)
		{
			this.stream = stream;
		}

		public GraphicStream Stream
		{
			get { return stream; }
		}
	}
}
