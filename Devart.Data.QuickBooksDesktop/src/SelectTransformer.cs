/*
 * Rewrites a parsed SQL SELECT into a reduced copy that a QuickBooks Desktop query request can
 * answer, and returns null when any part cannot be carried. Transform runs a SelectRewriter
 * visitor over the tree, and each Visit override either rebuilds a supported node or returns null.
 * A null anywhere travels up until the whole result is null. While the WHERE clause is visited,
 * each comparison is matched against its field's ScopeFilter metadata and registered in the
 * rewriter's FilterBuilder, and the builder's aar() output then replaces the rebuilt WHERE.
 * TransformPartialOriginal is a separate path that keeps only a parent-key equality for virtual
 * objects with surrogate keys.
 */
using System;
using System.Collections.Generic;

using Devart.Connectivity;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.QuickBooksDesktop
{
	internal static partial class SelectTransformer
	{
		/// <summary>
		/// With allowPartial false there is a single rewrite pass, and an unsupported query yields
		/// null. With allowPartial true a plain-table query gets a second pass with its WHERE
		/// removed.
		/// </summary>
		internal static SqlSelect Transform(IServiceMetadata metadata, SqlSelect select, QuickBooksDesktopHostInfo hostInfo, bool allowPartial)
		{
			if (!allowPartial)
			{
				using (SelectTransformer.SelectRewriter rewriter = new SelectTransformer.SelectRewriter(metadata, hostInfo))
				{
					return (SqlSelect)select.Accept(rewriter);
				}
			}
			else
			{
				// Partial mode only applies when FROM is a plain table. Any other source returns
				// null without being visited.
				if (select.From.Type == SqlNodeType.Table)
				{
					// The clone takes the WHERE removal below, so the caller's select keeps its
					// filter.
					SqlSelect clone = (SqlSelect)select.Clone();
					using (SelectTransformer.SelectRewriter rewriter = new SelectTransformer.SelectRewriter(metadata, hostInfo))
					{
						// The loop runs at most two passes. For example, if the first pass fails
						// because a WHERE column is not Filterable, Where is cleared and the
						// second pass can succeed without any filter. A query with no WHERE that
						// fails stops after one pass.
						for (;;)
						{
							SqlSelect result = (SqlSelect)clone.Accept(rewriter);
							if (result != null)
							{
								return result;
							}
							if (clone.Where == null)
							{
								break;
							}
							clone.Where = null;
							// The same rewriter instance is reused for the second pass, with aam
							// called in between.
							rewriter.aam();
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// This method mutates the passed select: on success its Where is narrowed to the
		/// parent-key equality and the same instance is returned. The query must have a WHERE, read
		/// from a table, and that table's object must be virtual with a surrogate primary key.
		/// </summary>
		internal static SqlSelect TransformPartialOriginal(QuickBooksDesktopMetadata metadata, SqlSelect select)
		{
			if (select == null || select.Where == null || !(select.From is SqlTable))
			{
				return null;
			}
			QuickBooksDesktopMetadataObject metadataObject = (QuickBooksDesktopMetadataObject)metadata.GetObject(((SqlTable)select.From).Name);
			if (!metadataObject.IsVirtual || !metadataObject.GetPrimaryKey().SurrogateKey)
			{
				return null;
			}
			QuickBooksDesktopMetadataField parentKey = metadataObject.GetParentKey();
			SqlBinary parentKeyCondition = null;
			// Both conditions must hold: the whole WHERE uses only shapes the walk accepts, and an
			// equality on the parent key was found. For example, ParentId = 5 AND Amount > 10
			// becomes just ParentId = 5, while a WHERE containing OR fails because OR falls to the
			// default case.
			if (SelectTransformer.FindParentKeyCondition(parentKey, select.Where, ref parentKeyCondition) && parentKeyCondition != null)
			{
				select.Where = parentKeyCondition;
				return select;
			}
			return null;
		}

		/// <summary>
		/// The walk descends only through AND. A leaf counts as supported when it is an equality,
		/// an ordering comparison, an IN or an EXISTS. The out parameter records the first equality
		/// of the form column = constant or parameter whose column name matches the field, ignoring
		/// case.
		/// </summary>
		private static bool FindParentKeyCondition(QuickBooksDesktopMetadataField field, SqlNode node, ref SqlBinary condition)
		{
			bool supported = false;
			switch (node.Type)
			{
			case SqlNodeType.Binary:
			{
				SqlBinary binary = (SqlBinary)node;
				switch (binary.Operation)
				{
				case BinaryOperation.And:
					// The && short-circuits, so the right branch is not searched once the left one
					// is unsupported.
					supported = (SelectTransformer.FindParentKeyCondition(field, binary.Left, ref condition) && SelectTransformer.FindParentKeyCondition(field, binary.Right, ref condition));
					break;
				case BinaryOperation.Equals:
					// The check condition == null keeps the first matching equality. A later
					// equality on the same key is accepted as supported but not recorded.
					if (condition == null && binary.Left.Type == SqlNodeType.Column && (binary.Right.Type == SqlNodeType.Constant || binary.Right.Type == SqlNodeType.Parameter))
					{
						SqlColumn column = (SqlColumn)binary.Left;
						if (!column.IsExpression && field.Name.Equals(column.Name, StringComparison.InvariantCultureIgnoreCase))
						{
							condition = binary;
						}
					}
					// Any equality counts as supported, even one on another column such as Name =
					// 'x', so it does not block narrowing to the parent key.
					supported = true;
					break;
				case BinaryOperation.GreaterThan:
				case BinaryOperation.GreaterThanOrEquals:
				case BinaryOperation.LessThan:
				case BinaryOperation.LessThanOrEquals:
					supported = true;
					break;
				default:
					supported = false;
					break;
				}
				break;
			}
			case SqlNodeType.In:
			case SqlNodeType.Exists:
				supported = true;
				break;
			default:
				supported = false;
				break;
			}
			return supported;
		}

		private sealed partial class SelectRewriter : SqlRewriter
		{
			/// <summary>
			/// This is the metadata source for looking up the FROM table's object; Dispose clears
			/// it.
			/// </summary>
			private IServiceMetadata metadata;

			/// <summary>
			/// VisitSelect sets this from the FROM table before any column or WHERE node is
			/// visited. The column, LIKE, IN and comparison visits look up fields through it.
			/// </summary>
			private QuickBooksDesktopMetadataObject metadataObject;

			/// <summary>
			/// VisitColumn sets this when a select column holds an accepted COUNT, and VisitSelect
			/// then applies the extra aggregate rules.
			/// </summary>
			private bool hasAggregate;

			/// <summary>
			/// This is true only while the WHERE subtree is visited, so the Filterable check in
			/// VisitColumn leaves select columns alone.
			/// </summary>
			private bool inWhere;

			/// <summary>
			/// This counts the OR nodes currently being visited, so an AND found below an OR can be
			/// rejected.
			/// </summary>
			private int orDepth;

			private SelectTransformer.SelectRewriter.FilterBuilder filterBuilder;

			private QuickBooksDesktopHostInfo hostInfo;

			internal SelectRewriter(IServiceMetadata metadata, QuickBooksDesktopHostInfo hostInfo)
			{
				this.metadata = metadata;
				this.filterBuilder = new SelectTransformer.SelectRewriter.FilterBuilder();
				this.hostInfo = hostInfo;
			}

			public override void Dispose()
			{
				this.metadata = null;
				this.metadataObject = null;
			}

			/// <summary>
			/// Any of these lead to null: no columns, ORDER BY, GROUP BY, HAVING, DISTINCT, a
			/// scoped select, a non-table FROM, or LIMIT.
			/// </summary>
			public override SqlNode VisitSelect(SqlSelect e)
			{
				if (e.Columns == null || e.Columns.Count < 1)
				{
					return null;
				}
				if (e.HasOrderBy)
				{
					return null;
				}
				if (e.HasGroupBy)
				{
					return null;
				}
				if (e.Having != null)
				{
					return null;
				}
				if (e.IsDistinct)
				{
					return null;
				}
				if (e.Scoped)
				{
					return null;
				}
				if (e.From.Type != SqlNodeType.Table)
				{
					return null;
				}
				SqlSelect result = new SqlSelect();
				// FROM is visited first because metadataObject must be set before columns and
				// conditions look up their fields.
				result.From = (base.Visit(e.From) as SqlTable);
				if (result.From == null)
				{
					return null;
				}
				this.metadataObject = (QuickBooksDesktopMetadataObject)this.metadata.GetObject(((SqlTable)result.From).Name);
				for (int i = 0; i < e.Columns.Count; i++)
				{
					SqlColumn sqlColumn = e.Columns[i];
					sqlColumn = (base.Visit(sqlColumn) as SqlColumn);
					if (sqlColumn == null)
					{
						return null;
					}
					result.AddColumn(sqlColumn);
				}
				// An aggregate is accepted only when it is the sole column, the object supports
				// counting, the host is the US edition, and the host's XML version is at least
				// 4.0. For example, SELECT COUNT(*), Name fails because it has two columns.
				if (this.hasAggregate)
				{
					if (e.Columns.Count > 1 || !this.metadataObject.SupportCount)
					{
						return null;
					}
					if (this.hostInfo.Country != CountryEdition.US || this.hostInfo.XmlVersionNumber < 4.0)
					{
						return null;
					}
				}
				if (e.Where != null)
				{
					if (this.hasAggregate)
					{
						return null;
					}
					this.inWhere = true;
					// The rebuilt WHERE only proves that every node is supported. The
					// registrations made in filterBuilder during this visit produce the condition
					// that is actually returned.
					result.Where = base.Visit(e.Where);
					this.inWhere = false;
					// A WHERE that reduces to a bare column, constant or parameter is rejected
					// even though it visited without a null.
					if (result.Where == null || !SelectTransformer.SelectRewriter.IsCondition(result.Where))
					{
						return null;
					}
					result.Where = this.filterBuilder.aar();
				}
				// LIMIT is tested only after the whole tree has been visited, so a limited query
				// still returns null.
				if (e.Limit != null)
				{
					return null;
				}
				return result;
			}

			public override SqlNode VisitTable(SqlTable e)
			{
				if (e.IsDefiningQuery)
				{
					return null;
				}
				return base.VisitTable(e);
			}

			public override SqlNode VisitColumn(SqlColumn e)
			{
				// The copy keeps name, alias, table, owner alias and type. An expression is
				// carried over only when it is an accepted aggregate.
				SqlColumn sqlColumn = new SqlColumn();
				sqlColumn.Name = e.Name;
				sqlColumn.Alias = e.Alias;
				sqlColumn.TableName = e.TableName;
				sqlColumn.OwnerAlias = e.OwnerAlias;
				sqlColumn.ColumnType = e.ColumnType;
				// In WHERE, a column whose field is not Filterable fails the whole query.
				if (this.inWhere && !this.metadataObject.GetField(e.Name).Filterable)
				{
					return null;
				}
				if (e.IsExpression)
				{
					SqlAggregateFunction sqlAggregateFunction = base.Visit(e.Expression) as SqlAggregateFunction;
					if (sqlAggregateFunction != null)
					{
						this.hasAggregate = true;
						sqlColumn.Expression = sqlAggregateFunction;
					}
					else
					{
						// An expression column that is not an accepted aggregate, such as
						// arithmetic or a function, makes the column, and so the select,
						// unsupported.
						sqlColumn = null;
					}
				}
				return sqlColumn;
			}

			public override SqlNode VisitAggregateFunction(SqlAggregateFunction e)
			{
				// Only COUNT is accepted, and its argument must be a column that is either * or
				// the primary field. For example, COUNT(Id) passes when Id is primary, and
				// COUNT(Name) fails.
				if (e.AggregationType != SqlAggregationType.Count)
				{
					return null;
				}
				SqlAggregateFunction sqlAggregateFunction = (SqlAggregateFunction)base.VisitAggregateFunction(e);
				SqlColumn sqlColumn = sqlAggregateFunction.Argument as SqlColumn;
				if (sqlColumn == null)
				{
					return null;
				}
				if (!sqlColumn.IsStar && !this.metadataObject.GetField(sqlColumn.Name).Primary)
				{
					return null;
				}
				return sqlAggregateFunction;
			}

			public override SqlNode VisitBinary(SqlBinary e)
			{
				BinaryOperation operation = e.Operation;
				if (operation == BinaryOperation.Or)
				{
					// The increment happens before the children are visited, so an AND anywhere
					// inside this OR sees orDepth above zero.
					this.orDepth++;
				}
				SqlNode sqlNode = base.Visit(e.Left);
				if (operation == BinaryOperation.And || operation == BinaryOperation.Or)
				{
					// Calling the builder between the left and right visits gives it the operator
					// in infix order, after the left operand's filters and before the right
					// operand's.
					this.filterBuilder.aar(operation);
				}
				SqlNode sqlNode2 = base.Visit(e.Right);
				if (sqlNode == null || sqlNode2 == null)
				{
					return null;
				}
				if ((operation == BinaryOperation.And || operation == BinaryOperation.Or) && (!SelectTransformer.SelectRewriter.IsCondition(sqlNode) || !SelectTransformer.SelectRewriter.IsCondition(sqlNode2)))
				{
					return null;
				}
				switch (operation)
				{
				case BinaryOperation.And:
					// An AND nested under an OR is refused, so A = 1 OR (B = 2 AND C = 3) yields
					// null. In (A = 1 OR B = 2) AND C = 3, the OR has already decremented orDepth
					// back to 0 when the AND is checked, so it passes.
					if (this.orDepth > 0)
					{
						return null;
					}
					break;
				case BinaryOperation.Or:
					this.orDepth--;
					break;
				case BinaryOperation.Equals:
				case BinaryOperation.GreaterThan:
				case BinaryOperation.LessThan:
				case BinaryOperation.LessThanOrEquals:
				case BinaryOperation.GreaterThanOrEquals:
				{
					// Comparisons must have the column on the left and a constant or parameter on
					// the right, so 5 = Amount or Amount = Price yields null.
					if (sqlNode.Type != SqlNodeType.Column || (sqlNode2.Type != SqlNodeType.Constant && sqlNode2.Type != SqlNodeType.Parameter))
					{
						return null;
					}
					QuickBooksDesktopMetadataField quickBooksDesktopMetadataField = (QuickBooksDesktopMetadataField)this.metadataObject.GetField(((SqlColumn)sqlNode).Name);
					SqlBinary sqlBinary = new SqlBinary();
					sqlBinary.Operation = operation;
					sqlBinary.Left = sqlNode;
					sqlBinary.Right = sqlNode2;
					ScopeFilter scopeFilter = null;
					// A field's filter is either a single ScopeFilter or an AggregateFilter
					// holding several. The first candidate that aam accepts for this comparison is
					// used, and no match means the field cannot be filtered this way.
					AggregateFilter aggregateFilter = quickBooksDesktopMetadataField.Filter as AggregateFilter;
					if (aggregateFilter != null)
					{
						foreach (ScopeFilter candidate in aggregateFilter.List)
						{
							if (this.aam(candidate, sqlBinary))
							{
								scopeFilter = candidate;
								break;
							}
						}
					}
					else if (this.aam((ScopeFilter)quickBooksDesktopMetadataField.Filter, sqlBinary))
					{
						scopeFilter = (ScopeFilter)quickBooksDesktopMetadataField.Filter;
					}
					if (scopeFilter == null)
					{
						return null;
					}
					// The builder can still refuse a matched filter, and that refusal also fails
					// the query.
					if (!this.filterBuilder.aar(scopeFilter, sqlBinary))
					{
						return null;
					}
					break;
				}
				default:
					return null;
				}
				return new SqlBinary
				{
					Operation = operation,
					Left = sqlNode,
					Right = sqlNode2
				};
			}

			public override SqlNode VisitLike(SqlLike e)
			{
				if (e.Argument.Type != SqlNodeType.Column || (e.Pattern.Type != SqlNodeType.Constant && e.Pattern.Type != SqlNodeType.Parameter) || e.Escape != null)
				{
					return null;
				}
				SqlLike sqlLike = (SqlLike)base.VisitLike(e);
				if (sqlLike.Argument == null || sqlLike.Pattern == null)
				{
					return null;
				}
				SqlColumn sqlColumn = (SqlColumn)sqlLike.Argument;
				QuickBooksDesktopMetadataField quickBooksDesktopMetadataField = (QuickBooksDesktopMetadataField)this.metadataObject.GetField(((SqlColumn)sqlLike.Argument).Name);
				SqlNode sqlNode = sqlLike;
				string text = (string)((SqlConstant)sqlLike.Pattern).Value;
				// A pattern with no leading or trailing % is sent as an equality: LIKE 'Acme'
				// becomes Col = 'Acme', while 'Ac%' and '%me' stay LIKE and must be accepted by a
				// ScopeFilter as such.
				if (!text.StartsWith("%") && !text.EndsWith("%"))
				{
					sqlNode = new SqlBinary(BinaryOperation.Equals, sqlColumn, new SqlConstant(text));
				}
				ScopeFilter scopeFilter = null;
				AggregateFilter aggregateFilter = quickBooksDesktopMetadataField.Filter as AggregateFilter;
				if (aggregateFilter != null)
				{
					foreach (ScopeFilter candidate in aggregateFilter.List)
					{
						if (this.aam(candidate, sqlNode))
						{
							scopeFilter = candidate;
							break;
						}
					}
				}
				else if (this.aam((ScopeFilter)quickBooksDesktopMetadataField.Filter, sqlNode))
				{
					scopeFilter = (ScopeFilter)quickBooksDesktopMetadataField.Filter;
				}
				if (scopeFilter == null)
				{
					return null;
				}
				if (!this.filterBuilder.aar(scopeFilter, sqlNode))
				{
					return null;
				}
				return sqlNode;
			}

			public override SqlNode VisitIn(SqlIn e)
			{
				// IN is accepted only as a column tested against a non-empty list of constants or
				// parameters. For example, Col IN (1, 2) passes, and a subquery or Col IN
				// (OtherCol) yields null.
				if (e.IsSubquery || e.Argument == null || e.Argument.Type != SqlNodeType.Column)
				{
					return null;
				}
				if (e.Expressions == null || e.Expressions.Count < 1)
				{
					return null;
				}
				SqlIn sqlIn = new SqlIn();
				sqlIn.Argument = base.Visit(e.Argument);
				if (sqlIn.Argument == null)
				{
					return null;
				}
				sqlIn.Expressions = new List<SqlNode>(e.Expressions.Count);
				foreach (SqlNode sqlNode in e.Expressions)
				{
					if (sqlNode == null || (sqlNode.Type != SqlNodeType.Constant && sqlNode.Type != SqlNodeType.Parameter))
					{
						return null;
					}
					SqlNode sqlNode2 = base.Visit(sqlNode);
					if (sqlNode2 == null)
					{
						return null;
					}
					sqlIn.Expressions.Add(sqlNode2);
				}
				QuickBooksDesktopMetadataField quickBooksDesktopMetadataField = (QuickBooksDesktopMetadataField)this.metadataObject.GetField(((SqlColumn)sqlIn.Argument).Name);
				ScopeFilter scopeFilter = null;
				AggregateFilter aggregateFilter = quickBooksDesktopMetadataField.Filter as AggregateFilter;
				if (aggregateFilter != null)
				{
					foreach (ScopeFilter candidate in aggregateFilter.List)
					{
						if (this.aam(candidate, sqlIn))
						{
							scopeFilter = candidate;
							break;
						}
					}
				}
				else if (this.aam((ScopeFilter)quickBooksDesktopMetadataField.Filter, sqlIn))
				{
					scopeFilter = (ScopeFilter)quickBooksDesktopMetadataField.Filter;
				}
				if (scopeFilter == null)
				{
					return null;
				}
				if (!this.filterBuilder.aar(scopeFilter, sqlIn))
				{
					return null;
				}
				return sqlIn;
			}

			/// <summary>
			/// NOT and other unary operators, BETWEEN, joins, unions, CASE, EXISTS and core
			/// functions have no request form. Meeting any of them makes the whole select null.
			/// </summary>
			public override SqlNode VisitUnary(SqlUnary e)
			{
				return null;
			}

			public override SqlNode VisitBetween(SqlBetween e)
			{
				return null;
			}

			public override SqlNode VisitJoin(SqlJoin e)
			{
				return null;
			}

			public override SqlNode VisitUnion(SqlUnion e)
			{
				return null;
			}

			public override SqlNode VisitCase(SqlCase e)
			{
				return null;
			}

			public override SqlNode VisitExists(SqlExists e)
			{
				return null;
			}

			public override SqlNode VisitCoreFunction(SqlCoreFunction e)
			{
				return null;
			}

			// a column, constant or parameter standing alone as a condition is no filter the request can carry
			private static bool IsCondition(SqlNode node)
			{
				return node.Type == SqlNodeType.Binary || node.Type == SqlNodeType.Like || node.Type == SqlNodeType.In;
			}

			internal sealed partial class FilterBuilder
			{
				/// <summary>
				/// The builder keeps a root node, a current node, nodes keyed by integer id and a
				/// stack of AND/OR operators. The aar overloads that fill and read this state are
				/// called from the visitor in tree order.
				/// </summary>
				private SelectTransformer.SelectRewriter.FilterBuilder.FilterNode root;

				private SqlNode current;

				private Dictionary<int, SqlNode> nodes = new Dictionary<int, SqlNode>();

				private Stack<BinaryOperation> operations = new Stack<BinaryOperation>();

				/// <summary>
				/// A tree node holding an integer Id and its children keyed by their ids.
				/// </summary>
				internal sealed class FilterNode
				{
					public int Id;

					public Dictionary<int, SelectTransformer.SelectRewriter.FilterBuilder.FilterNode> Children = new Dictionary<int, SelectTransformer.SelectRewriter.FilterBuilder.FilterNode>();

					public FilterNode(int id)
					{
						this.Id = id;
					}
				}
			}
		}
	}
}
