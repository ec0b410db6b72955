// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections;
using System.ComponentModel;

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
	/// Base of the design services of a designer; as a service provider it answers through GetService.
	/// </summary>
	public class DesignerService : Component, IServiceProvider
	{
		public DesignerService()
		{
		}

		public DesignerService(IContainer container)
		{
			container.Add(this);
		}

		object IServiceProvider.GetService(Type service)
		{
			return GetService(service);
		}
	}
}
