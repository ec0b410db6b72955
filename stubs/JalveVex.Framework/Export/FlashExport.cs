// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.IO;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Export
{
	/// <summary>
	/// Export to Flash (SWF).
	/// </summary>
	public class FlashExport : Export
	{
		static readonly FlashExport instance = new FlashExport();

		FlashExport()
		{
		}

		public static FlashExport Instance
		{
			get { return instance; }
		}

		public override GraphicStream GetGraphicStream(Stream stream, Vector size)
		{
			throw new NotSupportedException("Flash export is not available yet.");
		}
	}
}
