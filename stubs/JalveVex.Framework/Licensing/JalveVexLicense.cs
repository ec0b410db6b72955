// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.ComponentModel;

namespace JalveVex.Framework.Licensing
{
	/// <summary>
	/// A licence with its registration key. This replacement never issues one (see JalveVexLicenseProvider).
	/// </summary>
	public class JalveVexLicense : License
	{
		readonly string regKey;
		readonly bool isTrial;

		public JalveVexLicense(string regKey, bool isTrial)
		{
			this.regKey = regKey;
			this.isTrial = isTrial;
		}

		public bool IsTrial
		{
			get { return isTrial; }
		}

		public string RegKey
		{
			get { return regKey; }
		}

		public override string LicenseKey
		{
			get { return regKey; }
		}

		public override void Dispose()
		{
		}
	}
}
