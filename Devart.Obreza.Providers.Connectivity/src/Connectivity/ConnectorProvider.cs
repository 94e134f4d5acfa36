/*
 * Serves metadata requests (connection test, objects, complex types, procedures) for a connector
 * backend and returns each result as a JSON stream reader. Execute maps the action object's type
 * to one of the metadata methods and hands it to InternalExecute. InternalExecute takes a pooled
 * connection, reusing an idle one or creating and logging in a new service, and times that step.
 * It then runs the method, releases the busy flag and, when asked, removes and disposes the
 * connection. Metadata objects and fields become DTOs through CreateObject and CreateField and are
 * serialized with shared settings. Derived classes supply the service factory and can override the
 * blob column hooks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Management.Instrumentation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Devart.Connectivity;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Json;
using Devart.Obreza.ConnectionProviders;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Devart.Obreza.Providers.Connectivity
{
    [ProviderAction(typeof(TestAction), 100)]
    [ProviderAction(typeof(GetObjectsAction), 101)]
    [ProviderAction(typeof(GetObjectAction), 102)]
    [ProviderAction(typeof(GetComplexTypesAction), 103)]
    [ProviderAction(typeof(GetComplexTypeAction), 104)]
    [ProviderAction(typeof(GetProceduresAction), 105)]
    [ProviderAction(typeof(GetProcedureAction), 106)]
    public abstract partial class ConnectorProvider<TService, TConnectorOptions> : Provider, IActionProvider
        where TService : IConnectorService
        where TConnectorOptions : BaseConnectorOptions
    {
        #region Nested classes

        protected partial class InternalConnection : IDisposable
        {
            /// <summary>
            /// Wraps one logged-in service instance; the pool tracks connections by this wrapper's
            /// reference, not by the service.
            /// </summary>
            public InternalConnection(TService connectorService)
            {
                ConnectorService = connectorService;
            }

            public TService ConnectorService { get; private set; }

            /// <summary>
            /// Set to true while a caller holds the connection; read and written only under a lock
            /// on this wrapper, in both acquisition and release.
            /// </summary>
            public bool IsBusy { get; set; }
        }
        #endregion

        #region ConnectorProvider<TService, TConnectionOptions> Members

        /// <summary>
        /// Called only by AcquireConnectionAsync when no idle pooled connection exists; the
        /// returned service is logged in before anyone uses it.
        /// </summary>
        protected abstract TService CreateProviderService(TConnectorOptions connectionOptions);

        /// <summary>
        /// Static fields of a generic class are separate for each constructed type, so every
        /// TService/TConnectorOptions pair gets its own settings and naming rules.
        /// </summary>
        protected static JsonSerializerSettings serializerSettings;
        /// <summary>
        /// Used by CreateObject to add the "singular" and "plural" name variants to every object
        /// DTO.
        /// </summary>
        protected readonly static NamingRules singularizer;
        protected readonly static NamingRules pluralizer;

        /// <summary>
        /// Passed to every CreateProviderService call, so all pooled services share one options
        /// instance.
        /// </summary>
        protected TConnectorOptions connectionOptions;
        /// <summary>
        /// Pool of connections; the list itself is the lock object for adding, removing and
        /// scanning entries.
        /// </summary>
        protected List<InternalConnection> connections;
        #endregion

        #region Constructors

        /// <summary>
        /// Runs once per constructed generic type, before the first instance or static member is
        /// used.
        /// </summary>
        static ConnectorProvider()
        {
            singularizer = new NamingRules(Pluralization.Singularize);
            pluralizer = new NamingRules(Pluralization.Pluralize);
            serializerSettings = new JsonSerializerSettings();
            serializerSettings.TypeNameHandling = TypeNameHandling.None;
            serializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
            serializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            serializerSettings.Converters.Add(new FilterConverter());
            serializerSettings.Converters.Add(new FilterTypeConverter());
            serializerSettings.Converters.Add(new ExpressionTypeConverter());
            serializerSettings.Converters.Add(new ExpressionConverter());
            // With Ignore, a property that would loop back to an object already being written is
            // skipped instead of making serialization throw.
            serializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        }

        /// <summary>
        /// Passing null skips the dictionary fill, so the options object is used exactly as given.
        /// </summary>
        public ConnectorProvider(TConnectorOptions connectionOptions)
            : this(connectionOptions, null)
        {
        }

        /// <summary>
        /// TConnectorOptions is constrained to a class, so FillOptions writes into the caller's own
        /// options instance rather than a copy.
        /// </summary>
        public ConnectorProvider(TConnectorOptions connectionOptions, IDictionary<string, object> options)
        {
            connections = new List<InternalConnection>();
            this.connectionOptions = connectionOptions;

            if (options != null)
            {
                ProviderConfigurationFactory.FillOptions(this.connectionOptions, options);
            }
        }
        #endregion

        #region IActionProvider Members

        /// <summary>
        /// Builds the action object from its name and options for this provider's runtime type,
        /// then goes through the typed overload below.
        /// </summary>
        public override async Task<IObjectReader> Execute(
            string name,
            Dictionary<string, object> options,
            IObjectReader parameters,
            CancellationToken cancellationToken,
            ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.Default,
            bool disposeProvider = true)
        {
            return await Execute(ProviderConfigurationFactory.CreateAction(GetType(), name, options),
                parameters, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false);
        }

        /// <summary>
        /// Each branch captures the action's settings in a lambda that InternalExecute runs against
        /// an acquired connection, always with keepBusy false. itemProperties collects the
        /// ConnectionTime measurement.
        /// </summary>
        public virtual async Task<IObjectReader> Execute(IActionBase action,
            IObjectReader parameters,
            CancellationToken cancellationToken = new CancellationToken(),
            ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.Default,
            bool disposeProvider = true)
        {
            ObjectReaderProperties itemProperties = new ObjectReaderProperties();
            try
            {
                // Type tests run in this order, so an action type that derives from one tested
                // earlier would be handled by that earlier branch.
                if (action is TestAction)
                    return await InternalExecute(
                        (InternalConnection connection) => TestConnection(connection, cancellationToken), itemProperties, disposeProvider, false, cancellationToken).ConfigureAwait(false);

                if (action is GetObjectsAction getObjectsAction)
                    return await InternalExecute(
                        (InternalConnection connection) => GetObjects(connection, getObjectsAction.Fields, getObjectsAction.ParentRelations,
                        getObjectsAction.ChildRelations, cancellationToken), itemProperties, disposeProvider, false, cancellationToken).ConfigureAwait(false);

                if (action is GetObjectAction getObjectAction)
                    return await InternalExecute(
                        (InternalConnection connection) => GetObject(connection, getObjectAction.Name,
                        getObjectAction.Fields, getObjectAction.ParentRelations,
                        getObjectAction.ChildRelations, cancellationToken), itemProperties, disposeProvider, false, cancellationToken).ConfigureAwait(false);

                if (action is GetComplexTypesAction getComplexTypesAction)
                    return await InternalExecute(
                        (InternalConnection connection) => GetComplexTypes(connection,
                        getComplexTypesAction.Fields, cancellationToken), itemProperties, disposeProvider, false, cancellationToken).ConfigureAwait(false);

                if (action is GetComplexTypeAction getComplexTypeAction)
                    return await InternalExecute(
                        (InternalConnection connection) => GetComplexType(connection, getComplexTypeAction.Name,
                        getComplexTypeAction.Fields, cancellationToken), itemProperties, disposeProvider, false, cancellationToken).ConfigureAwait(false);

                if (action is GetProceduresAction getProceduresAction)
                    return await InternalExecute(
                        (InternalConnection connection) => GetProcedures(connection,
                        getProceduresAction.Parameters, getProceduresAction.ResultSet, cancellationToken), itemProperties, disposeProvider, false, cancellationToken).ConfigureAwait(false);

                if (action is GetProcedureAction getProcedureAction)
                    return await InternalExecute(
                        (InternalConnection connection) => GetProcedure(connection, getProcedureAction.Name,
                        getProcedureAction.Parameters, getProcedureAction.ResultSet, cancellationToken), itemProperties, disposeProvider, false, cancellationToken).ConfigureAwait(false);

                // Thrown inside the try, so it is also converted by WrapException into a
                // ProviderException with code 0.
                throw new NotSupportedException($"Action '{action.GetType().Name}' is not supported.");
            }
            catch (Exception ex)
            {
                // The original exception becomes the inner exception, so its stack trace survives
                // even though the wrapper is thrown from here.
                throw WrapException(ex);
            }
        }

        /// <summary>
        /// A ProviderException passes through unchanged. Any other exception is wrapped with code
        /// 10001 when its message matches the missing-parameter text, and with code 0 otherwise.
        /// For example, "A parameter with name 'Id' is missing in parameter collection." gives
        /// 10001.
        /// </summary>
        protected virtual ProviderException WrapException(Exception ex)
        {
            if (ex is ProviderException providerEx)
                return providerEx;

            long errorCode = 0;

            string errorMessage = ex.Message;
            Regex regEx = new Regex("A parameter with name '(.*?)' is missing in parameter collection.");
            if (regEx.Matches(errorMessage).Count > 0)
                errorCode = 10001L;

            return new ProviderException(ex.Message, ex) { ErrorCode = errorCode };
        }

        /// <summary>
        /// Flow: acquire a connection, record how long that took, run the action, then release.
        /// With keepBusy true the connection stays reserved after success. With dispose true it is
        /// removed and disposed, but only if no longer busy.
        /// </summary>
        protected virtual async Task<IObjectReader> InternalExecute(Func<InternalConnection, Task<IObjectReader>> action, ObjectReaderProperties properties, bool dispose = false, bool keepBusy = false, CancellationToken cancellationToken = new CancellationToken())
        {
            var sw = Stopwatch.StartNew();

            InternalConnection connection;
            try
            {
                connection = await AcquireConnectionAsync(cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                // Stopping in finally keeps timing correct when acquisition throws. In that case
                // ConnectionTime is never recorded and the exception propagates.
                sw.Stop();
            }
            // Covers only acquisition, including LoginAsync when a new service had to be created;
            // the action's own run time is not included.
            properties["ConnectionTime"] = sw.ElapsedMilliseconds;

            try
            {
                return await action(connection).ConfigureAwait(false);
            }
            catch
            {
                // Cleared here even when keepBusy is true, so a failed action never leaves its
                // connection reserved.
                lock (connection)
                {
                    connection.IsBusy = false;
                }
                throw;
            }
            finally
            {
                if (!keepBusy)
                {
                    lock (connection)
                    {
                        connection.IsBusy = false;
                    }
                }

                // Locks are taken list first, then connection, matching AcquireConnectionAsync, so
                // the two paths cannot deadlock on opposite lock orders.
                if (dispose)
                {
                    lock (connections)
                    lock (connection)
                    {
                        // A connection kept busy by keepBusy, or claimed again by another caller,
                        // survives a dispose request and stays in the pool.
                        if (!connection.IsBusy)
                        {
                            connections.Remove(connection);
                            connection.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Claims the first idle pooled connection under both locks. If there is none, it creates
        /// and logs in a new service outside any lock, because C# does not allow await inside a
        /// lock. Each concurrent caller that finds no idle entry creates its own service, so the
        /// pool grows to the peak number of simultaneous calls.
        /// </summary>
        protected virtual async Task<InternalConnection> AcquireConnectionAsync(CancellationToken cancellationToken)
        {
            lock (connections)
            {
                foreach (InternalConnection connection in connections.ToList())
                {
                    lock (connection)
                    {
                        if (!connection.IsBusy)
                        {
                            // Set while both locks are held, so two callers scanning the pool
                            // cannot claim the same connection.
                            connection.IsBusy = true;

                            return connection;
                        }
                    }
                }
            }

            TService connectorService = CreateProviderService(connectionOptions);
            await connectorService.LoginAsync(cancellationToken).ConfigureAwait(false);

            // Created already busy and added only after a successful login, so a failed LoginAsync
            // leaves nothing in the pool.
            InternalConnection connectionToReturn = new InternalConnection(connectorService) { IsBusy = true };
            lock (connections)
                connections.Add(connectionToReturn);

            return connectionToReturn;
        }

        /// <summary>
        /// Succeeds by not throwing and then returns a null reader. A ping failure reaches Execute
        /// and is wrapped there.
        /// </summary>
        protected virtual async Task<IObjectReader> TestConnection(InternalConnection connection, CancellationToken cancellationToken = default)
        {
            await connection.ConnectorService.PingAsync(cancellationToken).ConfigureAwait(false);

            return null;
        }

        /// <summary>
        /// Hidden objects are dropped and the rest are sorted by name using the default
        /// culture-aware string comparer. The list is serialized to one string in memory and then
        /// loaded into the reader.
        /// </summary>
        protected virtual Task<IObjectReader> GetObjects(InternalConnection connection, bool includeFields, bool includeParentRelations, bool includeChildRelations, CancellationToken cancellationToken = default)
        {
            TService connectorService = connection.ConnectorService;

            var objects = connectorService.Metadata.GetObjects();

            List<ObjectDto> objectsMd = new List<ObjectDto>();
            foreach (var metadataObject in objects.Where(obj => !obj.Hidden).OrderBy(i => i.Name))
                objectsMd.Add(CreateObject(metadataObject, includeFields, includeParentRelations, includeChildRelations));

            string jsonString = JsonConvert.SerializeObject(objectsMd, serializerSettings);
            JsonStreamReader reader = new JsonStreamReader();
            reader.Init(jsonString);
            return Task.FromResult<IObjectReader>(reader);
        }

        /// <summary>
        /// The named object is converted without a Hidden check, unlike the list methods.
        /// </summary>
        protected virtual Task<IObjectReader> GetObject(InternalConnection connection, string name, bool includeFields, bool includeParentRelations, bool includeChildRelations, CancellationToken cancellationToken = default)
        {
            var objectMd = CreateObject(connection.ConnectorService.Metadata.GetObject(name), includeFields, includeParentRelations, includeChildRelations);

            string jsonString = JsonConvert.SerializeObject(objectMd, serializerSettings);
            JsonStreamReader reader = new JsonStreamReader();
            reader.Init(jsonString);
            return Task.FromResult<IObjectReader>(reader);
        }

        /// <summary>
        /// Relations are never requested for complex types, so their relation arrays are always
        /// empty.
        /// </summary>
        protected virtual Task<IObjectReader> GetComplexTypes(InternalConnection connection, bool includeFields, CancellationToken cancellationToken = default)
        {
            TService connectorService = connection.ConnectorService;

            var objects = connectorService.Metadata.GetComplexTypes();

            List<ObjectDto> objectsMd = new List<ObjectDto>();
            foreach (var metadataObject in objects.Where(obj => !obj.Hidden).OrderBy(i => i.Name))
                objectsMd.Add(CreateObject(metadataObject, includeFields, false, false));

            string jsonString = JsonConvert.SerializeObject(objectsMd, serializerSettings);
            JsonStreamReader reader = new JsonStreamReader();
            reader.Init(jsonString);
            return Task.FromResult<IObjectReader>(reader);
        }

        protected virtual Task<IObjectReader> GetComplexType(InternalConnection connection, string name, bool includeFields, CancellationToken cancellationToken = default)
        {
            var objectMd = CreateObject(connection.ConnectorService.Metadata.GetComplexType(name), includeFields, false, false);

            string jsonString = JsonConvert.SerializeObject(objectMd, serializerSettings);
            JsonStreamReader reader = new JsonStreamReader();
            reader.Init(jsonString);
            return Task.FromResult<IObjectReader>(reader);
        }

        /// <summary>
        /// The metadata procedures are serialized directly rather than through DTOs, so their shape
        /// follows the metadata types with camel-cased names.
        /// </summary>
        protected virtual Task<IObjectReader> GetProcedures(InternalConnection connection, bool includeParameters, bool includeResultSet, CancellationToken cancellationToken = default)
        {
            var procedures = connection.ConnectorService.Metadata.GetProcedures();

            string jsonString = JsonConvert.SerializeObject(procedures, serializerSettings);
            JsonStreamReader reader = new JsonStreamReader();
            reader.Init(jsonString);
            return Task.FromResult<IObjectReader>(reader);
        }

        protected virtual Task<IObjectReader> GetProcedure(InternalConnection connection, string name, bool includeParameters, bool includeResultSet, CancellationToken cancellationToken = default)
        {
            var proc = connection.ConnectorService.Metadata.GetProcedure(name);

            string jsonString = JsonConvert.SerializeObject(proc, serializerSettings);
            JsonStreamReader reader = new JsonStreamReader();
            reader.Init(jsonString);
            return Task.FromResult<IObjectReader>(reader);
        }

        #endregion

        #region Metadata to DTO conversions

        /// <summary>
        /// Copies object flags and adds the Custom, singular and plural properties. When fields are
        /// excluded or none are visible, Columns is not assigned at all. Relation arrays, in
        /// contrast, are always set, to an empty array when excluded or absent.
        /// </summary>
        protected virtual ObjectDto CreateObject(IMetadataObject mdObject, bool includeFields, bool includeParentRelations, bool includeChildRelations)
        {
            var objectMd = new ObjectDto();

            objectMd.Name = mdObject.Name;
            objectMd.Createable = mdObject.Createable;
            objectMd.Updateable = mdObject.Updateable;
            objectMd.Deletable = mdObject.Deletable;
            objectMd.Queryable = mdObject.Queryable;

            objectMd.Properties = new PropertiesDto();
            objectMd.Properties.Add("Custom", mdObject.Custom);

            objectMd.Properties.Add("singular", singularizer.Convert(objectMd.Name));
            objectMd.Properties.Add("plural", pluralizer.Convert(objectMd.Name));

            // A null Fields collection makes the lifted comparison false. The array is sized to
            // the visible count, and the loop below fills it in the same filter order.
            if (includeFields && mdObject.Fields?.Count(f => !f.Hidden) > 0)
            {
                objectMd.Columns = new FieldDto[mdObject.Fields.Count(f => !f.Hidden)];
                int i = 0;
                foreach (var mdField in mdObject.Fields.Where(f => !f.Hidden))
                {
                    var column = CreateField(mdField);
                    // Blob is assigned by CreateField for byte fields that are unsized or longer
                    // than 8000. The base hooks return null, so nothing is added unless a derived
                    // class overrides them.
                    if (column.DataType == ProviderDataType.Blob)
                    {
                        // The hooks receive the DTO under construction, whose Columns array holds
                        // only the columns placed before this one.
                        string blobNameColumn = GetBlobNameColumn(objectMd, column);
                        string blobExtensionColumn = GetBlobExtensionColumn(objectMd, column);
                        if (!string.IsNullOrEmpty(blobNameColumn) || !string.IsNullOrEmpty(blobExtensionColumn))
                        {
                            if (column.Properties == null)
                                column.Properties = new PropertiesDto();

                            if (!string.IsNullOrEmpty(blobNameColumn))
                            {
                                column.Properties.Add("fileNameColumn", blobNameColumn);
                            }

                            if (!string.IsNullOrEmpty(blobExtensionColumn))
                            {
                                column.Properties.Add("fileExtensionColumn", blobExtensionColumn);
                            }
                        }
                    }

                    objectMd.Columns[i] = column;
                    i++;
                }
            }

            // A null ParentRelations collection makes the comparison false, so the else branch
            // assigns an empty array.
            if (includeParentRelations && mdObject.ParentRelations?.Count > 0)
            {
                objectMd.ParentRelations = new RelationDto[mdObject.ParentRelations.Count];
                int i = 0;
                foreach (var mdRelation in mdObject.ParentRelations)
                {
                    objectMd.ParentRelations[i] = CreateRelation(mdRelation);
                    i++;
                }
            }
            else
                objectMd.ParentRelations = new RelationDto[0];

            if (includeChildRelations && mdObject.ChildRelations?.Count > 0)
            {
                objectMd.ChildRelations = new RelationDto[mdObject.ChildRelations.Count];
                int i = 0;
                foreach (var mdRelation in mdObject.ChildRelations)
                {
                    objectMd.ChildRelations[i] = CreateRelation(mdRelation);
                    i++;
                }
            }
            else
                objectMd.ChildRelations = new RelationDto[0];

            objectMd.PublicProperties = new PropertiesDto();
            objectMd.PublicProperties["Custom"] = mdObject.Custom;

            return objectMd;
        }

        /// <summary>
        /// Sortable and Filterable are always true. String and byte types are widened when their
        /// length is unbounded or too large. For example, a DT_WSTR of length 255 stays as it is,
        /// while length 0 or 5000 becomes Text. A DT_BYTES of length 9000 becomes Blob.
        /// </summary>
        protected virtual FieldDto CreateField(IMetadataObjectField mdField)
        {
            var columnMd = new FieldDto();

            columnMd.Name = mdField.Name;
            columnMd.Length = mdField.Length;
            columnMd.Scale = mdField.Scale;
            columnMd.Precision = mdField.Precision;
            columnMd.PrimaryKey = mdField.Primary;
            columnMd.Nullable = mdField.Nullable;
            columnMd.Required = mdField.Required;
            columnMd.Createable = mdField.Createable;
            columnMd.Updateable = mdField.Updateable;
            columnMd.Sortable = true;
            columnMd.Filterable = true;
            columnMd.Custom = mdField.Custom;
            columnMd.DataType = mdField.DbType.DbTypeToProviderDataType();
            if (columnMd.DataType == ProviderDataType.DT_WSTR)
            {
                if (columnMd.Length <= 0 || columnMd.Length > 4000)
                    columnMd.DataType = ProviderDataType.Text;
            }
            else if (columnMd.DataType == ProviderDataType.DT_BYTES)
            {
                if (columnMd.Length <= 0 || columnMd.Length > 8000)
                    columnMd.DataType = ProviderDataType.Blob;
            }

            if (mdField.Unique)
            {
                if (columnMd.Properties == null)
                    columnMd.Properties = new PropertiesDto();

                columnMd.Properties.Add("unique", true);
            }

            // A DML key forces Updateable to true, overriding the value copied earlier.
            // PublicProperties is written later, so it reports the forced value.
            if (mdField.DMLKey || mdField.RequiredDMLKey)
            {
                if (columnMd.Properties == null)
                    columnMd.Properties = new PropertiesDto();

                columnMd.Properties.Add("dmlKey", true);
                columnMd.Properties.Add("requiredDMLKey", mdField.RequiredDMLKey);

                columnMd.Updateable = true;
            }

            // MultiEnum and EnumValues are set only when at least one value exists; only each
            // value's Name is kept.
            if ((mdField.Enum || mdField.MultiEnum) && mdField.EnumValues?.Length > 0)
            {
                columnMd.MultiEnum = mdField.MultiEnum;
                columnMd.EnumValues = new EnumValueDto[mdField.EnumValues.Length];
                for (int i = 0; i < mdField.EnumValues.Length; i++)
                    columnMd.EnumValues[i] = new EnumValueDto { Value = mdField.EnumValues[i].Name };
            }

            // Nested columns are built only for array fields that name an object. A complex type
            // of that name is preferred over an object. Nested fields go through CreateField
            // recursively but get no blob hooks or relations.
            if (!string.IsNullOrEmpty(mdField.ObjectName) && mdField.Array)
            {
                columnMd.IsArray = mdField.Array;

                IMetadataObject nestedMdObject;
                if (mdField.Parent.Metadata.ComplexTypeExists(mdField.ObjectName))
                    nestedMdObject = mdField.Parent.Metadata.GetComplexType(mdField.ObjectName);
                else
                    nestedMdObject = mdField.Parent.Metadata.GetObject(mdField.ObjectName);

                // Sized from the visible nested fields; the loop fills slots in the same filter
                // order.
                columnMd.NestedColumns = new FieldDto[nestedMdObject.Fields.Count(c => !c.Hidden)];
                int i = 0;
                foreach (var mdField2 in nestedMdObject.Fields.Where(c => !c.Hidden))
                {
                    var nestedColumn = CreateField(mdField2);
                    columnMd.NestedColumns[i] = nestedColumn;
                    i++;
                }
            }

            // Combines DTO values, which already include the DML-key and array adjustments, with
            // raw metadata flags for Enum and Unique.
            columnMd.PublicProperties = new PropertiesDto();
            columnMd.PublicProperties["Array"] = columnMd.IsArray;
            columnMd.PublicProperties["Enum"] = mdField.Enum;
            columnMd.PublicProperties["MultiEnum"] = columnMd.MultiEnum;
            columnMd.PublicProperties["Createable"] = columnMd.Createable;
            columnMd.PublicProperties["Updateable"] = columnMd.Updateable;
            columnMd.PublicProperties["Custom"] = columnMd.Custom;
            columnMd.PublicProperties["Unique"] = mdField.Unique;

            return columnMd;
        }

        /// <summary>
        /// Column comes from the relation's field name. ReferenceTo targets are joined with commas,
        /// so ["A","B"] becomes "A,B". The entry is omitted when ReferenceTo is null or empty.
        /// </summary>
        private RelationDto CreateRelation(IMetadataRelation mdRelation)
        {
            var relationMd = new RelationDto();

            relationMd.Name = mdRelation.Name;
            relationMd.Column = mdRelation.Field.Name;
            relationMd.RelatedTable = mdRelation.RelatedObject;
            relationMd.RelatedColumn = mdRelation.RelatedField;

            relationMd.Properties = new PropertiesDto();
            relationMd.Properties["polymorphic"] = mdRelation.Polymorphic;
            if (mdRelation.ReferenceTo?.Length > 0)
                relationMd.Properties["referenceTo"] = string.Join(",", mdRelation.ReferenceTo);

            return relationMd;
        }

        /// <summary>
        /// Override to name the column holding a blob's file name; null or empty adds no
        /// fileNameColumn property.
        /// </summary>
        public virtual string GetBlobNameColumn(ObjectDto table, FieldDto blobColumn)
        {
            return null;
        }

        /// <summary>
        /// Override to name the column holding a blob's file extension; null or empty adds no
        /// fileExtensionColumn property.
        /// </summary>
        public virtual string GetBlobExtensionColumn(ObjectDto table, FieldDto blobColumn)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Disposes every pooled connection, busy or not, under the list lock. A disposal exception
        /// is swallowed so the remaining connections are still disposed, and each entry is removed
        /// either way.
        /// </summary>
        public override void Dispose()
        {
            lock (connections)
            {
                foreach (InternalConnection connection in connections.ToList())
                {
                    try
                    {
                        connection.Dispose();
                    }
                    catch { }

                    connections.Remove(connection);
                }
            }
        }
    }
}
