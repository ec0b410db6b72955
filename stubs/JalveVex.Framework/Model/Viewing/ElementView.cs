// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Model.Viewing
{
	/// <summary>
	/// Shows one element (usually the root) at ScreenDPI / DocumentDPI times the zoom, and repaints
	/// when a root element asks for it.
	/// </summary>
	public class ElementView : View
	{
		IElement element;

		public ElementView(IElement element, ViewManager manager) : base(manager)
		{
			this.element = element;
			IRootElement root = element as IRootElement;
			if(root != null)
				root.Invalidated += new InvalidateEventHandler(ElementInvalidated);
		}

		public IElement Element
		{
			get { return element; }
		}

		/// <summary>Model units per inch (the internal unit, 1/300 inch).</summary>
		public double DocumentDPI
		{
			get { return Unit.Inch.K / Unit.InternalUnit.K; }
		}

		/// <summary>Screen pixels per inch.</summary>
		public double ScreenDPI
		{
			get { return Unit.Inch.K / Unit.Pixel.K; }
		}

		protected internal override double ViewScale
		{
			get { return ScreenDPI / DocumentDPI * Zoom.Scale; }
		}

		/// <summary>The element's size in view pixels.</summary>
		public override Vector Size
		{
			get { return element.GetBoundedBox().Size * ViewScale; }
		}

		public override IElement GetElementAt(Vector point)
		{
			return element.GetElementAt(point);
		}

		public override void PaintContent(PaintArguments args)
		{
			element.Paint(args);
		}

		protected internal override void Detach()
		{
			IRootElement root = element as IRootElement;
			if(root != null)
				root.Invalidated -= new InvalidateEventHandler(ElementInvalidated);
		}

		void ElementInvalidated(object sender, InvalidateEventArgs e)
		{
			if(Manager != null)
				Manager.Invalidate();
		}
	}
}
