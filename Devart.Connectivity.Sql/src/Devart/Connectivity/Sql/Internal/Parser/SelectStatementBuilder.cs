/*
 * Assembles a SELECT, or a chain of UNIONs, from clause callbacks. CreateItem turns parser
 * arguments into nodes, and SetClauseExpression stores them either on the current SqlSelect or in
 * lists that FinishQuery copies onto it. Each UNION clause closes the current select as the
 * union's left side and starts a fresh one. Stop closes the last select and returns the root of
 * the chain.
 */
using System.Collections.Generic;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class SelectStatementBuilder : StatementBuilder
  {
    public SelectStatementBuilder()
    {
      InitializeQuery();
    }

    /// <summary>
    /// Runs once per union branch, so the select list, GROUP BY, ORDER BY and DISTINCT flag start
    /// over after each UNION.
    /// </summary>
    private void InitializeQuery()
    {
      select = new SqlSelect();
      TableRef = new TableReference();
      SelectItems = new List<SqlColumn>();
      GroupByClause = new List<SqlNode>();
      OrderByClause = new List<OrderItem>();
      IsDistinct = false;
    }

    private SqlSelect FinishQuery()
    {
      select.AddRangeOfColumns(SelectItems);
      select.IsDistinct = IsDistinct;
      select.GroupBy = GroupByClause;

      return select;
    }

    /// <summary>
    /// ORDER BY and LIMIT land only on the last select of a union chain. Example: "SELECT a UNION
    /// SELECT b UNION SELECT c" gives U1(a, U2(b, c)). Here c becomes U2's Right, and U1 is
    /// returned.
    /// </summary>
    public override SqlNode Stop()
    {
      SqlSelect res = FinishQuery();
      select.OrderBy = OrderByClause;
      select.Limit = Limit;

      CheckSelect(res);
      if (union != null)
        union.Right = res;
      else
        result = res;
      return result;
    }

    public override void SetClauseExpression(StmtClauseType type, SqlNode item)
    {
      if (item == null)
        return;

      switch (type)
      {
        case StmtClauseType.SelectClause:
          SelectItems.Add((SqlColumn)item);
          break;
        case StmtClauseType.FromClause:
          select.From = (SqlInput)item;
          break;
        case StmtClauseType.WhereClause:
          select.Where = item;
          break;
        case StmtClauseType.GroupByClause:
          GroupByClause.Add(item);
          break;
        case StmtClauseType.HavingClause:
          select.Having = item;
          break;
        case StmtClauseType.OrderByClause:
          OrderByClause.Add((OrderItem)item);
          break;
        case StmtClauseType.LimitOffset:
          Limit = (SqlLimit)item;
          break;
        // The new union takes the current select as Left and, if a union already exists, becomes
        // that union's Right, so the chain nests to the right. Result keeps the first union as the
        // root.
        case StmtClauseType.UnionClause:
          SqlUnion newUnion = (SqlUnion)item;
          newUnion.Left = FinishQuery();
          if (union != null)
            union.Right = newUnion;
          union = newUnion;
          InitializeQuery();
          if (result == null)
            result = union;
          break;
      }
    }

    public override SqlNode CreateItem(params object[] args)
    {
      SqlNode item = null;
      StmtClauseType type = ParserUtils.GetParameter<StmtClauseType>(args, 0);
      switch (type)
      {
        // An expression that is already a column is reused, and its alias is overwritten; anything
        // else is wrapped in a new column.
        case StmtClauseType.SelectClause:
          SqlNode expr = ParserUtils.GetParameter<SqlNode>(args, 1);
          SqlColumn column = null;
          if (expr is SqlColumn)
            column = (SqlColumn)expr;
          else
          {
            column = new SqlColumn();
            column.Expression = expr;
          }
          column.Alias = ParserUtils.UnQuoteName(ParserUtils.GetParameter<string>(args, 2));
          item = column;
          break;
        case StmtClauseType.FromClause:
          // The name is rebuilt from its parsed parts, leaving out empty ones. Catalog is prefixed
          // first and schema second, so schema "s", catalog "c" and table "t" give "s.c.t". Only
          // the alias is unquoted.
          string schema, @catalog, tableName;
          ParserUtils.ParseTableName(ParserUtils.GetParameter<string>(args, 1), out schema, out catalog, out tableName);
          SqlTable table = new SqlTable();
          table.Name = tableName;
          if (!string.IsNullOrEmpty(@catalog))
            table.Name = @catalog+"."+table.Name;
          if (!string.IsNullOrEmpty(schema))
            table.Name = schema + "." + table.Name;
          table.Alias = ParserUtils.UnQuoteName(ParserUtils.GetParameter<string>(args, 2));
          item = table;
          break;
        case StmtClauseType.WhereClause:
          item = ParserUtils.GetParameter<SqlNode>(args, 1);
          break;
        case StmtClauseType.JoinClause:
          SqlJoin join = new SqlJoin();
          join.JoinType = GetJoinType(ParserUtils.GetParameter<string>(args, 1));
          join.Left = ParserUtils.GetParameter<SqlInput>(args, 2);
          join.Right = ParserUtils.GetParameter<SqlInput>(args, 3);
          join.Condition = ParserUtils.GetParameter<SqlNode>(args, 4);
          item = join;
          break;
        case StmtClauseType.GroupByClause:
          item = ParserUtils.GetParameter<SqlNode>(args, 1);
          break;
        case StmtClauseType.HavingClause:
          item = ParserUtils.GetParameter<SqlNode>(args, 1);
          break;
        // Ascending unless the direction text in args[2] matches "desc" by Common.Utils.Compare.
        case StmtClauseType.OrderByClause:
          string order = ParserUtils.GetParameter<string>(args, 2);
          bool ascending = !Common.Utils.Compare(order, "desc", true);
          item = new OrderItem(ParserUtils.GetParameter<SqlNode>(args, 1), ascending);
          break;
        case StmtClauseType.LimitOffset:
          item = CreateLimitItem(ParserUtils.GetParameter<SqlNode>(args, 1), ParserUtils.GetParameter<SqlNode>(args, 2));
          break;
        default:
          throw new System.NotImplementedException(type.ToString());
      }
      return item;
    }

    /// <summary>
    /// The count is required, while a null offset is passed through.
    /// </summary>
    private SqlNode CreateLimitItem(SqlNode count, SqlNode offset)
    {
      if (count == null)
        throw new System.ArgumentNullException("LIMIT count");
      
      return new SqlLimit(count, offset);
    }

    /// <summary>
    /// Only "distinct", in any letter case, has an effect; empty and other options are ignored.
    /// </summary>
    public void CreateSelectOption(string option)
    {
      if (Common.Utils.IsEmpty(option))
        return;
      if (option.ToLowerInvariant() == "distinct")
      {
        IsDistinct = true;
      }
    }

    /// <summary>
    /// A null text is treated as empty and so rejected. A comma maps to a cross join, the same as
    /// "cross".
    /// </summary>
    private static SqlJoinType GetJoinType(string text)
    {
      if (text == null)
        text = string.Empty;
      switch (text.ToLowerInvariant())
      {
        case ",":
        case "cross":
          return SqlJoinType.Cross;
        case "inner":
          return SqlJoinType.Inner;
        case "left":
          return SqlJoinType.Left;
        default:
          throw new System.InvalidOperationException(string.Format("Unknown '{0}' join type.", text));
      }
    }

    /// <summary>
    /// Records ErrorMsg rather than throwing. It fires when there is no FROM and some column is a
    /// star or not an expression.
    /// </summary>
    private void CheckSelect(SqlSelect res)
    { 
      if (res.From == null && res.Columns.Exists(x => x.IsStar || !x.IsExpression))
        ErrorMsg = "No tables specified";
    }

    /// <summary>
    /// Root returned by Stop: the plain select, or the first union when unions exist.
    /// </summary>
    private SqlInput result;
    /// <summary>
    /// Latest union in the chain, whose Right still awaits the next select.
    /// </summary>
    private SqlUnion union;
    private SqlSelect select;

    private TableReference TableRef { get; set; }
    private SqlLimit Limit { get; set; }
    private List<SqlColumn> SelectItems { get; set; }
    private List<SqlNode> GroupByClause { get; set; }
    private List<OrderItem> OrderByClause { get; set; }
    private bool IsDistinct { get; set; }
  }
}
