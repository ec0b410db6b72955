// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Model
{
	/// <summary>
	/// Data of a property change event.
	/// </summary>
	public class PropertyEventArgs : EventArgs
	{
	}

	public delegate void PropertyEventHandler(object sender, PropertyEventArgs args);

	/// <summary>
	/// Data of a repaint request; the views repaint all, so the rectangle is not kept.
	/// </summary>
	public class InvalidateEventArgs : EventArgs
	{
		public InvalidateEventArgs(VectorRectangle rectangle)
		{
		}
	}

	public delegate void InvalidateEventHandler(object sender, InvalidateEventArgs e);
}
