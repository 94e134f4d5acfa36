using Antlr.Runtime;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// The end-of-input token the SQL lexer returns once the text is read. One shared instance, so the
  /// lexer can recognise it by reference.
  /// </summary>
  internal static class Token
  {
    public static readonly IToken EOF_TOKEN = new CommonToken(TokenTypes.EndOfFile, "<EOF>");
  }
}
