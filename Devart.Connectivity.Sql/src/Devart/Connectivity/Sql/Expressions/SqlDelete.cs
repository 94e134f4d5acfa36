/*
 * Models a DELETE statement by adding a Preview flag and an optional Where condition to the
 * inherited Table and Returning fields. Clone deep-copies each part that is set.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlDelete : SqlDmlStatement
  {
    public bool Preview;
    public SqlNode Where;

    public SqlDelete()
      : base(SqlNodeType.Delete)
    {
    }

    public override object Clone()
    {
      var clone = new SqlDelete();
      // Preview is a plain flag and is copied as is; the node fields below are cloned only when
      // non-null.
      clone.Preview = Preview;
      if (Table != null)
        clone.Table = (SqlTable)Table.Clone();
      if (Where != null)
        clone.Where = (SqlNode)Where.Clone();
      if (Returning != null)
        clone.Returning = (SqlSelect)Returning.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitDelete(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitDelete(this);
    }
  }
}
