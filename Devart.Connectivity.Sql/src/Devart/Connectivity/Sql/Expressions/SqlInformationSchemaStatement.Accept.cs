namespace Devart.Connectivity.Sql.Expressions
{
  /// <summary>
  /// Visiting the wrapper visits the statement it wraps; rewriting it wraps the rewritten statement.
  /// </summary>
  public sealed partial class SqlInformationSchemaStatement
  {
    public override SqlNode Accept(SqlRewriter visitor)
    {
      SqlNode statement = visitor.Visit(Statement);
      return statement == Statement ? this : new SqlInformationSchemaStatement(statement);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.Visit(Statement);
    }
  }
}
