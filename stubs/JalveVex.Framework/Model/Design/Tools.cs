// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Drawing.Drawing2D;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Framework.Model.Design
{
	/// <summary>
	/// Design-time tool that creates elements of a type (the creation by drag is a later step).
	/// </summary>
	public class NewElementTool : Tool
	{
		Type elementType;

		public NewElementTool(ViewManager manager, Type elementType) : base(manager)
		{
			this.elementType = elementType;
		}

		/// <summary>The type of the elements created.</summary>
		public Type ElementType
		{
			get { return elementType; }
		}
	}

	/// <summary>
	/// Design-time tool that selects the element clicked (Ctrl adds to the selection) and paints the
	/// adornments of the selection.
	/// </summary>
	public class SelectTool : Tool
	{
		bool pressed;

		public SelectTool(ViewManager manager) : base(manager)
		{
		}

		/// <summary>The designer of the current selection, or null.</summary>
		protected SelectionDesigner GetDesigner()
		{
			ISelectionDesignerService service = Manager.GetService(typeof(ISelectionDesignerService)) as ISelectionDesignerService;
			return service != null ? service.GetSelectionDesigner() : null;
		}

		/// <summary>False while a mouse button is held in the tool.</summary>
		protected bool CanShowAdornments
		{
			get { return !pressed; }
		}

		public override void MouseDown(MouseArguments args)
		{
			pressed = true;
			ISelection selection = Manager.GetService(typeof(ISelection)) as ISelection;
			if(selection == null)
				return;
			if(!args.Ctrl)
				selection.Clear();
			IElement element = Manager.View.GetElementAt(args.GetPosition(null));
			if(element != null)
				selection.Select(element, SelectionMode.Down);
			Manager.Invalidate();
		}

		public override void MouseUp(MouseArguments args)
		{
			pressed = false;
			Manager.Invalidate();
		}

		/// <summary>Paints the adornments of the selected elements in view pixels.</summary>
		public override void Paint(PaintArguments args)
		{
			SelectionDesigner designer = GetDesigner();
			if(designer == null || !CanShowAdornments)
				return;
			float k = (float)(1 / Manager.View.ViewScale);
			args.Stream.BeginGroup();
			args.Stream.Transform(new Matrix(k, 0, 0, k, 0, 0));
			foreach(ElementDesigner elementDesigner in designer.Designers)
				elementDesigner.PaintAdornments(args.Stream, Manager.View);
			args.Stream.EndGroup();
		}
	}
}
