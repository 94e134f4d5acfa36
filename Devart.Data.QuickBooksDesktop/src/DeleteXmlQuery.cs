namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// A qbXML delete request: ListDelRq for list objects and TxnDelRq for transactions, naming the object type
	/// (ListDelType/TxnDelType); the id element (ListID/TxnID) follows, written by the caller.
	/// </summary>
	internal class DeleteXmlQuery : BaseQuery
	{
		private readonly ObjectType objectType;

		public DeleteXmlQuery(string objectName, string xmlVersion, ObjectType objectType)
			: base(objectName, xmlVersion)
		{
			this.objectType = objectType;
		}

		private string Prefix => objectType == ObjectType.Txn ? "Txn" : "List";

		public override void BeginRequest()
		{
			BeginEnvelope();
			BeginTag(Prefix + "DelRq", string.Empty);
			StartTagBody();
			BeginTagValue(Prefix + "DelType", string.Empty);
			StartTagBody();
			AppendValue(objectName);
			EndTag();
		}

		public override void End()
		{
			EndTag();
			base.End();
		}
	}
}
