using Antlr.Runtime;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// The members of the runtime's token stream interfaces that the lexer holds as methods
  /// (Index(), Size()) or not at all.
  /// </summary>
  public abstract partial class SqlLexer
  {
    int IIntStream.Index
    {
      get { return Index(); }
    }

    int IIntStream.Count
    {
      get { return passedTokens.Count; }
    }

    string IIntStream.SourceName
    {
      get { return string.Empty; }
    }

    int ITokenStream.Range
    {
      get { return passedTokens.Count; }
    }
  }
}
