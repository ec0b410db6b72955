// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
// Namespaces that the library imports but takes no type from; each holds an internal placeholder so that it exists.

namespace JalveVex.Framework.Drawing.Design.Descriptors
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace JalveVex.Framework.Drawing.ResourceModel
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace JalveVex.Framework.Localization
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace JalveVex.Framework.Document
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace JalveVex.Framework.Design
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace JalveVex.Framework.Model.Serialization.Source
{
	internal static class NamespacePlaceholder
	{
	}
}
