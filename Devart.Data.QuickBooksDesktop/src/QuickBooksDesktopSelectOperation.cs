/*
 * Plans SELECT statements against the service. Statements are rewritten by SelectTransformer, and
 * the remote part is turned into an XML query by QuickBooksDesktopQueryGenerator using the host
 * info. The result set class is chosen from the kind of metadata object and opened before it is
 * returned.
 */
namespace Devart.Data.QuickBooksDesktop
{
    using Devart.Connectivity;
    using Devart.Connectivity.Sql;
    using Devart.Connectivity.Sql.Expressions;

    internal sealed class QuickBooksDesktopSelectOperation : SelectOperation<IQuickBooksDesktopService, QueryBase>
    {
        internal QuickBooksDesktopSelectOperation(IQuickBooksDesktopService service, SqlUnion sqlUnion, bool prepared)
            : base(service, sqlUnion, prepared, null)
        {
        }

        internal QuickBooksDesktopSelectOperation(IQuickBooksDesktopService service, SqlSelect sqlSelect, bool prepared)
            : base(service, sqlSelect, prepared, null)
        {
        }

        /// <summary>
        /// Holds the outer operation so that executing the remote part creates its result set
        /// through that operation.
        /// </summary>
        private sealed class RemoteSelectOperation : SelectOperation<IQuickBooksDesktopService, QueryBase>.RemoteOperationBase
        {
            private SelectOperation<IQuickBooksDesktopService, QueryBase> operation;
            private int lastSavedNeId = -1;
            private int lastSavedValue = -1;
        
            internal RemoteSelectOperation(SelectOperation<IQuickBooksDesktopService, QueryBase> operation, SqlSelect sqlSelect)
                : base(operation.Service, sqlSelect)
            {
                this.operation = operation;
            }

            protected override QueryBase Prepare(SqlSelect sqlSelect, IParameters parameters)
            {
                // Builds the query for this object from the statement, the parameters and the
                // service's host info.
                return QuickBooksDesktopQueryGenerator.Perform((QuickBooksDesktopMetadataObject)this.MdObject, sqlSelect, parameters, Service.HostInfo);
            }

            protected override System.Threading.Tasks.Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, System.Threading.CancellationToken cancellationToken = default) => System.Threading.Tasks.Task.FromResult(ExecuteRemote(parameters));

            protected override IResultSet ExecuteRemote(IParameters parameters)
            {
                return this.operation.CreateResultSet(Service, MdObject, Fields, Query, parameters);
            }
        }

        /// <summary>
        /// Full and partial transforms differ only in the final flag passed to SelectTransformer.
        /// </summary>
        protected override SqlSelect Transform(SqlSelect sqlSelect)
        {
            return SelectTransformer.Transform(this.Metadata, sqlSelect, this.Service.HostInfo, false);
        }

        protected override SqlSelect TransformPartial(SqlSelect statement)
        {
            return SelectTransformer.Transform(this.Metadata, statement, this.Service.HostInfo, true);
        }

        protected override SqlSelect TransformPartialOriginal(SqlSelect sqlSelect)
        {
            return SelectTransformer.TransformPartialOriginal((QuickBooksDesktopMetadata)this.Metadata, sqlSelect);
        }

        protected override ISqlOperation CreateRemoteOperation(SqlSelect sqlSelect)
        {
            return new RemoteSelectOperation(this, sqlSelect);
        }

        #region typed select

        /// <summary>
        /// Virtual line objects get LineItemResultSet, other virtual objects get VirtualResultSet,
        /// and stored objects get the base result set. The query must be a SelectXmlQuery, or the
        /// cast throws.
        /// </summary>
        protected override ResultSetBase CreateNativeResultSet(IQuickBooksDesktopService service, IMetadataObject mdObject, FieldInfoCollection fieldsInfo,  QueryBase query, IParameters parameters)

        {
            QuickBooksDesktopResultSet resultSet = null;
            SelectXmlQuery selQuery = (SelectXmlQuery)query;
            QuickBooksDesktopMetadataObject obj = (QuickBooksDesktopMetadataObject)mdObject;

            if(obj.IsVirtual)
            {
                if(obj.IsLine)
                {
                    resultSet = new LineItemResultSet(selQuery, parameters, obj, service, fieldsInfo);
                }
                else
                {
                    resultSet = new VirtualResultSet(selQuery, parameters, obj, service, fieldsInfo);
                }
            }
            else
            {
                resultSet = new QuickBooksDesktopResultSet(selQuery, parameters, obj, service, fieldsInfo);
            }

            // Open runs the first Retrieve, so the first response is already loaded when the
            // result set is returned.
            resultSet.Open();
            return resultSet;
        }

        #endregion typed select
    }
}
