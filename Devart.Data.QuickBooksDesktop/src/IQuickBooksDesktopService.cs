/*
 * Declares the service contract for exchanging qbXML text with QuickBooks Desktop. Retrieve,
 * Insert and Update take an XML string with request and response tag names. Delete and the
 * deleted-record lookup take an object kind, ids or a UTC time range.
 */
using Devart.Connectivity.Sql;

namespace Devart.Data.QuickBooksDesktop
{
	internal interface IQuickBooksDesktopService : IService, ISqlConnectorService
	{
		QuickBooksDesktopHostInfo HostInfo { get; }
		bool IgnoreWarning { get; }

		string Retrieve(string xml, string reqTagName);
		System.Tuple<string, string> Insert(string xml, string reqTagName, string resTagName);
		System.Tuple<string,string> Update(string xml, string reqTagName, string resTagName);
		/// <summary>
		/// The ObjectType says whether the id belongs to a List or a Txn object.
		/// </summary>
		int Delete(ObjectType objectType, string id);
		string[] GetDeletedRecordIds(string txnDelType, System.DateTime fromTimeUtc, System.DateTime toTimeUtc);
	}
}
