/*
 * Designer for the top-level instrument element. It cannot be deleted, moved or placed in any
 * parent. A single bottom-right handle resizes it, and painting draws its bounds as a dark blue
 * rectangle.
 */
using JalveVex.Framework;
using JalveVex.Framework.Localization;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Serialization.Source;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Drawing;

namespace JalveVex.Instrumentation.Model.Design
{
    [ExcludeDocumentation]
    public class InstrumentDesigner : CompositeDesigner
	{
		[ControlPoint(PointMode.SizeNWSE, false)]
		public Vector BottomRightPoint
		{
			get {return Instrument.Bounds.BottomRight;}
			set 
			{
				// Size is the handle's offset from the top-left corner, so the top-left stays
				// fixed while resizing.
				Instrument.Size = value - Instrument.Bounds.TopLeft;
			}
		}

		public override bool CanDelete
		{
			get	{return false;}
		}

		public override bool CanMove
		{
			get	{return false;}
		}

		/// <summary>
		/// Rejects every parent, so an instrument is never nested in another element.
		/// </summary>
		public override bool IsValidParent(ICompositeElement parent)
		{
			return false;
		}

		public Instrument Instrument { get {return Element as Instrument;}}

		protected override void PaintContent (PaintArguments args)
		{
			args.Stream.DrawRectangle(System.Drawing.Color.DarkBlue, Instrument.Bounds);
		}
	}
}
