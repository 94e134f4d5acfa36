/*
 * Writes an XML insert request: BeginRequest opens the envelope and a request tag, and BeginObject
 * opens a nested tag, each named after objectName.
 */
namespace Devart.Data.QuickBooksDesktop
{
  internal class InsertXmlQuery : DmlQuery
  {
    public InsertXmlQuery(string requestType, string objectName)
      : base(requestType, objectName)
    {
    }

    public override void BeginRequest()
    {
      BeginEnvelope();
      BeginTag(objectName + f.dp(-253989752), string.Empty);
      StartTagBody();
    }

    public void BeginObject()
    {
      BeginTag(objectName + f.dp(-253989700), string.Empty);
      StartTagBody();
    }

    public override void End()
    {
      // Closes the most recently opened tag before the base class finishes the request.
      EndTag();
      base.End();
    }
  }
}
