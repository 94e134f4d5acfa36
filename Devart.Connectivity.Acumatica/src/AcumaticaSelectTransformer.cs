/*
 * Rewrites a parsed SELECT into a form the Acumatica service can run, or returns null when it
 * cannot. The private Rewriter visitor copies only what it accepts: one plain table,
 * non-expression columns, comparisons of a column against a constant, parameter or NULL, IS [NOT]
 * NULL, AND/OR combinations of these, and a constant LIMIT/OFFSET. Any rejected node yields null,
 * which propagates up and voids the whole statement. The partial transforms first strip grouping,
 * DISTINCT, LIMIT and ORDER BY and retry. On failure, one retries with AND-ed subsets of the
 * supported top-level filters and the other drops WHERE.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica
{
  internal static class AcumaticaSelectTransformer
  {
    private sealed class Rewriter : SqlRewriter
    {
      /// <summary>
      /// Per-statement state: mdObject is resolved from FROM, and whereColumns records every field
      /// already compared in WHERE.
      /// </summary>
      private IServiceMetadata metadata;
      private AcumaticaMetadataObject mdObject;
      private HashSet<AcumaticaMetadataField> whereColumns;

      internal Rewriter(IServiceMetadata metadata)
      {
        this.metadata = metadata;

        whereColumns = new HashSet<AcumaticaMetadataField>();
      }

      /// <summary>
      /// Clears the per-statement state so the same instance can rewrite another statement.
      /// </summary>
      internal void Reset()
      {
        mdObject = null;

        whereColumns.Clear();
      }

      public override void Dispose()
      {
        metadata = null;
        mdObject = null;
        whereColumns.Clear();
      }

      public override SqlNode VisitSelect(SqlSelect statement)
      {
        // Each of these shapes has no service-side equivalent, so the whole statement is rejected
        // rather than partly rewritten.
        if (statement.IsDistinct)
          return null;

        if (statement.Having != null)
          return null;

        if (statement.HasGroupBy)
          return null;

        if (statement.Columns == null || statement.Columns.Count < 1)
          return null;

        if (statement.Scoped)
          return null;

        SqlSelect newStmt = new SqlSelect();

        newStmt.From = this.Visit(statement.From) as SqlTable;
        if (newStmt.From == null)
          return null;

        // Must run before columns and WHERE are visited, because VisitBinary and VisitUnary look
        // fields up on mdObject.
        mdObject = (AcumaticaMetadataObject)metadata.GetObject(((SqlTable)newStmt.From).Name);

        for (int i = 0; i < statement.Columns.Count; i++)
        {
          SqlColumn column = statement.Columns[i];
          column = this.Visit(column) as SqlColumn;
          if (column == null)
            return null;

          newStmt.AddColumn(column);
        }

        if (statement.Where != null)
        {
          newStmt.Where = this.Visit(statement.Where);
          if (newStmt.Where == null)
            return null;
        }

        // Any ORDER BY rejects the statement; both partial transforms clear it before calling
        // Transform.
        if (statement.OrderBy != null)
          return null;

        if (statement.Limit != null)
        {
          // LIMIT is pushed down only for objects whose metadata reports SupportLimit.
          if (!mdObject.SupportLimit)
            return null;
          newStmt.Limit = this.Visit(statement.Limit) as SqlLimit;
          if (newStmt.Limit == null)
            return null;
        }

        return newStmt;
      }

      public override SqlNode VisitJoin(SqlJoin expr)
      {
        return null;
      }

      public override SqlNode VisitTable(SqlTable expr)
      {
        // Only plain table nodes pass; the copy keeps just the name and alias.
        if (expr.Type != SqlNodeType.Table)
          return null;

        SqlTable table = new SqlTable();
        table.Name = expr.Name;
        table.Alias = expr.Alias;

        return table;
      }

      public override SqlNode VisitUnion(SqlUnion expr)
      {
        return null;
      }

      public override SqlNode VisitCase(SqlCase expr)
      {
        return null;
      }

      public override SqlNode VisitColumn(SqlColumn expr)
      {
        if (expr.IsExpression)
          return null;

        return base.VisitColumn(expr) as SqlColumn;
      }

      public override SqlNode VisitExists(SqlExists expr)
      {
        return null;
      }

      public override SqlNode VisitAggregateFunction(SqlAggregateFunction expr)
      {
        return null;
      }

      public override SqlNode VisitConstant(SqlConstant expr)
      {
        SqlConstant constant = new SqlConstant();
        constant.Value = expr.Value;
        constant.ValueType = expr.ValueType;

        return constant;
      }

      public override SqlNode VisitLimit(SqlLimit expr)
      {
        int value;
        SqlLimit limit = new SqlLimit();
        // LIMIT needs a count that is a constant parsing as int; "LIMIT 10 OFFSET 20" passes,
        // while a parameter count or an OFFSET without a count returns null.
        if (expr.Count != null)
        {
          if (expr.Count.Type != SqlNodeType.Constant)
            return null;

          if (!int.TryParse(((SqlConstant)expr.Count).Value.ToString(), out value))
            return null;

          limit.Count = this.Visit(expr.Count);
        }

        if (limit.Count == null)
          return null;

        if (expr.Offset != null)
        {
          if (expr.Offset.Type != SqlNodeType.Constant)
            return null;

          if (!int.TryParse(((SqlConstant)expr.Offset).Value.ToString(), out value))
            return null;

          limit.Offset = this.Visit(expr.Offset);
          if (limit.Offset == null)
            return null;
        }

        return limit;
      }

      public override SqlNode VisitNull(SqlNull expr)
      {
        return (SqlNull) expr.Clone();
      }
      
      public override SqlNode VisitOrderItem(OrderItem node)
      {
        return null;
      }

      /// <summary>
      /// Handles both comparisons and AND/OR; a logical node is accepted only when both sides are
      /// themselves binary, unary or CASE nodes and both rewrite successfully.
      /// </summary>
      public override SqlNode VisitBinary(SqlBinary expr)
      {
        if (expr.IsArithmetic)
          return null;

        SqlNode left;
        SqlNode right;
        SqlBinary binary; SqlNodeType leftType = expr.Left.Type;
        SqlNodeType rightType = expr.Right.Type;
          
        switch (leftType)
        {
          case SqlNodeType.Binary:
          case SqlNodeType.Unary:
          case SqlNodeType.Case:
            if (rightType != SqlNodeType.Binary && rightType != SqlNodeType.Unary && rightType != SqlNodeType.Case)
              return null;

            left = this.Visit(expr.Left);
            right = this.Visit(expr.Right);
            if (left == null || right == null)
              return null;
            break;

          case SqlNodeType.Column:
            // A column may only be compared with a constant, a parameter or NULL; column-to-column
            // comparisons are rejected.
            if (rightType != SqlNodeType.Constant && rightType != SqlNodeType.Parameter && rightType != SqlNodeType.Null)
              return null;

            AcumaticaMetadataField mdField = (AcumaticaMetadataField)mdObject.GetField(((SqlColumn)expr.Left).Name);
            if (!mdField.Filterable)
              return null;

            if (!IsValidBinaryOperation((BinaryOperation)expr.Operation, mdField))
              return null;

            left = this.Visit(expr.Left);
            if (left == null)
              return null;

            right = this.Visit(expr.Right);
            if (right == null)
              return null;

            // Each field may be filtered only once, and a primary field must be the sole
            // comparison: with "Id = 1 AND Name = 'x'" and Id primary, Id is recorded first, then
            // Name is rejected because a primary field is already present.
            if (whereColumns.Contains(mdField))
              return null;

            if (whereColumns.Any(x => x.Primary))
              return null;

            if (mdField.Primary && whereColumns.Any())
              return null;

            whereColumns.Add(mdField);

            break;

          case SqlNodeType.Constant:
          case SqlNodeType.Null:
          case SqlNodeType.Parameter:
            if (rightType != SqlNodeType.Column)
              return null;

            // Swaps the sides so the column is on the left, mirroring the operator: "5 < Qty" is
            // retried as "Qty > 5".
            return this.VisitBinary(new SqlBinary(MirrorBinaryOperation(expr.Operation), expr.Right, expr.Left));

          default:
            return null;
        }

        binary = new SqlBinary();
        binary.Operation = expr.Operation;
        binary.Left = left;
        binary.Right = right;

        return binary;
      }

      /// <summary>
      /// Equals, NotEquals and any other operator are symmetric for this purpose and come back
      /// unchanged.
      /// </summary>
      private static BinaryOperation MirrorBinaryOperation(BinaryOperation oper)
      {
        switch (oper)
        {
          case BinaryOperation.LessThan:                return BinaryOperation.GreaterThan;
          case BinaryOperation.LessThanOrEquals:        return BinaryOperation.GreaterThanOrEquals;
          case BinaryOperation.GreaterThan:             return BinaryOperation.LessThan;
          case BinaryOperation.GreaterThanOrEquals:     return BinaryOperation.LessThanOrEquals;
          default: return oper;
        }
      }

      /// <summary>
      /// Tests the operator's flag in the field's SupportedFilterOperation mask; any operator
      /// outside the six comparisons, such as And or Or, is invalid here.
      /// </summary>
      private static bool IsValidBinaryOperation(BinaryOperation oper, AcumaticaMetadataField mdField)
      {
        switch (oper)
        {
          case BinaryOperation.Equals:                  return (int)(mdField.SupportedFilterOperation & SupportedFilterOperation.Equals) == (int) SupportedFilterOperation.Equals;                 
          case BinaryOperation.NotEquals:               return (int)(mdField.SupportedFilterOperation & SupportedFilterOperation.NotEquals) == (int) SupportedFilterOperation.NotEquals;
          case BinaryOperation.LessThan:                   return (int)(mdField.SupportedFilterOperation & SupportedFilterOperation.LessThan) == (int) SupportedFilterOperation.LessThan;
          case BinaryOperation.LessThanOrEquals:            return (int)(mdField.SupportedFilterOperation & SupportedFilterOperation.LessThanOrEquals) == (int) SupportedFilterOperation.LessThanOrEquals;
          case BinaryOperation.GreaterThan:                return (int)(mdField.SupportedFilterOperation & SupportedFilterOperation.GreaterThan) == (int) SupportedFilterOperation.GreaterThan;
          case BinaryOperation.GreaterThanOrEquals:         return (int)(mdField.SupportedFilterOperation & SupportedFilterOperation.GreaterThanOrEquals) == (int) SupportedFilterOperation.GreaterThanOrEquals;
          default: return false;
        }
      }

      public override SqlNode VisitUnary(SqlUnary expr)
      {
        SqlNode argument = null;
        UnaryOperation operation = expr.Operation;
        // Only IS NULL and IS NOT NULL set argument; any other unary operation leaves it null and
        // is rejected. These checks do not add to whereColumns.
        switch (operation)
        {
          case UnaryOperation.IsNull:
          case UnaryOperation.IsNotNull:
            SqlColumn column = expr.Argument as SqlColumn;
            if (column != null && !mdObject.GetField(column.Name).Filterable)
              return null;

            argument = this.Visit(expr.Argument);
            break;
        }

        if (argument == null)
          return null;

        SqlUnary unary = new SqlUnary();
        unary.Argument = argument;
        unary.Operation = expr.Operation;

        return unary;
      }

      public override SqlNode VisitLike(SqlLike expr)
      {
        return null;
      }

      public override SqlNode VisitBetween(SqlBetween expr)
      {
        return null;
      }

      public override SqlNode VisitIn(SqlIn expr)
      {
        return null;
      }
    }

    internal static SqlSelect Transform(IServiceMetadata metadata, SqlSelect select)
    {
      // A fresh Rewriter per call keeps mdObject and whereColumns from leaking between statements;
      // the result is null when anything was rejected.
      using (Rewriter rewriter = new Rewriter(metadata))
        return (SqlSelect) select.Accept(rewriter);
    }

    internal static SqlSelect TransformPartialOriginal(IServiceMetadata mdService, SqlSelect select)
    {
      // Works on a clone, so the caller's statement is left intact while clauses are stripped and
      // WHERE is replaced.
      SqlSelect transformedSelect = (SqlSelect) select.Clone();

      transformedSelect.GroupBy = null;
      transformedSelect.Having = null;
      transformedSelect.IsDistinct = false;
      transformedSelect.Limit = null;
      transformedSelect.OrderBy = null;

      SqlSelect newSelect = Transform(mdService, transformedSelect);
      if (newSelect != null)
        return newSelect;

      if (transformedSelect.Where != null && select.From is SqlTable)
      {
        MetadataObject mdObject = 
          (MetadataObject)mdService.GetObject(((SqlTable)select.From).Name);

        List<SqlBinary> filters = new List<SqlBinary>();
        // Collects only comparisons reachable through AND; OR groups are skipped entirely because
        // processOr is false.
        VisitCondition(transformedSelect.Where, filters, false);

        List<SqlBinary> list1 = new List<SqlBinary>();
        List<SqlBinary> list2 = new List<SqlBinary>();

        // Keeps filters whose left side is a column of the FROM object, either unqualified or
        // qualified by a table name that resolves to the same object.
        foreach (SqlBinary binary in filters.Where(f => (f.Left is SqlColumn) && (string.IsNullOrEmpty(((SqlColumn)f.Left).TableName) || mdService.GetObject(((SqlColumn)f.Left).TableName).Name == mdObject.Name)))
        {
          AcumaticaMetadataField field = (AcumaticaMetadataField)mdObject.GetField(((SqlColumn)(binary.Left)).Name);

          // NotEquals is not among the accepted operators, so such filters are never retried here.
          if ((binary.Operation == BinaryOperation.Equals && (field.SupportedFilterOperation & SupportedFilterOperation.Equals) == SupportedFilterOperation.Equals) ||
            (binary.Operation == BinaryOperation.GreaterThan && (field.SupportedFilterOperation & SupportedFilterOperation.GreaterThan) == SupportedFilterOperation.GreaterThan) ||
              (binary.Operation == BinaryOperation.GreaterThanOrEquals && (field.SupportedFilterOperation & SupportedFilterOperation.GreaterThanOrEquals) == SupportedFilterOperation.GreaterThanOrEquals) ||
                (binary.Operation == BinaryOperation.LessThan && (field.SupportedFilterOperation & SupportedFilterOperation.LessThan) == SupportedFilterOperation.LessThan) ||
                  (binary.Operation == BinaryOperation.LessThanOrEquals && (field.SupportedFilterOperation & SupportedFilterOperation.LessThanOrEquals) == SupportedFilterOperation.LessThanOrEquals))
          {
            // Primary-key filters go to both lists; list2 is tried alone first, then list1 with
            // every accepted filter.
            if (field.Primary)
              list2.Add(binary);

            list1.Add(binary);
          }
        }


        if (list2.Count > 0)
        {
          transformedSelect.Where = JoinWhereConditions(list2, BinaryOperation.And, 0);
          newSelect = Transform(mdService, transformedSelect);
          if (newSelect != null)
            return newSelect;
        }

        if (list1.Count > 0)
        {
          transformedSelect.Where = JoinWhereConditions(list1, BinaryOperation.And, 0);
          newSelect = Transform(mdService, transformedSelect);
          return newSelect;
				}
			}
      else
        return null;

      // Reached when WHERE exists but no filter qualifies, or when the FROM clause is not a plain
      // table.
      return null;
    }

    internal static SqlSelect TransformPartial(IServiceMetadata mdService, SqlSelect select)
    {
      SqlSelect transformedSelect = (SqlSelect)select.Clone();

      transformedSelect.GroupBy = null;
      transformedSelect.Having = null;
      transformedSelect.IsDistinct = false;
      transformedSelect.Limit = null;
      transformedSelect.OrderBy = null;

      SqlSelect newSelect = Transform(mdService, transformedSelect);
      if (newSelect != null)
        return newSelect;

      // Falls back to the stripped clone with WHERE removed; this result is returned without being
      // passed through the Rewriter.
      transformedSelect.Where = null;

      return transformedSelect;
    }

    /// <summary>
    /// Flattens nested AND (and OR when processOr is true) into leaf binaries in left-to-right
    /// order; for "A = 1 AND (B = 2 OR C = 3)" with processOr false, filters becomes [A = 1].
    /// Non-binary leaves such as IS NULL are dropped.
    /// </summary>
    internal static void VisitCondition(SqlNode expr, List<SqlBinary> filters, bool processOr)
    {
      if (IsConditionGroup(expr))
      {
        if (processOr || ((SqlBinary) expr).Operation != BinaryOperation.Or)
        {
          VisitCondition(((SqlBinary) expr).Left, filters, processOr);
          VisitCondition(((SqlBinary) expr).Right, filters, processOr);
        }
      }
      else if (expr.Type == SqlNodeType.Binary)
      {
        filters.Add((SqlBinary)expr);
      }
    }

    private static bool IsConditionGroup(SqlNode expr)
    {
      if (expr.Type == SqlNodeType.Binary && (((SqlBinary)expr).Operation == BinaryOperation.And || ((SqlBinary)expr).Operation == BinaryOperation.Or))
        return true;

      return false;
    }

    /// <summary>
    /// Builds a right-nested chain: [a, b, c] gives a AND (b AND c). The list must be non-empty,
    /// since conditions[i] is read directly; callers check Count &gt; 0 first.
    /// </summary>
    internal static SqlBinary JoinWhereConditions(List<SqlBinary> conditions, BinaryOperation operation, int i)
    {
      if (i == conditions.Count - 1)
        return conditions[i];

      SqlBinary result = new SqlBinary
      {
        Operation = operation,
        Left = conditions[i],
        Right = JoinWhereConditions(conditions, operation, i + 1)
      };

      return result;
    }
  }
}
