/*
 * Rewrites a parsed SQL select or union tree so that every input and output column has an alias
 * and every column reference is bound to a concrete input. Perform dispatches on the root, and a
 * union is handled branch by branch, with a fresh Visitor rebuilding each select. The Visitor
 * keeps a chain of State scopes, one per nested select or scoped union, linked through Parent.
 * While visiting, it registers FROM inputs and records every column reference. After all clauses
 * of a select are visited, it resolves those references, expands stars and generates missing
 * column aliases. Unknown, ambiguous or redeclared names raise InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
	internal static class AliasResolver
	{
		/// <summary>
		/// Only Select and Union roots are accepted; any other node type throws.
		/// </summary>
		internal static SqlNode Perform(IServiceMetadata metadata, SqlNode expr)
		{
			if (expr.Type == SqlNodeType.Select)
				return ProcessSelect(metadata, (SqlSelect)expr);
			if (expr.Type == SqlNodeType.Union)
				return ProcessUnion(metadata, (SqlUnion)expr);

			throw new InvalidOperationException(string.Format("Statement type '{0}' is not supported.", expr.Type));
		}

		/// <summary>
		/// The left branch is cast straight to SqlSelect, while the right branch may be a select or
		/// a nested union handled recursively, so union chains are expected to nest on the right.
		/// </summary>
		private static SqlUnion ProcessUnion(IServiceMetadata metadata, SqlUnion union)
		{
			SqlInput left = union.Left;
			SqlInput left2 = ProcessSelect(metadata, (SqlSelect)left);

			SqlInput right = union.Right;
			SqlInput right2 = right.Type == SqlNodeType.Select ?
				(SqlInput)ProcessSelect(metadata, (SqlSelect)right) :
				ProcessUnion(metadata, (SqlUnion)right);

			// The object casts force a reference comparison, so a new SqlUnion is built only when
			// a branch was rebuilt; otherwise the original node is returned.
			if (((object)left != (object)left2) || ((object)right != (object)right2))
			{
				SqlUnion result = new SqlUnion();
				result.UnionType = union.UnionType;
				result.Left = left2;
				result.Right = right2;
				return result;
			}

			return union;
		}

		/// <summary>
		/// Each select gets its own Visitor, so alias counters and scopes start empty per branch.
		/// </summary>
		private static SqlSelect ProcessSelect(IServiceMetadata metadata, SqlSelect select)
		{
			using (Visitor visitor = new Visitor(metadata))
			{
				return (SqlSelect)visitor.Visit(select);
			}
		}

		private sealed class Visitor : SqlRewriter
		{
			/// <summary>
			/// Current scope; null while visiting the root select, which is how VisitSelect tells
			/// the root from nested selects.
			/// </summary>
			private State state;
			private IServiceMetadata metadata;

			internal Visitor(IServiceMetadata metadata)
			{
				this.metadata = metadata;
			}

			public override void Dispose()
			{
				this.metadata = null;
				base.Dispose();
			}

			public override SqlNode VisitSelect(SqlSelect expr)
			{
				string alias = expr.Alias;
				// A select nested in FROM is a derived table, so its alias is registered or
				// generated in the parent scope; an unaliased one becomes S1, S2 and so on.
				if ((state != null) && state.InFrom)
					alias = CheckInputAlias(expr.Alias, "S");

				// True for the root select, for selects in FROM, and for selects under EXISTS
				// (InExists is set on the outer scope). False for other nested subqueries such as
				// scalar ones in WHERE.
				bool expandStars = !(state != null && !state.InFrom) || state.InExists;

				State oldState = state;
				state = new State();
				state.Parent = oldState;
				// Only subqueries outside FROM can see the enclosing scope; derived tables in FROM
				// cannot, which is also why they are marked Scoped below.
				state.IsParentVisible = (oldState != null) && (!oldState.InFrom);

				SqlSelect result = new SqlSelect();
				result.Alias = alias;
				result.IsDistinct = expr.IsDistinct;
				result.Scoped = expr.Scoped || ((oldState != null) && !state.IsParentVisible);
				state.Select = result;

				if (expr.From != null)
				{
					// The InFrom flag makes VisitTable, VisitSelect and VisitUnion register what
					// they produce as inputs of this scope.
					state.InFrom = true;
					result.From = (SqlInput)Visit(expr.From);
					state.InFrom = false;
				}

				state.InSelectList = true;
				for (int i = 0; i < expr.Columns.Count; i++)
					result.AddColumn((SqlColumn)Visit(expr.Columns[i]));
				state.InSelectList = false;

				if (expr.Where != null)
					result.Where = Visit(expr.Where);

				// The clause flags are copied into each ColumnState by AddColumn, which lets
				// ProcessColumn match GROUP BY and ORDER BY names against select-list aliases.
				state.InGroupBy = true;
				if (expr.HasGroupBy)
				{
					for (int i = 0; i < expr.GroupBy.Count; i++)
						result.AddGroupBy(Visit(expr.GroupBy[i]));
				}
				state.InGroupBy = false;

				if (expr.Having != null)
					result.Having = Visit(expr.Having);

				state.InOrderBy = true;
				if (expr.HasOrderBy)
				{
					for (int i = 0; i < expr.OrderBy.Count; i++)
					{
						OrderItem item = expr.OrderBy[i];
						result.AddOrderBy(Visit(item.Argument), item.Ascending);
					}
				}
				state.InOrderBy = false;

				if (expr.Limit != null)
					result.Limit = (SqlLimit)Visit(expr.Limit);

				// Resolution runs only after every clause is visited, so all inputs are known. It
				// runs before ApplyAliases, so ORDER BY and GROUP BY can match only aliases
				// written in the query.
				CheckColumns();

				if (expandStars && result.HasColumns)
					ExpandStars(result);

				// Runs after star expansion, so generated aliases avoid the names the expanded
				// columns took.
				ApplyAliases(result);

				// The parent scope is restored first, so the finished derived table is registered
				// among the parent's inputs, not its own.
				state = oldState;
				if ((state != null) && state.InFrom)
					state.AddInput(result);

				return result;
			}

			/// <summary>
			/// An unaliased table gets a generated alias such as T1 but is also recorded under its
			/// name, so a reference like Orders.Id still resolves through GetUnaliasedTable. A
			/// second unaliased table with the same name throws.
			/// </summary>
			public override SqlNode VisitTable(SqlTable expr)
			{
				bool unaliasedTable = string.IsNullOrEmpty(expr.Alias);
				string alias = CheckInputAlias(expr.Alias, "T");
				SqlTable result = (SqlTable)base.VisitTable(expr);
				result.Alias = alias;

				state.AddInput(result);
				if (unaliasedTable)
					state.AddUnaliasedTable(result);

				return result;
			}

			public override SqlNode VisitUnion(SqlUnion expr)
			{
				SqlUnion result;

				// A scoped union is aliased with prefix U in the current scope, and its branches
				// are visited in a new State. IsParentVisible stays false there, so outer columns
				// are not visible inside it. A non-scoped union is visited in the current scope.
				if (expr.Scoped)
				{
					string alias = CheckInputAlias(expr.Alias, "U");

					State oldState = state;
					state = new State();
					state.Parent = oldState;
					result = (SqlUnion)base.VisitUnion(expr);
					result.Alias = alias;
					result.Scoped = expr.Scoped;
					state = oldState;
					if (state != null)
						state.AddInput(result);
				}
				else
					result = (SqlUnion)base.VisitUnion(expr);

				return result;
			}

			public override SqlNode VisitExists(SqlExists expr)
			{
				// The flag is set on the outer scope, because the EXISTS subquery's VisitSelect
				// reads it there before creating its own State.
				state.InExists = true;
				SqlNode result = base.VisitExists(expr);
				state.InExists = false;
				return result;
			}

			public override SqlNode VisitColumn(SqlColumn expr)
			{
				SqlColumn result = (SqlColumn)base.VisitColumn(expr);
				// Every visited column is queued in the current scope for deferred resolution by
				// CheckColumns.
				state.AddColumn(result);
				return result;
			}

			/// <summary>
			/// Case-insensitive set of explicit aliases, so expanded columns receive names that do
			/// not collide with them.
			/// </summary>
			private void ExpandStars(SqlSelect select)
			{
				HashSet<string> aliasesList = new HashSet<string>();
				foreach (SqlColumn column in select.Columns)
				{
					if (!string.IsNullOrEmpty(column.Alias))
						aliasesList.Add(column.Alias.ToUpper());
				}

				for (int i = 0; i < select.Columns.Count; i++)
				{
					SqlColumn column = select.Columns[i];
					if (!column.IsStar)
						continue;

					// The star is replaced in place. Example: [A, *, B] with one input of X, Y
					// becomes [A, X, Y, B]; i goes 1 to 3, the i-- makes it 2, and the loop's
					// increment lands on B.
					select.Columns.RemoveAt(i);

					if (string.IsNullOrEmpty(column.OwnerAlias))
					{
						// An unqualified star expands every input of the scope, in dictionary
						// enumeration order.
						if (state.Inputs != null)
						{
							foreach(SqlInput input in state.Inputs.Values)
								i += ExpandInputColumns(input, select.Columns, i, aliasesList);
						}
					}
					else
					{
						SqlInput input = state.GetInput(column.OwnerAlias);
						i += ExpandInputColumns(input, select.Columns, i, aliasesList);
					}

					i--;
				}
			}

			/// <summary>
			/// Returns the number of inserted columns so the caller can skip past them; a select
			/// input without columns throws.
			/// </summary>
			private int ExpandInputColumns(SqlInput src, List<SqlColumn> dst, int dstIndex, HashSet<string> aliasesList)
			{
				List<SqlColumn> columns = GetInputColumns(src, aliasesList);
				if (columns == null)
					throw new InvalidOperationException("No inputs for star expanding.");

				if (dstIndex == dst.Count)
					dst.AddRange(columns);
				else
					dst.InsertRange(dstIndex, columns);

				return columns.Count;
			}

			/// <summary>
			/// For tables, only non-hidden metadata fields are produced. For derived selects, each
			/// output's alias (or its name) is used. For unions, only the left branch's columns are
			/// used.
			/// </summary>
			private List<SqlColumn> GetInputColumns(SqlInput input, HashSet<string> aliasesList)
			{
				List<SqlColumn> columns = null;
				switch (input.Type)
				{
					case SqlNodeType.Table:
						SqlTable table = (SqlTable)input;
						IMetadataObject entity = metadata.GetObject(table.Name);
						columns = new List<SqlColumn>(entity.Fields.Where(x => !x.Hidden).Count());
						foreach (IMetadataObjectField field in entity.Fields.Where(x => !x.Hidden))
						{
							SqlColumn column = new SqlColumn();
							column.Name = field.Name;
							column.Alias = CalculateAlias(field.Name, aliasesList);
							column.TableName = table.Name;
							column.OwnerAlias = table.Alias;
							column.ColumnType = OperationUtilities.DbTypeToSqlType(field.DbType);
							columns.Add(column);
						}
						break;

					case SqlNodeType.Select:
						SqlSelect select = (SqlSelect)input;
						if (select.HasColumns)
						{
							columns = new List<SqlColumn>(select.Columns.Count);
							foreach (SqlColumn col in select.Columns)
							{
								SqlColumn column = new SqlColumn();
								column.Name = col.Alias ?? col.Name;
								column.Alias = CalculateAlias(column.Name, aliasesList);
								column.OwnerAlias = select.Alias;
								column.ColumnType = col.ColumnType;
								columns.Add(column);
							}
						}
						break;

					case SqlNodeType.Union:
						SqlUnion union = (SqlUnion)input;
						return GetInputColumns((SqlSelect)union.Left, aliasesList);

					default:
						throw new NotSupportedException(string.Format("Input type '{0}' is not supported by AliasResolver.", input.Type));
				}

				return columns;
			}

			/// <summary>
			/// Tries the name itself, then name1, name2 and so on, comparing case-insensitively.
			/// Example: with ID taken, the result is ID1, and that upper-cased name is reserved.
			/// </summary>
			private string CalculateAlias(string name, HashSet<string> aliasesList)
			{
				int iter = 1;
				string alias = name;
				while (!aliasesList.Add(alias.ToUpper()))
				{
					string prefix = name;
					int i = iter++;
					alias = prefix + i;
				}

				return alias;
			}

			private void CheckColumns()
			{
				if (state.Columns == null)
					return;

				// A non-correlated scope is searched alone. Otherwise the search climbs Parent
				// links and stops at the first match or at a scope that cannot see its parent.
				// Expression columns are skipped.
				if (!state.IsParentVisible)
				{
					for (int i = 0; i < state.Columns.Count; i++)
					{
						ColumnState w = state.Columns[i];
						if (w.Column.IsExpression)
							continue;

						if (!ProcessColumn(w, state))
							ThrowUnknownColumn(w.Column.OwnerAlias, w.Column.Name);
					}
				}
				else
				{
					for (int i = 0; i < state.Columns.Count; i++)
					{
						ColumnState w = state.Columns[i];
						if (w.Column.IsExpression)
							continue;

						bool processed = false;
						for (State curState = state; curState != null; curState = curState.Parent)
						{
							processed = ProcessColumn(w, curState);
							if (processed || !curState.IsParentVisible)
								break;
						}

						if (!processed)
							ThrowUnknownColumn(w.Column.OwnerAlias, w.Column.Name);
					}
				}
			}

			/// <summary>
			/// Binds one column reference against the inputs of the given scope; false means not
			/// found there.
			/// </summary>
			private bool ProcessColumn(ColumnState colState, State state)
			{
				SqlColumn column = colState.Column;
				if (string.IsNullOrEmpty(column.Name))
					throw new InvalidOperationException("Invalid column object.");

				SqlInput owner = null;
				SqlDataType columnType = SqlDataType.Unknown;
				if (!string.IsNullOrEmpty(column.OwnerAlias))
				{
					// A qualifier matches an input alias first, then the real name of an unaliased
					// table. A qualified star needs only the owner to exist, and an unqualified
					// star is always accepted.
					owner = state.GetInput(column.OwnerAlias);
					if (owner == null)
						owner = state.GetUnaliasedTable(column.OwnerAlias);

					if ((owner == null) || (!column.IsStar && !InputHasColumn(owner, column.Name, out columnType)))
						return false;
				}
				else
				{
					if (column.IsStar)
						return true;

					// GROUP BY and ORDER BY names are first matched against select-list aliases. A
					// plain column copies that column's binding; an expression gets a clone and
					// IsAlias set.
					if ((colState.OrderBy || colState.GroupBy) && state.Select.HasColumns)
					{
						foreach (SqlColumn col in state.Select.Columns)
						{
							if (string.Equals(column.Name, col.Alias, StringComparison.CurrentCultureIgnoreCase))
							{
								if (!col.IsExpression)
								{
									column.Name = col.Name;
									column.TableName = col.TableName;
									column.OwnerAlias = col.OwnerAlias;
									column.ColumnType = col.ColumnType;
								}
								else
								{
									column.Expression = (SqlNode)col.Clone();
									column.IsAlias = true;
								}

								return true;
							}
						}
					}

					if (state.Inputs != null)
					{
						foreach (SqlInput input in state.Inputs.Values)
						{
							SqlDataType inputColumnType;
							if (InputHasColumn(input, column.Name, out inputColumnType))
							{
								// A name found in two inputs of the same scope is ambiguous and
								// throws.
								if (owner != null)
									ThrowAmbiguousColumn(column.OwnerAlias, column.Name);
								else
								{
									owner = input;
									columnType = inputColumnType;
								}
							}
						}
					}

					if (owner == null)
						return false;
				}

				// The reference is rebound to the owner's final alias, including generated ones
				// like T1.
				column.OwnerAlias = owner.Alias;
				column.ColumnType = columnType;
				if (owner.Type == SqlNodeType.Table)
					column.TableName = ((SqlTable)owner).Name;

				return true;
			}

			private void ThrowUnknownColumn(string ownerAlias, string name)
			{
				if (!string.IsNullOrEmpty(ownerAlias))
					name = ownerAlias + "." + name;
				throw new InvalidOperationException(string.Format("Unknown column '{0}'.", name));
			}

			private void ThrowAmbiguousColumn(string ownerAlias, string name)
			{
				if (!string.IsNullOrEmpty(ownerAlias))
					name = ownerAlias + "." + name;
				throw new InvalidOperationException(string.Format("Ambiguous column '{0}'.", name));
			}

			/// <summary>
			/// Unlike star expansion, table lookup here goes through FieldExists without filtering
			/// hidden fields. A union matches if either branch has the column, and the left branch
			/// is checked first.
			/// </summary>
			private bool InputHasColumn(SqlInput input, string colName, out SqlDataType columnType)
			{
				columnType = SqlDataType.Unknown;
				switch (input.Type)
				{
					case SqlNodeType.Table:
						SqlTable table = (SqlTable)input;
						IMetadataObject entity = metadata.GetObject(table.Name);
						if (entity.FieldExists(colName))
						{
							IMetadataObjectField field = entity.GetField(colName);
							columnType = OperationUtilities.DbTypeToSqlType(field.DbType);
							return true;
						}
						return false;

					case SqlNodeType.Select:
						SqlSelect select = (SqlSelect)input;
						if (select.HasColumns)
						{
							foreach (SqlColumn column in select.Columns)
							{
								string name = column.Alias ?? column.Name;
								if (string.Equals(colName, name, StringComparison.CurrentCultureIgnoreCase))
								{
									columnType = column.ColumnType;
									return true;
								}
							}
						}

						return false;

					case SqlNodeType.Union:
						SqlUnion union = (SqlUnion)input;
						return InputHasColumn(union.Left, colName, out columnType) || InputHasColumn(union.Right, colName, out columnType);

					default:
						throw new NotSupportedException(string.Format("Input type '{0}' is not supported by AliasResolver.", input.Type));
				}
			}

			private void ApplyAliases(SqlSelect select)
			{
				if (select.HasColumns)
				{
					HashSet<string> aliasesList = new HashSet<string>();
					foreach (SqlColumn column in select.Columns)
					{
						if (!string.IsNullOrEmpty(column.Alias))
						{
							// Explicit aliases duplicated in one select list throw before any
							// alias is generated.
							if (!aliasesList.Add(column.Alias.ToUpper()))
								throw new InvalidOperationException(string.Format("Alias '{0}' redeclared.", column.Alias));
						}
					}

					foreach (SqlColumn column in select.Columns)
					{
						if (string.IsNullOrEmpty(column.Alias))
						{
							int iter = 1;
							// Expressions are named C1, C2 and so on, starting at 1. Plain columns
							// try their own name first, so two unaliased Name columns become Name
							// and Name1.
							string prefix = column.IsExpression ? "C" : column.Name;
							string newAlias = column.IsExpression ? (prefix + iter++) : prefix;
							while (!aliasesList.Add(newAlias.ToUpper()))
							{
								int i = iter++;
								newAlias = prefix + i;
							}

							column.Alias = newAlias;
						}
					}
				}
			}

			/// <summary>
			/// Explicit and generated input aliases share one set per scope, so an explicit t1
			/// makes the next generated table alias T2.
			/// </summary>
			private string CheckInputAlias(string alias, string prefix)
			{
				if (string.IsNullOrEmpty(alias))
					alias = NewAlias(prefix);
				else
				{
					if (!state.AddAlias(alias.ToUpper()))
						throw new InvalidOperationException(string.Format("Alias '{0}' redeclared.", alias));
				}

				return alias;
			}

			private string NewAlias(string prefix)
			{
				int i = 1;
				string uprefix = prefix.ToUpper();
				while (true)
				{
					if (state.AddAlias(uprefix + i))
						return prefix + i;

					i++;
				}
			}

			/// <summary>
			/// Snapshot of the clause flags at the moment a column reference was recorded.
			/// </summary>
			private struct ColumnState
			{
				public SqlColumn Column;
				public bool OrderBy;
				public bool GroupBy;
				public bool SelectList;
			}

			/// <summary>
			/// One scope per select or scoped union. All keys and alias sets are upper-cased,
			/// making lookups case-insensitive.
			/// </summary>
			private sealed class State
			{
				internal State Parent;
				internal SqlSelect Select;
				internal bool IsParentVisible;
				internal bool InSelectList;
				internal bool InFrom;
				internal bool InExists;
				internal bool InOrderBy;
				internal bool InGroupBy;
				internal List<ColumnState> Columns;
				internal Dictionary<string, SqlInput> Inputs;
				internal Dictionary<string, SqlTable> UnaliasedTables;
				internal HashSet<string> UsedAliases;

				internal bool AddAlias(string alias)
				{
					if (UsedAliases == null)
						UsedAliases = new HashSet<string>();

					return UsedAliases.Add(alias.ToUpper());
				}

				internal void AddColumn(SqlColumn col)
				{
					if (Columns == null)
						Columns = new List<ColumnState>();
					Columns.Add(new ColumnState { Column = col, SelectList = InSelectList, OrderBy = InOrderBy, GroupBy = InGroupBy });
				}

				internal void AddInput(SqlInput input)
				{
					if (Inputs == null)
						Inputs = new Dictionary<string, SqlInput>();
					// Dictionary.Add throws ArgumentException if two inputs end up with the same
					// upper-cased alias.
					Inputs.Add(input.Alias.ToUpper(), input);
				}

				internal void AddUnaliasedTable(SqlTable table)
				{
					if (UnaliasedTables == null)
						UnaliasedTables = new Dictionary<string, SqlTable>();
					if (!UnaliasedTables.ContainsKey(table.Name.ToUpper()))
						UnaliasedTables.Add(table.Name.ToUpper(), table);
					else
						throw new InvalidOperationException(string.Format("Not unique table/alias: '{0}'.", table.Name));
				}

				internal SqlInput GetInput(string alias)
				{
					SqlInput result = null;
					if (Inputs != null)
						Inputs.TryGetValue(alias.ToUpper(), out result);
					return result;
				}

				internal SqlTable GetUnaliasedTable(string name)
				{
					SqlTable result = null;
					if (UnaliasedTables != null)
						UnaliasedTables.TryGetValue(name.ToUpper(), out result);
					return result;
				}
			}
		}
	}
}
