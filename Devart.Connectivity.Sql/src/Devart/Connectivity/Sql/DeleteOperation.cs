/*
 * Runs a DELETE against a metadata-described object in one of three ways, chosen once by Prepare
 * in the constructor. Preview mode selects the matching rows instead of deleting them. The
 * key-select path first queries the keys of matching rows and passes them to the remote operation
 * as bulk input. The direct path executes a rewritten DELETE with parameters extracted by
 * ParameterExtractor. Execute dispatches on which operations Prepare created, and the virtual
 * FetchAllKeysResultSetRows lets a derived class buffer key rows in memory.
 */
namespace Devart.Connectivity.Sql
{
    using System;
    using Devart.Connectivity.Sql.Expressions;

    public abstract class DeleteOperation<TService, TQuery> : DmlOperationBase<TService, SqlDelete>
        where TService : ISqlConnectorService
    {
        /// <summary>
        /// Taken from the statement's Preview flag in Prepare; when it is true, Execute returns the
        /// selected rows and deletes nothing.
        /// </summary>
        private bool previewMode;
        protected IOperation remoteOperation;
        private IOperation selectOperation;
        /// <summary>
        /// Parameters extracted from the original DELETE; on each direct-path Execute, the caller's
        /// parameters are merged into this instance.
        /// </summary>
        private IParameters mergedParameters;
        /// <summary>
        /// Holds the statement only while Prepare runs from the constructor, so derived code
        /// reading it at any later time sees null.
        /// </summary>
        protected SqlDelete storedstatement;

        public DeleteOperation(TService service, SqlDelete statement)
            : base(service, statement)
        {
            storedstatement = statement;
            Prepare(statement);
            storedstatement = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (selectOperation != null)
                {
                    selectOperation.Dispose();
                    selectOperation = null;
                }

                if (remoteOperation != null)
                {
                    remoteOperation.Dispose();
                    remoteOperation = null;
                }
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// When an override returns true, the key rows are copied into memory and the select's
        /// result set is closed before the bulk delete runs.
        /// </summary>
        protected virtual bool FetchAllKeysResultSetRows
        {
            get { return false; }
        }

        public override IResultSet Execute(IParameters parameters = null,
            SqlOperationBehavior behavior = SqlOperationBehavior.Default)
        {
            // A schema-only request does no work and returns a statistics result with an empty
            // field collection, since a DELETE yields no columns.
            if (behavior == SqlOperationBehavior.SchemaOnly)
                return new StatisticsResultSet(0, new FieldInfoCollection());

            OperationUtilities.PrepareParameters(parameters, Service.UtcDates);
            IResultSet result = null;
            if (selectOperation != null)
            {
                // Preview returns the matching rows wrapped in ResultSetWrapper; no remote delete
                // exists on this path.
                if (previewMode)
                    return new ResultSetWrapper(selectOperation.Execute(parameters), -1, true);
                IResultSet keysResultSet = selectOperation.Execute(parameters);
                try
                {
                    // Reassigning keysResultSet makes the finally block dispose whichever result
                    // set is current. When rows are buffered, the original has already been
                    // disposed inside PrepareSelectOperationKeysResultSet.
                    keysResultSet = PrepareSelectOperationKeysResultSet(keysResultSet);
                    result = remoteOperation.BulkExecute(new BulkParameters(keysResultSet));
                }
                finally
                {
                    if (keysResultSet != null)
                        keysResultSet.Dispose();
                }
            }
            else
            {
                // On this path mergedParameters is always set by PrepareRemoteStatement, so it is
                // what reaches the remote operation, with any caller values merged in.
                if (parameters != null && mergedParameters != null)
                {
                    mergedParameters.Merge(parameters);
                }

                result = remoteOperation.Execute(mergedParameters ?? parameters);
            }

            return result;
        }

        /// <summary>
        /// Returns either the live key result set or an in-memory copy. The copy is made when
        /// FetchAllKeysResultSetRows is true: each row becomes a StaticRowsQuery row keyed by field
        /// name, DBNull maps to null, and the field descriptions are copied before the source is
        /// disposed. Example: key rows with Id 5 and Id 7 become two static rows, each holding one
        /// Id value.
        /// </summary>
        protected IResultSet PrepareSelectOperationKeysResultSet(IResultSet keysResultSet)
        {
            if (FetchAllKeysResultSetRows)
            {
                StaticRowsQuery rows = new StaticRowsQuery();
                while (keysResultSet.Read())
                {
                    rows.NewRow();
                    for (int i = 0; i < keysResultSet.FieldCount; i++)
                    {
                        rows.AppendValue(keysResultSet.FieldsInfo[i].Name,
                            keysResultSet.IsDBNull(i) ? null : keysResultSet.GetValue(i));
                    }
                }

                FieldInfoCollection fields = new FieldInfoCollection();
                foreach (FieldInfo fieldInfo in keysResultSet.FieldsInfo)
                    fields.Add(fieldInfo);
                keysResultSet.Dispose();

                return new StaticRowsResultSet(rows, fields, null);
            }
            else
                return keysResultSet;
        }

        /// <summary>
        /// Rejects RETURNING and tables whose metadata is not deletable with
        /// InvalidOperationException, then builds the operations for either preview or real
        /// deletion.
        /// </summary>
        private void Prepare(SqlDelete statement)
        {
            if (statement.HasReturning)
                throw new InvalidOperationException("RETURNING is not supported by DELETE statement.");

            if (!MdObject.Deletable)
                throw new InvalidOperationException(string.Format("Table '{0}' does not support DELETE statement.", MdObject.Name));

            // The assignment inside the condition records preview mode and branches on it. Preview
            // builds a SELECT over the same table and WHERE that lists every metadata field
            // aliased to its own name, and it creates no remote delete operation.
            if (previewMode = statement.Preview)
            {
                SqlSelect selectStatement = new SqlSelect();
                // Table and WHERE are cloned so that the select shares no nodes with the caller's
                // statement.
                selectStatement.From = (SqlTable) statement.Table.Clone();
                if (statement.Where != null)
                    selectStatement.Where = (SqlNode) statement.Where.Clone();

                foreach (IMetadataObjectField field in MdObject.Fields)
                {
                    selectStatement.AddColumn(new SqlColumn()
                        { Name = field.Name, Alias = field.Name });
                }

                selectOperation = Service.CreateSqlOperation(selectStatement, false);
            }
            else
            {
                SqlSelect keysSelectStatement;
                // When a keys select comes back, Execute fetches the keys first and bulk-feeds
                // them to the remote operation; otherwise the rewritten DELETE runs directly.
                SqlDelete modifiedStatement = PrepareRemoteStatement(statement, GetKeyFields(MdObject), out keysSelectStatement);
                if (keysSelectStatement != null)
                    selectOperation = Service.CreateSqlOperation(keysSelectStatement, false);

                remoteOperation = CreateRemoteOperation(modifiedStatement);
            }
        }

        /// <summary>
        /// Builds the DELETE sent to the remote operation: a cloned table plus a WHERE normalized
        /// against the key fields. mergedParameters receives the extracted parameters, or an empty
        /// set when Extract returns null.
        /// </summary>
        private SqlDelete PrepareRemoteStatement(SqlDelete delete,
            IMetadataObjectField[] keyFields, out SqlSelect keysSelect)
        {
            mergedParameters = ParameterExtractor.Extract(delete) ?? new Parameters();
            SqlDelete resultDelete = new SqlDelete();
            resultDelete.Table = (SqlTable) delete.Table.Clone();
            resultDelete.Where = NormalizeWhereCondition(delete.Table, delete.Where,
                keyFields, null, mergedParameters, out keysSelect);

            return resultDelete;
        }

        /// <summary>
        /// Base for the remote DELETE operation: it resolves metadata by the statement's table name
        /// and returns null from DescribeFields.
        /// </summary>
        protected abstract class RemoteOperationBase : ServiceRemoteOperation<TService, TQuery, SqlDelete>
        {
            public RemoteOperationBase(TService service, SqlDelete statement)
                : base(service, statement)
            {
            }

            protected override IMetadataObject GetObject(SqlDelete statement)
            {
                return Metadata.GetObject(statement.Table.Name);
            }

            protected override FieldInfoCollection DescribeFields(IMetadataObject mdObject, SqlDelete statement)
            {
                return null;
            }
        }
    }
}
