/*
 * Orders ANTLR tokens by line and then by stop index, and keeps in Result the last first argument
 * that compared at or before the second.
 */
using System.Collections.Generic;
using Antlr.Runtime;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class TokenPositionComparer : IComparer<IToken>
  {
    private SqlToken result;

    public SqlToken Result
    {
      get
      {
        return this.result;
      }
    }

    public int Compare(IToken x, IToken y)
    {
      SqlToken first = x as SqlToken;
      SqlToken second = y as SqlToken;
      if (first == null)
      {
        return 1;
      }
      int difference = first.Line - second.Line;
      if (difference == 0)
      {
        difference = first.StopIndex - second.StopIndex;
      }
      if (difference <= 0)
      {
        this.result = first;
      }
      return difference;
    }
  }
}
