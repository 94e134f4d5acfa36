/*
 * Five of these constants alias QbXmlConstants, so changing a tag there changes what responses are
 * matched against here; the rest are literal names for the iterator ID, remaining count, path,
 * list, element and line count elements.
 */
namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// The element and attribute names the result sets read from qbXML responses.
	/// </summary>
	internal static class QueryStaticData
	{
		public const string XmlElement = QbXmlConstants.TopLevelTag;
		public const string QBXMLMsgsRsElement = QbXmlConstants.ResMsgTag;
		public const string QueryRetRetSuffix = QbXmlConstants.ResQuerySuffix;
		public const string QueryModRetSuffix = QbXmlConstants.ResModSuffix;
		public const string QueryModQueryRqSuffix = QbXmlConstants.ReqModSuffix;
		public const string IteratorIdElement = "iteratorID";
		public const string RetCountElement = "iteratorRemainingCount";
		public const string PathElement = "path";
		public const string ListElement = "List";
		public const string ElementElement = "Element";
		public const string LineCountElement = "LineCount";
	}
}
