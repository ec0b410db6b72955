// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.

namespace JalveVex.Framework.Licensing
{
	/// <summary>
	/// Registration key handling. This replacement knows no key format: nothing is decoded and no key is accepted.
	/// </summary>
	public static class LicensingUtilities
	{
		/// <summary>Returns the key unchanged.</summary>
		public static string DecodeLicenseKey(string key)
		{
			return key;
		}

		/// <summary>Refuses every key: returns the licence it was given.</summary>
		public static JalveVexLicense CheckRegKey(JalveVexLicense license, string regKey)
		{
			return license;
		}
	}
}
