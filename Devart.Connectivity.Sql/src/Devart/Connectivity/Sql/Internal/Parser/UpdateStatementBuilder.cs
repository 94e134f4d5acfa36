/*
 * Extends the DML collector with a RETURNING list and emits a SqlUpdate that pairs SET columns and
 * values by position and carries the WHERE condition.
 */
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class UpdateStatementBuilder : DmlStatementBuilder
  {
    public UpdateStatementBuilder()
    { }

    public override SqlNode Stop()
    {
      SqlUpdate update = new SqlUpdate();
      update.Table = Target;
      update.Columns = SetFields;
      update.Values = SetValues;
      update.Where = Where;
      update.Returning = Returning;

      return update;
    }

    public override SqlNode CreateItem(params object[] args)
    {
      SqlNode item = null;
      StmtClauseType type = ParserUtils.GetParameter<StmtClauseType>(args, 0);
      switch (type)
      {
        // From copies Target as it stands now, so the target clause should be stored before
        // RETURNING is created if the select is to have a source table.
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
        // Columns are added to the select made by CreateItem, so CreateItem with Returning must
        // come first.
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
