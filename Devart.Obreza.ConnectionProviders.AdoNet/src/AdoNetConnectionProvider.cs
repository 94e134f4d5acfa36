/*
 * A base class for ADO.NET connection providers. Derived classes supply the connection string,
 * opening, metadata reading, parameter derivation and a SQL generator, and this class combines
 * them into shared operations. Each overload that takes PropertiesDto opens a connection, calls
 * the matching abstract overload that takes a DbConnection, and disposes the connection
 * afterwards. Query execution builds a command from generated or given SQL, binds parameter values
 * using the generator's prefix, and wraps the reader. Shared helpers map CLR types to
 * ProviderDataType, cast schema-table values, and add quoted names to objects and columns.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using Devart.Obreza.ConnectionProviders.Models;

namespace Devart.Obreza.ConnectionProviders.AdoNet
{
    public abstract class AdoNetConnectionProvider : ConnectionProvider, IAdoNetConnectionProvider
    {
        public abstract AdoNetProvider ProviderType { get; }
        /// <summary>
        /// Static and protected, so every derived provider shares one instance of each; each wraps
        /// one Pluralization function.
        /// </summary>
        protected static readonly NamingRules singularizer = new NamingRules(Pluralization.Singularize);
        protected static readonly NamingRules pluralizer = new NamingRules(Pluralization.Pluralize);
        /// <summary>
        /// TestConnection throws this when Ping returns false.
        /// </summary>
        protected const string TestConnectionFailedMessage = "Test connection failed.";

        public abstract string GetConnectionString(PropertiesDto connection);

        public abstract Devart.Common.DbLoader CreateLoader();

        public abstract void DeriveParameters(DbCommand command);
        
        protected abstract QueryParameterDto CreateQueryParameter(DbParameter parameter);

        public abstract IEnumerable<ObjectDto> GetObjects(DbConnection connection,
            Dictionary<string, string> parameters);

        public abstract ObjectDto GetObject(DbConnection connection, string name, Dictionary<string, string> parameters);

        public abstract ISQLGenerator SqlGenerator { get; }

        /// <summary>
        /// Length, precision and scale are passed by ref, so an implementation can adjust them
        /// along with the type it returns.
        /// </summary>
        public abstract ProviderDataType GetPrividerType(DataRow schema, ref int length, ref int precision, ref int scale);

        public abstract DbConnection OpenConnection(PropertiesDto connection);

        public abstract ObjectDto GetQuerySchemaTable(PropertiesDto connection, string name, string query);

        public virtual bool NeedSpecificConverter(DataRow schema)
        {
            return false;
        }

        /// <summary>
        /// The default ignores providerType and converts the raw value with Convert.ChangeType; for
        /// example, a decimal 3.0 read as int gives 3.
        /// </summary>
        public virtual T GetSpecificValue<T>(DbDataReader reader, int ordinal, int providerType)
        {            
            return (T)Convert.ChangeType(reader.GetValue(ordinal), typeof(T));
        }

        /// <summary>
        /// The default ignores the connection and returns the fixed SqlGenerator. Command building
        /// and the Execute methods call this, so an override can pick a generator per connection.
        /// </summary>
        public virtual ISQLGenerator GetSqlGenerator(DbConnection connection)
        {
            return SqlGenerator;
        }

        /// <summary>
        /// Exceptions from OpenConnection happen before the try block, so they reach the caller
        /// unwrapped. Only failures in Ping are turned into ProviderException.
        /// </summary>
        public override void TestConnection(PropertiesDto connection, Dictionary<string, string> parameters)
        {
            using (var conn = OpenConnection(connection))
            {
                try
                {
                    if (!Ping(conn))
                        throw new ProviderException(TestConnectionFailedMessage);
                }
                catch (Exception ex)
                {
                    // Rethrowing a ProviderException as is keeps its stack and stops it being
                    // wrapped a second time, including the one thrown just above for a false Ping.
                    if (ex is ProviderException)
                        throw;
                    throw new ProviderException(ex.Message, ex);
                }


                // The connection is closed explicitly on success; the using block still disposes
                // it if an exception leaves early.
                conn.Close();
            }
        }

        /// <summary>
        /// The default ignores enableBulkQuery; overrides can use it to build a different command.
        /// </summary>
        public virtual DbCommand CreateCommand(DbConnection connection, bool enableBulkQuery = false)
        {
            return connection.CreateCommand();
        }

        /// <summary>
        /// Each call opens its own connection and disposes it once the DbConnection overload
        /// returns.
        /// </summary>
        public override IEnumerable<ObjectDto> GetObjects(PropertiesDto connection, Dictionary<string, string> parameters)
        {
            using (var conn = OpenConnection(connection))
            {
                return GetObjects(conn, parameters);                
            }
        }

        public override ObjectDto GetObject(PropertiesDto connection, string name, Dictionary<string, string> parameters)
        {
            using (var conn = OpenConnection(connection))
            {
                return GetObject(conn, name, parameters);
            }
        }

        public IEnumerable<QueryParameterDto> DeriveSqlParameters(PropertiesDto connection, string sql)
        {
            using (var conn = OpenConnection(connection))
            {
                return DeriveSqlParameters(conn, sql);
            }
        }

        /// <summary>
        /// Sets the SQL on a fresh command and lets the derived provider fill command.Parameters.
        /// Each parameter is then converted with CreateQueryParameter, so SQL with no parameters
        /// gives an empty list. Only DbException is wrapped in ProviderException; other exceptions
        /// pass through unchanged.
        /// </summary>
        public IEnumerable<QueryParameterDto> DeriveSqlParameters(DbConnection connection, string sql)
        {
            try
            {
                List<QueryParameterDto> parameters = new List<QueryParameterDto>();

                using (var command = CreateCommand(connection))
                {
                    command.CommandText = sql;
                    DeriveParameters(command);
                    foreach (DbParameter p in command.Parameters)
                    {
                        parameters.Add(CreateQueryParameter(p));
                    }
                }
                return parameters;
            }
            catch (DbException ex)
            {
                throw new ProviderException(ex.Message, ex);
            }
        }

        public virtual int DateProviderType
        {
            get { return -1; }
        }

        public virtual int TimeProviderType
        {
            get { return -1; }
        }

        /// <summary>
        /// Maps by TypeCode. An enum reports its underlying integer code, and a null type reports
        /// Empty, which takes the default branch. Char maps to String.
        /// </summary>
        public virtual ProviderDataType TypeToEtlType(Type type, string providerTypeName)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return ProviderDataType.Boolean;
                case TypeCode.Byte:
                    return ProviderDataType.Byte;
                case TypeCode.Char:
                    return ProviderDataType.String;
                case TypeCode.DateTime:
                    // The provider type name decides between Date and DateTime, ignoring case: a
                    // DateTime column named "date" gives Date, while one named "timestamp" gives
                    // DateTime.
                    if (string.Equals("DATE", providerTypeName, StringComparison.InvariantCultureIgnoreCase))
                        return ProviderDataType.Date;
                    else
                        return ProviderDataType.DateTime;
                case TypeCode.Decimal:
                    return ProviderDataType.Decimal;
                case TypeCode.Double:
                    return ProviderDataType.Double;
                case TypeCode.Int16:
                    return ProviderDataType.Int16;
                case TypeCode.Int32:
                    return ProviderDataType.Int32;
                case TypeCode.Int64:
                    return ProviderDataType.Int64;
                case TypeCode.SByte:
                    return ProviderDataType.SByte;
                case TypeCode.Single:
                    return ProviderDataType.Single;
                case TypeCode.String:
                    return ProviderDataType.String;
                case TypeCode.UInt16:
                    return ProviderDataType.UInt16;
                case TypeCode.UInt32:
                    return ProviderDataType.UInt32;
                case TypeCode.UInt64:
                    return ProviderDataType.UInt64;
                default:
                    {
                        // Exact type checks. Any other type, for example TimeSpan, falls through
                        // to String.
                        if (type == typeof(Guid))
                            return ProviderDataType.Guid;
                        if (type == typeof(byte[]))
                            return ProviderDataType.Binary;
                        if (type == typeof(DateTimeOffset))
                            return ProviderDataType.DateTimeOffset;
                        return ProviderDataType.String;
                    }
            }
        }

        /// <summary>
        /// The default ignores etlType and returns the reader's value unchanged.
        /// </summary>
        public virtual object GetValue(DbDataReader reader, int ordinal, ProviderDataType etlType)
        {
            return reader.GetValue(ordinal);
        }

        /// <summary>
        /// Always true by default, so TestConnection succeeds whenever opening the connection
        /// succeeds.
        /// </summary>
        public virtual bool Ping(DbConnection connection)
        {
            return true;
        }

        /// <summary>
        /// Returns a new empty dictionary on each call, so callers may modify it.
        /// </summary>
        public virtual Dictionary<string, object> GetExtraProperties(PropertiesDto connection)
        {
            return new Dictionary<string, object>();
        }

        public virtual bool LowerCaseIdentifiersOnly
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportsReturning
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Null or DBNull gives default(T): 0, false or null. A string cast to bool is true only
        /// for "true" or "yes" in any case; "no" or "1" give false. Other values go through
        /// Convert.ChangeType, so a long 10 cast to int gives 10.
        /// </summary>
        protected static T CastValueFromSchemaTable<T>(object input)
        {
            if (input == null || input is DBNull)
                return default(T);
            if (input.GetType() == typeof(string) && typeof(T) == typeof(bool))
            {
                var str = (string)input;
                if (str.ToLower() == "true" ||
                    str.ToLower() == "yes")
                    input = true;
                else
                    input = false;
            }

            return (T)Convert.ChangeType(input, typeof(T));
        }

        private static bool IsNeedToIncludeQuotedNames(Dictionary<string, string> parameters)
        {
            return GetBoolParameter(parameters, ProviderParameterKeys.IncludeQuotedNames, true);
        }

        /// <summary>
        /// Changes obj in place and returns the same instance. With skipObject only the columns get
        /// the property, and null Columns are skipped.
        /// </summary>
        protected ObjectDto IncludeQuotedNames(ObjectDto obj, Dictionary<string, string> parameters, bool skipObject = false)
        {
            if (IsNeedToIncludeQuotedNames(parameters))
            {
                if (!skipObject)
                    AddQuotedNamePropertie(obj);

                if (obj.Columns != null)
                {
                    foreach (var field in obj.Columns)
                        AddQuotedNamePropertie(field);
                }
            }
            return obj;
        }

        private void AddQuotedNamePropertie(ObjectBaseDto param)
        {
            // Quote uses the fixed SqlGenerator, not the per-connection one from GetSqlGenerator.
            string quotedName = SqlGenerator.Quote(param.Name);

            // A name gets the QuotedName property only when quoting changes it. Properties is
            // created on first use.
            if (param.Name != quotedName)
            {
                if (param.Properties == null)
                    param.Properties = new PropertiesDto();

                param.Properties.Add(ObjectPropertyKeys.QuotedName, quotedName);
            }
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a SQL string literal: it's becomes
        /// it''s.
        /// </summary>
        protected static string EscapeSingleQuotes(string str)
        {
            return str.Replace("'", "''");
        }

        #region Members the ADO.NET provider calls

        // Keys of the parameters GetObject reads: the object's kind and whether its columns are included.
        public string ObjectIdentifier => "ObjectIdentifier";
        /// <summary>
        /// The key under which GetObject receives the object's name.
        /// </summary>
        public string ObjectIdentifierName => "Name";
        public string GetColumnsMetadata => "IncludeFields";
        public string GetOnlyTopLevelColumns => "OnlyTopLevelColumns";

        /// <summary>
        /// A new, closed connection of this provider's kind.
        /// </summary>
        public virtual DbConnection CreateConnection()
        {
            // The default throws, so a provider whose caller needs new connections must override
            // this.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passes straight through to GetConnectionString.
        /// </summary>
        public string MakeConnectionString(PropertiesDto connection)
        {
            return GetConnectionString(connection);
        }

        /// <summary>
        /// Unlike the abstract overload, this one opens an existing connection rather than creating
        /// one. Any failure is wrapped in ProviderException, keeping the original as the inner
        /// exception.
        /// </summary>
        public void OpenConnection(DbConnection connection)
        {
            try
            {
                connection.Open();
            }
            catch (Exception e)
            {
                throw new ProviderException(e.Message, e);
            }
        }

        /// <summary>
        /// The first row of an input reader as command parameter values, by column name.
        /// </summary>
        public Dictionary<string, object> CreateCommandParameters(Devart.Obreza.Providers.IObjectReader parameters)
        {
            // A null reader gives an empty dictionary. Keys are turned into strings with
            // Convert.ToString, and a later key that matches an earlier one overwrites its value.
            var result = new Dictionary<string, object>();
            if (parameters == null)
                return result;
            foreach (var pair in Devart.Obreza.Providers.ObjectReaderExtensions.ToDictionary(parameters))
                result[Convert.ToString(pair.Key)] = pair.Value;
            return result;
        }

        private DbCommand CreateCommand(DbConnection connection, string commandText, Dictionary<string, object> parameters)
        {
            var command = CreateCommand(connection);
            command.CommandText = commandText;
            // The prefix comes from the generator for this connection, so it matches the SQL that
            // generator produced.
            var prefix = GetSqlGenerator(connection).ParameterPrefix;
            foreach (var pair in parameters)
            {
                var parameter = command.CreateParameter();
                // The prefix is added only when missing: with prefix ":", key "id" becomes ":id",
                // and ":id" is kept as is.
                parameter.ParameterName = pair.Key.StartsWith(prefix) ? pair.Key : prefix + pair.Key;
                // A null value is sent as DBNull.Value, because ADO.NET does not pass a null
                // parameter Value as SQL NULL.
                parameter.Value = pair.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private async System.Threading.Tasks.Task<Devart.Obreza.Providers.AdoNet.AdoNetProvider.DbDataReaderWrapper> ExecuteReader(DbCommand command, string state, System.Threading.CancellationToken cancellationToken)
        {
            // Only the exact string "prepared" selects SchemaOnly with KeyInfo, so the reader
            // returns column metadata and key information instead of running the query for rows.
            // Every other state runs the command normally.
            var behavior = state == "prepared" ? CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo : CommandBehavior.Default;
            var reader = await command.ExecuteReaderAsync(behavior, cancellationToken).ConfigureAwait(false);
            // The wrapper receives this provider together with the reader.
            return new Devart.Obreza.Providers.AdoNet.AdoNetProvider.DbDataReaderWrapper(reader, this);
        }

        /// <summary>
        /// Runs the SELECT the query model gives (state "prepared" reads only the result's schema).
        /// </summary>
        public System.Threading.Tasks.Task<Devart.Obreza.Providers.AdoNet.AdoNetProvider.DbDataReaderWrapper> ExecuteModelQuery(DbConnection connection, Dictionary<string, object> parameters, QueryModelDto queryModel, string state, System.Threading.CancellationToken cancellationToken)
        {
            // The SELECT text comes from the generator chosen for this connection, so its
            // parameter style matches the prefix CreateCommand applies.
            return ExecuteReader(CreateCommand(connection, GetSqlGenerator(connection).GenerateSelectStatement(queryModel), parameters), state, cancellationToken);
        }

        /// <summary>
        /// Runs the INSERT, UPDATE or DELETE the modification model gives.
        /// </summary>
        public System.Threading.Tasks.Task<Devart.Obreza.Providers.AdoNet.AdoNetProvider.DbDataReaderWrapper> ExecuteModificationModelQuery(DbConnection connection, Dictionary<string, object> parameters, ModificationModelDto modificationModel, System.Threading.CancellationToken cancellationToken)
        {
            // Always passes "executed", so the statement runs with the default command behavior.
            return ExecuteReader(CreateCommand(connection, GetSqlGenerator(connection).GenerateModificationStatement(modificationModel), parameters), "executed", cancellationToken);
        }

        /// <summary>
        /// Runs a command text with the given parameter values.
        /// </summary>
        public System.Threading.Tasks.Task<Devart.Obreza.Providers.AdoNet.AdoNetProvider.DbDataReaderWrapper> ExecuteCommandAction(DbConnection connection, string commandText, Dictionary<string, object> parameters, System.Threading.CancellationToken cancellationToken)
        {
            return ExecuteReader(CreateCommand(connection, commandText, parameters), "executed", cancellationToken);
        }

        /// <summary>
        /// The table's description with its columns.
        /// </summary>
        public System.Threading.Tasks.Task<ObjectDto> GetTableSchema(DbConnection connection, string table, bool includeFields)
        {
            // Runs synchronously and returns an already completed task. includeFields is passed
            // under the IncludeFields key as "True" or "False", the output of bool.ToString.
            return System.Threading.Tasks.Task.FromResult(GetObject(connection, table, new Dictionary<string, string> { { GetColumnsMetadata, includeFields.ToString() } }));
        }

        #endregion
    }
}
