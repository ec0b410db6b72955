/*
 * Draws a plain rectangle: the inherited Bounds is filled with Fill and then outlined with Stroke,
 * so the outline is drawn over the fill.
 */
using JalveVex.Framework.Model;

namespace JalveVex.Instrumentation.Model
{
	[System.Drawing.ToolboxBitmapAttribute(typeof(Rectangle))]
	public class Rectangle : RectangleElement
	{
		#region ElementBase implements

		protected override void DrawContent(PaintArguments args)
		{
			args.Stream.FillRectangle(Fill, Bounds);
			args.Stream.DrawRectangle(Stroke, Bounds);
		}
		#endregion
	}
}
