// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.Windows.Forms;

namespace JalveVex.Framework.Model.Viewing
{
	/// <summary>
	/// Handles the mouse input of a frame and paints over its view.
	/// </summary>
	public abstract class Tool
	{
		ViewManager manager;

		protected Tool()
		{
		}

		protected Tool(ViewManager manager)
		{
			this.manager = manager;
		}

		/// <summary>The manager; a tool made without one gets the manager it is given to.</summary>
		public ViewManager Manager
		{
			get { return manager; }
			internal set { manager = value; }
		}

		/// <summary>Paints over the view; the stream works in model units.</summary>
		public virtual void Paint(PaintArguments args)
		{
		}

		public virtual void MouseDown(MouseArguments args)
		{
		}

		public virtual void MouseMove(MouseArguments args)
		{
		}

		public virtual void MouseUp(MouseArguments args)
		{
		}

		/// <summary>The mouse has left the frame.</summary>
		public virtual void MouseLeave(MouseArguments args)
		{
		}

		/// <summary>The cursor the frame shows.</summary>
		public virtual Cursor GetCursor()
		{
			return Cursors.Default;
		}
	}

	/// <summary>
	/// A tool that ignores all input.
	/// </summary>
	public class DisabledTool : Tool
	{
		public DisabledTool()
		{
		}
	}
}
