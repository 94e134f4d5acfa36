/*
 * Turns an SqlNode tree into SQLite SQL text by walking it with a private SqlVisitor subclass that
 * appends each node's SQL to one StringBuilder. Perform creates a fresh Visitor for each call,
 * visits the root once and returns the built text. Visit methods recurse into child nodes in the
 * order their text must appear, so the builder is only appended to, except that CREATE TABLE
 * overwrites trailing commas. A wrapDateTimeColumn flag, set around comparisons and restored
 * afterwards, tells VisitColumn to wrap a column in strftime when it is compared with a Date or
 * DateTime constant. VisitConstant gives those constants the same strftime form.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Devart.Data.SQLite;

namespace Devart.Connectivity.Sql.Expressions
{
	internal static class SQLiteGenerator
	{
		/// <summary>
		/// A new Visitor for each call keeps the builder and the date flag from carrying over
		/// between statements.
		/// </summary>
		internal static string Perform(SqlNode expr)
		{
			Visitor v = new Visitor();
			v.Visit(expr);

			return v.GetSql();
		}

		private sealed class Visitor : SqlVisitor
		{
			/// <summary>
			/// Output buffer; every Visit method appends to it in output order.
			/// </summary>
			StringBuilder sql;
			/// <summary>
			/// 0 means no wrapping, 1 wraps the next column in a date-and-time strftime, 2 wraps it
			/// in a date-only strftime; comparison visitors save it, set it per operand and restore
			/// it.
			/// </summary>
			int wrapDateTimeColumn;
			/// <summary>
			/// Prefix for named parameters; names that start with '?' are written without it.
			/// </summary>
			string paramPrefix = ":";

			internal Visitor()
			{
				sql = new StringBuilder();
			}

			internal string GetSql()
			{
				return sql.ToString();
			}

			/// <summary>
			/// Without a Where node this emits a DELETE of every row in the table.
			/// </summary>
			public override void VisitDelete(SqlDelete expr)
			{
				sql.Append("DELETE FROM ");
				Visit(expr.Table);
				if (expr.Where != null)
				{
					sql.Append(" WHERE ");
					Visit(expr.Where);
				}
			}

			/// <summary>
			/// Upsert uses SQLite's INSERT OR REPLACE, which replaces an existing row that
			/// conflicts on a unique or primary key.
			/// </summary>
			public override void VisitInsert(SqlInsert expr)
			{
				if (expr.Upsert)
					sql.Append("INSERT OR REPLACE INTO ");
				else
					sql.Append("INSERT INTO ");

				Visit(expr.Table);
				// A null or empty Columns list omits the column list, so Values must then follow
				// the table's own column order.
				if (expr.Columns != null)
				{
					if (expr.Columns.Count > 0)
					{
						sql.Append(" (");
						for (int i = 0; i < expr.Columns.Count; i++)
						{
							if (i > 0)
								sql.Append(", ");
							Visit(expr.Columns[i]);
						}

						sql.Append(")");
					}
				}
				sql.Append(" VALUES (");
				// Values is read here without a null check, even when Columns is absent.
				for (int i = 0; i < expr.Values.Count; i++)
				{
					if (i > 0)
						sql.Append(", ");
					Visit(expr.Values[i]);
				}
				sql.Append(")");
			}

			public override void VisitUpdate(SqlUpdate expr)
			{
				sql.Append("UPDATE ");
				Visit(expr.Table);
				sql.Append(" SET ");
				// Columns and Values are paired by index, so Values needs at least as many entries
				// as Columns.
				for (int i = 0; i < expr.Columns.Count; i++)
				{
					if (i > 0)
						sql.Append(", ");
					Visit(expr.Columns[i]);
					sql.Append(" = ");
					Visit(expr.Values[i]);
				}
				if (expr.Where != null)
				{
					sql.Append(" WHERE ");
					Visit(expr.Where);
				}
			}

			/// <summary>
			/// A defining query is inlined verbatim in parentheses in place of the name; in both
			/// cases the alias is passed through QuoteName.
			/// </summary>
			public override void VisitTable(SqlTable expr)
			{
				if (expr.IsDefiningQuery)
					sql.Append("(").Append(expr.CustomQuery).Append(")");
				else
					sql.Append(QuoteName(expr.Name));
				if (!string.IsNullOrEmpty(expr.Alias))
					sql.Append(" AS ").Append(QuoteName(expr.Alias));
			}

			/// <summary>
			/// When the flag is set, the whole column reference, including its owner prefix, goes
			/// inside strftime(...), and any AS alias follows the closing parenthesis. For example,
			/// with flag 1 and owner t the output is strftime('%Y-%m-%d %H:%M:%S.%f', t.col) AS x,
			/// with names as QuoteName returns them.
			/// </summary>
			public override void VisitColumn(SqlColumn expr)
			{
				if (wrapDateTimeColumn == 1)
					sql.Append("strftime('%Y-%m-%d %H:%M:%S.%f', ");
				else if (wrapDateTimeColumn == 2)
					sql.Append("strftime('%Y-%m-%d', ");

				// Alias references are written bare, without the owner prefix.
				if (!expr.IsAlias && expr.OwnerAlias != null)
					sql.Append(QuoteName(expr.OwnerAlias)).Append(".");

				if (expr.IsAlias)
					sql.Append(QuoteName(expr.Name));
				else if (!expr.IsExpression)
					sql.Append(QuoteName(expr.Name));
				else
					Visit(expr.Expression);

				if (wrapDateTimeColumn > 0)
					sql.Append(")");

				if (!expr.IsAlias && !string.IsNullOrEmpty(expr.Alias))
					sql.Append(" AS ").Append(QuoteName(expr.Alias));
			}

			/// <summary>
			/// Emits the clauses in the order SQLite requires: columns, FROM, WHERE, GROUP BY,
			/// HAVING, ORDER BY, LIMIT.
			/// </summary>
			public override void VisitSelect(SqlSelect expr)
			{
				// A scoped select is wrapped in parentheses so it can serve as a subquery or
				// derived table; its alias is appended as is, without QuoteName.
				bool isScoped = expr.Scoped;
				if (isScoped)
					sql.Append("(");
				sql.Append("SELECT ");
				if (expr.IsDistinct)
					sql.Append("DISTINCT ");

				for (int i = 0; i < expr.Columns.Count; i++)
				{
					if (i > 0)
						sql.Append(", ");
					Visit(expr.Columns[i]);
				}
				if (expr.From != null)
				{
					sql.Append(" FROM ");
					Visit(expr.From);
				}
				if (expr.Where != null)
				{
					sql.Append(" WHERE ");
					Visit(expr.Where);
				}
				if (expr.HasGroupBy)
				{
					sql.Append(" GROUP BY ");
					for (int i = 0; i < expr.GroupBy.Count; i++)
					{
						if (i > 0)
							sql.Append(", ");
						Visit(expr.GroupBy[i]);
					}
				}
				if (expr.Having != null)
				{
					sql.Append(" HAVING ");
					Visit(expr.Having);
				}
				if (expr.HasOrderBy)
				{
					sql.Append(" ORDER BY ");
					for (int i = 0; i < expr.OrderBy.Count; i++)
					{
						if (i > 0)
							sql.Append(", ");
						Visit(expr.OrderBy[i].Argument);
						// String-typed sort columns get COLLATE NOCASE, which makes their ordering
						// case-insensitive.
						if (expr.OrderBy[i].Argument.Type == SqlNodeType.Column)
						{
							SqlColumn column = (SqlColumn)(expr.OrderBy[i].Argument);
							if (column.ColumnType == SqlDataType.String)
								sql.Append(" COLLATE NOCASE");
						}
						else if (expr.OrderBy[i].Argument.Type == SqlNodeType.Constant)
						{
							// An integer constant is treated as a 1-based ordinal into the select
							// list. For example, ORDER BY 2 looks up Columns[1] and adds COLLATE
							// NOCASE if that column is a string; out-of-range or non-integer
							// values get no collation.
							SqlConstant column = (SqlConstant)(expr.OrderBy[i].Argument);
							int idx;
							if ((column.Value != null) && Int32.TryParse(column.Value.ToString(), out idx))
							{
								if ((idx > 0) && (idx <= expr.Columns.Count))
								{
									SqlColumn c = expr.Columns[idx - 1];
									if (c.ColumnType == SqlDataType.String)
										sql.Append(" COLLATE NOCASE");
								}
							}
						}
						if (expr.OrderBy[i].Ascending)
							sql.Append(" ASC");
						else
							sql.Append(" DESC");
					}
				}
				// The Limit node writes its own LIMIT keyword, so only a separating space is added
				// here.
				if (expr.Limit != null)
				{
					sql.Append(" ");
					Visit(expr.Limit);
				}
				if (isScoped)
				{
					sql.Append(")");
					if (!string.IsNullOrEmpty(expr.Alias))
						sql.Append(" AS ").Append(expr.Alias);
				}
			}

			public override void VisitLike(SqlLike expr)
			{
				Visit(expr.Argument);
				sql.Append(" LIKE ");
				Visit(expr.Pattern);
				if (expr.Escape != null)
				{
					sql.Append(" ESCAPE ");
					Visit(expr.Escape);
				}
			}

			/// <summary>
			/// The argument is wrapped in strftime when it is a column and Begin is a Date or
			/// DateTime constant. The flag is recomputed from End before End is visited, then
			/// restored to the caller's value so outer expressions are unaffected.
			/// </summary>
			public override void VisitBetween(SqlBetween expr)
			{
				int wdc = wrapDateTimeColumn;
				wrapDateTimeColumn = WrapDateTimeColumn(expr.Argument, expr.Begin);
				Visit(expr.Argument);
				sql.Append(" BETWEEN ");
				Visit(expr.Begin);
				wrapDateTimeColumn = WrapDateTimeColumn(expr.Argument, expr.End);
				sql.Append(" AND ");
				Visit(expr.End);
				wrapDateTimeColumn = wdc;
			}

			/// <summary>
			/// For a value list, the first expression alone decides whether the argument is
			/// wrapped, so a non-subquery IN needs at least one expression. The flag is restored
			/// before the list is written, so list items are never wrapped.
			/// </summary>
			public override void VisitIn(SqlIn expr)
			{
				if (!expr.IsSubquery)
				{
					int wdc = wrapDateTimeColumn;
					wrapDateTimeColumn = WrapDateTimeColumn(expr.Argument, expr.Expressions[0]);
					Visit(expr.Argument);
					wrapDateTimeColumn = wdc;
				}
				else
					Visit(expr.Argument);
				sql.Append(" IN (");
				if (expr.IsSubquery)
					Visit(expr.Subquery);
				else
				{
					for (int i = 0; i < expr.Expressions.Count; i++)
					{
						Visit(expr.Expressions[i]);
						if (i < expr.Expressions.Count - 1)
							sql.Append(", ");
					}
				}
				sql.Append(")");
			}

			/// <summary>
			/// SQLite accepts OFFSET only after LIMIT, so a missing count is written as
			/// long.MaxValue to mean no limit. For example, Offset 10 without Count gives LIMIT
			/// 9223372036854775807 OFFSET 10.
			/// </summary>
			public override void VisitLimit(SqlLimit expr)
			{
				sql.Append("LIMIT ");
				if (expr.Count != null)
					Visit(expr.Count);
				else
					sql.Append(long.MaxValue);

				if (expr.Offset != null)
				{
					sql.Append(" OFFSET ");
					Visit(expr.Offset);
				}
			}

			/// <summary>
			/// The alias is appended whether or not the union is scoped, and, like select aliases,
			/// it does not go through QuoteName.
			/// </summary>
			public override void VisitUnion(SqlUnion expr)
			{
				bool isScoped = expr.Scoped;
				if (isScoped)
					sql.Append("(");
				Visit(expr.Left);
				sql.Append(" ").Append(UnionTypeToString(expr.UnionType)).Append(" ");
				Visit(expr.Right);
				if (isScoped)
					sql.Append(")");
				if (!string.IsNullOrEmpty(expr.Alias))
					sql.Append(" AS ").Append(expr.Alias);
			}

			public override void VisitJoin(SqlJoin expr)
			{
				Visit(expr.Left);
				sql.Append(" ").Append(JoinTypeToString(expr.JoinType)).Append(" ");
				Visit(expr.Right);
				// A null Condition omits the ON clause, as a CROSS JOIN needs.
				if (expr.Condition != null)
				{
					sql.Append(" ON ");
					Visit(expr.Condition);
				}
			}

			/// <summary>
			/// Literals are inlined into the text rather than bound as parameters. Strings and
			/// Guids are single-quoted with embedded quotes doubled, so it's becomes 'it''s'.
			/// </summary>
			public override void VisitConstant(SqlConstant expr)
			{
				switch (expr.ValueType)
				{
					case SqlDataType.String:
					case SqlDataType.Guid:
						sql.Append("'").Append(expr.Value.ToString().Replace("'", "''")).Append("'");
						break;
					// Booleans are written as 1 and 0.
					case SqlDataType.Boolean:
						sql.Append(((bool)expr.Value) ? "1" : "0");
						break;
					// Date and DateTime constants use the same strftime formats that VisitColumn
					// uses, so a column compared with them yields text in the same form.
					case SqlDataType.Date:
						DateTime date = (DateTime)expr.Value;
						sql.Append("strftime('%Y-%m-%d', '");
						sql.Append(string.Format("{0:D4}-{1:D2}-{2:D2}", date.Year, date.Month, date.Day));
						sql.Append("')");
						break;
					case SqlDataType.DateTime:
						DateTime dt = (DateTime)expr.Value;
						sql.Append("strftime('%Y-%m-%d %H:%M:%S.%f', '");
						// Each field is zero-padded and milliseconds take three digits, so 7 ms is
						// written as .007.
						sql.Append(
							string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
								dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond));
						sql.Append("')");
						break;
					case SqlDataType.Time:
						string timeString = null;
						// TimeSpan values keep milliseconds, while DateTime values for a Time
						// constant are written to whole seconds only.
						if (expr.Value is TimeSpan)
						{
							TimeSpan time = (TimeSpan)expr.Value;
							timeString = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}",
								time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
						}
						else
							timeString = ((DateTime)expr.Value).ToString("HH:mm:ss");
						sql.Append("'").Append(timeString).Append("'");
						break;
					// Other types are formatted with the invariant culture, so 1.5 is written as
					// 1.5 whatever the current culture's decimal separator is.
					default:
						sql.Append(Convert.ToString(expr.Value, System.Globalization.CultureInfo.InvariantCulture));
						break;
				}
			}

			/// <summary>
			/// IS NULL and IS NOT NULL are written after the operand; other operators come first
			/// with a space, as in NOT (a = b) or - x. Operands other than columns, constants,
			/// parameters and aggregates are put in parentheses.
			/// </summary>
			public override void VisitUnary(SqlUnary expr)
			{
				bool needParens = OperandRequiresParens(expr.Argument.Type);
				if (expr.Operation == UnaryOperation.IsNull || expr.Operation == UnaryOperation.IsNotNull)
				{
					if (needParens)
						sql.Append("(");
					Visit(expr.Argument);
					sql.Append((expr.Operation == UnaryOperation.IsNull) ? " IS NULL" : " IS NOT NULL");
					if (needParens)
						sql.Append(")");
				}
				else
				{
					sql.Append(UnaryOperationToString(expr.Operation)).Append(" ");
					if (needParens)
						sql.Append("(");
					Visit(expr.Argument);
					if (needParens)
						sql.Append(")");
				}
			}

			/// <summary>
			/// The date flag is computed separately for each side. The left operand is wrapped if
			/// it is a column and the right is a date constant, and the reverse holds for the right
			/// operand, so both col = const and const = col work.
			/// </summary>
			public override void VisitBinary(SqlBinary expr)
			{
				int wdc = wrapDateTimeColumn;
				wrapDateTimeColumn = WrapDateTimeColumn(expr.Left, expr.Right);
				bool parens = OperandNeedsParens(expr.Operation, expr.Left, false);
				if (parens)
					sql.Append("(");
				Visit(expr.Left);
				if (parens)
					sql.Append(")");
				sql.Append(" ").Append(BinaryOperationToString(expr.Operation)).Append(" ");
				wrapDateTimeColumn = WrapDateTimeColumn(expr.Right, expr.Left);
				parens = OperandNeedsParens(expr.Operation, expr.Right, true);
				if (parens)
					sql.Append("(");
				Visit(expr.Right);
				if (parens)
					sql.Append(")");
				// Restoring the caller's flag keeps an enclosing comparison's setting intact after
				// nested operands.
				wrapDateTimeColumn = wdc;
			}

			/// <summary>
			/// When and Then are parallel lists, and Then needs at least When.Count entries. A null
			/// Input gives a searched CASE; otherwise the output is a simple CASE on Input.
			/// </summary>
			public override void VisitCase(SqlCase expr)
			{
				sql.Append("CASE");
				if (expr.Input != null)
				{
					sql.Append(" ");
					Visit(expr.Input);
				}
				for (int i = 0, n = expr.When.Count; i < n; i++)
				{
					sql.Append(" WHEN ");
					Visit(expr.When[i]);
					sql.Append(" THEN ");
					Visit(expr.Then[i]);
				}
				if (expr.Else != null)
				{
					sql.Append(" ELSE ");
					Visit(expr.Else);
				}
				sql.Append(" END");
			}

			public override void VisitCast(SqlCast expr)
			{
				sql.Append("CAST(");
				Visit(expr.Input);
				sql.Append(" AS ");
				// TypeName is inserted verbatim, without quoting.
				sql.Append(expr.TypeName);
				sql.Append(")");
			}

			public override void VisitExists(SqlExists expr)
			{
				sql.Append("EXISTS (");
				Visit(expr.Argument);
				sql.Append(")");
			}

			/// <summary>
			/// A column named * passes through QuoteName unchanged, so COUNT(*) can be expressed
			/// with a column argument.
			/// </summary>
			public override void VisitAggregateFunction(SqlAggregateFunction expr)
			{
				sql.Append(AggregationTypeToString(expr.AggregationType));
				sql.Append("(");
				if (expr.IsDistinct)
					sql.Append("DISTINCT ");
				Visit(expr.Argument);
				sql.Append(")");
			}

			public override void VisitCoreFunction(SqlCoreFunction expr)
			{
				// Name is written verbatim. Arguments must be non-null, and an empty list yields
				// Name().
				sql.Append(expr.Name);
				sql.Append("(");
				for (int i = 0; i < expr.Arguments.Count; i++)
				{
					Visit(expr.Arguments[i]);
					if (i < expr.Arguments.Count - 1)
						sql.Append(", ");
				}
				sql.Append(")");
			}

			/// <summary>
			/// For example, p1 becomes :p1, while ?1 stays ?1.
			/// </summary>
			public override void VisitParameter(SqlParameter expr)
			{
				if (!expr.Name.StartsWith("?"))
					sql.Append(paramPrefix);
				sql.Append(expr.Name);
			}

			public override void VisitNull(SqlNull expr)
			{
				sql.Append("NULL");
			}

			/// <summary>
			/// Every column is followed by a comma, and the last comma in the builder is later
			/// overwritten with a space. With key column id and column name the result is ( id
			/// INT,name TEXT, CONSTRAINT PK_T PRIMARY KEY (id )), with names as QuoteName returns
			/// them.
			/// </summary>
			public override void VisitTableDeclaration(SqlTableDeclaration declaration)
			{
				sql.Append("CREATE");
				sql.Append(" TABLE ");
				// tmp. is written unquoted in front of the quoted table name.
				if (declaration.IsTemp)
					sql.Append("tmp.");

				sql.Append(QuoteName(declaration.Name));

				// Key columns are collected in declaration order and form one composite primary
				// key constraint, named PK_ followed by the table name.
				List<string> keyList = new List<string>();

				sql.Append(" ( ");

				foreach (SqlColumnDeclaration child in declaration.ColumnDeclarations)
				{
					if (child.Key)
						keyList.Add(child.Name);
					this.Visit(child);
					sql.Append(",");
				}
				if (keyList.Count > 0)
				{
					sql.Append(" CONSTRAINT ");
					sql.Append(QuoteName("PK_" + declaration.Name));
					sql.Append(" PRIMARY KEY (");
					foreach (string child in keyList)
					{
						sql.Append(QuoteName(child));
						sql.Append(",");
					}
					// Overwrites the comma after the last key column.
					sql[sql.Length - 1] = ' ';
					sql.Append(")");
				}
				else
					sql[sql.Length - 1] = ' ';
				sql.Append(")");
			}

			/// <summary>
			/// For example, a Decimal with Precision 10 and Scale 2 gives NUMERIC(10,2), and a
			/// String with Length 50 gives TEXT(50); zero sizes add nothing.
			/// </summary>
			public override void VisitColumnDeclaration(SqlColumnDeclaration declaration)
			{
				sql.Append(QuoteName(declaration.Name));
				sql.Append(" ");
				sql.Append(SqlTypeToSQLiteType(declaration.DataType));
				if ((declaration.DataType == SqlDataType.Double) || (declaration.DataType == SqlDataType.Decimal))
				{
					if ((declaration.Precision > 0) || (declaration.Scale > 0))
						sql.Append("(").Append(declaration.Precision).Append(",").Append(declaration.Scale).Append(")");
				}
				else if (declaration.DataType == SqlDataType.String)
				{
					if (declaration.Length > 0)
						sql.Append("(").Append(declaration.Length).Append(")");
				}
				// Key columns skip UNIQUE because the table's PRIMARY KEY constraint already
				// covers them.
				if (declaration.Unique && !declaration.Key)
					sql.Append(" UNIQUE");
				if (declaration.NotNull)
					sql.Append(" NOT NULL");
			}

			public override void VisitDropTable(SqlDropTable expr)
			{
				sql.Append("DROP TABLE ");
				if (expr.IfExists)
					sql.Append("IF EXISTS ");
				sql.Append(QuoteName(expr.TableName));
			}

			/// <summary>
			/// Columns, constants, parameters and aggregate calls print as a single token or a
			/// call, so a unary operator needs no parentheses around them.
			/// </summary>
			private static bool OperandRequiresParens(SqlNodeType t)
			{
				return !(t == SqlNodeType.Column ||
					t == SqlNodeType.Constant ||
					t == SqlNodeType.Parameter ||
					t == SqlNodeType.AggregateFunction);
			}

			/// <summary>
			/// Only a binary operand gets parentheses: when it binds more loosely than the parent,
			/// or, on the right, equally tightly under an operator other than AND/OR. For example,
			/// a - (b - c) keeps its parentheses, while (a - b) - c and a AND (b AND c) print
			/// without them.
			/// </summary>
			private static bool OperandNeedsParens(BinaryOperation op, SqlNode operand, bool right)
			{
				if (operand.Type != SqlNodeType.Binary)
					return false;
				int operandPrecedence = Precedence(((SqlBinary)operand).Operation);
				int precedence = Precedence(op);
				return operandPrecedence < precedence ||
					(right && operandPrecedence == precedence && op != BinaryOperation.And && op != BinaryOperation.Or);
			}

			/// <summary>
			/// Higher numbers bind tighter, and any operator not listed, such as Concat, gets 6,
			/// the tightest.
			/// </summary>
			private static int Precedence(BinaryOperation op)
			{
				switch (op)
				{
					case BinaryOperation.Or:
						return 0;
					case BinaryOperation.And:
						return 1;
					case BinaryOperation.Equals:
					case BinaryOperation.NotEquals:
						return 2;
					case BinaryOperation.LessThan:
					case BinaryOperation.LessThanOrEquals:
					case BinaryOperation.GreaterThan:
					case BinaryOperation.GreaterThanOrEquals:
						return 3;
					case BinaryOperation.Plus:
					case BinaryOperation.Minus:
						return 4;
					case BinaryOperation.Multiply:
					case BinaryOperation.Divide:
					case BinaryOperation.Modulus:
						return 5;
					default:
						return 6;
				}
			}

			/// <summary>
			/// This mapper and the others below throw NotSupportedException for any value they do
			/// not list, except SqlTypeToSQLiteType.
			/// </summary>
			private static string UnionTypeToString(SqlUnionType t)
			{
				switch (t)
				{
					case SqlUnionType.Union:
						return "UNION";
					case SqlUnionType.UnionAll:
						return "UNION ALL";
					case SqlUnionType.Except:
						return "EXCEPT";
					case SqlUnionType.Intersect:
						return "INTERSECT";
					default:
						throw new NotSupportedException(string.Format("Unsupported union type '{0}'.", t));
				}
			}

			private static string AggregationTypeToString(SqlAggregationType t)
			{
				switch (t)
				{
					case SqlAggregationType.Avg:
						return "AVG";
					case SqlAggregationType.Count:
						return "COUNT";
					case SqlAggregationType.Max:
						return "MAX";
					case SqlAggregationType.Min:
						return "MIN";
					case SqlAggregationType.Sum:
						return "SUM";
					default:
						throw new NotSupportedException(string.Format("Unsupported aggregation type '{0}'.", t));
				}
			}

			private static string JoinTypeToString(SqlJoinType t)
			{
				switch (t)
				{
					case SqlJoinType.Inner:
						return "INNER JOIN";
					case SqlJoinType.Left:
						return "LEFT JOIN";
					case SqlJoinType.Right:
						return "RIGHT JOIN";
					case SqlJoinType.Cross:
						return "CROSS JOIN";
					case SqlJoinType.Full:
						return "FULL OUTER JOIN";
					default:
						throw new NotSupportedException(string.Format("Unsupported join '{0}'.", t));
				}
			}

			private static string UnaryOperationToString(UnaryOperation op)
			{
				switch (op)
				{
					case UnaryOperation.Not:
						return "NOT";
					case UnaryOperation.Minus:
						return "-";
					default:
						throw new NotSupportedException(string.Format("Unsupported unary operation '{0}'.", op));
				}
			}

			private static string BinaryOperationToString(BinaryOperation op)
			{
				switch (op)
				{
					case BinaryOperation.And:
						return "AND";
					case BinaryOperation.Divide:
						return "/";
					case BinaryOperation.Equals:
						return "=";
					case BinaryOperation.GreaterThan:
						return ">";
					case BinaryOperation.GreaterThanOrEquals:
						return ">=";
					case BinaryOperation.LessThan:
						return "<";
					case BinaryOperation.LessThanOrEquals:
						return "<=";
					case BinaryOperation.Minus:
						return "-";
					case BinaryOperation.Multiply:
						return "*";
					case BinaryOperation.NotEquals:
						return "!=";
					case BinaryOperation.Or:
						return "OR";
					case BinaryOperation.Plus:
						return "+";
					case BinaryOperation.Concat:
						return "||";
					case BinaryOperation.Modulus:
						return "%";
					default:
						throw new NotSupportedException(string.Format("Unsupported binary operation '{0}'.", op));
				}
			}

			/// <summary>
			/// Types not listed here map to NONE instead of throwing.
			/// </summary>
			private static string SqlTypeToSQLiteType(SqlDataType type)
			{
				switch (type)
				{
					case SqlDataType.Binary:
						return "BLOB";
					case SqlDataType.Boolean:
						return "BOOLEAN";
					case SqlDataType.Byte:
						return "TINYINT";
					case SqlDataType.DateTime:
						return "DATETIME";
					case SqlDataType.Double:
						return "DOUBLE";
					case SqlDataType.Guid:
						return "GUID";
					case SqlDataType.Decimal:
						return "NUMERIC";
					case SqlDataType.Single:
						return "REAL";
					case SqlDataType.Int16:
						return "SMALLINT";
					case SqlDataType.Int32:
						return "INT";
					case SqlDataType.Int64:
						return "BIGINT";
					case SqlDataType.String:
						return "TEXT";
					case SqlDataType.Time:
						return "TIME";
					case SqlDataType.Date:
						return "DATE";
					default:
						return "NONE";
				}
			}

			/// <summary>
			/// Returns 1 for a column paired with a DateTime constant and 2 for one paired with a
			/// Date constant. It returns 0 in every other case, including when the first node is
			/// not a column or the second is not a constant.
			/// </summary>
			private static int WrapDateTimeColumn(SqlNode column, SqlNode constant)
			{
				if (column.Type == SqlNodeType.Column)
					if (constant.Type == SqlNodeType.Constant)
					{
						SqlConstant cst = (SqlConstant)constant;
						if (cst.ValueType == SqlDataType.DateTime)
							return 1;
						else if (cst.ValueType == SqlDataType.Date)
							return 2;
						else
							return 0;
					}
				return 0;
			}

			/// <summary>
			/// * is kept as is so SELECT * and COUNT(*) stay unquoted; every other name is passed
			/// to SQLiteUtils.QuoteIfNeed.
			/// </summary>
			private static string QuoteName(string name)
			{
				if (name == "*")
					return name;
				else
					return SQLiteUtils.QuoteIfNeed(name);
			}
    }
	}
}
