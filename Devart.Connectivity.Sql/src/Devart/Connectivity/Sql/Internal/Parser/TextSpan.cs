namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// The part of a text from Start up to, not including, End.
  /// </summary>
  public class TextSpan
  {
    public TextSpan(TextPoint start, TextPoint end)
    {
      Start = start;
      End = end;
    }

    public TextPoint Start { get; set; }

    public TextPoint End { get; set; }
  }
}
