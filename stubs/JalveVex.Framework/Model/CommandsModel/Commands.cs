// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections;
using System.ComponentModel;

namespace JalveVex.Framework.Model.CommandsModel
{
	/// <summary>
	/// An undoable change of a model.
	/// </summary>
	public abstract class Command
	{
		/// <summary>Makes (or makes again) the change.</summary>
		public abstract void Execute();
		/// <summary>Takes the change back.</summary>
		public abstract void Undo();
	}

	/// <summary>
	/// Commands executed in order and undone in reverse order.
	/// </summary>
	public class CompositeCommand : Command
	{
		ArrayList commands = new ArrayList();

		public IList Commands
		{
			get { return commands; }
		}

		public override void Execute()
		{
			foreach(Command command in commands)
				command.Execute();
		}

		public override void Undo()
		{
			for(int i = commands.Count - 1; i >= 0; i--)
				((Command)commands[i]).Undo();
		}
	}

	/// <summary>
	/// Sets a property of a component to a new value; Undo sets the old value.
	/// </summary>
	public class ChangePropertyCommand : Command
	{
		object component;
		PropertyDescriptor property;
		object newValue;
		object oldValue;

		public ChangePropertyCommand(object component, PropertyDescriptor property, object newValue, object oldValue)
		{
			this.component = component;
			this.property = property;
			this.newValue = newValue;
			this.oldValue = oldValue;
		}

		public override void Execute()
		{
			property.SetValue(component, newValue);
		}

		public override void Undo()
		{
			property.SetValue(component, oldValue);
		}
	}

	/// <summary>
	/// Inserts an object into a collection at a position; Undo removes it.
	/// </summary>
	public class AddCommand : Command
	{
		object target;
		IList collection;
		int position;

		public AddCommand(object target, IList collection, int position)
		{
			this.target = target;
			this.collection = collection;
			this.position = position;
		}

		public override void Execute()
		{
			collection.Insert(position, target);
		}

		public override void Undo()
		{
			collection.Remove(target);
		}
	}

	/// <summary>
	/// Removes an object from a collection; Undo inserts it back at its position.
	/// </summary>
	public class DeleteCommand : Command
	{
		object target;
		IList collection;
		int position;

		public DeleteCommand(object target, IList collection, int position)
		{
			this.target = target;
			this.collection = collection;
			this.position = position;
		}

		public override void Execute()
		{
			collection.Remove(target);
		}

		public override void Undo()
		{
			collection.Insert(position, target);
		}
	}

	/// <summary>
	/// The design-time undo history (a service). Commands given to it are already done.
	/// </summary>
	public interface IUndoStack
	{
		/// <summary>Records a command already done.</summary>
		void AddCommand(Command command);
		/// <summary>Starts gathering the next commands into one undo step.</summary>
		void BeginTransaction();
		/// <summary>Ends the step started by BeginTransaction.</summary>
		void Commit();
	}

	/// <summary>
	/// The undo history: each step is undone once, the last one first. The commands added between
	/// BeginTransaction and the matching Commit make one step.
	/// </summary>
	public class UndoStack : IUndoStack
	{
		Stack steps = new Stack();
		CompositeCommand transaction;
		int depth;

		/// <summary>Raised after a step is recorded or undone.</summary>
		public event EventHandler Changed;

		public void AddCommand(Command command)
		{
			if(depth > 0)
				transaction.Commands.Add(command);
			else
				Push(command);
		}

		public void BeginTransaction()
		{
			if(depth++ == 0)
				transaction = new CompositeCommand();
		}

		/// <summary>The outermost Commit records the transaction, when it holds a command.</summary>
		public void Commit()
		{
			if(--depth == 0 && transaction.Commands.Count > 0)
				Push(transaction);
		}

		void Push(Command command)
		{
			steps.Push(command);
			OnChanged();
		}

		void OnChanged()
		{
			if(Changed != null)
				Changed(this, EventArgs.Empty);
		}

		public bool CanUndo
		{
			get { return steps.Count > 0; }
		}

		/// <summary>Takes back the last step, if any.</summary>
		public void Undo()
		{
			if(CanUndo)
			{
				((Command)steps.Pop()).Undo();
				OnChanged();
			}
		}
	}
}
