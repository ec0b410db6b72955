// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.ComponentModel;

namespace JalveVex.Framework.Licensing
{
	/// <summary>
	/// Licence provider that never grants a licence: components using it run as trial versions.
	/// </summary>
	public class JalveVexLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
				throw new LicenseException(type, instance, "No license is available for " + type.FullName + ".");
			return null;
		}
	}
}
