#region Using directives


#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlRefreshTable : SqlNode
  {
    public string TableName;

    public bool FullRefresh;

    /// <summary>
    /// Force to refresh table information even is it is loaded.
    /// True - force it to refresh.
    /// False - refresh table only if it is not loaded.
    /// </summary>
    public bool Force;

    public SqlRefreshTable(string tableName, bool force = true)
      : base(SqlNodeType.RefreshTable)
    {
      TableName = tableName;
      Force = force;
    }

    public override object Clone()
    {
      SqlRefreshTable clone = new SqlRefreshTable(TableName);
      clone.FullRefresh = FullRefresh;
      clone.Force = Force;
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitRefreshTable(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitRefreshTable(this);
    }
  }
}
