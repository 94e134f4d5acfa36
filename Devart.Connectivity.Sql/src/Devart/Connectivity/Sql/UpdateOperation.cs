/*
 * Turns a parsed UPDATE into one or more operations against the service and runs them. The
 * constructor validates the statement against table metadata and normalizes constant types. In
 * preview mode it then builds a SELECT that only shows the affected rows and their new values.
 * Otherwise it builds a parameterized remote UPDATE, plus an optional SELECT that supplies per-row
 * keys and computed values and an optional refresh SELECT for RETURNING. Execute runs that SELECT
 * if there is one and feeds each of its rows through BulkParameters into a bulk execution of the
 * UPDATE; without it, Execute runs the UPDATE once with the merged parameters.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
    public abstract class UpdateOperation<TService, TQuery> : DmlOperationBase<TService, SqlUpdate> where TService : ISqlConnectorService
    {
        /// <summary>
        /// Set in Prepare from the statement's Preview flag. When it is true, only selectOperation
        /// is built and Execute never uses remoteOperation.
        /// </summary>
        private bool previewMode = false;
        protected IOperation remoteOperation;
        /// <summary>
        /// Runs before the UPDATE and yields one row per target row. Its columns carry the remote
        /// statement's parameter names, so BulkParameters binds them by name.
        /// </summary>
        protected IOperation selectOperation;
        private IOperation refreshOperation;
        /// <summary>
        /// Filled when the statement has RETURNING, and also used as the schema for SchemaOnly
        /// execution.
        /// </summary>
        private FieldInfoCollection refreshColumns;
        /// <summary>
        /// Holds the values taken out of the statement (constants and nulls turned into generated
        /// parameters) plus whatever ParameterExtractor finds. Caller values are merged into it on
        /// each Execute.
        /// </summary>
        protected IParameters mergedParameters;

        public UpdateOperation(TService service, SqlUpdate statement) 
            : base(service, statement)
        {
            Prepare(statement);
        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (selectOperation != null)
                {
                    selectOperation.Dispose();
                    selectOperation = null;
                }
                
                refreshOperation = null;

                if (remoteOperation != null)
                {
                    remoteOperation.Dispose();
                    remoteOperation = null;
                }

                mergedParameters = null;
            }
            
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Subclasses return true to have the key rows read into memory, and the key result set
        /// disposed, before the bulk UPDATE starts.
        /// </summary>
        protected virtual bool FetchAllKeysResultSetRows
        {
            get
            {
                return false;
            }
        }

        public override IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default)
        {
            // Runs nothing and reports zero rows. The RETURNING columns serve as the schema when
            // there are any.
            if (behavior == SqlOperationBehavior.SchemaOnly)
                return new StatisticsResultSet(0, refreshColumns ?? new FieldInfoCollection());

            OperationUtilities.PrepareParameters(parameters, this.Service.UtcDates);
            IResultSet result = null;

            if (selectOperation != null)
            {
                // The SELECT result is returned wrapped, with -1 as the affected count, and
                // nothing is updated.
                if (previewMode)
                    return new ResultSetWrapper(selectOperation.Execute(parameters), -1, true);

                IResultSet ids = selectOperation.Execute(parameters);
                try
				{
                    ids = PrepareSelectOperationKeysResultSet(ids);
                    // Starts with one parameter per column of the key SELECT. Fixed values are
                    // then added once, so every row of the bulk run shares them.
                    BulkParameters bparams = new BulkParameters(ids);

                    // Merge parameters passed to 'Execute' method with the extracted from statement
                    if (mergedParameters != null)
                    {
                        if (parameters != null)
                            mergedParameters.Merge(parameters);
                        
                        OperationUtilities.CopyParameters(mergedParameters, bparams);
                    }
                    else if (parameters != null)
                    {
                        OperationUtilities.CopyParameters(parameters, bparams);
                    }

					// The key result set stays open while the remote operation runs, and the
					// finally block disposes it afterwards.
					result = remoteOperation.BulkExecute(bparams);
				}
                finally
                {
                    if (ids != null)
                        ids.Dispose();
                }
			}
			else
			{
				// Without a key SELECT the UPDATE runs once. The caller's collection is used
				// directly only when no parameters were extracted from the statement.
				if (parameters != null && mergedParameters != null)
				{
					mergedParameters.Merge(parameters);
				}

				result = remoteOperation.Execute(mergedParameters ?? parameters);
			}
			
            // With RETURNING, the rows of the UPDATE result feed the refresh SELECT as parameters,
            // and its RecordsAffected is carried into the returned result set.
            if (refreshOperation != null)
                return new ReturningResultSet(
                    this.MdObject,
                    refreshColumns, 
                    refreshOperation, 
                    new BulkParameters(result), 
                    result.RecordsAffected);
            else
                return result;
        }

        /// <summary>
        /// When copying, it stores each row's values under the field names, copies the field
        /// descriptions and disposes the source. The static result set takes the source's place, so
        /// the caller's finally disposes the copy.
        /// </summary>
        protected IResultSet PrepareSelectOperationKeysResultSet(IResultSet keysResultSet)
        {
            if (FetchAllKeysResultSetRows)
            {
                StaticRowsQuery srq = new StaticRowsQuery();
                while (keysResultSet.Read())
                {
                    srq.NewRow();
                    for (int i = 0; i < keysResultSet.FieldCount; i++)
                    {
                        srq.AppendValue(keysResultSet.FieldsInfo[i].Name, 
                            keysResultSet.IsDBNull(i) ? null : keysResultSet.GetValue(i));
                    }
                }

                FieldInfoCollection fieldInfo = new FieldInfoCollection();
                foreach (FieldInfo fi in keysResultSet.FieldsInfo)
                    fieldInfo.Add(fi);

                keysResultSet.Dispose();

                return new StaticRowsResultSet(srq, fieldInfo, null);
            }

            return keysResultSet;
        }

        private void Prepare(SqlUpdate statement)
        {
            ValidateStatement(statement);
            NormalizeStatement(statement);

            IMetadataObjectField[] keyFields = GetKeyFields(this.MdObject);
            List<IMetadataObjectField> requiredFields = GetRequiredFields(this.MdObject, statement);

            if ((this.previewMode = statement.Preview) == true)
            {
                SqlSelect sqlSelect = new SqlSelect();
                sqlSelect.From = (SqlTable)statement.Table.Clone();
                if (statement.Where != null)
                    sqlSelect.Where = (SqlNode)statement.Where.Clone();

                // Key columns come first, each aliased by its own name, so the preview identifies
                // each row that would change.
                for (int i = 0; i < keyFields.Length; i++)
                {
                    IMetadataObjectField mdField = keyFields[i];
                    sqlSelect.AddColumn(new SqlColumn
                    {
                        Name = mdField.Name,
                        Alias = mdField.Name,
                    });
                }

                // Each non-parameter value becomes a column named after its target column, unless
                // a key already uses that alias. For SET name = UPPER(code) on a table keyed by
                // id, this gives SELECT id AS id, UPPER(code) AS name with the UPDATE's WHERE.
                // Parameter values are left out.
                for (int i = 0; i < statement.Values.Count; i++)
                {
                    var se = statement.Values[i];
					if (se.Type != SqlNodeType.Parameter &&
						!sqlSelect.Columns.Any(c => String.Equals(c.Alias, statement.Columns[i].Name, StringComparison.OrdinalIgnoreCase)))
                    sqlSelect.AddColumn(new SqlColumn 
                    {
                        Alias = statement.Columns[i].Name,
                        Expression = (SqlNode)se.Clone()
                    });
                }

                selectOperation = this.Service.CreateSqlOperation(sqlSelect, false);
            }
            else
            {
                SqlSelect dataSelect;
                SqlSelect refreshSelect = null;
                SqlUpdate preparedStatement
                    = this.PrepareRemoteStatement(statement, keyFields, requiredFields, out dataSelect, ref refreshSelect);
                // A data SELECT with no columns is rejected, because it would give nothing per row
                // to drive the bulk UPDATE.
                if (dataSelect != null)
                {
                    if (dataSelect.Columns == null)
                        throw new InvalidOperationException(String.Format("Table '{0}' does not have any key columns.", this.MdObject.Name));

                    selectOperation = Service.CreateSqlOperation(dataSelect, false);
                }
                if (refreshSelect != null)
                    refreshOperation = Service.CreateSqlOperation(refreshSelect, true);

                remoteOperation = CreateRemoteOperation(preparedStatement);
            }
        }
		
		private void ValidateStatement(SqlUpdate statement)
		{
            if ((this.MdObject.Flags & ObjectFlags.Updateable) != ObjectFlags.Updateable)
                throw new InvalidOperationException(String.Format("Table '{0}' does not support UPDATE statement.", this.MdObject.Name));

			if (statement.HasReturning)
                VerifyReturning(this.MdObject, statement.Returning);

            for (int i = 0; i < statement.Columns.Count; i++)
            {
                SqlColumn column = statement.Columns[i];
                SqlNode expression = statement.Values[i];

				IMetadataObjectField field = this.MdObject.GetField(column.Name);
                // A column that is neither updateable nor computed is reported as read-only. A
                // computed column that is not updateable fails the next check with a different
                // message, so the two checks must stay in this order.
                if ((field.Flags & FieldFlags.Updateable) != FieldFlags.Updateable &&
                    (field.Flags & FieldFlags.Computed) != FieldFlags.Computed)
					throw new InvalidOperationException(String.Format("Column '{0}' is read-only and cannot be used in the 'UPDATE' statement.", column.Name));

                if ((field.Flags & FieldFlags.Updateable) != FieldFlags.Updateable)
                    throw new InvalidOperationException(String.Format("Column '{0}' is not updatable and cannot be used in the 'UPDATE' statement.", column.Name));

				// For NOT NULL columns this rejects a NULL literal, and also an empty string
				// constant when TreatEmptyAsNull is on. Parameters and other expressions are not
				// checked here.
				if (!field.Nullable)
				{
					SqlNodeType expType = expression.Type;
					bool isNull = expType == SqlNodeType.Null;

					if (!isNull && expType == SqlNodeType.Constant)
					{
						object val = ((SqlConstant)expression).Value;
                        isNull = expression == null || (this.TreatEmptyAsNull && val is string && string.IsNullOrEmpty((string)val));
					}

					if (isNull)
						throw new InvalidOperationException(String.Format("Column '{0}' does not accept NULL values.", column.Name));
				}
            }
		}

        private SqlUpdate PrepareRemoteStatement(
            SqlUpdate update, 
            IMetadataObjectField[] keyFields,
            List<IMetadataObjectField> requiredFields,
            out SqlSelect dataSelect, 
            ref SqlSelect refreshSelect)
        {
            // Builds a new UPDATE rather than changing the input. The only change to the input is
            // that its parameter nodes also get their DataType set below.
            SqlUpdate preparedStatement = new SqlUpdate();
            preparedStatement.Table = (SqlTable)update.Table.Clone();
            if (update.Returning != null)
            {
                preparedStatement.Returning = (SqlSelect)update.Returning.Clone();
                refreshSelect = this.PrepareAggregateRefreshStatement(preparedStatement, out refreshColumns);
            }

            // Removes explicitly set columns from the required list, so only required fields the
            // UPDATE does not mention get extra columns.
            foreach (SqlColumn column in update.Columns)
            {
                preparedStatement.AddColumn((SqlColumn)column.Clone());
                if (requiredFields != null && requiredFields.Contains(MdObject.GetField(column.Name)))
                    requiredFields.Remove(MdObject.GetField(column.Name));
            }

            if (requiredFields != null)
            {
                foreach (IMetadataObjectField field in requiredFields)
                {
                    // Each remaining required field is appended with type Unknown. Its value is a
                    // parameter added after the statement's own values.
                    preparedStatement.AddColumn(new SqlColumn
                    {
                        Name = field.Name,
                        TableName = field.Parent.Name,
                        ColumnType = SqlDataType.Unknown
                    });
                }
            }

            bool isExternalParamsUsed = false;
            string quickGuid = null;
            Dictionary<string, IMetadataObjectField> intParams = null;
            for (int i = 0; i < update.Values.Count; i++)
            {
                SqlNode expr = update.Values[i];
                // A parameter value keeps its name but takes the SqlDataType of its target
                // column's DbType, on both the remote copy and the original node.
                if (expr.Type == SqlNodeType.Parameter)
                {
                    SqlDataType paramType = OperationUtilities.DbTypeToSqlType(this.MdObject.GetField(update.Columns[i].Name).DbType);

                    SqlParameter remoteParam = (SqlParameter)expr.Clone();
                    remoteParam.DataType = paramType;
                    ((SqlParameter)expr).DataType = paramType;

                    preparedStatement.AddValue(remoteParam);
                }
                else
                {
                    // The first non-parameter value creates the name prefix (an underscore and the
                    // 32 hex digits of a new Guid) and the merged parameter set.
                    if (mergedParameters == null)
                    {
                        quickGuid = "_" + Guid.NewGuid().ToString("N");
                        mergedParameters = ParameterExtractor.Extract(update) ?? new Parameters();
                    }

                    // A generated name is the prefix plus the value's index, so the third value
                    // gets prefix + "2". This keeps remote value i aligned with statement value i.
                    string paramName = quickGuid + i.ToString();

                    DbType valueType = this.MdObject.GetField(update.Columns[i].Name).DbType;
                    preparedStatement.AddValue(new SqlParameter(paramName, OperationUtilities.DbTypeToSqlType(valueType)));

                    // Constants and nulls get their value now. Any other expression must be
                    // computed per row by the data SELECT, which this flag sets up below.
                    if (expr.Type == SqlNodeType.Constant || expr.Type == SqlNodeType.Null)
                        mergedParameters.Add(paramName, valueType,
                            expr.Type == SqlNodeType.Constant ? ((SqlConstant)expr).Value : null);
                    else
                        isExternalParamsUsed = true;
                }
            }

            // Required fields continue the numbering after the statement's values: with three
            // values, the first gets prefix + "3". If every value was a parameter, the prefix is
            // still null and the name is just "3". The name-to-field map goes to
            // NormalizeWhereCondition.
            if (requiredFields != null)
            {
                int c = update.Values.Count;
                intParams = new Dictionary<string, IMetadataObjectField>();
                foreach (IMetadataObjectField field in requiredFields)
                {
                    string paramName = quickGuid + c.ToString();
                    DbType valueType = field.DbType;

                    preparedStatement.AddValue(new SqlParameter(paramName,
                        OperationUtilities.DbTypeToSqlType(valueType)));

                    intParams.Add(paramName, field);
                    c++;
                }
            }

            if (mergedParameters == null)
                mergedParameters = ParameterExtractor.Extract(update) ?? new Parameters();

            // Builds the remote WHERE from the key fields and may output a data SELECT. It
            // receives intParams and mergedParameters alongside the keys.
            preparedStatement.Where = NormalizeWhereCondition(
                update.Table,
                update.Where,
                keyFields,
                intParams,
                mergedParameters,
                out dataSelect);

            // When some value is an expression, it uses a data SELECT over the same table and
            // WHERE, created here if none came back. Each expression becomes a column aliased with
            // the parameter name at its position, so each row fills the matching remote parameter
            // through BulkParameters.
            if (isExternalParamsUsed)
            {
                if (dataSelect == null)
                {
                    dataSelect = new SqlSelect();
                    dataSelect.From = (SqlTable)update.Table.Clone();
                    if (update.Where != null)
                        dataSelect.Where = (SqlNode)update.Where.Clone();
                }

                for (int i = 0; i < update.Values.Count; i++)
                {
                    SqlNode val = update.Values[i];
                    if (val.Type != SqlNodeType.Constant &&
                        val.Type != SqlNodeType.Parameter &&
                        val.Type != SqlNodeType.Null)
                    {
                        // Index i is valid because one remote value was added per statement value,
                        // in the same order, before the required-field values.
                        SqlParameter remoteParam = (SqlParameter)preparedStatement.Values[i];
                        dataSelect.AddColumn(new SqlColumn
                        {
                            Alias = remoteParam.Name,
                            Expression = (SqlNode)val.Clone()
                        });
                    }
                }
            }

            return preparedStatement;
        }

		private void NormalizeStatement(SqlUpdate statement)
		{
			for (int i = 0; i < statement.Columns.Count; i++)
			{
				if (statement.Values[i].Type == SqlNodeType.Constant)
					TryResolveTypeOfConstant((SqlConstant)statement.Values[i], this.MdObject.GetField(statement.Columns[i].Name));
			}
		}

		private void TryResolveTypeOfConstant(SqlConstant constant, IMetadataObjectField mdField)
		{
			// For a string column, a constant parsed as a date that still has its source text is
			// turned back into that text, so the column gets the literal as written.
			if (mdField.DbType == DbType.String)
			{
				if ((constant.ValueType == SqlDataType.DateTime || constant.ValueType == SqlDataType.Date) && !String.IsNullOrEmpty(constant.OriginalValue))
				{
					constant.Value = constant.OriginalValue;
					constant.ValueType = SqlDataType.String;
				}
			}

			SqlDataType columnType = OperationUtilities.DbTypeToSqlType(mdField.DbType);
			if (constant.ValueType == columnType)
				return;

			// Dates and booleans are converted from text. Double only changes the declared type
			// and keeps the value. Every other type is left as it is.
			switch (columnType)
			{
				case SqlDataType.DateTime:
                case SqlDataType.Date:
					constant.Value = ConvertToDateTime(constant.Value);
					constant.ValueType = columnType;
					break;
				case SqlDataType.Boolean:
					constant.Value = ConvertToBoolean(constant.Value);
					constant.ValueType = columnType;
					break;
                case SqlDataType.Double:
                    constant.ValueType = columnType;
                    break;
                case SqlDataType.Single:
                case SqlDataType.Byte:
                case SqlDataType.Decimal:
                case SqlDataType.Guid:
                case SqlDataType.Int16:
                case SqlDataType.Int32:
                case SqlDataType.Int64:
                case SqlDataType.String:
                case SqlDataType.Binary:
                case SqlDataType.Time:
                default:
                    break;
			}
		}

        /// <summary>
        /// DateTime.Parse uses the current culture and throws FormatException on text it cannot
        /// read. Values that are not strings pass through.
        /// </summary>
        private static object ConvertToDateTime(object value)
        {
            if (value != null && value is String)
                return DateTime.Parse((string)value);

            return value;
        }

        /// <summary>
        /// Accepts "true" and "false" in any case, then integer text, where zero is false and any
        /// other number is true: "0" gives false and "5" gives true. Any other text is returned
        /// unchanged.
        /// </summary>
        private static object ConvertToBoolean(object value)
        {
            if (value != null && value is string)
            {
                bool b;
                if (bool.TryParse((string)value, out b))
                    return b;

                int i;
                if (int.TryParse((string)value, out i))
                    return Convert.ToBoolean(i);
            }

            return value;
        }

        #region RemoteOperationBase

        /// <summary>
        /// Base for the operation that sends the rewritten UPDATE. Its IdParams are read from the
        /// WHERE at construction.
        /// </summary>
        protected abstract class RemoteOperationBase : ServiceRemoteOperation<TService, TQuery, SqlUpdate>
        {
            public RemoteOperationBase(TService service, SqlUpdate statement)
                : base(service, statement)
            {
                this.IdParams = GetIdParams(statement.Where);
            }

            #region properties

            protected string[] IdParams
            {
                get;
                private set;
            }

            protected bool HasReturning
            {
                get
                {
                    return Fields != null;
                }
            }

            protected bool IsIdReturning
            {
                get;
                set;
            }

            #endregion

            #region protected methods

            /// <summary>
            /// With RETURNING of key columns only, the ids themselves are the rows. With other
            /// RETURNING columns, a refresh SELECT reads the rows by primary key, or an empty
            /// result with the RETURNING schema is given if no ids came back. Without RETURNING
            /// only the count is reported.
            /// </summary>
            protected virtual IResultSet CreateResultSet<T>(T[] ids, bool bypassCache)
            {
                if (HasReturning)
                {
                    if (IsIdReturning)
                        return new IdResultSet<T>(Fields, ids.Length, ids);

                    if (ids.Length > 0)
                        return new ResultSetWrapper(
							Service.CreateSqlOperation(this.CreateRefreshSqlForCreateResultSet(ids), bypassCache).Execute(null, SqlOperationBehavior.Default), 
							ids.Length, 
							false);
                    else
                        return new StatisticsResultSet(ids.Length, Fields);
                }
                else
                    return new StatisticsResultSet(ids.Length);
            }

            protected virtual SqlSelect CreateRefreshSqlForCreateResultSet<T>(T[] ids)
            {
                SqlSelect refreshSqlSelect = (SqlSelect)statement.Returning.Clone();

                // Filters on the first field marked Primary, and First throws if there is none.
                // One id gives constant = pk; several give pk IN the ids, so ids 4, 7 and 9 give
                // pk IN (4, 7, 9).
                IMetadataObjectField pkField = this.MdObject.Fields.First(f => f.Primary);

                if (ids.Length == 1)
                {
                    refreshSqlSelect.Where = new SqlBinary
                    {
                        Operation = BinaryOperation.Equals,
                        Right = new SqlColumn { Name = pkField.Name, ColumnType = OperationUtilities.DbTypeToSqlType(pkField.DbType) },
                        Left = new SqlConstant(ids[0], OperationUtilities.DbTypeToSqlType(pkField.DbType))
                    };
                }
                else
                {
                    refreshSqlSelect.Where = new SqlIn
                    {
                        Argument = new SqlColumn { Name = pkField.Name, ColumnType = OperationUtilities.DbTypeToSqlType(pkField.DbType) },
                        Expressions = ids.Select(i => new SqlConstant(i, OperationUtilities.DbTypeToSqlType(pkField.DbType))).OfType<SqlNode>().ToList()
                    };
                }

                return refreshSqlSelect;
            }

            #endregion

            protected override IMetadataObject GetObject(SqlUpdate statement)
            {
                return Metadata.GetObject((statement.Table).Name);
            }

            protected override FieldInfoCollection DescribeFields(IMetadataObject mdObject, SqlUpdate statement)
            {
                if (statement.HasReturning)
                {
                    FieldInfoCollection fields = OperationUtilities.DescribeFields(mdObject, statement.Returning.Columns);
                    // True when every returned field is a key, which lets CreateResultSet return
                    // the ids without running a refresh query.
                    IsIdReturning = fields.All(x => x.IsKey);

                    return fields;
                }

                return null;
            }

            protected virtual string[] GetIdParams(SqlNode where)
            {
                List<string> idParams = new List<string>();
                GetIdParams((SqlBinary)where, idParams);

                return idParams.ToArray();
            }

            /// <summary>
            /// Expects a WHERE made only of column = parameter comparisons joined by binary nodes.
            /// A comparison adds its right-hand parameter name, and any other node is split into
            /// both sides. For (id = :a) AND (sub = :b) the result is a, b, in left-to-right order.
            /// </summary>
            private static void GetIdParams(SqlBinary cond, List<string> idParams)
            {
                if (cond.Left.Type == SqlNodeType.Column)
                    idParams.Add(((SqlParameter)cond.Right).Name);
                else
                {
                    GetIdParams((SqlBinary)cond.Left, idParams);
                    GetIdParams((SqlBinary)cond.Right, idParams);
                }
            }
        }
        #endregion
    }
}
