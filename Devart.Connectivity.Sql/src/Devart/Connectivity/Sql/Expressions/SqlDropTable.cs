/*
 * Describes a DROP TABLE statement for one table name; the generator adds IF EXISTS when IfExists
 * is set.
 */
#region Using directives


#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlDropTable : SqlNode
  {
    public string TableName;

    public bool IfExists;

    /// <summary>
    /// IfExists defaults to true, so callers must clear it to get a plain DROP TABLE, which SQLite
    /// rejects when the table is missing.
    /// </summary>
    public SqlDropTable(string tableName) : base(SqlNodeType.DropTable)
    {
      TableName = tableName;
      IfExists = true;
    }

    public override object Clone()
    {
      SqlDropTable clone = new SqlDropTable(TableName);
      clone.IfExists = IfExists;
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitDropTable(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitDropTable(this);
    }
  }
}
