// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections;
using System.Windows.Forms;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model.CommandsModel;

namespace JalveVex.Framework.Model.Design
{
	/// <summary>
	/// Design-time behaviour of the selected elements as a whole.
	/// </summary>
	public class SelectionDesigner
	{
		IServiceProvider provider;
		ElementDesigner[] designers;

		public SelectionDesigner(IServiceProvider provider, ElementDesigner[] designers)
		{
			this.provider = provider;
			this.designers = designers;
		}

		public ElementDesigner[] Designers
		{
			get { return designers; }
		}

		/// <summary>The cursor shown while the selection is moved.</summary>
		public virtual Cursor GetMoveCursor()
		{
			return Cursors.SizeAll;
		}

		/// <summary>True when something is selected and every designer allows deleting.</summary>
		public bool CanDelete
		{
			get
			{
				foreach(ElementDesigner designer in designers)
					if(!designer.CanDelete)
						return false;
				return designers.Length > 0;
			}
		}

		/// <summary>
		/// Removes the elements from the Elements list of their Parent, as one undo step when there is
		/// an IUndoStack.
		/// </summary>
		public void Delete()
		{
			IUndoStack undo = provider != null ? provider.GetService(typeof(IUndoStack)) as IUndoStack : null;
			if(undo != null)
				undo.BeginTransaction();
			foreach(ElementDesigner designer in designers)
			{
				object parent = ElementDesigner.GetProperty(designer.Element, "Parent");
				IList list = parent != null ? ElementDesigner.GetProperty(parent, "Elements") as IList : null;
				int index = list != null ? list.IndexOf(designer.Element) : -1;
				if(index < 0)
					continue;
				Command command = new DeleteCommand(designer.Element, list, index);
				command.Execute();
				if(undo != null)
					undo.AddCommand(command);
			}
			if(undo != null)
				undo.Commit();
		}

		/// <summary>Moves the elements that can move by the offset (model units); returns the change done.</summary>
		public Command Move(Vector offset)
		{
			CompositeCommand result = new CompositeCommand();
			foreach(ElementDesigner designer in designers)
			{
				Command command = designer.CanMove ? designer.Move(offset) : null;
				if(command != null)
					result.Commands.Add(command);
			}
			return result;
		}
	}
}
