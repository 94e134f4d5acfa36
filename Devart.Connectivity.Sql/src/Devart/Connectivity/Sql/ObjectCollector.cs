/*
 * Collects the distinct table names referenced in a SQL tree, as strings or resolved into metadata
 * objects. The visitor creates its name set at the first table, comparing ordinally and ignoring
 * case unless told otherwise, so a tree without tables yields null, not an empty array; names are
 * read before disposal clears the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
	public static class ObjectCollector
	{
		public static IMetadataObject[] Perform(IServiceMetadata metadata, SqlNode select)
		{
			// Any metadata that is not a ServiceMetadataBase makes this cast throw.
			using (Visitor visitor = new Visitor(((ServiceMetadataBase)metadata).CaseSensitiveNames))
			{
				visitor.Visit(select);
				
				string[] objects = visitor.GetObjects();
				return objects == null ? null : objects.Select(i => metadata.GetObject(i)).ToArray();
			}
		}

		public static string[] Perform(SqlNode select, bool caseSensitiveNames = false)
		{
			using (Visitor visitor = new Visitor(caseSensitiveNames))
			{
				visitor.Visit(select);
				return visitor.GetObjects();
			}
		}

		private sealed class Visitor: SqlVisitor
		{
			private HashSet<string> objects;
			private bool caseSensitive;

			internal Visitor(bool caseSensitiveNames)
			{
				caseSensitive = caseSensitiveNames;
			}

			internal string[] GetObjects()
			{
				if (objects != null)
				{
					string[] r = new string[objects.Count];
					int i = 0;
					foreach (var o in objects)
						r[i++] = o;
					return r;
				}
				return null;
			}

			public override void Dispose()
			{
				if (objects != null)
				{
					objects.Clear();
					objects = null;
				}
			}

			public override void VisitTable(SqlTable expr)
			{
				if (objects == null)
				{
					if (caseSensitive)
						objects = new HashSet<string>();
					else
						objects = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				}
				// Duplicates collapse here: when case is ignored, Orders and ORDERS count once.
				objects.Add(expr.Name);
				base.VisitTable(expr);
			}
		}
	}
}
