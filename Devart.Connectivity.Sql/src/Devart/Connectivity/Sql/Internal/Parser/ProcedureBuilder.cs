/*
 * Collects a stored procedure call. The target clause supplies the procedure name, and each
 * argument clause appends one argument node in call order; Stop then wraps both in a
 * SqlStoredProcedure.
 */
using System.Collections.Generic;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class ProcedureBuilder : StatementBuilder
  {
    public ProcedureBuilder()
    {
      Arguments = new List<SqlNode>();
    }

    public override SqlNode CreateItem(params object[] args)
    {
      SqlNode item = null;
      StmtClauseType type = ParserUtils.GetParameter<StmtClauseType>(args, 0);
      switch (type)
      {
        // The SqlTable only carries the unquoted name: SetClauseExpression keeps its Name and
        // drops the table node.
        case StmtClauseType.DmlTargetClause:
          SqlTable target = new SqlTable(ParserUtils.GetParameter<string>(args, 1));
          target.Name = ParserUtils.UnQuoteName(target.Name);
          item = target;
          break;
        case StmtClauseType.ProcArgsClause:
          item = ParserUtils.GetParameter<SqlNode>(args, 1);
          break;
        default:
          throw new System.NotImplementedException(type.ToString());
      }
      return item;
    }

    /// <summary>
    /// Null items and other clause types are ignored here, whereas CreateItem throws on unknown
    /// types.
    /// </summary>
    public override void SetClauseExpression(StmtClauseType type, SqlNode item)
    {
      if (item == null)
        return;

      switch (type)
      {
        case StmtClauseType.DmlTargetClause:
          Name = ((SqlTable)item).Name;
          break;
        case StmtClauseType.ProcArgsClause:
          Arguments.Add(item);
          break;
      }
    }

    public override SqlNode Stop()
    {
      // Name stays null if no target clause was stored, and Arguments is empty when no argument
      // clause arrived.
      SqlStoredProcedure procedure = new SqlStoredProcedure();
      procedure.Name = Name;
      procedure.Arguments = Arguments;

      return procedure;
    }

    protected List<SqlNode> Arguments { get; set; }
    protected string Name;
  }
}
