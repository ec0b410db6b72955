/*
 * A slider whose handle sits at the point of the containing scale that matches Value. When a scale
 * is present, mouse down jumps Value to the value under the pointer and starts dragging. Each
 * mouse move while dragging updates Value again, and mouse up applies one last update and clears
 * the dragged and pressed states. Every update passes through RoundValue, so Step snapping
 * applies.
 */
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Instrumentation.Model.Drawing;

namespace JalveVex.Instrumentation.Model
{
	[System.Drawing.ToolboxBitmapAttribute(typeof(Slider))]
	public class Slider : SliderBase
	{
		public override Vector GetPosition(double radius)
		{
			if (Scale != null)
				return Scale.ValueToPoint(Value, radius);
			return Vector.Empty;
		}

		protected override void OnMouseDown(MouseArguments args)
		{
			if (Scale != null)
			{
				Value = RoundValue(Scale.PointToValue(args.GetPosition(this)));
				SetDragged(true);
				SetPressed(true);
			}
			base.OnMouseDown(args);
		}

		protected override void OnMouseEnter(MouseArguments args)
		{
			// Hot follows whether the pointer is over the element; the base class sets it on enter
			// and clears it on leave.
			SetHot(true);
			base.OnMouseEnter(args);
		}

		protected override void OnMouseLeave(MouseArguments args)
		{
			SetHot(false);
			base.OnMouseLeave(args);
		}

		protected override void OnMouseMove(MouseArguments args)
		{
			// Dragged is set only in OnMouseDown, and only when Scale is not null, so a scale is
			// expected whenever this branch runs.
			if (Dragged)
				Value = RoundValue(Scale.PointToValue(args.GetPosition(this)));
			base.OnMouseMove(args);
		}

		protected override void OnMouseUp(MouseArguments args)
		{
			if (Dragged)
				Value = RoundValue(Scale.PointToValue(args.GetPosition(this)));
			SetDragged(false);
			SetPressed(false);
			base.OnMouseUp(args);
		}
	}
}
