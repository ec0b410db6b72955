// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
namespace JalveVex.Framework.Expressions
{
	/// <summary>
	/// A function that expressions can call by name.
	/// </summary>
	public interface IFunction
	{
		object Evaluate(string name, params object[] prms);
	}
}
