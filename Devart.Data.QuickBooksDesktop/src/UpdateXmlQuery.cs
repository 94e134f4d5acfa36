/*
 * Writes an XML update request for objectName: BeginRequest opens the envelope and an outer tag,
 * then BeginObject nests an object tag inside it.
 */
namespace Devart.Data.QuickBooksDesktop
{
  using Devart.Data;

  using System;

  internal class UpdateXmlQuery : DmlQuery
  {
    public UpdateXmlQuery(String objectName, String operation) : base(objectName, operation) {}
    
    public override void BeginRequest()
    {
      BeginEnvelope();

      BeginTag(objectName + C.s(-254003581), string.Empty);
      StartTagBody();
    }
    
    public void BeginObject()
    {
      BeginTag(objectName + C.s(-254005269), string.Empty);
      StartTagBody();
    }
    
    public override void End()
    {
      // Closes one open tag here before handing off to the base End.
      EndTag();
      base.End();
   }
  } // UpdateXmlQuery

} // Devart.Data.QuickBooksDesktop
