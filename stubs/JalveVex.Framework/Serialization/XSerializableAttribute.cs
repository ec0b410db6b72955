// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;

namespace JalveVex.Framework.Serialization
{
	/// <summary>
	/// Marks a property that XSerializationManager writes and reads.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class XSerializableAttribute : Attribute
	{
	}
}
