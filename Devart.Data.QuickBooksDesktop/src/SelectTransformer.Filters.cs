using System.Collections.Generic;
using System.Linq;

using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.QuickBooksDesktop
{
	// The rewriter's filter checks: which condition a field's filter takes, and the qbXML rule that filters of
	// different scopes at one level exclude each other. The conditions taken are rebuilt as one AND chain,
	// ordered by scope and by filter order (the element order of the request).
	internal static partial class SelectTransformer
	{
		private sealed partial class SelectRewriter
		{
			// starts over after the WHERE clause was dropped
			internal void aam()
			{
				this.hasAggregate = false;
				this.inWhere = false;
				this.orDepth = 0;
				this.filterBuilder = new SelectTransformer.SelectRewriter.FilterBuilder();
			}

			// whether the filter takes the condition
			private bool aam(FilterBase filter, SqlNode condition)
			{
				while (filter is ScopeFilter)
				{
					filter = ((ScopeFilter)filter).Child;
				}
				FieldFilter fieldFilter = filter as FieldFilter;
				if (fieldFilter == null)
				{
					return false;
				}
				switch (condition.Type)
				{
				case SqlNodeType.In:
					return (fieldFilter.Operations & QueryFilters.In) != 0 || fieldFilter.Repeatable;
				case SqlNodeType.Like:
					return (fieldFilter.Operations & QueryFilters.Like) != 0;
				case SqlNodeType.Binary:
					switch (((SqlBinary)condition).Operation)
					{
					case BinaryOperation.Equals:
						return (fieldFilter.Operations & QueryFilters.Equals) != 0;
					case BinaryOperation.LessThan:
						return (fieldFilter.Operations & QueryFilters.LessThan) != 0;
					case BinaryOperation.LessThanOrEquals:
						return (fieldFilter.Operations & QueryFilters.LessThanOrEquals) != 0;
					case BinaryOperation.GreaterThan:
						return (fieldFilter.Operations & QueryFilters.GreaterThan) != 0;
					case BinaryOperation.GreaterThanOrEquals:
						return (fieldFilter.Operations & QueryFilters.GreaterThanOrEquals) != 0;
					}
					return false;
				}
				return false;
			}

			internal sealed partial class FilterBuilder
			{
				// conditions are kept after the scopes of their level, in filter order
				private const int LeafKey = 1000000;

				// AND or OR between the conditions met so far
				internal void aar(BinaryOperation operation)
				{
					this.operations.Push(operation);
				}

				// takes a condition under the field's filter; false when the request cannot carry it
				internal bool aar(ScopeFilter filter, SqlNode condition)
				{
					if (this.operations.Contains(BinaryOperation.Or))
					{
						return false;
					}
					if (this.root == null)
					{
						this.root = new SelectTransformer.SelectRewriter.FilterBuilder.FilterNode(-1);
					}
					SelectTransformer.SelectRewriter.FilterBuilder.FilterNode level = this.root;
					FilterBase current = filter;
					while (current is ScopeFilter)
					{
						ScopeFilter scope = (ScopeFilter)current;
						SelectTransformer.SelectRewriter.FilterBuilder.FilterNode next;
						if (!level.Children.TryGetValue(scope.Scope, out next))
						{
							if (level.Children.Keys.Any(k => k < LeafKey))
							{
								return false;
							}
							next = new SelectTransformer.SelectRewriter.FilterBuilder.FilterNode(scope.Scope);
							level.Children.Add(scope.Scope, next);
						}
						level = next;
						current = scope.Child;
					}
					int id = this.nodes.Count;
					this.nodes.Add(id, condition);
					level.Children.Add(LeafKey + (current != null ? current.Order : 0) * 10000 + id, new SelectTransformer.SelectRewriter.FilterBuilder.FilterNode(id));
					return true;
				}

				// the conditions taken, as one AND chain
				internal SqlNode aar()
				{
					this.current = null;
					if (this.root != null)
					{
						this.Collect(this.root);
					}
					return this.current;
				}

				private void Collect(SelectTransformer.SelectRewriter.FilterBuilder.FilterNode node)
				{
					if (node.Id >= 0 && node.Children.Count == 0 && this.nodes.ContainsKey(node.Id) && node != this.root)
					{
						SqlNode condition = this.nodes[node.Id];
						this.current = this.current == null ? condition : new SqlBinary(BinaryOperation.And, this.current, condition);
						return;
					}
					foreach (KeyValuePair<int, SelectTransformer.SelectRewriter.FilterBuilder.FilterNode> child in node.Children.OrderBy(c => c.Key))
					{
						this.Collect(child.Value);
					}
				}
			}
		}
	}
}
