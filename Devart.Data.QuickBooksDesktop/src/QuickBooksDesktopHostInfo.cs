namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// What the connected QuickBooks reports about itself and the company file (HostQuery and PreferencesQuery):
	/// the newest qbXML version it takes and the company preferences the metadata depends on.
	/// </summary>
	internal sealed class QuickBooksDesktopHostInfo
	{
		internal enum AssignClasses
		{
			None,
			Accounts,
			Items,
			Names
		}

		public QuickBooksDesktopHostInfo(string xmlVersion)
		{
			XmlVersion = xmlVersion;
		}

		/// <summary>The qbXML version requests are written in, e.g. "13.0".</summary>
		public string XmlVersion { get; }

		/// <summary>The major number of <see cref="XmlVersion"/>.</summary>
		public int XmlVersionNumber
		{
			get
			{
				int dot = XmlVersion.IndexOf('.');
				return int.Parse(dot < 0 ? XmlVersion : XmlVersion.Substring(0, dot), System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		public bool IsUsingClassTracking { get; set; }

		public AssignClasses AssignClassesTo { get; set; }

		public bool IsMultiCurrency { get; set; }

		/// <summary>The edition of the host (HostRet Country).</summary>
		public CountryEdition Country { get; set; }

		/// <summary>Elements every query of this host carries, by tag; none unless set.</summary>
		public System.Collections.Generic.Dictionary<string, string> TagFilterList { get; } = new System.Collections.Generic.Dictionary<string, string>();
	}
}
