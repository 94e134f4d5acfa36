using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// Builds one statement from the parser's actions: CreateItem makes a clause item, SetClauseExpression
  /// puts it in its clause, and Stop returns the finished statement. ErrorMsg tells of a statement
  /// that parses but can't stand.
  /// </summary>
  internal abstract class StatementBuilder
  {
    public abstract SqlNode CreateItem(params object[] args);

    public abstract void SetClauseExpression(StmtClauseType type, SqlNode item);

    public virtual SqlNode Stop()
    {
      return null;
    }

    public string ErrorMsg { get; protected set; }
  }
}
