// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.IO;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Export
{
	/// <summary>
	/// A vector file format: paints go to the GraphicStream it returns, which writes to the stream.
	/// </summary>
	public abstract class Export
	{
		/// <summary>Returns a graphic stream writing a picture of the given size (model units) to the stream.</summary>
		public abstract GraphicStream GetGraphicStream(Stream stream, Vector size);

		/// <summary>Completes the output after the graphic stream has been flushed.</summary>
		public virtual void Flush()
		{
		}
	}
}
