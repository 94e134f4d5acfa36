/*
 * Base for DML operations on one metadata object, looked up once from the statement's table name
 * in the constructor and released on Dispose. Subclasses implement Execute and the
 * remote-operation hook. The static and protected helpers check a statement before it runs: column
 * and value lists against field flags and nullability, and RETURNING clauses against their allowed
 * shape. Other helpers rewrite a WHERE clause into key equalities bound to parameters, optionally
 * with a SELECT that fetches those keys first. A further pair turns a RETURNING clause into a
 * primary-key-only return plus a follow-up SELECT that re-reads the requested columns by key.
 */
using System;
using Devart.Connectivity.Sql.Expressions;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity;

using System.Data;
using System.Data.Common;

namespace Devart.Connectivity.Sql
{
    /// <summary>
    /// TService supplies the metadata through the base class, and TStatement must carry the target
    /// table whose name fixes MdObject.
    /// </summary>
    public abstract class DmlOperationBase<TService, TStatement> : ServiceOperation<TService>, ISqlOperation
        where TService : IConnectorService
        where TStatement : SqlDmlStatement
    {
        #region Fields
        /// <summary>
        /// Set in the constructor and cleared when disposing, so MdObject is null after
        /// Dispose(true).
        /// </summary>
        private IMetadataObject mdObject;

        #endregion

        #region Properties
        protected IMetadataObject MdObject { get { return mdObject; } }

        #endregion

        #region Overrided methods

        /// <summary>
        /// Forwards to the abstract overload with SqlOperationBehavior.Default.
        /// </summary>
        public override IResultSet Execute(IParameters parameters = null) {
            return Execute(parameters, SqlOperationBehavior.Default);
        }

        public override System.Threading.Tasks.Task<IResultSet> ExecuteAsync(IParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return ExecuteAsync(parameters, SqlOperationBehavior.Default, cancellationToken);
        }

        // The statement's steps (key select, remote call, refresh) run as in Execute.
        public virtual System.Threading.Tasks.Task<IResultSet> ExecuteAsync(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            // Cancellation is checked only once, before starting. Execute then runs synchronously
            // on the caller's thread, so the token cannot stop it. Any exception from Execute is
            // thrown directly instead of being stored in the returned task.
            cancellationToken.ThrowIfCancellationRequested();
            return System.Threading.Tasks.Task.FromResult(Execute(parameters, behavior));
        }

        /// <summary>
        /// Only the managed reference is dropped, and only when disposing, before the base class
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                mdObject = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Abstract and virtual methods

        /// <summary>
        /// Subclasses do the real work here; both interface Execute overloads and ExecuteAsync end
        /// up in this method.
        /// </summary>
        public abstract IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default);

        /// <summary>
        /// Subclass hook that builds an IOperation for a statement; nothing in this base class
        /// calls it.
        /// </summary>
        protected abstract IOperation CreateRemoteOperation(TStatement statement);

        /// <summary>
        /// The base constructor runs first, so the inherited Metadata is ready before the table
        /// name is resolved. Only the resolved metadata object is kept, not the statement.
        /// </summary>
        public DmlOperationBase(TService service, TStatement statement)
            : base(service) {
            mdObject = this.Metadata.GetObject(statement.Table.Name);
        }

        /// <summary>
        /// When overridden to return false, PrepareAggregateRefreshStatement always returns null
        /// and leaves the statement's RETURNING untouched.
        /// </summary>
        protected virtual bool IsAggregateRefreshResult { get { return true; } }

        /// <summary>
        /// Read by VerifyColumnsAndValues: while true, an empty string constant counts as NULL in
        /// the non-nullable and required-column checks.
        /// </summary>
        protected virtual bool TreatEmptyAsNull { get { return true; } }

        /// <summary>
        /// Default keys are the primary fields in metadata order; the result is empty if the object
        /// has no primary key.
        /// </summary>
        protected virtual IMetadataObjectField[] GetKeyFields(IMetadataObject mdObject) {
            return mdObject.Fields.Where(x => x.Primary).ToArray();
        }

        /// <summary>
        /// The base version returns null rather than an empty list.
        /// </summary>
        protected virtual List<IMetadataObjectField> GetRequiredFields(IMetadataObject mdObject, SqlDmlStatement stmt) {
            return null;
        }

        /// <summary>
        /// refreshColumns is always set. The statement is rewritten only when refresh is enabled,
        /// some returned column is not a key, and the object has a primary key. In that case
        /// RETURNING yields just the key columns, and the returned SELECT re-reads the requested
        /// columns by those keys. Otherwise the result is null and the statement is left as it was.
        /// </summary>
        protected SqlSelect PrepareAggregateRefreshStatement(SqlUpdateStatementBase statement, out FieldInfoCollection refreshColumns) {
            refreshColumns = OperationUtilities.DescribeFields(MdObject, statement.Returning.Columns);
            if (IsAggregateRefreshResult && refreshColumns.Any(f => !f.IsKey) && MdObject.Fields.Any(f => f.Primary)) {
                // The refresh query must be built before the columns are cleared, because it
                // clones the current RETURNING with its original column list.
                SqlSelect refreshQuery = BuildRefreshStatement(statement, MdObject);
                statement.Returning.Columns.Clear();
                // Aliases "p_" plus the key name match the parameter names BuildRefreshStatement
                // uses, so returned key values can bind directly to the refresh query.
                foreach (var p in MdObject.Fields.Where(f => f.Primary))
                    statement.Returning.Columns.Add(new SqlColumn { Name = p.Name, Alias = "p_" + p.Name, ColumnType = OperationUtilities.DbTypeToSqlType(p.DbType) });
                return refreshQuery;
            }
            return null;
        }

        protected static SqlSelect BuildRefreshStatement(SqlUpdateStatementBase statement, IMetadataObject mdObject) {
            SqlSelect refreshSelect = (SqlSelect)statement.Returning.Clone();
            List<SqlBinary> lstConds = new List<SqlBinary>();
            foreach (var p in mdObject.Fields.Where(f => f.Primary)) {
                SqlParameter prm = new SqlParameter("p_" + p.Name, OperationUtilities.DbTypeToSqlType(p.DbType));
                lstConds.Add(new SqlBinary { Operation = BinaryOperation.Equals, Right = new SqlColumn { Name = p.Name, Alias = p.Name }, Left = prm });
            }
            refreshSelect.Where = JoinWhereConditions(lstConds, BinaryOperation.And, 0);
            return refreshSelect;
        }

        /// <summary>
        /// Builds a right-nested chain from index i onward: for [a, b, c] it yields a AND (b AND
        /// c). i must be a valid index, so an empty list fails.
        /// </summary>
        protected static SqlBinary JoinWhereConditions(List<SqlBinary> conditions, BinaryOperation operation, int i) {
            if (i == conditions.Count - 1)
                return conditions[i];
            return new SqlBinary { Operation = operation, Left = conditions[i], Right = JoinWhereConditions(conditions, operation, i + 1) };
        }

        protected static SqlNode NormalizeWhereCondition(SqlTable table, SqlNode where, IMetadataObjectField[] keyFields, Dictionary<string, IMetadataObjectField> mergedRequiredFields, IParameters parameters, out SqlSelect keysSelect) {
            bool queryRequired = true;
            string[] keyPrmNames = new string[keyFields.Length];

            if (where != null) {
                SqlNode[] keyValues = null;
                if (IsKeysComparisonExpression(keyFields, where, out keyValues)) {
                    for (int i = 0; i < keyValues.Length; ++i) {
                        string prmName = null;
                        if (keyValues[i].Type == SqlNodeType.Constant) {
                            // Constants are moved into fresh uniquely named parameters added to
                            // the caller's parameters, which must therefore not be null on this
                            // path.
                            prmName = "_" + Guid.NewGuid().ToString("N");
                            parameters.Add(prmName, keyFields[i].DbType, ((SqlConstant)keyValues[i]).Value);
                        }
                        else
                            prmName = ((SqlParameter)keyValues[i]).Name;
                        keyPrmNames[i] = prmName;
                    }
                    queryRequired = false;
                }
            }

            // Extra requested fields force a key query even when the WHERE already pins every key.
            bool additionalFields = (mergedRequiredFields != null && mergedRequiredFields.Count > 0);

            keysSelect = null;
            if (queryRequired || additionalFields) {
                keysSelect = new SqlSelect();
                keysSelect.From = (SqlTable)table.Clone();
                // With no WHERE the key query has no filter and selects keys from every row.
                if (where != null)
                    keysSelect.Where = (SqlNode)where.Clone();
                // Key columns are added only when the WHERE did not supply them. Each alias equals
                // the parameter name used in the returned condition, so a fetched row can bind
                // directly.
                if (queryRequired) {
                    for (int i = 0; i < keyFields.Length; ++i) {
                        IMetadataObjectField field = keyFields[i];
                        string prmName = keyPrmNames[i];
                        if (prmName == null)
                            keyPrmNames[i] = prmName = "_" + Guid.NewGuid().ToString("N");
                        keysSelect.AddColumn(new SqlColumn { Name = field.Name, Alias = prmName, TableName = field.Parent.Name });
                    }
                }
                // Extra fields are aliased by their dictionary key, not by field name.
                if (mergedRequiredFields != null) {
                    foreach (var field in mergedRequiredFields) {
                        keysSelect.AddColumn(new SqlColumn { Name = field.Value.Name, Alias = field.Key, TableName = field.Value.Parent.Name });
                    }
                }
            }

            SqlNode newWhere = null;
            for (int i = 0; i < keyFields.Length; ++i) {
                IMetadataObjectField field = keyFields[i];
                SqlBinary conditionExpr = new SqlBinary {
                    Left = new SqlColumn { Name = field.Name, TableName = field.Parent.Name },
                    Operation = BinaryOperation.Equals,
                    Right = new SqlParameter(keyPrmNames[i], OperationUtilities.DbTypeToSqlType(field.DbType))
                };
                // Unlike JoinWhereConditions this nests to the left: three keys give (k1 AND k2)
                // AND k3.
                if (newWhere == null)
                    newWhere = conditionExpr;
                else
                    newWhere = new SqlBinary(BinaryOperation.And, newWhere, conditionExpr);
            }

            return newWhere;
        }

        /// <summary>
        /// Checks that a RETURNING clause only selects plain columns of the statement's table.
        /// </summary>
        /// <param name="mdObject"></param>
        /// <param name="returning"></param>
        protected static void VerifyReturning(IMetadataObject mdObject, SqlSelect returning) {
            // Each rejected feature throws NotSupportedException naming the reason, so RETURNING
            // must be a plain column list over a single table.
            if (!(returning.From.Type == SqlNodeType.Table))
                throw new NotSupportedException("RETURNING clause is not supported. Reason: FROM clause.");
            if (returning.Where != null)
                throw new NotSupportedException("RETURNING clause is not supported. Reason: WHERE clause.");
            if (returning.HasGroupBy)
                throw new NotSupportedException("RETURNING clause is not supported. Reason: GROUP BY clause.");
            if (returning.HasOrderBy)
                throw new NotSupportedException("RETURNING clause is not supported. Reason: ORDER BY clause.");
            if (returning.IsDistinct)
                throw new NotSupportedException("RETURNING clause is not supported. Reason: SELECT DISTINCT.");
            if (returning.Limit != null)
                throw new NotSupportedException("RETURNING clause is not supported. Reason: LIMIT clause.");

            SqlTable returningTable = (SqlTable)returning.From;
            // The table name is compared case-insensitively with the current culture.
            if (!string.Equals(returningTable.Name, mdObject.Name, StringComparison.CurrentCultureIgnoreCase))
                throw new NotSupportedException("RETURNING table name does not match table name used in DML statement.");

            bool returnsOnlyPK = true;
            foreach (SqlColumn col in returning.Columns) {
                // A column without a table qualifier is accepted; a qualified one must name the
                // statement's table.
                if (col.IsExpression || (!string.IsNullOrEmpty(col.TableName) && !string.Equals(col.TableName, mdObject.Name, StringComparison.CurrentCultureIgnoreCase)))
                    throw new NotSupportedException("RETURNING clause is not supported. Reason: invalid column.");

                IMetadataObjectField field = mdObject.GetField(col.Name);
                returnsOnlyPK &= field.Primary;
            }
        }

        /// <summary>
        /// Columns and values are paired by index and must match in count. Each value must be NULL,
        /// a constant or a parameter, and must name an existing field whose flags allow INSERT or
        /// UPDATE. Non-nullable and required checks look only at NULL and constant values;
        /// parameters pass because their values are not yet known. For INSERT, required fields
        /// without defaults must also appear.
        /// </summary>
        protected void VerifyColumnsAndValues(IMetadataObject mdObject, List<SqlColumn> columns, List<SqlNode> values, bool forInsert) {
            if (columns == null || values == null || columns.Count != values.Count)
                throw new InvalidOperationException("DML statement is not supported. Number of columns does not match with number of values.");

            string stmtType = forInsert ? "INSERT" : "UPDATE";
            var processedFields = forInsert ? new HashSet<IMetadataObjectField>() : null;
            ObjectFlags fieldsFlag = forInsert ? ObjectFlags.Createable : ObjectFlags.Updateable;
            FieldFlags fieldFlag = forInsert ? FieldFlags.Createable : FieldFlags.Updateable;
            for (int i = 0; i < columns.Count; i++) {
                SqlColumn col = columns[i];
                SqlNodeType nodeType = values[i].Type;
                if (nodeType != SqlNodeType.Null && nodeType != SqlNodeType.Constant && nodeType != SqlNodeType.Parameter || col.IsExpression)
                    throw new NotSupportedException(string.Format("'{0}' statement does not support expressions as values.", stmtType));
                if (!mdObject.FieldExists(col.Name)) {
                    throw new InvalidOperationException(string.Format("Unknown column '{0}'.", col.Name));
                }

                IMetadataObjectField field = mdObject.GetField(col.Name);
                if ((field.Flags & fieldFlag) != fieldFlag) {
                    throw new InvalidOperationException(string.Format("Column '{0}' is read-only and cannot be used in the '{1}' statement.", col.Name, stmtType));
                }

                // For a string column, a literal parsed as a date or date-time is changed back to
                // its original source text. The constant node in the statement is modified in
                // place.
                if (nodeType == SqlNodeType.Constant && field.DbType == DbType.String) {
                    SqlConstant constVal = (SqlConstant)values[i];
                    if ((constVal.ValueType == SqlDataType.DateTime || constVal.ValueType == SqlDataType.Date) && !string.IsNullOrEmpty(constVal.OriginalValue)) {
                        constVal.Value = constVal.OriginalValue;
                        constVal.ValueType = SqlDataType.String;
                    }
                }

                if (!field.Nullable) {
                    bool check = nodeType == SqlNodeType.Null;
                    if (!check && nodeType == SqlNodeType.Constant) {
                        object val = ((SqlConstant)values[i]).Value;
                        check = val == null || (TreatEmptyAsNull && val is string && string.IsNullOrEmpty((string)val));
                    }
                    if (check)
                        throw new InvalidOperationException(string.Format("Column '{0}' does not accept NULL values.", col.Name));
                }

                // Only on INSERT does a required field without a default reject NULL; on UPDATE
                // only Nullable is checked.
                if (forInsert && field.Required && !field.HasDefault) {
                    bool check = nodeType == SqlNodeType.Null;
                    if (!check && nodeType == SqlNodeType.Constant) {
                        object val = ((SqlConstant)values[i]).Value;
                        check = val == null || (TreatEmptyAsNull && val is string && string.IsNullOrEmpty((string)val));
                    }
                    if (check)
                        throw new InvalidOperationException(string.Format("Required column '{0}' does not accept NULL values.", col.Name));
                }

                if (forInsert)
                    processedFields.Add(field);
            }

            // Required fields without defaults that were never listed fail the INSERT; UPDATE
            // skips this check.
            if (forInsert) {
                foreach (var field in mdObject.Fields) {
                    if (!processedFields.Contains(field) && field.Required && !field.HasDefault) {
                        throw new InvalidOperationException(string.Format("Required column '{0}' is missing.", field.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Lists fields not in the column list that are computed or, when includeDefault is true,
        /// have a default. It returns null, not an empty list, when none qualify. Example: fields
        /// Id (computed), Name, Created (default) with columns [Name] give [Id, Created], or [Id]
        /// without defaults.
        /// </summary>
        protected static List<IMetadataObjectField> GetComputedFields(IMetadataObject mdObject, List<SqlColumn> columns, bool includeDefault = true) {
            var processedFields = new HashSet<IMetadataObjectField>();
            for (int i = 0; i < columns.Count; i++) {
                SqlColumn col = columns[i];
                IMetadataObjectField field = mdObject.GetField(col.Name);
                processedFields.Add(field);
            }

            List<IMetadataObjectField> computedFields = null;
            foreach (var field in mdObject.Fields) {
                if (!processedFields.Contains(field) && (field.Computed || (includeDefault && field.HasDefault))) {
                    if (computedFields == null)
                        computedFields = new List<IMetadataObjectField>();
                    computedFields.Add(field);
                }
            }

            return computedFields;
        }

        /// <summary>
        /// Only constants produce a value; NULL and parameter nodes both give null.
        /// </summary>
        protected object ConvertValue(SqlNode node) {
            object value = null;
            if (node.Type == SqlNodeType.Constant)
                value = ((SqlConstant)node).Value;
            return value;
        }

        /// <summary>
        /// Succeeds only if the whole expression is a key conjunction and every key field received
        /// a value.
        /// </summary>
        private static bool IsKeysComparisonExpression(IMetadataObjectField[] keyFields, SqlNode expr, out SqlNode[] values) {
            values = new SqlNode[keyFields.Length];
            if (VisitKeysComparisonExpression(expr, keyFields, values))
                return !values.Any(x => x == null);
            return false;
        }

        /// <summary>
        /// Accepts only AND of "column = value" in either order, where the value is a non-null
        /// constant or a parameter. Any other node, a non-key column, or a key bound twice returns
        /// false and rejects the whole expression.
        /// </summary>
        private static bool VisitKeysComparisonExpression(SqlNode node, IMetadataObjectField[] keyFields, SqlNode[] values) {
            if (node.Type == SqlNodeType.Binary) {
                SqlBinary bin = (SqlBinary)node;
                if (bin.Operation == BinaryOperation.And)
                    return VisitKeysComparisonExpression(bin.Left, keyFields, values) && VisitKeysComparisonExpression(bin.Right, keyFields, values);
                else if (bin.Operation == BinaryOperation.Equals && (bin.Left.Type == SqlNodeType.Column || bin.Right.Type == SqlNodeType.Column)) {
                    SqlColumn column = null;
                    SqlNode expr = null;
                    if (bin.Left.Type == SqlNodeType.Column) {
                        column = (SqlColumn)bin.Left;
                        expr = bin.Right;
                    }
                    else {
                        column = (SqlColumn)bin.Right;
                        expr = bin.Left;
                    }
                    if ((expr.Type == SqlNodeType.Constant && ((SqlConstant)expr).Value != null) || expr.Type == SqlNodeType.Parameter) {
                        bool result = false;
                        for (int i = 0; i < keyFields.Length; ++i) {
                            // Key columns are matched by name only, ignoring case and any table
                            // qualifier.
                            if (string.Equals(column.Name, keyFields[i].Name, StringComparison.InvariantCultureIgnoreCase)) {
                                if (values[i] == null) {
                                    values[i] = expr;
                                    result = true;
                                }
                                break;
                            }
                        }
                        return result;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
