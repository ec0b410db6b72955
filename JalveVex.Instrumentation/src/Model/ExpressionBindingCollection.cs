using System.Collections;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Expression bindings of an element, at most one per property name.
	/// </summary>
	public class ExpressionBindingCollection : CollectionBase
	{
		/// <summary>
		/// Gets the binding of the given property, or null
		/// </summary>
		public ExpressionBinding this[string propertyName]
		{
			get
			{
				foreach (ExpressionBinding binding in List)
				{
					if (binding.PropertyName == propertyName)
					{
						return binding;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Adds the binding; one already there for the same property is replaced in its place.
		/// </summary>
		public ExpressionBinding Add(ExpressionBinding binding)
		{
			ExpressionBinding old = this[binding.PropertyName];
			if (old != null)
			{
				List[List.IndexOf(old)] = binding;
			}
			else
			{
				List.Add(binding);
			}
			return binding;
		}

		public void Remove(ExpressionBinding binding)
		{
			List.Remove(binding);
		}
	}
}
