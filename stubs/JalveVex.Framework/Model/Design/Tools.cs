// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model.CommandsModel;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Framework.Model.Design
{
	/// <summary>
	/// Design-time tool that creates an element of a type by a drag: the press puts the element into the
	/// deepest composite under it that its designer accepts (IsValidParent) and calls InitNew; the drag
	/// shapes it through DragNew. The release records the insertion for undo, selects the element and
	/// gives the frame NextTool. The points placed snap to the grid.
	/// </summary>
	public class NewElementTool : Tool
	{
		Type elementType;
		Tool nextTool;
		IElement element;
		ElementDesigner designer;
		Command add;
		Vector start;

		public NewElementTool(ViewManager manager, Type elementType) : base(manager)
		{
			this.elementType = elementType;
		}

		/// <summary>The tool that follows the creation of an element; null keeps this one.</summary>
		public Tool NextTool
		{
			get { return nextTool; }
			set { nextTool = value; }
		}

		public override void MouseDown(MouseArguments args)
		{
			IElementDesignerHost host = Manager.GetService(typeof(IElementDesignerHost)) as IElementDesignerHost;
			if(host == null)
				return;
			start = Snap(Manager, args.GetPosition(null));
			IElement created = (IElement)Activator.CreateInstance(elementType);
			designer = host.GetDesigner(created);
			IElement parent = Manager.View.GetElementAt(args.GetPosition(null));
			while(parent != null && !(parent is ICompositeElement && designer.IsValidParent((ICompositeElement)parent)))
				parent = ElementDesigner.GetProperty(parent, "Parent") as IElement;
			if(parent == null)
				return;
			IList elements = (IList)ElementDesigner.GetProperty(parent, "Elements");
			add = new AddCommand(created, elements, elements.Count);
			add.Execute();
			element = created;
			designer.InitNew();
		}

		public override void MouseMove(MouseArguments args)
		{
			Vector end = Snap(Manager, args.GetPosition(null));
			if(element != null && end != start)
			{
				designer.DragNew(start, end);
				Manager.Invalidate();
			}
		}

		public override void MouseUp(MouseArguments args)
		{
			if(element == null)
				return;
			MouseMove(args);
			IUndoStack undo = Manager.GetService(typeof(IUndoStack)) as IUndoStack;
			if(undo != null)
				undo.AddCommand(add);
			ISelection selection = Manager.GetService(typeof(ISelection)) as ISelection;
			if(selection != null)
			{
				selection.Clear();
				selection.Select(element, SelectionMode.Down);
			}
			element = null;
			if(nextTool != null)
				Manager.Tool = nextTool;
		}

		/// <summary>
		/// The nearest grid point (every GridStep) when the element shown has SnapToGrid set,
		/// otherwise the point itself.
		/// </summary>
		internal static Vector Snap(ViewManager manager, Vector point)
		{
			ElementView view = manager.View as ElementView;
			if(view == null || !true.Equals(ElementDesigner.GetProperty(view.Element, "SnapToGrid")))
				return point;
			double step = (double)ElementDesigner.GetProperty(view.Element, "GridStep");
			return new Vector(Math.Round(point.X / step) * step, Math.Round(point.Y / step) * step);
		}
	}

	/// <summary>
	/// Design-time tool: a press on a control point of the selection drags that point; a press on an
	/// element selects it (Ctrl adds to the selection) and the drag moves the selection; the point
	/// dragged, or the offset of the selection, snaps to the grid. The release records the change for
	/// undo. It paints the adornments of the selection.
	/// </summary>
	public class SelectTool : Tool
	{
		bool pressed;
		Vector pressPoint;
		Vector offset;
		IAdornment point;
		Vector pointStart;
		SelectionDesigner moved;
		Command move;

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
			pressPoint = args.GetPosition(null);
			offset = Vector.Empty;
			SelectionDesigner designer = GetDesigner();
			if(designer != null)
				foreach(ElementDesigner elementDesigner in designer.Designers)
					if(point == null)
						point = elementDesigner.GetAdornment(new Vector(args.X, args.Y), Manager.View) as IAdornment;
			if(point != null)
			{
				point.RememberPosition();
				pointStart = point.Position;
				return;
			}
			ISelection selection = Manager.GetService(typeof(ISelection)) as ISelection;
			if(selection == null)
				return;
			IElement element = Manager.View.GetElementAt(pressPoint);
			if(element == null || !selection.SelectedObjects.Contains(element))
			{
				if(!args.Ctrl)
					selection.Clear();
				if(element != null)
					selection.Select(element, SelectionMode.Down);
			}
			moved = GetDesigner();
			Manager.Invalidate();
		}

		public override void MouseMove(MouseArguments args)
		{
			if(!pressed)
				return;
			offset = args.GetPosition(null) - pressPoint;
			if(offset != Vector.Empty)
				offset = point != null ? NewElementTool.Snap(Manager, pointStart + offset) - pointStart : NewElementTool.Snap(Manager, offset);
			if(point != null)
				point.Position = pointStart + offset;
			else if(moved != null)
			{
				if(move != null)
					move.Undo();
				move = offset != Vector.Empty ? moved.Move(offset) : null;
			}
			Manager.Invalidate();
		}

		public override void MouseUp(MouseArguments args)
		{
			MouseMove(args);
			IUndoStack undo = Manager.GetService(typeof(IUndoStack)) as IUndoStack;
			Command command = point != null ? point.GetCommand() : move;
			if(undo != null && command != null && offset != Vector.Empty)
				undo.AddCommand(command);
			pressed = false;
			point = null;
			moved = null;
			move = null;
			Manager.Invalidate();
		}

		/// <summary>The move cursor of the selection while it is moved.</summary>
		public override Cursor GetCursor()
		{
			return move != null ? moved.GetMoveCursor() : Cursors.Default;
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
