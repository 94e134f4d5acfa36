/*
 * Models an INSERT statement, adding an Upsert flag to the columns and values its base class
 * provides.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlInsert : SqlUpdateStatementBase
  {
    public bool Upsert;

    public SqlInsert()
      : base(SqlNodeType.Insert)
    {
    }

    /// <summary>
    /// Copies Upsert and deep-copies Table and Returning here, then passes the new instance to the
    /// base helper CloneColumnsAndValues for the remaining state.
    /// </summary>
    public override object Clone()
    {
      var clone = new SqlInsert();
      clone.Upsert = Upsert;
      if (Table != null)
        clone.Table = (SqlTable)Table.Clone();
      if (Returning != null)
        clone.Returning = (SqlSelect)Returning.Clone();
      CloneColumnsAndValues(clone);
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitInsert(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitInsert(this);
    }
  }
}
