/*
 * Provides a base tree walker for SQL expression nodes. Visit hands a node to its own Accept,
 * which is expected to call back the matching VisitX method. Each default VisitX recurses into
 * that node's children in a fixed order, and leaf kinds such as constants, parameters, tables and
 * nulls do nothing. A subclass overrides the kinds it cares about and calls the base method when
 * it still wants the children walked. Dispose is an empty virtual hook that subclasses can
 * override.
 */
using System;

namespace Devart.Connectivity.Sql.Expressions
{
	public class SqlVisitor : IDisposable
	{
		#region IDisposable implementation

		public virtual void Dispose()
		{
		}

		#endregion

		#region SqlVisitor implementation

		/// <summary>
		/// There is no null check here, so a null node throws NullReferenceException; every
		/// optional child below is tested for null before it reaches this call.
		/// </summary>
		public void Visit(SqlNode node)
		{
			node.Accept(this);
		}

		public virtual void VisitBinary(SqlBinary expr)
		{
			Visit(expr.Left);
			Visit(expr.Right);
		}

		/// <summary>
		/// All When branches are visited before any Then branch, so the walk does not interleave
		/// each condition with its result.
		/// </summary>
		public virtual void VisitCase(SqlCase expr)
		{
			if (expr.Input != null)
				Visit(expr.Input);

			for (int i = 0; i < expr.When.Count; i++)
				Visit(expr.When[i]);

			for (int i = 0; i < expr.Then.Count; i++)
				Visit(expr.Then[i]);

			if (expr.Else != null)
				Visit(expr.Else);
		}

		public virtual void VisitCast(SqlCast expr)
		{
			Visit(expr.Input);
		}

		public virtual void VisitUnary(SqlUnary expr)
		{
			Visit(expr.Argument);
		}

		/// <summary>
		/// A plain column reference is a leaf; only a computed column has a child expression to
		/// walk.
		/// </summary>
		public virtual void VisitColumn(SqlColumn expr)
		{
			if (expr.IsExpression)
				Visit(expr.Expression);
		}

		public virtual void VisitConstant(SqlConstant expr)
		{
		}

		public virtual void VisitJoin(SqlJoin expr)
		{
			Visit(expr.Left);
			Visit(expr.Right);

			if (expr.Condition != null)
				Visit(expr.Condition);
		}

		/// <summary>
		/// The walk order is columns, FROM, WHERE, ORDER BY, GROUP BY, HAVING, LIMIT, so ORDER BY
		/// is reached before GROUP BY. ORDER BY items are entered through their Argument, which
		/// bypasses VisitOrderItem, so an override of that method is not called from here.
		/// </summary>
		public virtual void VisitSelect(SqlSelect expr)
		{
			if (expr.HasColumns)
			{
				for (int i = 0; i < expr.Columns.Count; i++)
					Visit(expr.Columns[i]);
			}

			if (expr.From != null)
				Visit(expr.From);

			if (expr.Where != null)
				Visit(expr.Where);

			if (expr.HasOrderBy)
			{
				for (int i = 0; i < expr.OrderBy.Count; i++)
					Visit(expr.OrderBy[i].Argument);
			}

			if (expr.HasGroupBy)
			{
				for (int i = 0; i < expr.GroupBy.Count; i++)
					Visit(expr.GroupBy[i]);
			}

			if (expr.Having != null)
				Visit(expr.Having);

			if (expr.Limit != null)
				Visit(expr.Limit);
		}

		public virtual void VisitTable(SqlTable expr)
		{
		}

		public virtual void VisitUnion(SqlUnion expr)
		{
			Visit(expr.Left);
			Visit(expr.Right);
		}

		public virtual void VisitExists(SqlExists expr)
		{
			Visit(expr.Argument);
		}

		public virtual void VisitAggregateFunction(SqlAggregateFunction expr)
		{
			Visit(expr.Argument);
		}

		public virtual void VisitCoreFunction(SqlCoreFunction expr)
		{
			for (int i = 0; i < expr.Arguments.Count; i++)
				Visit(expr.Arguments[i]);
		}

		public virtual void VisitLike(SqlLike expr)
		{
			if (expr.Argument != null)
				Visit(expr.Argument);

			if (expr.Pattern != null)
				Visit(expr.Pattern);

			if (expr.Escape != null)
				Visit(expr.Escape);
		}

		public virtual void VisitBetween(SqlBetween expr)
		{
			if (expr.Argument != null)
				Visit(expr.Argument);

			if (expr.Begin != null)
				Visit(expr.Begin);

			if (expr.End != null)
				Visit(expr.End);
		}

		/// <summary>
		/// Only one of the two operand forms is walked: the subquery when IsSubquery is set,
		/// otherwise the literal expression list.
		/// </summary>
		public virtual void VisitIn(SqlIn expr)
		{
			if (expr.Argument != null)
				Visit(expr.Argument);

			if (expr.IsSubquery)
				Visit(expr.Subquery);
			else
			{
				for (int i = 0; i < expr.Expressions.Count; i++)
					Visit(expr.Expressions[i]);
			}
		}

		public virtual void VisitLimit(SqlLimit expr)
		{
			if (expr.Count != null)
				Visit(expr.Count);

			if (expr.Offset != null)
				Visit(expr.Offset);
		}

		public virtual void VisitParameter(SqlParameter expr)
		{
		}

		public virtual void VisitNull(SqlNull expr)
		{
		}

		/// <summary>
		/// These calls use Accept directly, which has the same effect as Visit. Table must be
		/// non-null, Columns and Values are optional, and Returning is visited only when
		/// HasReturning is true.
		/// </summary>
		public virtual void VisitInsert(SqlInsert expr)
		{
			expr.Table.Accept(this);

			if (expr.Columns != null)
			{
				foreach (SqlColumn column in expr.Columns)
					column.Accept(this);
			}

			if (expr.Values != null)
			{
				foreach (SqlNode value in expr.Values)
					value.Accept(this);
			}

			if (expr.HasReturning)
				expr.Returning.Accept(this);
		}

		public virtual void VisitDelete(SqlDelete expr)
		{
			expr.Table.Accept(this);

			if (expr.Where != null)
				expr.Where.Accept(this);
		}

		/// <summary>
		/// Unlike VisitInsert, Columns and Values are not null-checked here, so both must be set
		/// before this runs.
		/// </summary>
		public virtual void VisitUpdate(SqlUpdate expr)
		{
			expr.Table.Accept(this);

			foreach (SqlColumn column in expr.Columns)
				column.Accept(this);

			foreach (SqlNode value in expr.Values)
				value.Accept(this);

			if (expr.Where != null)
				expr.Where.Accept(this);

			if (expr.HasReturning)
				expr.Returning.Accept(this);
		}

		/// <summary>
		/// Each column declaration is dispatched, but VisitColumnDeclaration is empty by default,
		/// so a declaration is a leaf unless a subclass overrides it.
		/// </summary>
		public virtual void VisitTableDeclaration(SqlTableDeclaration declaration)
		{
			foreach (SqlColumnDeclaration node in declaration.ColumnDeclarations)
				node.Accept(this);
		}

		public virtual void VisitColumnDeclaration(SqlColumnDeclaration declaration)
		{
		}
		public virtual void VisitDropTable(SqlDropTable expr)
		{
		}

		public virtual void VisitOrderItem(OrderItem node)
		{
			if (node.Argument != null)
				node.Argument.Accept(this);
		}

		public virtual void VisitRefreshTable(SqlRefreshTable node)
		{
		}

		/// <summary>
		/// Arguments may be null for a procedure called without an argument list.
		/// </summary>
		public virtual void VisitStoredProcedure(SqlStoredProcedure expr)
		{
			if (expr.Arguments != null)
			{
				for (int index = 0; index < expr.Arguments.Count; index++)
					Visit(expr.Arguments[index]);
			}
		}
		#endregion
	}
}
