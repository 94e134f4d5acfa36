/*
 * Rewrites a SQL tree, renaming tables found in a name map and rebuilding every constant, with
 * DateTime values moved to local time unless UTC dates are kept.
 */
using System;
using System.Collections.Generic;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
	internal static class TableNameReplacer
	{
		internal static SqlNode Perform(SqlNode statement, Dictionary<string, string> nameMap, bool utcDates, bool caseSensitiveNames)
		{
			using (Visitor visitor = new Visitor(nameMap, utcDates, caseSensitiveNames))
			{
				return visitor.Visit(statement);
			}
		}

		private sealed class Visitor: SqlRewriter
		{
			private Dictionary<string, string> nameMap;
			private bool utcDates, caseSensitiveNames;

			internal Visitor(Dictionary<string, string> nameMap, bool utcDates, bool caseSensitiveNames)
			{
				this.nameMap = nameMap;
				this.utcDates = utcDates;
				this.caseSensitiveNames = caseSensitiveNames;
			}

			public override void Dispose()
			{
				nameMap = null;
			}

			public override SqlNode VisitTable(SqlTable expr)
			{
				// Tables that stand for a defining query keep their name and are visited normally.
				if (!expr.IsDefiningQuery)
				{
					string mapped;

					// Without case-sensitive names the map keys must be upper-case: a table named
					// orders is looked up as ORDERS.
					if (nameMap.TryGetValue(caseSensitiveNames ? expr.Name : expr.Name.ToUpper(), out mapped))
					{
						// The matched node is renamed on a clone, not edited in place.
						var newTableNode = (SqlTable)expr.Clone();
						newTableNode.Name = mapped;
						return newTableNode;
					}
				}
				return base.VisitTable(expr);
			}

			public override SqlNode VisitConstant(SqlConstant expr)
			{
				var result = new SqlConstant();
				result.ValueType = expr.ValueType;
				if (expr.ValueType == SqlDataType.DateTime && !utcDates)
					result.Value = ((DateTime)expr.Value).ToLocalTime();
				else
					result.Value = expr.Value;
				
				return result;
			}
		}
	}
}
