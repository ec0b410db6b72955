using System.Collections;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Children of a composite: adding an element makes the composite its parent, removing it
	/// clears the parent.
	/// </summary>
	public class ElementCollection : CollectionBase
	{
		private Composite owner;

		public ElementCollection(Composite owner)
		{
			this.owner = owner;
		}

		public Element this[int index]
		{
			get
			{
				return (Element)List[index];
			}
		}

		public void Add(Element element)
		{
			List.Add(element);
		}

		public void Insert(int index, Element element)
		{
			List.Insert(index, element);
		}

		public void Remove(Element element)
		{
			List.Remove(element);
		}

		public int IndexOf(Element element)
		{
			return List.IndexOf(element);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			Element element = (Element)value;
			element.SetParent(owner);
			element.Invalidate();
		}

		/// <summary>
		/// The element repaints its place while it still has its parent.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			((Element)value).Invalidate();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((Element)value).SetParent(null);
		}

		protected override void OnClear()
		{
			owner.Invalidate();
			foreach (Element element in InnerList)
			{
				element.SetParent(null);
			}
		}
	}
}
