// Stand-in for the QuickBooks Desktop request processor (the COM server of the QuickBooks host program that takes
// qbXML requests). QuickBooks itself is not rebuilt: this plain replacement keeps a company's lists and
// transactions as <XxxRet> elements in an XML file (the "company file" of the session) and answers the qbXML
// requests the provider sends: HostQuery, PreferencesQuery, XxxQuery (ListID/TxnID/FullName/Name/RefNumber,
// ActiveStatus, MaxReturned, iterators), XxxAdd, XxxMod, ListDel/TxnDel and TxnDeletedQuery. Other filters are
// not applied here; the provider's SQL layer filters the rows it gets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Interop.QBXMLRP2
{
	public enum QBXMLRPConnectionType
	{
		unknown = 0,
		localQBD = 1,
		localQBDLaunchUI = 2,
		remoteQBD = 3,
		remoteQBOE = 4
	}

	public class RequestProcessor2
	{
		public const string SupportedVersion = "13.0";

		private readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
		private bool connected;

		/// <summary>
		/// The appID and connectionType arguments are ignored in this stub, which only records that
		/// a connection is open, whereas the QBXMLRP2 request processor uses connectionType to
		/// choose between a local and a remote QuickBooks.
		/// </summary>
		public void OpenConnection2(string appID, string appName, QBXMLRPConnectionType connectionType)
		{
			if (string.IsNullOrEmpty(appName))
				throw new InvalidOperationException("An application name is required.");
			connected = true;
		}

		/// <summary>
		/// An empty file name throws in this stub, whereas the real request processor then uses the
		/// company file already open in QuickBooks; reqFileMode, which sets single- or multi-user
		/// access there, is ignored here.
		/// </summary>
		public string BeginSession(string qbFileName, QBFileMode reqFileMode)
		{
			if (!connected)
				throw new InvalidOperationException("The connection to QuickBooks is not open.");
			if (string.IsNullOrEmpty(qbFileName))
				throw new InvalidOperationException("No company file is open in QuickBooks.");
			string ticket = Guid.NewGuid().ToString("B");
			sessions[ticket] = Path.GetFullPath(qbFileName);
			return ticket;
		}

		public void EndSession(string ticket) => sessions.Remove(ticket);

		public void CloseConnection()
		{
			sessions.Clear();
			connected = false;
		}

		public string ProcessRequest(string ticket, string inputRequest)
		{
			if (!sessions.TryGetValue(ticket, out string file))
				throw new InvalidOperationException("The session ticket is not valid.");
			XDocument company = File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement("Company"));
			XElement requests = XDocument.Parse(inputRequest).Root.Element("QBXMLMsgsRq");
			var responses = new XElement("QBXMLMsgsRs");
			bool changed = false;
			// The onError attribute of QBXMLMsgsRq is not read, so each request is answered even
			// after an earlier one failed, whereas QuickBooks can stop at the first error.
			foreach (XElement request in requests.Elements())
				responses.Add(Process(company.Root, request, ref changed));
			if (changed)
				company.Save(file);
			return new XDocument(new XDeclaration("1.0", "utf-8", null), new XElement("QBXML", responses)).ToString();
		}

		private static XElement Status(string name, XElement request, int code, string severity, string message)
		{
			var response = new XElement(name, new XAttribute("statusCode", code), new XAttribute("statusSeverity", severity), new XAttribute("statusMessage", message));
			if (request.Attribute("requestID") != null)
				response.Add(new XAttribute("requestID", request.Attribute("requestID").Value));
			return response;
		}

		private static string Id(XElement ret) => (string)ret.Element("ListID") ?? (string)ret.Element("TxnID");

		private static XElement Process(XElement company, XElement request, ref bool changed)
		{
			string name = request.Name.LocalName;
			if (!name.EndsWith("Rq", StringComparison.Ordinal))
				return Status(name, request, 3000, "Error", "Unknown request " + name);
			string baseName = name.Substring(0, name.Length - 2);
			string rs = baseName + "Rs";
			if (baseName == "HostQuery")
				return Status(rs, request, 0, "Info", "Status OK").AddContent(new XElement("HostRet",
					new XElement("ProductName", "QuickBooks request processor stand-in"), new XElement("MajorVersion", "13"), new XElement("MinorVersion", "0"),
					new XElement("SupportedQBXMLVersion", "1.0"), new XElement("SupportedQBXMLVersion", SupportedVersion)));
			if (baseName == "PreferencesQuery")
				return Status(rs, request, 0, "Info", "Status OK").AddContent(new XElement(company.Element("PreferencesRet") ?? new XElement("PreferencesRet")));
			if (baseName == "ListDel" || baseName == "TxnDel")
			{
				string id = (string)request.Element(baseName == "ListDel" ? "ListID" : "TxnID");
				XElement ret = company.Elements().FirstOrDefault(e => Id(e) == id);
				if (ret == null)
					return Status(rs, request, 3120, "Error", "Object \"" + id + "\" specified in the request cannot be found.");
				ret.Remove();
				changed = true;
				company.Add(new XElement("DeletedRet", new XElement("Type", ret.Name.LocalName.Substring(0, ret.Name.LocalName.Length - 3)), new XElement("ID", id), new XElement("TimeDeleted", Now())));
				return Status(rs, request, 0, "Info", "Status OK").AddContent(new XElement(baseName == "ListDel" ? "ListID" : "TxnID", id));
			}
			if (baseName == "TxnDeletedQuery" || baseName == "ListDeletedQuery")
			{
				var types = request.Elements(baseName == "TxnDeletedQuery" ? "TxnDelType" : "ListDelType").Select(e => e.Value).ToList();
				var rets = company.Elements("DeletedRet").Where(d => types.Count == 0 || types.Contains((string)d.Element("Type")))
					.Select(d => new XElement(baseName == "TxnDeletedQuery" ? "TxnDeletedRet" : "ListDeletedRet", new XElement(baseName == "TxnDeletedQuery" ? "TxnDelType" : "ListDelType", (string)d.Element("Type")),
						new XElement(baseName == "TxnDeletedQuery" ? "TxnID" : "ListID", (string)d.Element("ID")), new XElement("TimeDeleted", (string)d.Element("TimeDeleted")))).ToList();
				return Status(rs, request, rets.Count == 0 ? 1 : 0, "Info", rets.Count == 0 ? "A query request did not find a matching object in QuickBooks" : "Status OK").AddContent(rets);
			}
			if (baseName.EndsWith("Query", StringComparison.Ordinal))
				return Query(company, request, baseName.Substring(0, baseName.Length - 5), rs);
			if (baseName.EndsWith("Add", StringComparison.Ordinal) || baseName.EndsWith("Mod", StringComparison.Ordinal))
			{
				string objectName = baseName.Substring(0, baseName.Length - 3);
				XElement body = request.Element(baseName);
				if (body == null)
					return Status(rs, request, 3000, "Error", "The request has no " + baseName + " element.");
				XElement ret;
				if (baseName.EndsWith("Add", StringComparison.Ordinal))
				{
					bool isList = company.Elements(objectName + "Ret").All(e => e.Element("TxnID") == null) && !objectName.EndsWith("Txn");
					ret = new XElement(objectName + "Ret", new XElement(isList ? "ListID" : "TxnID", Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant()),
						new XElement("TimeCreated", Now()), new XElement("TimeModified", Now()), new XElement("EditSequence", DateTime.UtcNow.Ticks));
					ret.Add(body.Elements());
					// A list object's full name is its parent's full name and its own, joined by ':'.
					if (isList && ret.Element("Name") != null && ret.Element("FullName") == null)
					{
						string parent = (string)ret.Element("ParentRef")?.Element("FullName");
						ret.Element("Name").AddAfterSelf(new XElement("FullName", string.IsNullOrEmpty(parent) ? (string)ret.Element("Name") : parent + ":" + (string)ret.Element("Name")));
					}
					company.Add(ret);
				}
				else
				{
					string id = (string)body.Element("ListID") ?? (string)body.Element("TxnID");
					ret = company.Elements(objectName + "Ret").FirstOrDefault(e => Id(e) == id);
					if (ret == null)
						return Status(rs, request, 3120, "Error", "Object \"" + id + "\" specified in the request cannot be found.");
					if ((string)ret.Element("EditSequence") != (string)body.Element("EditSequence"))
						return Status(rs, request, 3200, "Error", "The provided edit sequence \"" + (string)body.Element("EditSequence") + "\" is out-of-date.");
					foreach (XElement field in body.Elements().Where(e => e.Name != "ListID" && e.Name != "TxnID" && e.Name != "EditSequence"))
					{
						ret.Elements(field.Name).Remove();
						ret.Add(new XElement(field));
					}
					ret.SetElementValue("TimeModified", Now());
					ret.SetElementValue("EditSequence", DateTime.UtcNow.Ticks);
				}
				changed = true;
				return Status(rs, request, 0, "Info", "Status OK").AddContent(new XElement(ret));
			}
			return Status(rs, request, 3000, "Error", "Unknown request " + name);
		}

		private static XElement Query(XElement company, XElement request, string objectName, string rs)
		{
			IEnumerable<XElement> rets = company.Elements(objectName + "Ret");
			foreach (string key in new[] { "ListID", "TxnID", "FullName", "Name", "RefNumber" })
			{
				var values = request.Elements(key).Select(e => e.Value).ToList();
				if (values.Count > 0)
					rets = rets.Where(r => values.Contains((string)r.Element(key)));
			}
			string active = (string)request.Element("ActiveStatus");
			if (active == "ActiveOnly" || active == "InactiveOnly")
				rets = rets.Where(r => ((string)r.Element("IsActive") ?? "true") == (active == "ActiveOnly" ? "true" : "false"));
			var list = rets.ToList();
			string max = (string)request.Element("MaxReturned");
			int remaining = 0;
			if (!string.IsNullOrEmpty(max) && list.Count > int.Parse(max))
			{
				remaining = list.Count - int.Parse(max);
				list = list.Take(int.Parse(max)).ToList();
			}
			XElement response = Status(rs, request, list.Count == 0 ? 1 : 0, "Info", list.Count == 0 ? "A query request did not find a matching object in QuickBooks" : "Status OK");
			if (request.Attribute("iterator") != null)
			{
				// The whole answer is sent with the first page; a continued iterator finds nothing more.
				if ((string)request.Attribute("iterator") == "Continue")
					list.Clear();
				response.Add(new XAttribute("iteratorRemainingCount", remaining), new XAttribute("iteratorID", (string)request.Attribute("iteratorID") is string s && s.Length > 0 ? s : Guid.NewGuid().ToString("B")));
			}
			response.Add(list.Select(r => new XElement(r)));
			return response;
		}

		private static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
	}

	internal static class XElementExtensions
	{
		public static XElement AddContent(this XElement element, object content)
		{
			element.Add(content);
			return element;
		}
	}
}
