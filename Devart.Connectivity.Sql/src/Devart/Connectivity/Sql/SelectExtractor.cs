/*
 * Derives simple per-table SELECT statements from a larger query. Extract starts with one empty
 * SELECT for each requested metadata object. It then walks the query, adding the columns each
 * table references, and OR-ing that table's column-versus-constant, LIKE, IN and BETWEEN
 * predicates into its WHERE. A predicate that cannot be carried over clears that table's WHERE and
 * marks it canceled, so later predicates on it are ignored; this covers predicates under NOT,
 * comparisons with non-constants and unary operations on a column. CollectColumns returns a
 * trimmed copy of a single-table select that lists only the columns it references.
 * ExtractByPrimaryKey returns a copy filtered by one primary-key equality, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  internal static class SelectExtractor
  {
    internal static List<SqlSelect> Extract(IServiceMetadata metadata, SqlNode select, List<IMetadataObject> tablesToExtract)
    {
      using (Visitor visitor = new Visitor(metadata, tablesToExtract))
      {
        visitor.Visit(select);
        return visitor.GetResult();
      }
    }

    internal static SqlSelect CollectColumns(IServiceMetadata metadata, SqlSelect select, IMetadataObject mdObject)
    {
      using (ColumnsCollector visitor = new ColumnsCollector(metadata, mdObject))
      {
        visitor.Visit(select);
        return visitor.GetResult();
      }
    }

    internal static SqlSelect ExtractByPrimaryKey(SqlSelect select, IMetadataObject mdObject)
    {
      using (CheckPrimaryKeyFilter visitor = new CheckPrimaryKeyFilter(mdObject))
      {
        visitor.Visit(select);
        return visitor.GetResult();
      }
    }


    sealed class Visitor : SqlVisitor
    {
      public override void Dispose()
      {
        metadata = null;
        tableToSelect = null;
        selectToObject = null;
        selectToColumns = null;
        canceledFilters = null;
      }

      /// <summary>
      /// Produces one select for each requested object. If any columns were collected for a table,
      /// they lose their owner alias and take their SQL type from the metadata field of the same
      /// name. Otherwise the table's primary-key columns are added, or its first field when it has
      /// no key, so every returned select lists at least one column.
      /// </summary>
      internal List<SqlSelect> GetResult()
      {
        List<SqlSelect> result = new List<SqlSelect>(tableToSelect.Count);

        foreach (var kvp in selectToObject)
        {
          if (kvp.Key.HasColumns)
          {
            foreach (var item in kvp.Key.Columns)
            {
              item.OwnerAlias = null;
              item.ColumnType = OperationUtilities.DbTypeToSqlType(kvp.Value.GetField(item.Name).DbType);
            }
          }
          else
          {
            var primaryKeys = kvp.Value.Fields.Where(x => x.Primary).ToList();
            if (primaryKeys.Count == 0)
              primaryKeys.Add(kvp.Value.Fields.First());

            foreach (var pk in primaryKeys)
            {
              SqlColumn col = new SqlColumn();
              col.Name = pk.Name;
              col.ColumnType = OperationUtilities.DbTypeToSqlType(pk.DbType);
              col.TableName = kvp.Value.Name;
              kvp.Key.AddColumn(col);
            }
          }
          result.Add(kvp.Key);
        }

        return result;
      }

      /// <summary>
      /// A column whose table name matches a requested table is cloned into that table's select
      /// once per upper-cased name. For example, t.Id followed by t.ID adds only the first. The
      /// upper-casing here happens even when names are case-sensitive.
      /// </summary>
      public override void VisitColumn(SqlColumn expr)
      {
        if (!String.IsNullOrEmpty(expr.TableName))
        {
          SqlSelect select;
          if (tableToSelect.TryGetValue(caseSensitiveNames ? expr.TableName : expr.TableName.ToUpper(), out select))
          {
            HashSet<string> columns;
            if (!selectToColumns.TryGetValue(select, out columns))
              selectToColumns[select] = columns = new HashSet<string>();

            string name = expr.Name.ToUpper();
            if (columns.Add(name))
              select.AddColumn((SqlColumn)expr.Clone());
          }
        }

        base.VisitColumn(expr);
      }

      /// <summary>
      /// A nested select gets a fresh State so that NOT nesting in the outer query does not apply
      /// inside it. The outer state is restored afterwards.
      /// </summary>
      public override void VisitSelect(SqlSelect expr)
      {
        State old = state;
        state = new State();
        base.VisitSelect(expr);
        state = old;
      }

      public override void VisitUnion(SqlUnion expr)
      {
        State old = state;
        state = new State();
        base.VisitUnion(expr);
        state = old;
      }

      /// <summary>
      /// Both sides of the join are visited before the condition. The InJoinCondition flag is set
      /// only while the condition itself is visited.
      /// </summary>
      public override void VisitJoin(SqlJoin expr)
      {
        Visit(expr.Right);
        Visit(expr.Left);
        if (expr.Condition != null)
        {
          state.InJoinCondition = true;
          Visit(expr.Condition);
          state.InJoinCondition = false;
        }
        base.VisitJoin(expr);
      }

      /// <summary>
      /// The NOT counter is raised around the children, so predicates under any number of NOTs see
      /// NotDepth above zero. Afterwards, any unary operation applied directly to a column of a
      /// requested table cancels that table's filter.
      /// </summary>
      public override void VisitUnary(SqlUnary expr)
      {
        if (expr.Operation == UnaryOperation.Not)
          state.NotDepth++;
        base.VisitUnary(expr);
        if (expr.Operation == UnaryOperation.Not)
          state.NotDepth--;

        if (expr.Argument is SqlColumn)
        {
          SqlColumn column = (SqlColumn)expr.Argument;
          if (!String.IsNullOrEmpty(column.TableName))
          {
            SqlSelect select;
            if (tableToSelect.TryGetValue(caseSensitiveNames ? column.TableName : column.TableName.ToUpper(), out select) && !canceledFilters.Contains(select))
            {
              if (canceledFilters.Add(select))
                select.Where = null;
            }
          }
        }
      }

      /// <summary>
      /// Only comparison operators outside a CASE count as filters. A column compared with a
      /// constant is accumulated. When the constant is on the left, the operator is mirrored, so 5
      /// &lt; t.B is stored as t.B &gt; 5. A column compared with anything else is checked by
      /// CheckFilter.
      /// </summary>
      public override void VisitBinary(SqlBinary expr)
      {
        bool isFilter = false;
        switch (expr.Operation)
        {
          case BinaryOperation.Equals:
          case BinaryOperation.GreaterThan:
          case BinaryOperation.GreaterThanOrEquals:
          case BinaryOperation.LessThan:
          case BinaryOperation.LessThanOrEquals:
          case BinaryOperation.NotEquals:
            isFilter = true;
            break;
        }
        if (isFilter && !inCase)
        {
          if (expr.Left.Type == SqlNodeType.Column)
            if (expr.Right.Type == SqlNodeType.Constant)
              AccumulateFilter((SqlColumn)expr.Left, (SqlConstant)expr.Right, expr.Operation);
            else
              CheckFilter((SqlColumn)expr.Left, expr.Right, expr.Operation);
          else if (expr.Right.Type == SqlNodeType.Column)
            if (expr.Left.Type == SqlNodeType.Constant)
              AccumulateFilter((SqlColumn)expr.Right, (SqlConstant)expr.Left, MirrorOperation(expr.Operation));
            else
              CheckFilter((SqlColumn)expr.Right, expr.Left, expr.Operation);
        }

        base.VisitBinary(expr);
      }

      /// <summary>
      /// Equals and NotEquals fall to the default branch and are returned unchanged, because
      /// swapping their sides does not change their meaning.
      /// </summary>
      private static BinaryOperation MirrorOperation(BinaryOperation op)
      {
        switch (op)
        {
          case BinaryOperation.GreaterThan: return BinaryOperation.LessThan;
          case BinaryOperation.GreaterThanOrEquals: return BinaryOperation.LessThanOrEquals;
          case BinaryOperation.LessThan: return BinaryOperation.GreaterThan;
          case BinaryOperation.LessThanOrEquals: return BinaryOperation.GreaterThanOrEquals;
          default: return op;
        }
      }

      /// <summary>
      /// The clone, with its owner alias removed, becomes the stored filter. Under a NOT the
      /// table's filter is canceled instead, since a negated match cannot be OR-ed in.
      /// </summary>
      public override void VisitLike(SqlLike expr)
      {
        if (!inCase && expr.Argument is SqlColumn)
        {
          SqlLike like = (SqlLike)expr.Clone();
          SqlColumn column = (SqlColumn)like.Argument;
          column.OwnerAlias = null;
          if (!String.IsNullOrEmpty(column.TableName))
          {
            SqlSelect select;
            if (tableToSelect.TryGetValue(caseSensitiveNames ? column.TableName : column.TableName.ToUpper(), out select) && !canceledFilters.Contains(select))
            {
              if (state.NotDepth > 0)
              {
                if (canceledFilters.Add(select))
                  select.Where = null;
              }
              else
              {
                if (select.Where != null)
                  select.Where = new SqlBinary { Operation = BinaryOperation.Or, Left = select.Where, Right = like };
                else
                  select.Where = like;
              }
            }
          }
        }

        base.VisitLike(expr);
      }

      /// <summary>
      /// Same handling as LIKE: the cloned IN expression is OR-ed into the table's WHERE, or the
      /// filter is canceled when it sits under a NOT.
      /// </summary>
      public override void VisitIn(SqlIn expr)
      {
        if (!inCase && expr.Argument is SqlColumn)
        {
          SqlIn inExpr = (SqlIn)expr.Clone();
          SqlColumn column = (SqlColumn)inExpr.Argument;
          column.OwnerAlias = null;
          if (!String.IsNullOrEmpty(column.TableName))
          {
            SqlSelect select;
            if (tableToSelect.TryGetValue(caseSensitiveNames ? column.TableName : column.TableName.ToUpper(), out select) && !canceledFilters.Contains(select))
            {
              if (state.NotDepth > 0)
              {
                if (canceledFilters.Add(select))
                  select.Where = null;
              }
              else
              {
                if (select.Where != null)
                  select.Where = new SqlBinary { Operation = BinaryOperation.Or, Left = select.Where, Right = inExpr };
                else
                  select.Where = inExpr;
              }
            }
          }
        }

        base.VisitIn(expr);
      }

      /// <summary>
      /// Same handling as LIKE: the cloned BETWEEN expression is OR-ed into the table's WHERE, or
      /// the filter is canceled when it sits under a NOT.
      /// </summary>
      public override void VisitBetween(SqlBetween expr)
      {
        if (!inCase && expr.Argument is SqlColumn)
        {
          SqlBetween between = (SqlBetween)expr.Clone();
          SqlColumn column = (SqlColumn)between.Argument;
          column.OwnerAlias = null;
          if (!String.IsNullOrEmpty(column.TableName))
          {
            SqlSelect select;
            if (tableToSelect.TryGetValue(caseSensitiveNames ? column.TableName : column.TableName.ToUpper(), out select) && !canceledFilters.Contains(select))
            {
              if (state.NotDepth > 0)
              {
                if (canceledFilters.Add(select))
                  select.Where = null;
              }
              else
              {
                if (select.Where != null)
                  select.Where = new SqlBinary { Operation = BinaryOperation.Or, Left = select.Where, Right = between };
                else
                  select.Where = between;
              }
            }
          }
        }

        base.VisitBetween(expr);
      }

      /// <summary>
      /// Only the outermost CASE sets and clears inCase, so a nested CASE ending does not switch
      /// filter collection back on inside the outer one.
      /// </summary>
      public override void VisitCase(SqlCase expr)
      {
        if (!inCase)
        {
          inCase = true;
          base.VisitCase(expr);
          inCase = false;
        }
        else
          base.VisitCase(expr);
      }

      /// <summary>
      /// Keys are upper-cased unless names are case-sensitive, matching every later lookup. A name
      /// listed twice makes Dictionary.Add throw.
      /// </summary>
      void Init(List<IMetadataObject> tablesToExtract)
      {
        foreach (IMetadataObject mdObject in tablesToExtract)
        {
          SqlSelect sel = new SqlSelect();
          SqlTable table = new SqlTable();
          table.Name = mdObject.Name;
          sel.From = table;

          tableToSelect.Add(caseSensitiveNames ? mdObject.Name : mdObject.Name.ToUpper(), sel);
          selectToObject.Add(sel, mdObject);
        }
      }

      /// <summary>
      /// A new column and constant are built for the filter rather than reusing the query's nodes.
      /// Filters are OR-ed in the order they are met, so t.A = 1 AND 5 &lt; t.B gives t's select
      /// WHERE (t.A = 1) OR (t.B &gt; 5).
      /// </summary>
      void AccumulateFilter(SqlColumn column, SqlConstant constant, BinaryOperation op)
      {
        if (!String.IsNullOrEmpty(column.TableName))
        {
          SqlSelect select;
          if (tableToSelect.TryGetValue(caseSensitiveNames ? column.TableName : column.TableName.ToUpper(), out select) && !canceledFilters.Contains(select))
          {
            if (state.NotDepth > 0)
            {
              if (canceledFilters.Add(select))
                select.Where = null;
            }
            else
            {
              SqlColumn filterColumn = new SqlColumn();
              filterColumn.Name = column.Name;
              filterColumn.TableName = column.TableName;
              SqlConstant filterConst = new SqlConstant();
              filterConst.Value = constant.Value;
              filterConst.ValueType = constant.ValueType;
              SqlBinary newFilter = new SqlBinary { Operation = op, Left = filterColumn, Right = filterConst };
              if (select.Where != null)
                select.Where = new SqlBinary { Operation = BinaryOperation.Or, Left = select.Where, Right = newFilter };
              else
                select.Where = newFilter;
            }
          }
        }
      }

      /// <summary>
      /// A comparison with a non-constant cancels the table's filter. The only exception is an
      /// equality between columns of two different requested tables, which keeps both filters. For
      /// example, t.Id = u.TId keeps both, t.Id &gt; u.TId cancels both, and t.A = t.B or a column
      /// with no table name cancels only t.
      /// </summary>
      void CheckFilter(SqlColumn column, SqlNode expr, BinaryOperation op)
      {
        if (!String.IsNullOrEmpty(column.TableName))
        {
          SqlSelect select;
          if (tableToSelect.TryGetValue(caseSensitiveNames ? column.TableName : column.TableName.ToUpper(), out select) && !canceledFilters.Contains(select))
          {
            bool cancel = true;
            SqlSelect select2 = null;
            if (expr.Type == SqlNodeType.Column)
            {
              SqlColumn column2 = (SqlColumn)expr;
              // Table names are compared ignoring case here, whatever the caseSensitiveNames
              // setting.
              if (!String.IsNullOrEmpty(column2.TableName) && !String.Equals(column.TableName, column2.TableName, StringComparison.CurrentCultureIgnoreCase))
                cancel = !tableToSelect.TryGetValue(caseSensitiveNames ? column2.TableName : column2.TableName.ToUpper(), out select2) ||
                  op != BinaryOperation.Equals;
            }

            if (cancel)
            {
              canceledFilters.Add(select);
              select.Where = null;
              if (select2 != null)
              {
                canceledFilters.Add(select2);
                select2.Where = null;
              }
            }
          }
        }
      }

      IServiceMetadata metadata;
      State state;
      Dictionary<SqlSelect, SqlBinary> requaredFilters = new Dictionary<SqlSelect, SqlBinary>();

      bool inCase = false;

      /// <summary>
      /// Maps the table name, upper-cased unless case-sensitive, to the select generated for it.
      /// </summary>
      Dictionary<string, SqlSelect> tableToSelect;
      /// <summary>
      /// Maps each generated select back to its metadata object, for use by GetResult.
      /// </summary>
      Dictionary<SqlSelect, IMetadataObject> selectToObject;
      /// <summary>
      /// Holds the upper-cased column names already added to each select, to prevent duplicates.
      /// </summary>
      Dictionary<SqlSelect, HashSet<string>> selectToColumns;
      /// <summary>
      /// Holds the selects whose filter was dropped. Once a select is in this set, no predicate is
      /// added to it again.
      /// </summary>
      HashSet<SqlSelect> canceledFilters;
      bool caseSensitiveNames;

      internal Visitor(IServiceMetadata metadata, List<IMetadataObject> tablesToExtract)
      {
        this.metadata = metadata;
        canceledFilters = new HashSet<SqlSelect>();
        tableToSelect = new Dictionary<string, SqlSelect>(tablesToExtract.Count);
        selectToObject = new Dictionary<SqlSelect, IMetadataObject>(tablesToExtract.Count);
        selectToColumns = new Dictionary<SqlSelect, HashSet<string>>();
        // Requires the metadata to be a ServiceMetadataBase, the same cast as in ObjectCollector.
        caseSensitiveNames = ((ServiceMetadataBase)metadata).CaseSensitiveNames;
        Init(tablesToExtract);
      }

      /// <summary>
      /// Per-query-level state, swapped out by VisitSelect and VisitUnion.
      /// </summary>
      sealed class State
      {
        public int NotDepth;
        public bool InJoinCondition;
      }
    }

    sealed class ColumnsCollector : SqlVisitor
    {
      public override void Dispose()
      {
        metadata = null;
        mdObject = null;
        extractedColumns = null;
      }

      /// <summary>
      /// Keeps FROM, WHERE and LIMIT, but drops grouping, HAVING, DISTINCT, ordering and the
      /// original column list. The collected columns replace the column list; if none were found,
      /// the list stays empty.
      /// </summary>
      internal SqlSelect GetResult()
      {
        SqlSelect retVal = (SqlSelect)select.Clone();
        retVal.GroupBy = null;
        retVal.Having = null;
        retVal.IsDistinct = false;
        retVal.OrderBy = null;
        retVal.Columns.Clear();
        if (extractedColumns.Count > 0)
          retVal.AddRangeOfColumns(extractedColumns.Values);
        return retVal;
      }

      /// <summary>
      /// The walk runs over a clone, and GetResult reads that clone. The alias removals made during
      /// the walk therefore apply to the nodes reachable from it.
      /// </summary>
      public override void VisitSelect(SqlSelect expr)
      {
        select = (SqlSelect)expr.Clone();
        base.VisitSelect(select);
      }

      /// <summary>
      /// Clears the alias and does not call the base method, so nothing beneath a table is visited.
      /// </summary>
      public override void VisitTable(SqlTable expr)
      {
        expr.Alias = null;
      }

      /// <summary>
      /// Only columns with a table name are collected. Each one's type is looked up on mdObject by
      /// name, and names are deduplicated ignoring case, so Name and NAME keep the first.
      /// </summary>
      public override void VisitColumn(SqlColumn expr)
      {
        if (!String.IsNullOrEmpty(expr.TableName))
        {
          expr.OwnerAlias = null;
          expr.ColumnType = OperationUtilities.DbTypeToSqlType(mdObject.GetField(expr.Name).DbType);
          if (!extractedColumns.ContainsKey(expr.Name))
            extractedColumns.Add(expr.Name, (SqlColumn)expr.Clone());
        }

        base.VisitColumn(expr);
      }

      IServiceMetadata metadata;
      IMetadataObject mdObject;
      Dictionary<string, SqlColumn> extractedColumns;
      SqlSelect select;

      internal ColumnsCollector(IServiceMetadata metadata, IMetadataObject mdObject)
      {
        this.metadata = metadata;
        this.mdObject = mdObject;
        extractedColumns = new Dictionary<string, SqlColumn>(StringComparer.OrdinalIgnoreCase);
      }
    }

    sealed class CheckPrimaryKeyFilter : SqlVisitor
    {
      public override void Dispose()
      {
        mdObject = null;
        result = null;
      }

      /// <summary>
      /// Returns null when no primary-key equality was found, including when FROM is not a plain
      /// table.
      /// </summary>
      public SqlSelect GetResult()
      {
        if (pkExpr != null)
        {
          result.Where = pkExpr;
          return result;
        }
        else
          return null;
      }

      /// <summary>
      /// The copy keeps FROM and the column list but loses grouping, HAVING, DISTINCT, LIMIT and
      /// ordering. Only WHERE is searched.
      /// </summary>
      public override void VisitSelect(SqlSelect expr)
      {
        result = (SqlSelect)expr.Clone();
        result.GroupBy = null;
        result.Having = null;
        result.IsDistinct = false;
        result.Limit = null;
        result.OrderBy = null;

        if (result.From.Type != SqlNodeType.Table)
          return;

        if (expr.Where != null)
          Visit(expr.Where);
      }

      /// <summary>
      /// The search stops at the first match. Once inside an OR, deepOR is above zero, so both
      /// branches return immediately and an OR subtree is never searched. For example, WHERE Id = 5
      /// AND Name = 'x' yields WHERE Id = 5, while WHERE Id = 5 OR Id = 6 yields null.
      /// </summary>
      public override void VisitBinary(SqlBinary expr)
      {
        if (pkExpr != null || deepOR > 0)
          return;
        switch (expr.Operation)
        {
          case BinaryOperation.And:
            Visit(expr.Left);
            Visit(expr.Right);
            break;
          case BinaryOperation.Or:
            deepOR++;
            Visit(expr.Left);
            Visit(expr.Right);
            deepOR--;
            break;
          case BinaryOperation.Equals:
            // The column must be on the left and a constant or parameter on the right, so 5 = Id
            // is not matched.
            if (expr.Left.Type == SqlNodeType.Column && (expr.Right.Type == SqlNodeType.Constant || expr.Right.Type == SqlNodeType.Parameter))
            {
              SqlColumn col = (SqlColumn)expr.Left;
              if (mdObject.FieldExists(col.Name) && mdObject.GetField(col.Name).Primary)
                pkExpr = (SqlBinary)expr.Clone();
            }
            break;
        }
      }

      IMetadataObject mdObject;
      SqlSelect result;
      SqlBinary pkExpr = null;
      int deepOR = 0;

      internal CheckPrimaryKeyFilter(IMetadataObject mdObject)
      {
        this.mdObject = mdObject;
      }
    }
  }
}
