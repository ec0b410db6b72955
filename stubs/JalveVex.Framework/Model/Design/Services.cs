// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections;
using System.ComponentModel;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model.CommandsModel;

namespace JalveVex.Framework.Model.Design
{
	/// <summary>
	/// How ISelection.Select changes the selection.
	/// </summary>
	public enum SelectionMode
	{
		/// <summary>As a mouse press: adds the object and makes it the primary one.</summary>
		Down
	}

	/// <summary>
	/// The design-time selection (a service).
	/// </summary>
	public interface ISelection
	{
		IList SelectedObjects { get; }
		/// <summary>The object selected last, or null.</summary>
		object Primary { get; }
		void Clear();
		void Select(object component, SelectionMode mode);
	}

	/// <summary>
	/// Gives the designer of each element (a service).
	/// </summary>
	public interface IElementDesignerHost
	{
		ElementDesigner GetDesigner(IElement element);
	}

	/// <summary>
	/// Gives the designer of the current selection (a service).
	/// </summary>
	public interface ISelectionDesignerService
	{
		SelectionDesigner GetSelectionDesigner();
	}

	/// <summary>
	/// Makes a selection designer of the given type, through its (IServiceProvider, ElementDesigner[])
	/// constructor, for the selected elements (ISelection) with their designers (IElementDesignerHost).
	/// </summary>
	public class SelectionDesignerService : ISelectionDesignerService
	{
		IServiceProvider provider;
		Type selectionDesignerType;

		public SelectionDesignerService(IServiceProvider provider, Type selectionDesignerType)
		{
			this.provider = provider;
			this.selectionDesignerType = selectionDesignerType;
		}

		/// <summary>The designer of the selection, or null without the selection or host service.</summary>
		public SelectionDesigner GetSelectionDesigner()
		{
			ISelection selection = provider.GetService(typeof(ISelection)) as ISelection;
			IElementDesignerHost host = provider.GetService(typeof(IElementDesignerHost)) as IElementDesignerHost;
			if(selection == null || host == null)
				return null;
			ArrayList designers = new ArrayList();
			if(selection.SelectedObjects != null)
				foreach(object selected in selection.SelectedObjects)
				{
					ElementDesigner designer = selected is IElement ? host.GetDesigner((IElement)selected) : null;
					if(designer != null)
						designers.Add(designer);
				}
			return (SelectionDesigner)Activator.CreateInstance(selectionDesignerType, provider, designers.ToArray(typeof(ElementDesigner)));
		}
	}

	/// <summary>
	/// The selection: a list in the order of selecting, the last one primary.
	/// </summary>
	public class Selection : ISelection
	{
		ArrayList selected = new ArrayList();

		/// <summary>Raised after every change.</summary>
		public event EventHandler SelectionChanged;

		public IList SelectedObjects
		{
			get { return ArrayList.ReadOnly(selected); }
		}

		public object Primary
		{
			get { return selected.Count > 0 ? selected[selected.Count - 1] : null; }
		}

		public void Clear()
		{
			selected.Clear();
			OnChanged();
		}

		public void Select(object component, SelectionMode mode)
		{
			selected.Remove(component);
			selected.Add(component);
			OnChanged();
		}

		void OnChanged()
		{
			if(SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Base of the design services of a designer; as a service provider it answers through GetService.
	/// It is the IElementDesignerHost, and holds the ISelection and the IUndoStack.
	/// </summary>
	public class DesignerService : Component, IServiceProvider, IElementDesignerHost
	{
		Hashtable designers = new Hashtable();
		Selection selection = new Selection();
		UndoStack undoStack = new UndoStack();

		public DesignerService()
		{
		}

		public DesignerService(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>
		/// The designer of the element, made once from its [Designer(type, typeof(ElementDesigner))]
		/// attribute; null when it has none.
		/// </summary>
		public ElementDesigner GetDesigner(IElement element)
		{
			ElementDesigner designer = (ElementDesigner)designers[element];
			if(designer != null || element == null)
				return designer;
			foreach(Attribute attribute in TypeDescriptor.GetAttributes(element))
			{
				DesignerAttribute designerAttribute = attribute as DesignerAttribute;
				if(designerAttribute != null && Type.GetType(designerAttribute.DesignerBaseTypeName) == typeof(ElementDesigner))
				{
					designer = (ElementDesigner)Activator.CreateInstance(Type.GetType(designerAttribute.DesignerTypeName, true));
					designer.Initialize(element, this);
					designers[element] = designer;
				}
			}
			return designer;
		}

		protected override object GetService(Type service)
		{
			if(service == typeof(IElementDesignerHost))
				return this;
			if(service == typeof(ISelection))
				return selection;
			if(service == typeof(IUndoStack))
				return undoStack;
			return base.GetService(service);
		}

		object IServiceProvider.GetService(Type service)
		{
			return GetService(service);
		}
	}

	/// <summary>
	/// A point of an element that the select tool drags, in model units, with undo.
	/// </summary>
	public interface IAdornment
	{
		Vector Position { get; set; }
		/// <summary>Notes the state before a drag.</summary>
		void RememberPosition();
		/// <summary>The change since RememberPosition, already done.</summary>
		Command GetCommand();
	}
}
