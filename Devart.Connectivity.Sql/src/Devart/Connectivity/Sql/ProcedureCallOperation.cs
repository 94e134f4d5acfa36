/*
 * Executes a stored procedure call against connector metadata. The constructor validates the
 * procedure name and argument count. It then rewrites any constant or NULL arguments into freshly
 * named parameters, so the remote operation only sees parameter nodes. Execute records the
 * requested behavior, merges caller parameters, and delegates to the remote operation from
 * CreateRemoteOperation. The nested ProcedureCallRemoteOperation reads that behavior back through
 * SchemaOnly to choose between returning only the field schema and calling ExecuteProcedure, and
 * it answers one special procedure name itself from table metadata.
 */
namespace Devart.Connectivity.Sql
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Devart.Connectivity.Sql.Expressions;

    public abstract class ProcedureCallOperation<TService> : ServiceOperation<TService>, ISqlOperation
        where TService : ISqlConnectorService
    {
        /// <summary>
        /// Null unless some argument is a constant or NULL; in that case it holds the extracted
        /// parameters plus one generated parameter per literal argument.
        /// </summary>
        private IParameters mergedParameters;
        private IOperation remoteOperation;
        /// <summary>
        /// Stored on the instance by each Execute before delegating, so the remote operation sees
        /// the behavior of the most recent call.
        /// </summary>
        private SqlOperationBehavior behavior;

        protected static readonly List<IMetadataProcedureParameter> emptyTypes = new List<IMetadataProcedureParameter>();

        public ProcedureCallOperation(TService service, SqlStoredProcedure statement)
            : base(service)
        {
            Prepare(statement);
        }

        /// <summary>
        /// Lets the remote operation, which holds a back reference to this object, see the behavior
        /// passed to the current Execute.
        /// </summary>
        public bool SchemaOnly
        {
            get { return behavior == SqlOperationBehavior.SchemaOnly; }
        }

        public virtual IResultSet Execute(IParameters parameters = null,
            SqlOperationBehavior behavior = SqlOperationBehavior.Default)
        {
            this.behavior = behavior;

            // Caller values are merged into the literal-derived parameters; when there were no
            // literals, the caller's parameters pass through unchanged.
            if (mergedParameters != null && parameters != null)
                mergedParameters.Merge(parameters);
            return remoteOperation.Execute(mergedParameters ?? parameters);
        }

        /// <summary>
        /// Sealed so that every plain Execute goes through the behavior-aware overload with Default
        /// behavior.
        /// </summary>
        public override sealed IResultSet Execute(IParameters parameters = null)
        {
            return Execute(parameters, SqlOperationBehavior.Default);
        }

        public virtual System.Threading.Tasks.Task<IResultSet> ExecuteAsync(IParameters parameters = null,
            SqlOperationBehavior behavior = SqlOperationBehavior.Default, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            this.behavior = behavior;

            if (mergedParameters != null && parameters != null)
                mergedParameters.Merge(parameters);
            // Same merge and delegation as the synchronous overload; the remote task is returned
            // without being awaited here.
            return remoteOperation.ExecuteAsync(mergedParameters ?? parameters, cancellationToken);
        }

        public override sealed System.Threading.Tasks.Task<IResultSet> ExecuteAsync(IParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            return ExecuteAsync(parameters, SqlOperationBehavior.Default, cancellationToken);
        }

        /// <summary>
        /// The base disposal sits in finally, so it runs even if disposing the remote operation
        /// throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (remoteOperation != null)
                        remoteOperation.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Hook that supplies the procedure's parameter list; Prepare treats a null result as an
        /// unknown procedure.
        /// </summary>
        protected virtual List<IMetadataProcedureParameter> GetProcedureParameters(string name)
        {
            return Service.Metadata.GetProcedure(name).Parameters.ToList();
        }

        private void Prepare(SqlStoredProcedure statement)
        {
            List<IMetadataProcedureParameter> parameters = GetProcedureParameters(statement.Name);
            if (parameters == null)
                throw new InvalidOperationException(string.Format("Unknown stored procedure '{0}'.", statement.Name));

            // Arity rule: the argument count must lie between the number of non-optional
            // parameters and the total number of parameters. Example: with three parameters, one
            // of them optional, 2 or 3 arguments pass, while 1 or 4 throw.
            int argumentCount = statement.Arguments == null ? 0 : statement.Arguments.Count;
            if (argumentCount > parameters.Count || argumentCount < parameters.Count(p => !p.Optional))
                throw new InvalidOperationException(string.Format(
                    "Stored procedure '{0}' does not take {1} arguments.", statement.Name, argumentCount));

            // Only constants, parameters and NULL are accepted; hasConstants records whether any
            // literal has to become a parameter.
            bool hasConstants = false;
            if (argumentCount > 0)
            {
                foreach (SqlNode arg in statement.Arguments)
                {
                    if (arg.Type != SqlNodeType.Constant
                        && arg.Type != SqlNodeType.Parameter
                        && arg.Type != SqlNodeType.Null)
                        throw new InvalidOperationException("Invalid stored procedure argument.");
                    hasConstants |= arg.Type == SqlNodeType.Constant || arg.Type == SqlNodeType.Null;
                }
            }

            // With only parameter arguments, or none at all, the original statement is passed on
            // as it is and mergedParameters stays null.
            SqlStoredProcedure remoteStatement = statement;
            if (hasConstants)
            {
                mergedParameters = ParameterExtractor.Extract(statement) ?? new Parameters();
                remoteStatement = new SqlStoredProcedure();
                remoteStatement.Name = statement.Name;
                remoteStatement.Arguments = new List<SqlNode>(statement.Arguments.Count);

                for (int i = 0; i < argumentCount; i++)
                {
                    var arg = statement.Arguments[i];
                    if (arg.Type == SqlNodeType.Parameter)
                    {
                        remoteStatement.Arguments.Add((SqlNode)arg.Clone());
                    }
                    else
                    {
                        // Each literal gets a fresh name: an underscore followed by the 32 hex
                        // digits of a new GUID. Its DbType comes from the procedure parameter at
                        // the same position, and a NULL argument gets a null value. Example:
                        // arguments ('x', :p) keep :p and replace 'x' with a new parameter holding
                        // 'x'.
                        string newParameterName = "_" + Guid.NewGuid().ToString("N");
                        mergedParameters.Add(newParameterName, parameters[i].DbType, 
                            arg is SqlConstant ? ((SqlConstant) arg).Value : null);
                        SqlParameter parameter = new SqlParameter(newParameterName,
                            OperationUtilities.DbTypeToSqlType(parameters[i].DbType));
                        remoteStatement.Arguments.Add(parameter);
                    }
                }
            }

            // This is called from the constructor, so a derived implementation runs before the
            // derived class's constructor body has executed.
            remoteOperation = CreateRemoteOperation(remoteStatement);
        }

        protected abstract IOperation CreateRemoteOperation(SqlStoredProcedure statement);

        /// <summary>
        /// Base for the derived remote operation. It keeps the call operation so it can read
        /// SchemaOnly when it executes.
        /// </summary>
        protected abstract class ProcedureCallRemoteOperation : OperationBase
        {
            /// <summary>
            /// Procedure name, matched in lowercase by Execute, that is answered from metadata
            /// instead of being executed.
            /// </summary>
            private const string getFakeDeletedProc = "getfakedeleted";

            private string[] parameterNames;

            public string Name;
            public TService Service;
            public SqlStoredProcedure Statement;
            public ProcedureCallOperation<TService> callOperation;

            public ProcedureCallRemoteOperation(TService service, SqlStoredProcedure statement,
                ProcedureCallOperation<TService> callOperation)
            {
                this.Service = service;
                this.Name = statement.Name;
                this.Statement = statement;
                // The cast to SqlParameter holds for statements built by Prepare, which replaces
                // every constant and NULL argument with a parameter.
                parameterNames = statement.Arguments == null ? new string[0]
                    : statement.Arguments.Select(x => ((SqlParameter) x).Name).ToArray();
                this.callOperation = callOperation;
            }

            /// <summary>
            /// Dispatches on the lowercased procedure name. The special name returns the primary
            /// key fields of the table named by the first argument, with an empty column id array.
            /// Any other name must exist in metadata, and the call is then either only described or
            /// actually executed.
            /// </summary>
            public override IResultSet Execute(IParameters parameters = null)
            {
                string tableName;
                FieldInfoCollection fields;
                int[] columnIds;

                switch (Name.ToLowerInvariant())
                {
                    case getFakeDeletedProc:
                        // Needs a non-null parameter set containing the first argument's name,
                        // whose value must be a string table name.
                        tableName = (string) parameters[parameterNames[0]].Value;
                        fields = new FieldInfoCollection();
                        foreach (IMetadataObjectField field in Service.Metadata.GetObject(tableName).Fields.Where(x => x.Primary))
                        {
                            fields.Add(new FieldInfo(field));
                        }

                        fields.Lock();
                        columnIds = new int[0];
                        return new IdResultSet<int>(fields, 0, columnIds);
                    default:
                        if (!Service.Metadata.ProcedureExists(Name))
                            throw new NotSupportedException(string.Format("Procedure '{0}' is not supported.", Name));
                        IMetadataProcedure mdProcedure = Service.Metadata.GetProcedure(Name);
                        FieldInfoCollection resultFields = DescribeFields(mdProcedure, Statement);
                        // SchemaOnly reflects the behavior stored by the owning operation's latest
                        // Execute.
                        if (callOperation.SchemaOnly)
                            return new StatisticsResultSet(0, resultFields);
                        else
                            return ExecuteProcedure(mdProcedure, resultFields, parameters);
                }
            }

            protected abstract IResultSet ExecuteProcedure(IMetadataProcedure mdProcedure, FieldInfoCollection fields,
                IParameters parameters = null);

            /// <summary>
            /// A single result field of type Object that names an object expands into that object's
            /// fields, with complex types checked before metadata objects. Otherwise each result
            /// field becomes one column, and unnamed ones are named by position. Example: result
            /// fields (Id, unnamed, unnamed) give Id, column2 and column3.
            /// </summary>
            protected virtual FieldInfoCollection DescribeFields(IMetadataProcedure mdProcedure,
                SqlStoredProcedure statement)
            {
                if (mdProcedure.ResultFields.Count == 1)
                {
                    IMetadataProcedureResultField field = mdProcedure.ResultFields.First();
                    if (field.DbType == System.Data.DbType.Object && !string.IsNullOrEmpty(field.ObjectName))
                    {
                        IMetadataObject metadataObject;
                        if (mdProcedure.Metadata.ComplexTypeExists(field.ObjectName))
                            metadataObject = mdProcedure.Metadata.GetComplexType(field.ObjectName);
                        else
                            metadataObject = mdProcedure.Metadata.GetObject(field.ObjectName);
                        return ShimUtils.CreateFieldInfoCollection(metadataObject.Fields);
                    }
                }

                FieldInfoCollection fields = new FieldInfoCollection();
                int index = 1;
                foreach (IMetadataProcedureResultField field in mdProcedure.ResultFields)
                {
                    FieldInfo fieldInfo = ShimUtils.CreateFieldInfo(field);
                    if (string.IsNullOrEmpty(fieldInfo.Name))
                        fieldInfo.Name = "column" + index.ToString();
                    fields.Add(fieldInfo);
                    index++;
                }

                fields.Lock();
                return fields;
            }

            /// <summary>
            /// Makes the same choice as DescribeFields but returns the metadata columns themselves
            /// instead of FieldInfo objects.
            /// </summary>
            protected IMetadataColumn[] GetMdColumns(IMetadataProcedure mdProcedure)
            {
                if (mdProcedure.ResultFields.Count == 1)
                {
                    IMetadataProcedureResultField field = mdProcedure.ResultFields.First();
                    if (field.DbType == System.Data.DbType.Object && !string.IsNullOrEmpty(field.ObjectName))
                    {
                        IMetadataObject metadataObject;
                        if (mdProcedure.Metadata.ComplexTypeExists(field.ObjectName))
                            metadataObject = mdProcedure.Metadata.GetComplexType(field.ObjectName);
                        else
                            metadataObject = mdProcedure.Metadata.GetObject(field.ObjectName);
                        IMetadataColumn[] columns = metadataObject.Fields.ToArray();
                        return columns;
                    }
                }

                IMetadataColumn[] outputColumns = mdProcedure.ResultFields.ToArray();
                return outputColumns;
            }

            protected override void Dispose(bool disposing)
            {
                // Only the service reference is cleared here.
                if (disposing)
                {
                    Service = default(TService);
                }
            }
        }
    }
}
