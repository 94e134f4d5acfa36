/*
 * Produces a rewritten copy of a SQL tree through double dispatch: Visit calls node.Accept(this),
 * and the node calls back its matching VisitX method. Each default VisitX builds a new node,
 * copies scalar fields and passes child nodes back through Visit, so an unmodified rewriter
 * returns a fresh tree. A subclass overrides selected VisitX methods to substitute nodes, and
 * because children are reached through Visit, the override applies at any depth. Results are cast
 * where a column, table, input, limit or select is required, so an override must return a node of
 * that kind there.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Connectivity.Sql.Expressions
{
  /// <summary>
  /// Base class for all SQL visitors that rewriting expression tree.
  /// </summary>
  public class SqlRewriter : IDisposable
  {
    /// <summary>
    /// Does nothing here; subclasses may override it.
    /// </summary>
    public virtual void Dispose()
    {
    }

    /// <summary>
    /// The node must be non-null, since Accept is called on it directly; that is why the VisitX
    /// methods check optional children before calling Visit.
    /// </summary>
    public SqlNode Visit(SqlNode node)
    {
      return node.Accept(this);
    }

    /// <summary>
    /// Left and Right are visited unconditionally, so both must be set, unlike Clone, which
    /// tolerates null operands.
    /// </summary>
    public virtual SqlNode VisitBinary(SqlBinary expr)
    {
      var visited = new SqlBinary();
      visited.Operation = expr.Operation;
      visited.Left = Visit(expr.Left);
      visited.Right = Visit(expr.Right);
      return visited;
    }

    /// <summary>
    /// Visits each When value and then its Then result, keeping the pairs aligned. Then needs at
    /// least as many entries as When, and extra Then entries are dropped. If When is null, the copy
    /// keeps the empty lists from its constructor.
    /// </summary>
    public virtual SqlNode VisitCase(SqlCase expr)
    {
      var visited = new SqlCase();
      if (expr.Input != null)
        visited.Input = Visit(expr.Input);
      if (expr.When != null)
      {
        visited.When = new List<SqlNode>(expr.When.Count);
        visited.Then = new List<SqlNode>(expr.When.Count);
        for (int i = 0; i < expr.When.Count; ++i)
        {
          visited.When.Add(Visit(expr.When[i]));
          visited.Then.Add(Visit(expr.Then[i]));
        }
      }
      if (expr.Else != null)
        visited.Else = Visit(expr.Else);
      return visited;
    }

    /// <summary>
    /// Input is visited unconditionally, so it must be set; TypeName is copied as is.
    /// </summary>
    public virtual SqlNode VisitCast(SqlCast expr)
    {
      var visited = new SqlCast();
      visited.TypeName = expr.TypeName;
      visited.Input = Visit(expr.Input);
      return visited;
    }

    /// <summary>
    /// Argument is visited unconditionally, so it must be set.
    /// </summary>
    public virtual SqlNode VisitUnary(SqlUnary expr)
    {
      var visited = new SqlUnary();
      visited.Operation = expr.Operation;
      visited.Argument = Visit(expr.Argument);
      return visited;
    }

    /// <summary>
    /// Copies all column metadata verbatim and visits the expression only for computed columns.
    /// </summary>
    public virtual SqlNode VisitColumn(SqlColumn expr)
    {
      var visited = new SqlColumn();
      visited.Name = expr.Name;
      visited.Alias = expr.Alias;
      visited.TableName = expr.TableName;
      visited.OwnerAlias = expr.OwnerAlias;
      visited.ColumnType = expr.ColumnType;
      visited.IsAlias = expr.IsAlias;
      if (expr.IsExpression)
        visited.Expression = Visit(expr.Expression);
      return visited;
    }

    public virtual SqlNode VisitConstant(SqlConstant expr)
    {
      var visited = new SqlConstant();
      visited.Value = expr.Value;
      visited.ValueType = expr.ValueType;
      visited.OriginalValue = expr.OriginalValue;
      return visited;
    }

    public virtual SqlNode VisitNull(SqlNull expr)
    {
      return new SqlNull();
    }

    /// <summary>
    /// Right is visited before Left, so a stateful override sees the right input first. Both must
    /// be non-null and rewrite to an SqlInput, while a null Condition stays null.
    /// </summary>
    public virtual SqlNode VisitJoin(SqlJoin expr)
    {
      var visited = new SqlJoin();
      visited.JoinType = expr.JoinType;
      visited.Scoped = expr.Scoped;
      visited.Alias = expr.Alias;
      visited.Right = (SqlInput)Visit(expr.Right);
      visited.Left = (SqlInput)Visit(expr.Left);
      if (expr.Condition != null)
        visited.Condition = Visit(expr.Condition);
      return visited;
    }

    /// <summary>
    /// Clauses are visited in the order: columns, From, Where, GroupBy, Having, OrderBy, Limit.
    /// </summary>
    public virtual SqlNode VisitSelect(SqlSelect expr)
    {
      var visited = new SqlSelect();
      visited.Alias = expr.Alias;
      visited.IsDistinct = expr.IsDistinct;
      visited.Scoped = expr.Scoped;
      // An empty list is treated like a missing one: with zero columns nothing is added and the
      // copy's Columns stays null, whereas Clone keeps an empty list. GroupBy and OrderBy behave
      // the same way.
      if (expr.HasColumns)
        for (int i = 0; i < expr.Columns.Count; ++i)
          visited.AddColumn((SqlColumn)Visit(expr.Columns[i]));
      if (expr.From != null)
        visited.From = (SqlInput)Visit(expr.From);
      if (expr.Where != null)
        visited.Where = Visit(expr.Where);
      if (expr.HasGroupBy)
        for (int i = 0; i < expr.GroupBy.Count; ++i)
          visited.AddGroupBy(Visit(expr.GroupBy[i]));
      if (expr.Having != null)
        visited.Having = Visit(expr.Having);
      if (expr.HasOrderBy)
        for (int i = 0; i < expr.OrderBy.Count; ++i)
        {
          var item = expr.OrderBy[i];
          // Only the sort expression is visited, and AddOrderBy builds a new OrderItem, so
          // VisitOrderItem is not called for a select's ORDER BY entries.
          visited.AddOrderBy(Visit(item.Argument), item.Ascending);
        }
      if (expr.Limit != null)
        visited.Limit = (SqlLimit)Visit(expr.Limit);
      return visited;
    }

    /// <summary>
    /// Copies Alias, Name and CustomQuery without visiting anything.
    /// </summary>
    public virtual SqlNode VisitTable(SqlTable expr)
    {
      var visited = new SqlTable();
      visited.Alias = expr.Alias;
      visited.Name = expr.Name;
      visited.CustomQuery = expr.CustomQuery;
      return visited;
    }

    /// <summary>
    /// As with joins, Right is visited before Left, and both must rewrite to SqlInput nodes.
    /// </summary>
    public virtual SqlNode VisitUnion(SqlUnion expr)
    {
      var visited = new SqlUnion();
      visited.Alias = expr.Alias;
      visited.Scoped = expr.Scoped;
      visited.UnionType = expr.UnionType;
      visited.Right = (SqlInput)Visit(expr.Right);
      visited.Left = (SqlInput)Visit(expr.Left);
      return visited;
    }

    /// <summary>
    /// Argument must be set and must rewrite to an SqlInput.
    /// </summary>
    public virtual SqlNode VisitExists(SqlExists expr)
    {
      var visited = new SqlExists();
      visited.Argument = (SqlInput)Visit(expr.Argument);
      return visited;
    }

    /// <summary>
    /// Argument is visited unconditionally; IsDistinct and AggregationType are copied.
    /// </summary>
    public virtual SqlNode VisitAggregateFunction(SqlAggregateFunction expr)
    {
      var visited = new SqlAggregateFunction();
      visited.IsDistinct = expr.IsDistinct;
      visited.AggregationType = expr.AggregationType;
      visited.Argument = Visit(expr.Argument);
      return visited;
    }

    /// <summary>
    /// Name goes to the constructor and the argument list is rebuilt in order; Arguments must be
    /// non-null because its Count is read.
    /// </summary>
    public virtual SqlNode VisitCoreFunction(SqlCoreFunction expr)
    {
      var visited = new SqlCoreFunction(expr.Name);
      visited.Arguments = new List<SqlNode>(expr.Arguments.Count);
      for (int i = 0; i < expr.Arguments.Count; ++i)
        visited.Arguments.Add(Visit(expr.Arguments[i]));
      return visited;
    }

    /// <summary>
    /// Count and Offset are each optional and visited only when present.
    /// </summary>
    public virtual SqlNode VisitLimit(SqlLimit expr)
    {
      var visited = new SqlLimit();
      if (expr.Count != null)
        visited.Count = Visit(expr.Count);
      if (expr.Offset != null)
        visited.Offset = Visit(expr.Offset);
      return visited;
    }

    public virtual SqlNode VisitParameter(SqlParameter expr)
    {
      var visited = new SqlParameter();
      visited.Name = expr.Name;
      visited.DataType = expr.DataType;
      return visited;
    }

    /// <summary>
    /// Argument, Pattern and Escape are each optional here.
    /// </summary>
    public virtual SqlNode VisitLike(SqlLike expr)
    {
      var visited = new SqlLike();
      if (expr.Argument != null)
        visited.Argument = Visit(expr.Argument);
      if (expr.Pattern != null)
        visited.Pattern = Visit(expr.Pattern);
      if (expr.Escape != null)
        visited.Escape = Visit(expr.Escape);
      return visited;
    }

    /// <summary>
    /// Argument, Begin and End are each optional here.
    /// </summary>
    public virtual SqlNode VisitBetween(SqlBetween expr)
    {
      var visited = new SqlBetween();
      if (expr.Argument != null)
        visited.Argument = Visit(expr.Argument);
      if (expr.Begin != null)
        visited.Begin = Visit(expr.Begin);
      if (expr.End != null)
        visited.End = Visit(expr.End);
      return visited;
    }

    /// <summary>
    /// Subquery takes priority. Otherwise Expressions must be non-null, and its entries are visited
    /// in their original order.
    /// </summary>
    public virtual SqlNode VisitIn(SqlIn expr)
    {
      var visited = new SqlIn();
      if (expr.Argument != null)
        visited.Argument = Visit(expr.Argument);
      if (expr.IsSubquery)
        visited.Subquery = Visit(expr.Subquery);
      else
      {
        visited.Expressions = new List<SqlNode>(expr.Expressions.Count);
        for (int i = 0; i < expr.Expressions.Count; ++i)
        {
          visited.Expressions.Add(Visit(expr.Expressions[i]));
        }
      }
      return visited;
    }

    /// <summary>
    /// A non-null but empty ColumnDeclarations list stays an empty list in the copy, and each
    /// visited entry must be an SqlColumnDeclaration.
    /// </summary>
    public virtual SqlNode VisitTableDeclaration(SqlTableDeclaration declaration)
    {
      var visited = new SqlTableDeclaration(declaration.Name);
      visited.IsTemp = declaration.IsTemp;
      if (declaration.ColumnDeclarations != null)
      {
        visited.ColumnDeclarations = new List<SqlColumnDeclaration>();
        for (int i = 0; i < declaration.ColumnDeclarations.Count; i++)
          visited.ColumnDeclarations.Add((SqlColumnDeclaration)Visit(declaration.ColumnDeclarations[i]));
      }
      return visited;
    }

    /// <summary>
    /// Name, DataType, Key and NotNull go to the constructor, and the size and uniqueness settings
    /// are copied afterwards; nothing is visited.
    /// </summary>
    public virtual SqlNode VisitColumnDeclaration(SqlColumnDeclaration declaration)
    {
      var visited = new SqlColumnDeclaration(declaration.Name, declaration.DataType, declaration.Key, declaration.NotNull);
      visited.Precision = declaration.Precision;
      visited.Scale = declaration.Scale;
      visited.Length = declaration.Length;
      visited.Unique = declaration.Unique;
      return visited;
    }

    /// <summary>
    /// The argument is visited unconditionally and the direction is kept.
    /// </summary>
    public virtual SqlNode VisitOrderItem(OrderItem node)
    {
      var visited = new OrderItem(Visit(node.Argument), node.Ascending);
      return visited;
    }

    /// <summary>
    /// Table must be set. Returning is visited only when HasReturning is true, so a Returning
    /// select with no columns is dropped from the result.
    /// </summary>
    public virtual SqlNode VisitDelete(SqlDelete node)
    {
      var visited = new SqlDelete();
      visited.Preview = node.Preview;
      visited.Table = (SqlTable)Visit(node.Table);
      if (node.Where != null)
        visited.Where = Visit(node.Where);
      if (node.HasReturning)
        visited.Returning = (SqlSelect)Visit(node.Returning);
      return visited;
    }

    /// <summary>
    /// Table, Columns and Values must all be non-null. Columns go through AddColumn and values
    /// through AddValue in their original order, as two independent loops.
    /// </summary>
    public virtual SqlNode VisitInsert(SqlInsert node)
    {
      var visited = new SqlInsert();
      visited.Upsert = node.Upsert;
      visited.Table = (SqlTable)Visit(node.Table);
      for (int i = 0; i < node.Columns.Count; ++i)
        visited.AddColumn((SqlColumn)Visit(node.Columns[i]));
      for (int i = 0; i < node.Values.Count; ++i)
        visited.AddValue(Visit(node.Values[i]));
      if (node.HasReturning)
        visited.Returning = (SqlSelect)Visit(node.Returning);
      return visited;
    }

    /// <summary>
    /// Follows the same sequence as VisitInsert and adds Preview and Where; a stateful override
    /// sees columns, then values, then Where, then Returning.
    /// </summary>
    public virtual SqlNode VisitUpdate(SqlUpdate node)
    {
      var visited = new SqlUpdate();
      visited.Preview = node.Preview;
      visited.Table = (SqlTable)Visit(node.Table);
      for (int i = 0; i < node.Columns.Count; ++i)
        visited.AddColumn((SqlColumn)Visit(node.Columns[i]));
      for (int i = 0; i < node.Values.Count; ++i)
        visited.AddValue(Visit(node.Values[i]));
      if (node.Where != null)
        visited.Where = Visit(node.Where);
      if (node.HasReturning)
        visited.Returning = (SqlSelect)Visit(node.Returning);
      return visited;
    }

    /// <summary>
    /// Only the table name and IfExists are copied; there are no children.
    /// </summary>
    public virtual SqlNode VisitDropTable(SqlDropTable node)
    {
      var visited = new SqlDropTable(node.TableName);
      visited.IfExists = node.IfExists;
      return visited;
    }

    /// <summary>
    /// Passes true as the second constructor argument, then overwrites Force and FullRefresh with
    /// the original's values.
    /// </summary>
    public virtual SqlNode VisitRefreshTable(SqlRefreshTable node)
    {
      var visited = new SqlRefreshTable(node.TableName, true);
      visited.Force = node.Force;
      visited.FullRefresh = node.FullRefresh;
      return visited;
    }

    /// <summary>
    /// When Arguments is null, the copy is returned without setting Arguments; otherwise each
    /// argument is visited in order.
    /// </summary>
    public virtual SqlNode VisitStoredProcedure(SqlStoredProcedure expr)
    {
      var visited = new SqlStoredProcedure();
      visited.Name = expr.Name;
      if (expr.Arguments == null)
        return visited;
      visited.Arguments = new List<SqlNode>(expr.Arguments.Count);
      for (int i = 0; i < expr.Arguments.Count; ++i)
        visited.Arguments.Add(Visit(expr.Arguments[i]));
      return visited;
    }
  }
}
