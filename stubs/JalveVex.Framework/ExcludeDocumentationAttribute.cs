// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;

namespace JalveVex.Framework
{
	/// <summary>
	/// Marks a type or member that the reference documentation leaves out.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class ExcludeDocumentationAttribute : Attribute
	{
	}
}
