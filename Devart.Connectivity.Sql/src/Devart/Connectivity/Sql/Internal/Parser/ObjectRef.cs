using System.Collections.Generic;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// The parts of a dotted reference, added left to right ("t", then "c" for t.c). The indexer
  /// counts from the right: [0] is the object itself, [1] its owner, so for t.c [0] is "c" and [1] is "t".
  /// </summary>
  internal class ObjectRef
  {
    private readonly List<string> parts = new List<string>();

    public void Add(string part)
    {
      parts.Add(part);
    }

    public int Count
    {
      get { return parts.Count; }
    }

    public string this[int index]
    {
      get { return parts[parts.Count - 1 - index]; }
    }
  }
}
