/*
 * Shared clause collector for the INSERT, UPDATE and DELETE builders. The parser calls CreateItem
 * to turn raw clause arguments into a node, then SetClauseExpression to store that node. A
 * subclass's Stop then reads the stored target, WHERE condition and SET lists to build the final
 * statement.
 */
using System.Collections.Generic;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class DmlStatementBuilder : StatementBuilder
  {
    public DmlStatementBuilder()
    {
      SetFields = new List<SqlColumn>();
      SetValues = new List<SqlNode>();
    }

    /// <summary>
    /// args[0] selects the clause. For the target, args[1] is the table name text, which is
    /// unquoted before use. WHERE and SET parts arrive in args[1] as ready-built nodes, and unknown
    /// clause types throw.
    /// </summary>
    public override SqlNode CreateItem(params object[] args)
    {
      SqlNode item = null;
      StmtClauseType type = ParserUtils.GetParameter<StmtClauseType>(args, 0);
      switch (type)
      {
        case StmtClauseType.DmlTargetClause:
          SqlTable target = new SqlTable(ParserUtils.GetParameter<string>(args, 1));
          target.Name = ParserUtils.UnQuoteName(target.Name);
          item = target;
          break;
        case StmtClauseType.WhereClause:
          item = ParserUtils.GetParameter<SqlNode>(args, 1);
          break;
        case StmtClauseType.SetFieldClause:
        case StmtClauseType.SetValueClause:
          item = ParserUtils.GetParameter<SqlNode>(args, 1);
          break;
        default:
          throw new System.NotImplementedException(type.ToString());
      }
      return item;
    }

    /// <summary>
    /// Null items and unlisted clause types are ignored, and a later target or WHERE replaces an
    /// earlier one.
    /// </summary>
    public override void SetClauseExpression(StmtClauseType type, SqlNode item)
    {
      if (item == null)
        return;

      switch (type)
      {
        case StmtClauseType.DmlTargetClause:
          Target = (SqlTable)item;
          break;
        case StmtClauseType.SetFieldClause:
          SetFields.Add((SqlColumn)item);
          break;
        case StmtClauseType.SetValueClause:
          SetValues.Add(item);
          break;
        case StmtClauseType.WhereClause:
          Where = item;
          break;
      }
    }

    protected SqlTable Target { get; set; }
    protected SqlNode Where { get; set; }
    /// <summary>
    /// Fields and values grow in call order, so the Nth field pairs with the Nth value by position.
    /// </summary>
    protected List<SqlColumn> SetFields { get; set; }
    protected List<SqlNode> SetValues { get; set; }
  }
}
