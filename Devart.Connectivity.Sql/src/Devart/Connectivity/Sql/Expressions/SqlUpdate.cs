/*
 * Models an UPDATE statement by adding a Preview flag and an optional Where condition to the
 * columns and values its base class provides. Clone copies the flag and deep-copies Table, Where
 * and Returning when set, then passes the new instance to CloneColumnsAndValues for the rest.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlUpdate : SqlUpdateStatementBase
  {
    public bool Preview;
    public SqlNode Where;

    public SqlUpdate()
      : base(SqlNodeType.Update)
    {
    }

    public override object Clone()
    {
      var clone = new SqlUpdate();
      clone.Preview = Preview;
      if (Table != null)
        clone.Table = (SqlTable)Table.Clone();
      if (Where != null)
        clone.Where = (SqlNode)Where.Clone();
      if (Returning != null)
        clone.Returning = (SqlSelect)Returning.Clone();
      CloneColumnsAndValues(clone);
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitUpdate(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitUpdate(this);
    }
  }
}
