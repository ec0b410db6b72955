// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
namespace JalveVex.Framework.Expressions
{
	/// <summary>
	/// Resolves the names and functions an expression uses.
	/// </summary>
	public interface IExpressionContext
	{
		object GetObject(string name);
		IFunction GetFunction(string name);
	}
}
