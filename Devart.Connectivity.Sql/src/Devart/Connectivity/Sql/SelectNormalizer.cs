/*
 * Normalizes a parsed SELECT or UNION tree so that generated names and literal types line up with
 * the columns they are used with. Normalize dispatches on the statement type, and each SELECT is
 * run through a new Rewriter visitor. The visitor gives unnamed expression columns generated
 * aliases and turns comparisons so that the column sits on the left. It also coerces constants and
 * parameter types to the column's data type in binary, IN, BETWEEN and LIKE predicates. Constants
 * and parameters are changed in place, while binary nodes are rebuilt.
 */
using Devart.Connectivity.Sql.Expressions;
using System;

namespace Devart.Connectivity.Sql
{
    internal static class SelectNormalizer
    {
        /// <summary>
        /// Visitor whose overrides mostly let the base rewriter visit the children first, then
        /// adjust the visited result.
        /// </summary>
        private class Rewriter : SqlRewriter
        {
            public override SqlNode VisitSelect(SqlSelect expr)
            {
                // Children are visited first, so nested selects get their aliases before this one;
                // the "as" cast yields null, and the step is skipped, when the base returns some
                // other node type.
                var select = base.VisitSelect(expr) as SqlSelect;

                if (select != null)
                {
                    // Counts only the columns that receive a generated alias, starting at 1, so
                    // for "a, x+1, b, y*2" the expressions become Column1 and Column2.
                    var j = 1;
                    // The null check runs only after the children have already been visited and
                    // rewritten.
                    if (select.Columns == null)
                        throw new InvalidOperationException("There are no columns for this SQL statement.");

                    foreach (SqlColumn col in select.Columns)
                    {
                        // Plain columns and expressions that already have an alias keep their
                        // names.
                        if (col.IsExpression && string.IsNullOrEmpty(col.Alias))
                            col.Alias = "Column" + (j++).ToString();
                    }
                }

                return select;
            }

            /// <summary>
            /// Unlike the other overrides, this one visits both operands itself and always returns
            /// a new SqlBinary, even when nothing changed.
            /// </summary>
            public override SqlNode VisitBinary(SqlBinary expr)
            {
                var visitedLeft = expr.Left.Accept(this);
                var visitedRight = expr.Right.Accept(this);
                var operation = expr.Operation;
                // Puts the column on the left, so "5 < Price" becomes "Price > 5"; the swap is
                // refused for divide, concat and modulus, which leave the constant on the left.
                if ((visitedLeft.Type == SqlNodeType.Constant || visitedLeft.Type == SqlNodeType.Parameter) && visitedRight.Type == SqlNodeType.Column)
                    operation = SwapBinaryOperation(ref visitedLeft, ref visitedRight, expr.Operation);

                // Column on the left: a constant is converted to the column type, and a parameter
                // takes the column type unless that type is Unknown.
                if (visitedLeft.Type == SqlNodeType.Column)
                {
                    if (visitedRight.Type == SqlNodeType.Constant)
                        ResolveTypeOfConstant((SqlConstant)visitedRight, (SqlColumn)visitedLeft);
                    else if (visitedRight.Type == SqlNodeType.Parameter)
                    {
                        SqlColumn column = (SqlColumn)visitedLeft;
                        SqlParameter parameter = (SqlParameter)visitedRight;

                        if ((column.ColumnType != SqlDataType.Unknown) && (column.ColumnType != parameter.DataType))
                            parameter.DataType = column.ColumnType;
                    }
                }
                else if (visitedLeft.Type == SqlNodeType.Constant)
                {
                    // Reached with a constant on the left, for example after a refused swap such
                    // as "10 / Price"; coercion still applies, but the operands stay in place.
                    if (visitedRight.Type == SqlNodeType.Column)
                        ResolveTypeOfConstant((SqlConstant)visitedLeft, (SqlColumn)visitedRight);
                }
                else if (visitedLeft.Type == SqlNodeType.Unary && ((SqlUnary)visitedLeft).Argument is SqlColumn)
                {
                    // A unary wrapping a column comes from the Minus swap, where "10 - Price"
                    // became "(-Price) + 10"; the inner column drives the coercion.
                    if (visitedRight.Type == SqlNodeType.Constant)
                        ResolveTypeOfConstant((SqlConstant)visitedRight, (SqlColumn)((SqlUnary)visitedLeft).Argument);
                    else if (visitedRight.Type == SqlNodeType.Parameter)
                    {
                        SqlColumn column = (SqlColumn)((SqlUnary)visitedLeft).Argument;
                        SqlParameter parameter = (SqlParameter)visitedRight;

                        if ((column.ColumnType != SqlDataType.Unknown) && (column.ColumnType != parameter.DataType))
                            parameter.DataType = column.ColumnType;
                    }
                }

                // Constant and parameter nodes changed above are reused in the new node, not
                // copied.
                return new SqlBinary(operation, visitedLeft, visitedRight);
            }

            public override SqlNode VisitIn(SqlIn expr)
            {
                var result = (SqlIn)base.VisitIn(expr);

                // Subquery forms are skipped; every constant or parameter in a literal list is
                // coerced against the same column.
                if (result.Argument.Type == SqlNodeType.Column && !result.IsSubquery)
                {
                    var column = (SqlColumn)result.Argument;
                    foreach (SqlNode sqlNode in result.Expressions)
                    {
                        if (sqlNode is SqlConstant)
                            ResolveTypeOfConstant((SqlConstant)sqlNode, (SqlColumn)result.Argument);
                        else if (sqlNode is SqlParameter parameter)
                        {
                            if ((column.ColumnType != SqlDataType.Unknown) && (column.ColumnType != parameter.DataType))
                                parameter.DataType = column.ColumnType;
                        }
                    }
                }
                return result;
            }

            public override SqlNode VisitBetween(SqlBetween expr)
            {
                var result = (SqlBetween)base.VisitBetween(expr);

                // Each bound is handled on its own, so one bound may be a constant and the other a
                // parameter.
                if (result.Argument.Type == SqlNodeType.Column)
                {
                    var column = (SqlColumn)result.Argument;
                    if (result.Begin.Type == SqlNodeType.Constant)
                        ResolveTypeOfConstant((SqlConstant)result.Begin, column);
                    else if (result.Begin.Type == SqlNodeType.Parameter)
                    {
                        var parameter = (SqlParameter)result.Begin;
                        if ((column.ColumnType != SqlDataType.Unknown) && (column.ColumnType != parameter.DataType))
                            parameter.DataType = column.ColumnType;
                    }

                    if (result.End.Type == SqlNodeType.Constant)
                        ResolveTypeOfConstant((SqlConstant)result.End, column);
                    else if (result.End.Type == SqlNodeType.Parameter)
                    {
                        var parameter = (SqlParameter)result.End;
                        if ((column.ColumnType != SqlDataType.Unknown) && (column.ColumnType != parameter.DataType))
                            parameter.DataType = column.ColumnType;
                    }
                }
                return result;
            }

            public override SqlNode VisitLike(SqlLike expr)
            {
                var result = (SqlLike)base.VisitLike(expr);

                if (result.Argument.Type == SqlNodeType.Column)
                {
                    var column = (SqlColumn)result.Argument;
                    // Only the pattern is coerced; the escape part, if any, is left as the base
                    // visitor returned it.
                    if (result.Pattern.Type == SqlNodeType.Constant)
                        ResolveTypeOfConstant((SqlConstant)result.Pattern, column);
                    else if (result.Pattern.Type == SqlNodeType.Parameter)
                    {
                        var parameter = (SqlParameter)result.Pattern;
                        if ((column.ColumnType != SqlDataType.Unknown) && (column.ColumnType != parameter.DataType))
                            parameter.DataType = column.ColumnType;
                    }
                }
                return result;
            }

            /// <summary>
            /// Mutates the constant; it does nothing when the types already match or the column
            /// type is Unknown, and column types without a case below leave the constant unchanged.
            /// </summary>
            private void ResolveTypeOfConstant(SqlConstant constant, SqlColumn col)
            {
                if (constant.ValueType != col.ColumnType && col.ColumnType != SqlDataType.Unknown)
                {
                    switch (col.ColumnType)
                    {
                        // Only string values are parsed, by DateTime.Parse with the current
                        // culture; unparsable text throws, and other values keep their value but
                        // are retyped.
                        case SqlDataType.DateTime:
                        case SqlDataType.Time:
                        case SqlDataType.Date:
                            constant.Value = ConvertToDateTime(constant.Value);
                            constant.ValueType = col.ColumnType;
                            break;

                        // "0" and "1" map to false and true, other strings go to bool.Parse, and
                        // text that bool.Parse rejects throws.
                        case SqlDataType.Boolean:
                            constant.Value = ConvertToBoolean(constant.Value);
                            constant.ValueType = col.ColumnType;
                            break;

                        // Only the type tag changes; the stored value keeps whatever numeric or
                        // string form it had.
                        case SqlDataType.Double:
                            constant.ValueType = col.ColumnType;
                            break;

                        // The type becomes Guid even when the conversion fails and the value stays
                        // a string.
                        case SqlDataType.Guid:
                            constant.Value = TryConvertToGuid(constant.Value);
                            constant.ValueType = col.ColumnType;
                            break;

                        case SqlDataType.String:
                            // A date constant compared with a string column is replaced
                            // by the original text with which the constant was created
                            if ((constant.ValueType == SqlDataType.DateTime || constant.ValueType == SqlDataType.Date) && !string.IsNullOrEmpty(constant.OriginalValue))
                            {
                                constant.Value = constant.OriginalValue;
                                constant.ValueType = col.ColumnType;
                            }
                            // Constants of other types compared with a string column are left
                            // untouched.
                            break;
                    }
                }
            }

            /// <summary>
            /// Swaps the operands by reference and returns the operation to use with the new order.
            /// </summary>
            private BinaryOperation SwapBinaryOperation(ref SqlNode left, ref SqlNode right, BinaryOperation operation)
            {
                BinaryOperation result = operation;

                // Non-commutative operations are not swapped; their nodes and operation come back
                // unchanged.
                if (operation != BinaryOperation.Divide && operation != BinaryOperation.Concat && operation != BinaryOperation.Modulus)
                {
                    SqlNode temp = right;
                    right = left;
                    left = temp;

                    // Comparisons are mirrored, for example "<=" becomes ">="; equality, plus and
                    // the other remaining operations keep their operator after the swap.
                    if (operation == BinaryOperation.LessThan)
                        result = BinaryOperation.GreaterThan;
                    else if (operation == BinaryOperation.LessThanOrEquals)
                        result = BinaryOperation.GreaterThanOrEquals;
                    else if (operation == BinaryOperation.GreaterThan)
                        result = BinaryOperation.LessThan;
                    else if (operation == BinaryOperation.GreaterThanOrEquals)
                        result = BinaryOperation.LessThanOrEquals;
                    else if (operation == BinaryOperation.Minus)
                    {
                        // left - right <> right - left
                        result = BinaryOperation.Plus;
                        // here left and right are swapped, so we need to make left become -left
                        left = new SqlUnary(UnaryOperation.Minus, left);
                    }
                }

                return result;
            }

            /// <summary>
            /// Non-string values, including null, pass through unchanged.
            /// </summary>
            private static object ConvertToDateTime(object value)
            {
                if (value != null && value is string @string)
                    return DateTime.Parse(@string);
                return value;
            }

            private static object ConvertToBoolean(object value)
            {
                // Non-string values pass through unchanged, so an existing bool or number is not
                // reinterpreted.
                if (value != null && value is string)
                {
                    if (value.ToString() == "0")
                        return false;
                    else if (value.ToString() == "1")
                        return true;

                    return bool.Parse((string)value);
                }
                return value;
            }

            private static object TryConvertToGuid(object value)
            {
                // Strings shorter than 32 characters are not tried, since a Guid needs at least
                // its 32 hex digits; any parse failure is swallowed, and the original string is
                // returned.
                if (value != null && value is string @string && @string.Length >= 32)
                {
                    try
                    {
                        return new Guid(@string);
                    }
                    catch
                    {
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Only SELECT and UNION statements are accepted; any other type throws with the type name
        /// in the message.
        /// </summary>
        internal static SqlNode Normalize(SqlNode statement)
        {
            if (statement.Type == SqlNodeType.Select)
                return ProcessSelect((SqlSelect)statement);
            else if (statement.Type == SqlNodeType.Union)
                return ProcessUnion((SqlUnion)statement);
            else
                throw new InvalidOperationException(string.Format("Statement type '{0}' is not supported.", statement.Type));
        }

        private static SqlUnion ProcessUnion(SqlUnion union)
        {
            // The left branch is cast straight to SqlSelect, so a union whose left side is itself
            // a union throws an InvalidCastException.
            var left1 = (SqlSelect)union.Left;
            var left2 = ProcessSelect(left1);

            var right1 = union.Right;
            // Nested unions chain on the right and are processed recursively down that side.
            var right2 = right1.Type == SqlNodeType.Select ? ProcessSelect((SqlSelect)right1) : (SqlInput)ProcessUnion((SqlUnion)right1);

            // When both branches come back as the same objects, the original union is returned
            // rather than a copy.
            if (ReferenceEquals(left1, left2) && ReferenceEquals(right1, right2))
                return union;

            return new SqlUnion
            {
                UnionType = union.UnionType,
                Left = left2,
                Right = right2
            };
        }

        private static SqlSelect ProcessSelect(SqlSelect select)
        {
            // Each SELECT gets a new rewriter, which is disposed once that statement has been
            // visited.
            using (SqlRewriter rewrite = new Rewriter())
                return (SqlSelect)select.Accept(rewrite);
        }
    }
}
