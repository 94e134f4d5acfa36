/*
 * Walks a SQL syntax tree and collects the fields of one metadata object that plain column
 * references name. Extract binds a visitor to the object, visits the node and returns the
 * visitor's set; expression columns, star columns and names the object lacks add nothing.
 */
using System.Collections.Generic;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
	internal static class ColumnExtractor
	{
		internal static IEnumerable<IMetadataObjectField> Extract(SqlNode node, IMetadataObject mdObject)
		{
			using (Visitor visitor = new Visitor(mdObject))
			{
				visitor.Visit(node);
				return visitor.GetResult();
			}
		}
		
		private sealed class Visitor: SqlVisitor
		{
			private IMetadataObject mdObject;
			/// <summary>
			/// Because this is a set, a column referenced several times in the query yields its
			/// field only once.
			/// </summary>
			private HashSet<IMetadataObjectField> list;

			internal Visitor(IMetadataObject mdObject)
			{
				this.mdObject = mdObject;
				this.list = new HashSet<IMetadataObjectField>();
			}
			
			internal HashSet<IMetadataObjectField> GetResult()
			{
				return list;
			}
			
			public override void VisitColumn(Expressions.SqlColumn expr)
			{
				if (!expr.IsExpression && !expr.IsStar)
				{
					if (mdObject.FieldExists(expr.Name))
						list.Add(mdObject.GetField(expr.Name));					
				}
				base.VisitColumn(expr);
			}
		}
	}
}
