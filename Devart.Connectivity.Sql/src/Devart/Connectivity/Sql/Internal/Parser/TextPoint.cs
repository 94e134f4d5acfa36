namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// A position in a text: X is the column, Y the line, both from zero.
  /// </summary>
  public struct TextPoint
  {
    public static readonly TextPoint Empty = new TextPoint(0, 0);

    public int X;
    public int Y;

    public TextPoint(int x, int y)
    {
      X = x;
      Y = y;
    }
  }
}
