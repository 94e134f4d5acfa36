/*
 * Runs a QuickBooks Desktop connection over qbXML. After the base login, two queries read the
 * newest qbXML version the host supports and the company preferences into HostInfo. Later requests
 * use HostInfo for their version header. Requests go through the client as XML text. Send and
 * Retrieve both take the first child of the response message element and throw on an Error status,
 * or on Warn when warnings are not ignored. Inserts and updates return the changed object's id and
 * edit sequence, and deleted transaction ids come from a date-ranged query.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// The connector service of a QuickBooks Desktop connection: it logs in to the request processor, reads what
	/// the host and the company file support, runs SELECT statements and procedure calls as qbXML queries and
	/// checks the status of each response.
	/// </summary>
	internal sealed class QuickBooksDesktopService : SqlConnectorService<QuickBooksDesktopClient, QuickBooksDesktopConnectionOptions>, IQuickBooksDesktopService
	{
		public QuickBooksDesktopService(QuickBooksDesktopConnectionOptions options)
			: base(options)
		{
		}

		public QuickBooksDesktopHostInfo HostInfo { get; private set; }

		public bool IgnoreWarning => Options.IgnoreWarning;

		protected override QuickBooksDesktopClient CreateConnectorClient() => new QuickBooksDesktopClient(Options);

		protected override IServiceMetadata CreateMetadata(IMetadataStore store) => new QuickBooksDesktopMetadata(this);

		protected override void InternalLogin()
		{
			base.InternalLogin();
			// HostInfo is read after the base login because both queries go through the client.
			// GetDeletedRecordIds reads HostInfo.XmlVersion, so it needs a completed login.
			HostInfo = ReadHostInfo();
		}

		// The newest qbXML version the host supports, then the company preferences the metadata depends on.
		private QuickBooksDesktopHostInfo ReadHostInfo()
		{
			// The host query sends version 1.0 in its header because the supported version is not
			// known yet.
			XElement host = Send("<?xml version=\"1.0\"?><?qbxml version=\"1.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\"><HostQueryRq/></QBXMLMsgsRq></QBXML>", "HostQuery").Element("HostRet");
			string version = host.Elements("SupportedQBXMLVersion").Select(e => e.Value)
				.OrderBy(v => Version.Parse(v.Contains('.') ? v : v + ".0")).Last();
			var info = new QuickBooksDesktopHostInfo(version);
			// A missing Country element becomes an empty string, which TryParse rejects, so
			// Country keeps whatever the constructor set.
			if (Enum.TryParse((string)host.Element("Country") ?? string.Empty, out CountryEdition country))
				info.Country = country;
			XElement preferences = Send("<?xml version=\"1.0\"?><?qbxml version=\"" + version + "\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\"><PreferencesQueryRq/></QBXMLMsgsRq></QBXML>", "PreferencesQuery").Element("PreferencesRet");
			XElement accounting = preferences?.Element("AccountingPreferences");
			// Missing preference elements read as null through the ?. chain, so these flags end up
			// false instead of throwing.
			info.IsUsingClassTracking = (string)accounting?.Element("IsUsingClassTracking") == "true";
			if (Enum.TryParse((string)accounting?.Element("AssignClassesTo") ?? string.Empty, out QuickBooksDesktopHostInfo.AssignClasses assign))
				info.AssignClassesTo = assign;
			info.IsMultiCurrency = (string)preferences?.Element("MultiCurrencyPreferences")?.Element("IsMultiCurrencyOn") == "true";
			return info;
		}

		// Sends a request and returns the response element of the request: an error status throws, and so does
		// a warning unless warnings are ignored.
		private XElement Send(string xml, string requestName)
		{
			XDocument response = XDocument.Parse(Client.ProcessRequest(xml));
			// Each request here carries one message, so the first child of the response message
			// element is that request's response.
			XElement rs = response.Root.Element(QbXmlConstants.ResMsgTag).Elements().First();
			string severity = (string)rs.Attribute("statusSeverity");
			// Only Error throws, and Warn throws unless IgnoreWarning is set. Any other severity,
			// including a missing attribute, passes.
			if (severity == "Error" || (severity == "Warn" && !IgnoreWarning))
				throw new QuickBooksDesktopException(string.Format("{0}: {1} ({2})", requestName, (string)rs.Attribute("statusMessage"), (string)rs.Attribute("statusCode")));
			return rs;
		}

		public string Retrieve(string xml, string reqTagName)
		{
			// Checks the status the same way Send does, but returns the whole response text for
			// the caller to parse.
			string response = Client.ProcessRequest(xml);
			XElement rs = XDocument.Parse(response).Root.Element(QbXmlConstants.ResMsgTag).Elements().First();
			string severity = (string)rs.Attribute("statusSeverity");
			if (severity == "Error" || (severity == "Warn" && !IgnoreWarning))
				throw new QuickBooksDesktopException(string.Format("{0}: {1} ({2})", reqTagName, (string)rs.Attribute("statusMessage"), (string)rs.Attribute("statusCode")));
			return response;
		}

		// The id (ListID or TxnID) and edit sequence of the object the request added or changed.
		private Tuple<string, string> Change(string xml, string reqTagName, string resTagName)
		{
			XElement rs = Send(xml, reqTagName);
			// The first child of the response is the returned object. List objects carry ListID
			// and transactions carry TxnID, so whichever is present becomes Item1, and
			// EditSequence becomes Item2.
			XElement ret = rs.Elements().First();
			return Tuple.Create((string)ret.Element("ListID") ?? (string)ret.Element("TxnID"), (string)ret.Element("EditSequence"));
		}

		public Tuple<string, string> Insert(string xml, string reqTagName, string resTagName) => Change(xml, reqTagName, resTagName);

		public Tuple<string, string> Update(string xml, string reqTagName, string resTagName) => Change(xml, reqTagName, resTagName);

		public int Delete(ObjectType objectType, string id)
		{
			// ListDelRq/TxnDelRq also name the object type (ListDelType/TxnDelType), which this call does not get.
			throw new NotSupportedException("Deleting by id alone is not supported: the qbXML delete request needs the object type.");
		}

		public string[] GetDeletedRecordIds(string txnDelType, DateTime fromTimeUtc, DateTime toTimeUtc)
		{
			var request = new XElement("TxnDeletedQueryRq", new XElement("TxnDelType", txnDelType),
				new XElement("DeletedDateRangeFilter",
					new XElement("FromDeletedDate", fromTimeUtc.ToString(QuickBooksDesktopConstants.DateTimeFormat)),
					new XElement("ToDeletedDate", toTimeUtc.ToString(QuickBooksDesktopConstants.DateTimeFormat))));
			// The XElement tree is appended as XML text after the declaration and the qbXML
			// version header from HostInfo, which login set.
			string xml = "<?xml version=\"1.0\"?><?qbxml version=\"" + HostInfo.XmlVersion + "\"?>" +
				new XElement(QbXmlConstants.TopLevelTag, new XElement(QbXmlConstants.ReqMsgTag, new XAttribute("onError", "stopOnError"), request));
			// Each TxnDeletedRet yields its TxnID, and a response with no such elements gives an
			// empty array.
			return Send(xml, "TxnDeletedQuery").Elements("TxnDeletedRet").Select(e => (string)e.Element("TxnID")).ToArray();
		}

		public override ISqlOperation CreateSqlOperation(SqlNode statement, bool bypassCache = false)
		{
			// Select and Union both become select operations, stored procedures become call
			// operations, and every other statement type goes to the base.
			switch (statement.Type)
			{
				case SqlNodeType.Select:
					return new QuickBooksDesktopSelectOperation(this, (SqlSelect)statement, bypassCache);
				case SqlNodeType.Union:
					return new QuickBooksDesktopSelectOperation(this, (SqlUnion)statement, bypassCache);
				case SqlNodeType.StoredProcedure:
					return new QuickBooksDesktopCallOperation(this, (SqlStoredProcedure)statement);
				default:
					return base.CreateSqlOperation(statement, bypassCache);
			}
		}
	}
}
