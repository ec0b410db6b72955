// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.

namespace JalveVex.Framework.Licensing
{
	/// <summary>
	/// Holds the licence terms of a product.
	/// </summary>
	public abstract class LicenseHolder
	{
		/// <summary>The text of the licence agreement; empty unless a product supplies it.</summary>
		public virtual string LicenseAgreement
		{
			get { return string.Empty; }
		}
	}
}
