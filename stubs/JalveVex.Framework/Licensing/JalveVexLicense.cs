// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.ComponentModel;

namespace JalveVex.Framework.Licensing
{
	/// <summary>
	/// A licence with its registration key. This replacement never issues one (see JalveVexLicenseProvider).
	/// </summary>
	public abstract class JalveVexLicense : License
	{
		public abstract bool IsTrial { get; }

		public abstract string RegKey { get; }
	}
}
