/*
 * Gathers the parameters a SQL syntax tree refers to. The visitor creates the collection when it
 * meets the first parameter and adds each name once. A parameter takes its type from its SQL type,
 * or String when that is undefined. A tree with no parameters gives a null result.
 */
using System;
using System.Data;
using Devart.Common;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
	public static class ParameterExtractor
	{
		public static IParameters Extract(SqlNode node)
		{
			using (Visitor visitor = new Visitor())
			{
				node.Accept(visitor);
				return visitor.GetResult();
			}
		}
		
		private sealed class Visitor: SqlVisitor
		{
			private Parameters parameters;
			
			internal IParameters GetResult()
			{
				return parameters;
			}
			
			public override void VisitParameter(Expressions.SqlParameter expr)
			{
				if (parameters == null)
					parameters = new Parameters();
				if (!parameters.Contains(expr.Name))
				{
					if (expr.DataType != SqlDataType.Undefined)
						parameters.Add(expr.Name, OperationUtilities.SqlTypeToDbType(expr.DataType));
					else
						parameters.Add(expr.Name, DbType.String);					
				}
			}
		}
	}
}
