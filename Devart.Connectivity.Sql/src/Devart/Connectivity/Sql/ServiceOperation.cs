/*
 * Defines an exception and an abstract base for operations that run a parsed SQL statement against
 * a remote connector service. The constructor does all preparation up front in a fixed order: it
 * extracts parameters from the statement, resolves the metadata object, describes the result
 * fields, and then builds the service-specific query. The derived GetObject, DescribeFields and
 * Prepare therefore run in that order during base construction. Execute and ExecuteAsync merge
 * caller parameters into the stored set and pass it to the abstract remote call, or for SchemaOnly
 * return a schema result without contacting the service. Bulk execution wraps the caller's row
 * source so each row is layered over the statement's own parameters.
 */
using Devart.Connectivity.Sql.Expressions;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity.Sql
{
    /// <summary>
    /// Carries a fixed message and no inner exception; nothing in this file throws it.
    /// </summary>
    public class LocalSQLEngineException : Exception
    {
        public LocalSQLEngineException() : base("Select statement cannot be directly executed by service.")
        {
        }
    }


    public abstract class ServiceRemoteOperation<TService, TQuery, TStatement> : ServiceOperation<TService>, ISqlOperation where TService : IConnectorService where TStatement : SqlNode
    {
        /// <summary>
        /// Every Execute and ExecuteAsync merges into this same instance rather than a copy, so
        /// later calls start from the already merged set.
        /// </summary>
        protected IParameters mergedParameters;
        protected TStatement statement;

        protected abstract Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default(CancellationToken));
        protected abstract IResultSet ExecuteRemote(IParameters parameters);

        protected abstract IMetadataObject GetObject(TStatement statement);
        protected abstract FieldInfoCollection DescribeFields(IMetadataObject mdObject, TStatement statement);
        protected abstract TQuery Prepare(TStatement statement, IParameters parameters);

        public ServiceRemoteOperation(TService service, TStatement statement)
          : base(service, null)
        {
            this.statement = statement;
            // When extraction yields null, an empty Parameters set is used, so later Merge and
            // enumeration never see null.
            this.mergedParameters = ParameterExtractor.Extract(statement) ?? new Parameters();
            // These overrides run from the base constructor, before any derived constructor body,
            // so they cannot rely on fields that the subclass constructor sets.
            this.MdObject = this.GetObject(statement);
            this.Fields = this.DescribeFields(this.MdObject, statement);
            // Prepare receives only the parameters extracted from the statement, not the values
            // passed to later Execute calls, and the query is built once.
            this.Query = this.Prepare(statement, mergedParameters);
        }

        public IMetadataObject MdObject
        {
            get;
            private set;
        }

        public FieldInfoCollection Fields
        {
            get;
            private set;
        }

        public TQuery Query
        {
            get;
            private set;
        }

        public override async Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await ExecuteAsync(parameters, SqlOperationBehavior.Default, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The bulk path leaves mergedParameters untouched, because the wrapper copies those
        /// parameters into its own set.
        /// </summary>
        public override async Task<IResultSet> BulkExecuteAsync(IBulkParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await BulkExecuteRemoteAsync(new BulkParametersWrapper(parameters, mergedParameters), cancellationToken).ConfigureAwait(false);
        }

        public async Task<IResultSet> ExecuteAsync(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default, CancellationToken cancellationToken = default(CancellationToken))
        {
            // SchemaOnly returns a result carrying a zero and the described fields, without
            // merging parameters or calling the service.
            if (behavior == SqlOperationBehavior.SchemaOnly)
                return new StatisticsResultSet(0, this.Fields);

            if (parameters != null)
                mergedParameters.Merge(parameters);

            return await ExecuteRemoteAsync(mergedParameters, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// By default the wrapped parameters go to the base ServiceOperation bulk path; derived
        /// classes may override this.
        /// </summary>
        protected virtual Task<IResultSet> BulkExecuteRemoteAsync(IBulkParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
        {
            return base.BulkExecuteAsync(parameters, cancellationToken);
        }

        public IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default)
        {
            if (behavior == SqlOperationBehavior.SchemaOnly)
                return new StatisticsResultSet(0, this.Fields);

            if (parameters != null)
                mergedParameters.Merge(parameters);

            return ExecuteRemote(mergedParameters);
        }

        public override IResultSet Execute(IParameters parameters = null)
        {
            return Execute(parameters, SqlOperationBehavior.Default);
        }

        public override IResultSet BulkExecute(IBulkParameters parameters)
        {
            return BulkExecuteRemote(new BulkParametersWrapper(parameters, mergedParameters));
        }

        /// <summary>
        /// Only the disposing path releases these references; statement and Fields stay set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.mergedParameters = null;
                this.MdObject = null;
                this.Query = default(TQuery);
            }
        }

        protected virtual IResultSet BulkExecuteRemote(IBulkParameters parameters)
        {
            return base.BulkExecute(parameters);
        }

        /// <summary>
        /// A Parameters set seeded with copies of the statement parameters. Each Next or NextAsync
        /// advances the inner source and merges its current row over them.
        /// </summary>
        protected sealed class BulkParametersWrapper : Parameters, IBulkParameters
        {
            IBulkParameters inner;

            public BulkParametersWrapper(IBulkParameters inner, IParameters mergedParameters)
            {
                this.inner = inner;

                // fill from merged parameters
                foreach (var p in mergedParameters)
                    this.Add(p.Name, p.DbType, p.Value);
            }

            public bool Next()
            {
                bool hasNext = inner.Next();
                if (hasNext)
                {
                    // Merging the inner row over the seeded values lets row values take part
                    // alongside statement-level parameters in one set.
                    this.Merge(inner);
                    return true;
                }
                // When the source is exhausted nothing is merged, so the values from the last row
                // remain in this set.
                return false;
            }

            public async Task<bool> NextAsync(CancellationToken cancellationToken = default(CancellationToken))
            {
                bool hasNext = await inner.NextAsync(cancellationToken).ConfigureAwait(false);
                if (hasNext)
                {
                    this.Merge(inner);
                    return true;
                }
                return false;
            }
        }
    }
}
