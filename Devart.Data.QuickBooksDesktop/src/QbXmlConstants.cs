/*
 * Holds the qbXML envelope tag names and the suffixes added to an object name to build request,
 * response and returned-record tags.
 */
namespace Devart.Data.QuickBooksDesktop
{
	internal static class QbXmlConstants
	{
		public const string TopLevelTag = "QBXML";
		public const string ReqMsgTag = "QBXMLMsgsRq";
		public const string ResMsgTag = "QBXMLMsgsRs";
		public const string ReqQuerySuffix = "QueryRq";
		public const string ResQuerySuffix = "QueryRs";
		public const string ReqAddSuffix = "AddRq";
		public const string ResAddSuffix = "AddRs";
		public const string ReqModSuffix = "ModRq";
		public const string ResModSuffix = "ModRs";
		public const string ResDelSuffix = "DelRs";
		/// <summary>
		/// For example, an object named Invoice yields the record tag InvoiceRet.
		/// </summary>
		public const string RetSuffix = "Ret";
	}
}
