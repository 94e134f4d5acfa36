/*
 * Holds a BETWEEN test, Argument BETWEEN Begin AND End, as three child nodes. The SQLite generator
 * may wrap Argument in strftime when Begin is a Date or DateTime constant.
 */
#region Using directives


#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlBetween : SqlNode
  {
    public SqlNode Argument;
    public SqlNode Begin;
    public SqlNode End;

    public SqlBetween()
      : base(SqlNodeType.Between)
    {
    }

    public SqlBetween(SqlNode argument, SqlNode begin, SqlNode end)
      : this()
    {
      Argument = argument;
      Begin = begin;
      End = end;
    }

    /// <summary>
    /// Each child is cloned only when it is set, so a partly built node still clones without error.
    /// </summary>
    public override object Clone()
    {
      SqlBetween clone = new SqlBetween();
      if (Argument != null)
        clone.Argument = (SqlNode)Argument.Clone();
      if (Begin != null)
        clone.Begin = (SqlNode)Begin.Clone();
      if (End != null)
        clone.End = (SqlNode)End.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitBetween(this);
    }
    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitBetween(this);
    }
  }
}
