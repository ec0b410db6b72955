// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Framework.Model.Runtime
{
	/// <summary>
	/// Run-time tool: routes the mouse to the element under the pointer (MouseEnter, MouseLeave,
	/// MouseMove). The element pressed captures the mouse until the button is released.
	/// </summary>
	public class PickTool : Tool
	{
		IElement hot;
		IElement captured;

		public PickTool(ViewManager manager) : base(manager)
		{
		}

		public override void MouseDown(MouseArguments args)
		{
			Track(args);
			if(captured == null && hot != null)
			{
				captured = hot;
				captured.MouseDown(args);
			}
		}

		public override void MouseMove(MouseArguments args)
		{
			if(captured != null)
				captured.MouseMove(args);
			else
			{
				Track(args);
				if(hot != null)
					hot.MouseMove(args);
			}
		}

		public override void MouseUp(MouseArguments args)
		{
			IElement element = captured;
			captured = null;
			if(element != null)
				element.MouseUp(args);
			Track(args);
		}

		public override void MouseLeave(MouseArguments args)
		{
			if(captured == null)
				SetHot(null, args);
		}

		/// <summary>Finds the element under the pointer; MouseLeave/MouseEnter when it changes.</summary>
		void Track(MouseArguments args)
		{
			if(captured != null)
				return;
			Vector point = Manager.View.ToView(null, args.GetPosition(null));
			bool inside = Manager.Frame.ClientRectangle.Contains((int)point.X, (int)point.Y);
			SetHot(inside ? Manager.View.GetElementAt(args.GetPosition(null)) : null, args);
		}

		void SetHot(IElement element, MouseArguments args)
		{
			if(element == hot)
				return;
			if(hot != null)
				hot.MouseLeave(args);
			hot = element;
			if(hot != null)
				hot.MouseEnter(args);
		}
	}
}
