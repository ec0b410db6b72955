using System.Windows.Forms;

namespace JalveVex.Instrumentation.Model.Drawing
{
	/// <summary>
	/// Cursors of the instrument designer (stock Windows Forms cursors)
	/// </summary>
	public sealed class InstrumentationCursors
	{
		private InstrumentationCursors()
		{
		}

		/// <summary>
		/// Gets the cursor of the test (pick) tool
		/// </summary>
		public static Cursor Test
		{
			get
			{
				return Cursors.Hand;
			}
		}

		/// <summary>
		/// Gets the cursor for moving the selection
		/// </summary>
		public static Cursor Move
		{
			get
			{
				return Cursors.SizeAll;
			}
		}

		/// <summary>
		/// Gets the cursor for dropping an element into a composite
		/// </summary>
		public static Cursor InsertInto
		{
			get
			{
				return Cursors.Cross;
			}
		}

		/// <summary>
		/// Gets the cursor for dropping an element between two others
		/// </summary>
		public static Cursor InsertBehind
		{
			get
			{
				return Cursors.HSplit;
			}
		}
	}
}
