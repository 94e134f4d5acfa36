using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// A qbXML request: the envelope (the qbXML version processing instruction, QBXML and QBXMLMsgsRq)
	/// around one request of an object, which the subclasses write between <see cref="BeginRequest"/> and <see cref="End"/>.
	/// </summary>
	internal abstract class BaseQuery : XmlQuery
	{
		protected readonly string objectName;
		protected readonly string xmlVersion;

		protected BaseQuery(string objectName, string xmlVersion)
		{
			this.objectName = objectName;
			this.xmlVersion = xmlVersion;
		}

		public string ObjectName => objectName;

		public abstract void BeginRequest();

		protected void BeginEnvelope()
		{
			Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + System.Environment.NewLine);
			Append("<?qbxml version=\"" + xmlVersion + "\"?>" + System.Environment.NewLine);
			BeginTag(QbXmlConstants.TopLevelTag, string.Empty);
			StartTagBody();
			BeginTag(QbXmlConstants.ReqMsgTag, string.Empty);
			AppendAttributeValue("onError", "stopOnError");
			StartTagBody();
		}

		/// <summary>Asks for one element of the returned object (IncludeRetElement); QuickBooks then returns only the elements asked for.</summary>
		public void AppendIncludeRetElement(string elementName)
		{
			BeginTagValue("IncludeRetElement", string.Empty);
			StartTagBody();
			AppendValue(elementName);
			EndTag();
		}

		/// <summary>Closes QBXMLMsgsRq and QBXML.</summary>
		public virtual void End()
		{
			EndTag();
			EndTag();
		}
	}
}
