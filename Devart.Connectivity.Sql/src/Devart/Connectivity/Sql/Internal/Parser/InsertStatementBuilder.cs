/*
 * Extends the DML collector with a RETURNING list and emits a SqlInsert whose columns and values
 * are the SET lists in call order.
 */
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class InsertStatementBuilder : DmlStatementBuilder
  {
    public InsertStatementBuilder()
    { }

    public override SqlNode Stop()
    {
      SqlInsert insert = new SqlInsert();
      insert.Table = Target;
      insert.Columns = SetFields;
      insert.Values = SetValues;
      insert.Returning = Returning;

      return insert;
    }

    public override SqlNode CreateItem(params object[] args)
    {
      SqlNode item = null;
      StmtClauseType type = ParserUtils.GetParameter<StmtClauseType>(args, 0);
      switch (type)
      {
        // From takes whatever Target holds at this moment, so the target clause has to be stored
        // before RETURNING is created if the select is to have a source table.
        case StmtClauseType.Returning:
          Returning = new SqlSelect();
          Returning.From = Target;
          item = Returning;
          break;
        default:
          item = base.CreateItem(args);
          break;
      }

      return item;
    }

    public override void SetClauseExpression(StmtClauseType type, SqlNode item)
    {
      if (item == null)
        return;

      switch (type)
      {
        // Columns go into the select made by CreateItem, so CreateItem with Returning must run
        // first.
        case StmtClauseType.Returning:
          Returning.AddColumn((SqlColumn)item);
          break;
        default:
          base.SetClauseExpression(type, item);
          break;
      }
    }


    protected SqlSelect Returning { get; set; }
  }
}
