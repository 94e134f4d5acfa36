using System.Collections.Generic;
using System.Xml.Linq;
namespace Devart.Connectivity {
  /// <summary>
  /// Represents a server response to SELECT queries and returns XML.
  /// </summary>
  public abstract class XmlResultSetBase : ConvertersResultSetBase {
    protected IEnumerator<XElement> iterator;
    protected int count = 0;
    protected bool moreResults = false;
    public XmlResultSetBase(FieldInfoCollection fields, int recordsAffected) : base(fields, recordsAffected) {
    }
    protected abstract bool Retrieve();
    public override bool HasRows {
      get {
        return count > 0;
      }
    }
    public override bool Read() {
      if (eof)
        return false;
      if (MoveNext())
        return true;
      if (moreResults) {
        if (Retrieve() && MoveNext())
          return true;
      }
      eof = true;
      return false;
    }
    /// <summary>
    /// Lets you advance through a result set by one row and retrieves the next row from the result set.
    /// </summary>
    /// <returns>true if the element is successfully found; otherwise, false.</returns>
    protected virtual bool MoveNext() {
      if (iterator.MoveNext())
        return true;
      return false;
    }
  }
}
