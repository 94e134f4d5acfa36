/*
 * Builds the PostgreSQL connection string from the caller's properties, opens pooled connections,
 * and reads table metadata and row values for the data-integration service. GetConnectionString
 * validates required fields and adds either SSH tunnel settings or SSL/TLS certificate settings,
 * depending on the connection type. OpenConnection and the Execute-based GetObject overload both
 * depend on it. GetObject combines GetColumns (a catalog query read by ReadField) with
 * schema-collection lookups for foreign keys. Database types reach the service's ProviderDataType
 * in two ways: by type name through the dp table, or by PgSqlType number through ConvertDataType.
 * Time-zone timestamps, times and arrays are read through the specific-value path.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Devart.Data.PostgreSql;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;
using Devart.Obreza.ConnectionProviders.AdoNet.PgSqlAdoNet;
using Devart.Obreza.ConnectionProviders.Models;

namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
    /// <summary>
    /// Connection provider for PostgreSQL database
    /// </summary>
    public class PgSqlConnectionProvider : DatabaseConnectionProvider
    {
        public PgSqlConnectionProvider()
        {
        }

        /// <summary>
        /// The shared generator is used for quoting relation table names and for the tracking SQL
        /// placed in the connection string.
        /// </summary>
        public override ISQLGenerator SqlGenerator
        {
            get { return PgSqlSQLGenerator.Instance; }
        }


        public override DbProviderFactory ProviderFactory
        {
            get { return PgSqlProviderFactory.Instance; }
        }

        public override AdoNetProvider ProviderType
        {
            get
            {
                return AdoNetProvider.PgSqlAdoNetProvider;
            }
        }

        /// <summary>
        /// The connection must be a PgSqlConnection, because the created command is cast to
        /// PgSqlCommand. Every command this provider creates has UnpreparedExecute set to true.
        /// </summary>
        public override DbCommand CreateCommand(DbConnection connection, bool enableBulkQuery = false)
        {
            PgSqlCommand command = (PgSqlCommand)connection.CreateCommand();
            command.UnpreparedExecute = true;
            return command;
        }

        /// <summary>
        /// Connection type which is displayed in Obreza
        /// </summary>
        public new const string ConnectionType = "PostgreSQL";

        /// <summary>
        /// Generates connection string for PostgreSQL database
        /// </summary>
        /// <param name="connection">Connection provider dto</param>
        /// <returns>Connection string</returns>
        /// <exception cref="ProviderException"></exception>
        public override string GetConnectionString(PropertiesDto connection)
        {
            // Required fields (Host, User, and SSH Host and SSH User in SSH mode) throw
            // ProviderException when they are absent or empty. Optional fields that are absent
            // leave the builder's defaults in place.
            PgSqlConnectionStringBuilder cs = new PgSqlConnectionStringBuilder();
            string value = null;

            if (!connection.TryGet(ConnectionProperties.Host, out value) || string.IsNullOrEmpty(value))
                throw new ProviderException("Required field 'Host' is not specified.");
            cs.Host = value;

            int port;
            // Port is optional. If the value is absent or not an integer, it is skipped without an
            // error, unlike SshPort below.
            if (connection.TryGet(ConnectionProperties.Port, out port))
                cs.Port = port;

            value = null;
            if (!connection.TryGet(ConnectionProperties.User, out value) || string.IsNullOrEmpty(value)) 
                throw new ProviderException("Required field 'User Name' is not specified.");
            cs.UserId = value;
            // The password is copied as given, so an empty password is passed through rather than
            // rejected.
            if (connection.TryGet(ConnectionProperties.Password, out value))
                cs.Password = value;

            if (connection.TryGet(ConnectionProperties.Database, out value))
                cs.Database = value;
            if (connection.TryGet(ConnectionProperties.Schema, out value))
                cs.Schema = value;

            // Unicode is off unless the caller sets it.
            cs.Unicode = connection.GetOrDefault(ConnectionProperties.Unicode, false);
            int timeoutVal = 0;
            // Zero is accepted, but negative values are ignored and the builder keeps its default.
            // For example, Timeout = -1 leaves ConnectionTimeout unchanged, while 0 sets it to 0.
            // The command timeout follows the same rule.
            if (connection.TryGet(ConnectionProperties.Timeout, out timeoutVal) && timeoutVal >= 0)
            {
                cs.ConnectionTimeout = timeoutVal;
            }
            int commandTimeoutVal = 0;
            if (connection.TryGet(ConnectionProperties.CommandTimeout, out commandTimeoutVal) && commandTimeoutVal >= 0)
            {
                cs.DefaultCommandTimeout = commandTimeoutVal;
            }

            // The type defaults to STANDARD and is upper-cased, so "ssh" and "ssl/tls" also match.
            // Any value other than SSH or SSL/TLS produces a direct connection with neither tunnel
            // nor certificate settings.
            var connectionType = connection.GetOrDefault(ConnectionProperties.ConnectionType, "STANDARD").ToUpper();
            if (connectionType == "SSH")
            {
                // Parsing is case-insensitive, so "authenticate" becomes
                // SshAuthenticationType.Authenticate. Unknown text throws. If the property is
                // absent, the builder's default type stays.
                if (connection.TryGet(ConnectionProperties.SshAuthenticationType, out value))
                {
                    SshAuthenticationType authenticationType;
                    if (!Enum.TryParse(value, true, out authenticationType))
                        throw new ProviderException("SSH Authentication type is not valid.");

                    cs.SshAuthenticationType = authenticationType;
                }

                value = null;
                if (!connection.TryGet(ConnectionProperties.SshHost, out value) || string.IsNullOrEmpty(value))
                    throw new ProviderException("Required field 'SSH Host' is not specified.");
                cs.SshHost = value;

                // Unlike the main Port, an SshPort key that is present but not an integer raises
                // an error instead of being skipped.
                if (connection.ContainsKey(ConnectionProperties.SshPort))
                {
                    if (!connection.TryGet(ConnectionProperties.SshPort, out port))
                        throw new ProviderException("SSH Port is not valid.");
                    cs.SshPort = port;
                }

                value = null;
                if (!connection.TryGet(ConnectionProperties.SshUser, out value) || string.IsNullOrEmpty(value))
                    throw new ProviderException("Required field 'SSH User' is not specified.");
                cs.SshUser = value;

                if (connection.TryGet(ConnectionProperties.SshPassword, out value))
                    cs.SshPassword = value;

                // This checks the value now on the builder, which is either the parsed type or the
                // builder's default. A private key path is required only in that mode, and a
                // passphrase is optional.
                if (cs.SshAuthenticationType == SshAuthenticationType.Authenticate)
                {
                    value = null;
                    if (!connection.TryGet(ConnectionProperties.SshPrivateKeyPath, out value) || string.IsNullOrEmpty(value))
                        throw new ProviderException("Required field 'SSH Private Key Path' is not specified.");
                    // The path is passed in the driver's "[File: ...]" form rather than as key
                    // text. For example, /keys/id_rsa becomes "[File: /keys/id_rsa]".
                    cs.SshPrivateKey = string.Format("[File: {0}]", value);

                    if (connection.TryGet(ConnectionProperties.SshPassphrase, out value))
                        cs.SshPassphrase = value;
                }
            }
            else if (connectionType == "SSL/TLS")
            {
                // An absent or empty mode keeps the builder's default SslMode. Text that does not
                // match an SslMode name, ignoring case, throws.
                if (connection.TryGet(ConnectionProperties.SslMode, out value) && !string.IsNullOrEmpty(value))
                {
                    SslMode sslMode;
                    if (!Enum.TryParse(value, true, out sslMode))
                        throw new ProviderException("SSL Mode is not valid.");
                    cs.SslMode = sslMode;
                }

                // Certificate, client certificate, key file and minimum TLS version are read only
                // for VerifyCA, VerifyFull and Require. In any other mode those properties are
                // ignored.
                if (cs.SslMode == SslMode.VerifyCA || cs.SslMode == SslMode.VerifyFull || cs.SslMode == SslMode.Require)
                {
                    if (connection.TryGet(ConnectionProperties.SslCertificate, out value) && !string.IsNullOrEmpty(value))
                        cs.SslCACert = string.Format("[File: {0}]", value);
                    if (connection.TryGet(ConnectionProperties.SslClientCertificate, out value) && !string.IsNullOrEmpty(value))
                        cs.SslCert = string.Format("[File: {0}]", value);
                    if (connection.TryGet(ConnectionProperties.SslPrivateKeyFile, out value) && !string.IsNullOrEmpty(value))
                        cs.SslKey = string.Format("[File: {0}]", value);
                    // The minimum TLS version text is copied unchanged. Any check of its value is
                    // left to the driver.
                    if (connection.TryGet(ConnectionProperties.SslMinimumTlsVersion, out value) && !string.IsNullOrEmpty(value))
                        cs.SslTlsProtocol = value;
                }
            }

            // When job metadata tracking is enabled, the generator's tracking-disable SQL is
            // stored as the connection's InitializationCommand.
            if (connection.GetOrDefault(ConnectionProperties.EnableJobMetadataTracking, false))
                cs.InitializationCommand = SqlGenerator.GetTrackingSql_Disable();

            // Pooling and the 200-connection limit are always set here and cannot be changed
            // through the caller's properties.
            cs.Pooling = true;
            cs.MaxPoolSize = 200;
            return cs.ConnectionString;
                }

        public override bool Ping(DbConnection connection)
        {
            // The connection must be a PgSqlConnection. Any other DbConnection makes the cast
            // throw.
            return ((PgSqlConnection)connection).Ping();
        }

        /// <summary>
        /// Validation errors from GetConnectionString are raised before the try block and are
        /// already ProviderExceptions. Only driver errors from Open are wrapped, keeping their
        /// message and the original as the inner exception. The returned connection is open and
        /// belongs to the caller.
        /// </summary>
        public override DbConnection OpenConnection(PropertiesDto connection)
        {
            var cs = GetConnectionString(connection);

            var conn = new PgSqlConnection(cs);
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                conn.Dispose();
                throw new ProviderException(ex.Message, ex);
            }
            return conn;
        }

        /// <summary>
        /// The name is lower-cased first, so "Tables" and "TABLES" both map to "Table". Names not
        /// listed fall through to the base class.
        /// </summary>
        protected override string GetSynonym(string name)
        {
            switch (name.ToLower())
            {
                case "collections":
                    return "column_name";
                case "columns":
                    return "TableColumn";
                case "databases":
                    return "column_name";
                case "primarykey":
                    return "Key";
                case "procedureparameters":
                    return "RoutineParameter";
                case "procedures":
                    return "Routine";
                case "schemata":
                    return "column_name";
                case "tables":
                    return "Table";
                default:
                    return base.GetSynonym(name);
            }
        }

        /// <summary>
        /// For "schema" and "table", this returns a single restriction holding the connection's
        /// default schema. For "indexcolumn", it returns that schema followed by objectName. An
        /// empty default schema becomes null in the array. Any other collection gets no
        /// restrictions (null).
        /// </summary>
        protected override string[] GetRestriction(string collName, string schema, string objectName, DbConnection conn)
        {
            if (collName.ToLower() == "schema")
            {
                string defaultSchema = ((PgSqlConnection)conn).Schema;
                return new[] { !string.IsNullOrEmpty(defaultSchema) ? defaultSchema : null };
            }
            if (collName.ToLower() == "table")
            {
                string defaultSchema = ((PgSqlConnection)conn).Schema;
                return new[] { !string.IsNullOrEmpty(defaultSchema) ? defaultSchema : null };
            }
            if (collName.ToLower() == "indexcolumn")
            {
                string defaultSchema = ((PgSqlConnection)conn).Schema;
                return new[] { !string.IsNullOrEmpty(defaultSchema) ? defaultSchema : null, objectName };
            }
            return null;
        }

        public override ObjectDto GetObject(PropertiesDto connection, string name, Dictionary<string, string> parameters)
        {
            // Opens a connection from the properties through Execute and runs the connection-based
            // overload on it.
            return Execute(connection, conn => GetObject(conn, name, parameters));
        }

        public override ObjectDto GetObject(DbConnection connection, string name, Dictionary<string, string> parameters)
        {
            ObjectDto result = new ObjectDto();
            result.Name = name;
            // Columns are loaded only when the parameters ask for fields. An object with no
            // columns is treated as an error rather than returned empty.
            if (ShouldIncludeFields(parameters))
            {
                result.Columns = GetColumns(connection, name);
                if (result.Columns == null || result.Columns.Length == 0)
                    throw new ProviderException(string.Format("No columns found for object '{0}'.", name));
            }

            string schema;
            string object_name;
            // A schema-qualified name is split into its schema and object parts. A name without a
            // schema is unquoted, and the connection's default schema is used for the relation
            // lookups below.
            if (!PgSqlSQLGenerator.Instance.Split(name, false, out schema, out object_name))
            {
                // Object without schema
                object_name = SqlSQLGenerator.Instance.Unquote(name);
                schema = ((PgSqlConnection)connection).Schema;
            }
            // The property values stored here are the ones computed by the split above.
            result.Properties = new PropertiesDto();
            result.Properties.Add("Schema", schema);
            result.Properties.Add("IsView", schema);
            if (ShouldIncludeParentRelations(parameters) || ShouldIncludeChildRelations(parameters))
            {
                if (ShouldIncludeParentRelations(parameters))
                {
                    List<RelationDto> parentRelations = new List<RelationDto>();
                    // For each foreign key from ReferencingKeys, the Indexes collection is queried
                    // by key name, and one RelationDto is made per returned row. A two-column key
                    // therefore yields two relations that share the same Name.
                    DataTable keys = connection.GetSchema("ReferencingKeys", new[] { schema, object_name });
                    foreach (DataRow key in keys.Rows)
                    {
                        string keyName = (string)key["column_name"];
                        DataTable columns = connection.GetSchema("Indexes", new[] { schema, object_name, keyName });
                        foreach (DataRow column in columns.Rows)
                        {
                            RelationDto parentRelation = new RelationDto();
                            parentRelation.Name = keyName;
                            parentRelation.Column = (string)column["column_name"];
                            // RelatedTable is built as quoted schema, a dot, then quoted table.
                            // DestTable below is set to this same string.
                            parentRelation.RelatedTable = SqlGenerator.Quote((string)key["foreign_table_schema"]) + "." + SqlGenerator.Quote((string)key["foreign_table_name"]);
                            parentRelation.RelatedColumn = (string)column["expression"];

                            parentRelation.Properties = new PropertiesDto();
                            parentRelation.Properties.Add("DestTable", parentRelation.RelatedTable);
                            parentRelation.Properties.Add("DestSchema", (string)key["foreign_table_schema"]);
                            parentRelation.Properties.Add("DestTableName", (string)key["foreign_table_name"]);
                            parentRelations.Add(parentRelation);
                        }
                    }
                    result.ParentRelations = parentRelations.ToArray();
                }
                if (ShouldIncludeChildRelations(parameters))
                {
                    List<RelationDto> childRelations = new List<RelationDto>();
                    // The six-element restriction places the current schema and object in its last
                    // two positions, and the same schema in the first. This selects keys from
                    // other tables that point at this object.
                    DataTable keys = connection.GetSchema("ReferencingKeys", new[] { schema, null, null, null, schema, object_name });
                    foreach (DataRow key in keys.Rows)
                    {
                        string keyName = (string)key["column_name"];
                        string relatedObject = (string)key["object_name"];
                        // The referencing object's key columns are looked up under the current
                        // schema, with relatedObject as the table.
                        DataTable columns = connection.GetSchema("Indexes", new[] { schema, relatedObject, keyName });
                        foreach (DataRow column in columns.Rows)
                        {
                            RelationDto childRelation = new RelationDto();
                            childRelation.Name = keyName;
                            // In child relations, Column is taken from the "expression" field and
                            // RelatedColumn from "column_name". This is the reverse of the parent
                            // branch above.
                            childRelation.Column = (string)column["expression"];
                            childRelation.RelatedTable = SqlGenerator.Quote((string)key["schema_name"]) + "." + SqlGenerator.Quote((string)key["object_name"]);
                            childRelation.RelatedColumn = (string)column["column_name"];

                            childRelation.Properties = new PropertiesDto();
                            childRelation.Properties.Add("DestTable", childRelation.RelatedTable);
                            childRelation.Properties.Add("DestSchema", (string)key["schema_name"]);
                            childRelation.Properties.Add("DestTableName", (string)key["object_name"]);
                            childRelations.Add(childRelation);
                        }
                    }
                    result.ChildRelations = childRelations.ToArray();
                }
            }
            // The DTO is passed through IncludeQuotedNames with the parameters and true before it
            // is returned.
            return IncludeQuotedNames(result, parameters, true);
        }

        public override bool IsConnectionLostError(Exception e)
        {
            // Only the two listed PgSqlException error codes are decided here. Every other
            // exception, including other PgSqlExceptions, is decided by the base class.
            PgSqlException ee = e as PgSqlException;
            if (ee != null)
            {
                if (ee.ErrorCode == "57P01" || ee.ErrorCode == "57P02")
                    return true;
            }
            return base.IsConnectionLostError(e);
        }

        protected override string GetTableName(DataRow row)
        {
            // The table name is read from the row's "column_name" field, the same field the
            // synonym mapping above returns for several collections.
            return (string)row["column_name"];
        }

        /// <summary>
        /// Relations are read by GetObject from the ReferencingKeys and Indexes collections, so no foreign-key query is run.
        /// </summary>
        protected override string CreateForeignKeysSql(DbConnection connection, string table, bool child)
        {
            return null;
        }

        protected override string GetSchemaName(DataRow row)
        {
            return (string)row["schema_name"];
        }

        /// <summary>
        /// The base relation's RelatedTable is prefixed with the quoted schema from reader ordinal
        /// 5. DestTable is then reassigned so the two values stay identical. For example, schema
        /// sales gives the quoted "sales", then a dot, then the base RelatedTable.
        /// </summary>
        protected override RelationDto ReadRelation(IDataReader reader)
        {
            RelationDto relation = base.ReadRelation(reader);
            relation.RelatedTable = SqlGenerator.Quote(reader.GetString(5)) + "." + relation.RelatedTable;
            relation.Properties["DestTable"] = relation.RelatedTable;
            return relation;
        }

        protected override FieldDto[] GetColumns(DbConnection connection, string objectName)
        {
            string schemaName;
            string tableName;

            // When the name cannot be split, the whole name is used as the table name. When the
            // schema part is null or empty, the connection's default schema is used in the query.
            if (!PgSqlSQLGenerator.Instance.Split(objectName, false, out schemaName, out tableName))
                tableName = objectName;

            List<FieldDto> columns = new List<FieldDto>();

            // Runs the catalog query and builds one FieldDto per row, in the order the query
            // returns them. No rows give an empty array, which GetObject turns into an error.
            var cmd = connection.CreateCommand();
            cmd.CommandText = GetColumnsDescribeSql(string.IsNullOrEmpty(schemaName) ? ((PgSqlConnection)connection).Schema : schemaName, tableName);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var column = ReadField(reader);
                    columns.Add(column);
                }
            }

            return columns.ToArray();
        }

        /// <summary>
        /// The caller must supply a reader positioned on a row of GetColumnsDescribeSql: name 3,
        /// nullable 4, auto-increment 5, type 6, length 7, type modifier 8, dimensions 9, primary key 10
        /// (which gates the default-value checks) and default expression 11.
        /// </summary>
        protected virtual FieldDto ReadField(IDataReader reader)
        {
            FieldDto column = new FieldDto();
            column.Name = reader.GetString(3);
            column.Nullable = reader.GetBoolean(4);
            string providerType;
            bool isAutoIncrement;
            bool hasIdentityFunction = false;
            bool primaryKey = reader.GetBoolean(10);
            providerType = reader.GetString(6);
            // format_type names a type as SQL does, with its modifiers ("character varying(50)", "numeric(10,2)"): dp
            // and the checks below read the name without them, and the modifiers give the length or precision and scale.
            string[] modifiers = null;
            int open = providerType.IndexOf('(');
            if (open >= 0)
            {
                int close = providerType.IndexOf(')', open);
                modifiers = providerType.Substring(open + 1, close - open - 1).Split(',');
                providerType = providerType.Remove(open, close - open + 1);
            }
            isAutoIncrement = reader.GetBoolean(5);
            // For a flagged key with a default value, "identity" marks an identity column.
            // Otherwise a default starting with "nextval" marks auto-increment, but only when the
            // type name maps to Int16, Int32 or Int64 in dp. For example, int4 with default
            // nextval('t_id_seq'::regclass) makes isAutoIncrement true.
            if (primaryKey)
            {
                string defaultValue = reader.IsDBNull(11) ? null : reader.GetString(11);
                if (!string.IsNullOrEmpty(defaultValue))
                {
                    if (string.Equals(defaultValue, "identity"))
                        hasIdentityFunction = true;
                    else
                    {
                        ProviderDataType type;
                        if (dp.TryGetValue(providerType, out type) && (type == ProviderDataType.Int16 || type == ProviderDataType.Int32 || type == ProviderDataType.Int64))
                        {
                            if (defaultValue.StartsWith("nextval"))
                                isAutoIncrement = true;
                        }
                    }
                }
            }
            column.PrimaryKey = reader.GetBoolean(10);
            // Because && binds tighter than ||, this reads as (PrimaryKey && identity) ||
            // autoIncrement. Either case makes the column not createable. An auto-increment column
            // is also never Required.
            column.Createable = !(column.PrimaryKey && hasIdentityFunction || isAutoIncrement);
            column.Required = !column.Nullable && !isAutoIncrement && !primaryKey;
            column.Properties = new PropertiesDto();
            int columnLength = reader.GetInt32(7);
            int precision = reader.GetInt32(8);
            int scale = reader.GetInt32(9);
            if (modifiers != null && dp.TryGetValue(providerType, out ProviderDataType modified))
            {
                if (modified == ProviderDataType.String)
                    columnLength = int.Parse(modifiers[0]);
                else if (modified == ProviderDataType.Decimal)
                {
                    precision = int.Parse(modifiers[0]);
                    scale = modifiers.Length > 1 ? int.Parse(modifiers[1]) : 0;
                }
            }
            // A numeric or decimal column whose precision is 0 or less becomes Decimal with
            // precision 38 and scale -1. The early return skips GetEtlDataType, so
            // CorrectSSISFacets never changes these values.
            if (providerType.ToLower() == "numeric" || providerType.ToLower() == "decimal")
            {
                if (precision <= 0)
                {
                    precision = 38;
                    scale = -1;
                    column.DataType = ProviderDataType.Decimal;
                    column.Length = columnLength;
                    column.Precision = precision;
                    column.Scale = scale;
                    return column;
                }
            }
            // Text is mapped straight to Memo without facet correction. The raw length, precision
            // and scale from the reader are kept.
            if (providerType.ToLower() == "text")
            {
                column.DataType = ProviderDataType.Memo;
            }
            else
                column.DataType = GetEtlDataType(providerType, ref columnLength, ref precision, ref scale);

            column.Length = columnLength;
            column.Precision = precision;
            column.Scale = scale;
            return column;
        }

        /// <summary>
        /// The schema and table names are inserted as string literals with every single quote
        /// doubled. For example, O'Hara becomes 'O''Hara', which keeps the literal closed. attnum
        /// &gt; 0 excludes PostgreSQL system columns, dropped attributes are filtered out, and rows
        /// are ordered by attnum, so columns come back in table order.
        /// </summary>
        protected virtual string GetColumnsDescribeSql(string schemaName, string tableName)
        {
            return string.Format(
                @"
select
    rgr.grantee || '/' || rgr.grantor as role_grantor,
    pg_get_expr(pg_attrdef.adbin, pg_attrdef.adrelid, false) defaultvalue,
    (select count(*) from information_schema.table_privileges pr where pr.privilege_type='UPDATE' and pr.grantee=current_user and pr.table_name=pg_class.relname and pr.table_schema=ns.nspname) as updateable,
    attrs.attname,
    not attrs.attnotnull as isnullable,
    false as isautoincrement,
    format_type(attrs.atttypid, attrs.atttypmod) as typename,
    attrs.attlen,
    attrs.atttypmod,
    attrs.attndims,
    pg_constraint.contype is not null and pg_constraint.contype = 'p' as isprimary,
    pg_get_expr(adbin, pg_class.oid) as def
from pg_constraint right outer join (select * from pg_attribute where not attisdropped)
  as attrs on pg_constraint.conrelid = attrs.attrelid and attrs.attisdropped = False and pg_constraint.conkey[1] = attrs.attnum inner join pg_class on attrs.attrelid = pg_class.oid
  inner join pg_namespace as ns on pg_class.relnamespace = ns.oid
  left outer join pg_attrdef on (pg_attrdef.adrelid = pg_class.oid and attrs.attnum = pg_attrdef.adnum)
  left outer join information_schema.role_table_grants rgr on rgr.grantor = ns.nspname and rgr.table_name=pg_class.relname and trim(both '\""' from rgr.grantee) in (SELECT rolname from pg_roles where pg_has_role(current_user, oid, 'member'))
where attrs.attnum > 0
    and attrs.atttypid != 0
    and nspname = '{0}'
    and relname = '{1}' order by attrs.attnum", schemaName.Replace("'","''"), tableName.Replace("'","''"));
        }

        public override ProviderDataType GetPrividerType(DataRow schema, ref int length, ref int precision, ref int scale)
        {
            // The ProviderType cell of the schema table is made writable so that array columns can
            // be re-tagged as PgSqlType.Array. The base class then maps them as arrays, which
            // ConvertDataType turns into Text.
            schema.Table.Columns[SchemaTableColumn.ProviderType].ReadOnly = false;
            if (schema[SchemaTableColumn.DataType] == typeof(PgSqlArray))
                schema[SchemaTableColumn.ProviderType] = PgSqlType.Array;
            return base.GetPrividerType(schema, ref length, ref precision, ref scale);
        }

        #region Mapping

        /// <summary>
        /// Maps type names from the catalog query to ProviderDataType. The dictionary uses the
        /// default comparer, so keys must match exactly and case-sensitively. ReadField uses it to
        /// test for integer keys, and GetEtlDataType(string) uses it for mapping.
        /// </summary>
        private static Dictionary<string, ProviderDataType> dp = new Dictionary<string, ProviderDataType> {
                                                                                    {"int2", ProviderDataType.Int16},
                                                                                    {"smallint", ProviderDataType.Int16},
                                                                                    {"integer", ProviderDataType.Int32},
                                                                                    {"bigint", ProviderDataType.Int64},
                                                                                    {"double precision", ProviderDataType.Double},
                                                                                    {"character varying", ProviderDataType.String},
                                                                                    {"character", ProviderDataType.String},
                                                                                    {"timestamp without time zone", ProviderDataType.DateTime},
                                                                                    {"timestamp with time zone", ProviderDataType.DateTimeOffset},
                                                                                    {"time without time zone", ProviderDataType.Time},
                                                                                    {"time with time zone", ProviderDataType.String},
                                                                                    {"int4", ProviderDataType.Int32},
                                                                                    {"int8", ProviderDataType.Int64},
                                                                                    {"float4", ProviderDataType.Single},
                                                                                    {"float8", ProviderDataType.Double},
                                                                                    {"float", ProviderDataType.Double},
                                                                                    {"double", ProviderDataType.Double},
                                                                                    {"real", ProviderDataType.Single},
                                                                                    {"numeric", ProviderDataType.Decimal},
                                                                                    {"decimal", ProviderDataType.Decimal},
                                                                                    {"number", ProviderDataType.Decimal},
                                                                                    {"varchar", ProviderDataType.String},
                                                                                    {"text", ProviderDataType.Memo},
                                                                                    {"varchar2", ProviderDataType.String},
                                                                                    {"char", ProviderDataType.String},
                                                                                    {"nchar", ProviderDataType.String},
                                                                                    {"nvarchar2", ProviderDataType.String},
                                                                                    {"name", ProviderDataType.String},
                                                                                    {"uniqueidentifier", ProviderDataType.Guid},
                                                                                    {"uuid", ProviderDataType.Guid},
                                                                                    {"tsvector", ProviderDataType.String},
                                                                                    {"date", ProviderDataType.Date},
                                                                                    {"timestamp", ProviderDataType.DateTime},
                                                                                    {"time", ProviderDataType.Time},
                                                                                    {"timetz", ProviderDataType.String},
                                                                                    {"timestamptz", ProviderDataType.DateTimeOffset},
                                                                                    {"bool", ProviderDataType.Boolean},
                                                                                    {"boolean", ProviderDataType.Boolean},
                                                                                    {"interval",ProviderDataType.String},
                                                                                    {"bytea",ProviderDataType.Binary},
                                                                                    {"xml", ProviderDataType.Text}};

        /// <summary>
        /// Every read of this property throws. Mapping in this provider goes through dp for type
        /// names and ConvertDataType for PgSqlType numbers instead.
        /// </summary>
        protected override Dictionary<int, ProviderDataType> TypeMapping
        {
            get
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Maps database type to ETL type
        /// </summary>
        /// <param name="providerType">Database type constant</param>
        /// <param name="length"></param>
        /// <param name="precision"></param>
        /// <param name="scale"></param>
        /// <returns>ETL data type</returns>
        protected virtual ProviderDataType GetEtlDataType(string providerType, ref int length, ref int precision, ref int scale)
        {
            ProviderDataType dataType;
            // Names missing from dp fall back by their first character. A name that starts with a
            // double quote maps to Text, and any other, such as "jsonb", maps to String.
            if (!dp.TryGetValue(providerType, out dataType))
            {
                if (providerType.StartsWith("\""))
                    dataType = ProviderDataType.Text;
                else
                    // Unknown type => String
                    dataType = ProviderDataType.String;
            }

            // After the base class adjusts the facets, DateTimeOffset always gets scale 7,
            // whatever scale the column reported.
            dataType = CorrectSSISFacets(dataType, ref length, ref precision, ref scale);
            if (dataType == ProviderDataType.DateTimeOffset)
            {
                scale = 7;
            }
            return dataType;
        }

        /// <summary>
        /// Maps database type to ETL type
        /// </summary>
        /// <param name="providerType">Database type constant</param>
        /// <param name="length"></param>
        /// <param name="precision"></param>
        /// <param name="scale"></param>
        /// <returns>ETL data type</returns>
        protected override ProviderDataType GetEtlDataType(int providerType, ref int length, ref int precision, ref int scale)
        {
            // Used for PgSqlType numbers from the schema table and from query parameters. It
            // applies the same facet correction and DateTimeOffset scale rule as the string
            // overload.
            ProviderDataType dataType = ConvertDataType(providerType);

            dataType = CorrectSSISFacets(dataType, ref length, ref precision, ref scale);
            if (dataType == ProviderDataType.DateTimeOffset)
            {
                scale = 7;
            }
            return dataType;
        }

        private ProviderDataType ConvertDataType(int dataType)
        {
            // Money maps to Memo, and arrays, Json, Xml and Text map to Text. Any PgSqlType not
            // listed, or a number that is not a defined PgSqlType, maps to String.
            switch ((PgSqlType)dataType)
            {
                case PgSqlType.Array:
                    return ProviderDataType.Text;
                case PgSqlType.Boolean:
                    return ProviderDataType.Boolean;
                case PgSqlType.ByteA:
                    return ProviderDataType.Binary;
                case PgSqlType.BigInt:
                    return ProviderDataType.Int64;
                case PgSqlType.SmallInt:
                    return ProviderDataType.Int16;
                case PgSqlType.Int:
                    return ProviderDataType.Int32;
                case PgSqlType.Text:
                case PgSqlType.Json:
                case PgSqlType.Xml:
                    return ProviderDataType.Text;
                case PgSqlType.Real:
                    return ProviderDataType.Single;
                case PgSqlType.Double:
                    return ProviderDataType.Double;
                case PgSqlType.Numeric:
                    return ProviderDataType.Decimal;
                case PgSqlType.Money:
                    return ProviderDataType.Memo;
                case PgSqlType.Date:
                    return ProviderDataType.Date;
                case PgSqlType.Time:
                    return ProviderDataType.Time;
                case PgSqlType.TimeStamp:
                    return ProviderDataType.DateTime;
                case PgSqlType.TimeStampTZ:
                    return ProviderDataType.DateTimeOffset;
                case PgSqlType.Uuid:
                    return ProviderDataType.Guid;
                default:
                    return ProviderDataType.String;
            }
        }
#endregion

        public override object GetValue(DbDataReader reader, int ordinal, ProviderDataType etlType)
        {
            // A timestamp read for a DateTimeOffset column that carries no zone is given offset
            // zero. For example, a stored 10:00 becomes 10:00 +00:00. Any other type is read by
            // the base class.
            if (etlType == ProviderDataType.DateTimeOffset)
            {
                PgSqlDataReader dr = (PgSqlDataReader)reader;
                PgSqlTimeStamp stamp = dr.GetPgSqlTimeStamp(ordinal);
                if (stamp.WithTimeZone)
                    return dr.GetDateTimeOffset(ordinal);
                else
                    return new DateTimeOffset(stamp.Value, TimeSpan.Zero);
            }

            return base.GetValue(reader, ordinal, etlType);
        }

        public override bool NeedSpecificConverter(DataRow schema)
        {
            // The schema row's ProviderType cell must hold an int, or the cast throws. Time-zone
            // timestamps, times and arrays are routed to GetSpecificValue.
            int ProviderType = (int)schema[SchemaTableColumn.ProviderType];
            if (ProviderType == (int)PgSqlType.TimeStampTZ ||
                ProviderType == (int)PgSqlType.Time ||
                schema[SchemaTableColumn.DataType] == typeof(PgSqlArray))
                return true;

            return false;
        }

        public override T GetSpecificValue<T>(DbDataReader reader, int ordinal, int providerType)
        {
            // The reader must be a PgSqlDataReader. The branch is chosen from providerType first,
            // and the array check uses the field's provider-specific type.
            PgSqlDataReader dr = (PgSqlDataReader)reader;

            if (providerType == (int)PgSqlType.TimeStampTZ)
            {
                PgSqlTimeStamp stamp = dr.GetPgSqlTimeStamp(ordinal);
                if (stamp.WithTimeZone)
                {
                    DateTimeOffset value;

                    // If a zoned timestamp cannot be read as DateTimeOffset, the error is
                    // swallowed and DateTimeOffset.MinValue is returned in its place.
                    try
                    {
                        value = dr.GetDateTimeOffset(ordinal);
                    }
                    catch
                    {
                        value = DateTimeOffset.MinValue;
                    }

                    return (T)Convert.ChangeType(value.ToString("o"), typeof(T));
                }
                else
                    return (T)Convert.ChangeType(new DateTimeOffset(stamp.Value, TimeSpan.Zero).ToString("o"), typeof(T));
            }
            else if (providerType == (int)PgSqlType.Time)
            {
                // Time columns are read as TimeSpan values, whose text is converted to T.
                return (T)Convert.ChangeType(dr.GetTimeSpan(ordinal).ToString(), typeof(T));
            }
            else if (dr.GetProviderSpecificFieldType(ordinal) == typeof(PgSqlArray))
            {
                // Arrays are returned as their ToString text, which matches the Text type that
                // ConvertDataType gives arrays.
                return (T)Convert.ChangeType(dr.GetPgSqlArray(ordinal).ToString(), typeof(T));
            }
            else
            {
                return base.GetSpecificValue<T>(reader, ordinal, providerType);
            }
        }

        public override Common.DbLoader CreateLoader()
        {
            // Returns a new PgSqlLoader on each call.
            return new PgSqlLoader();
        }

        public override Common.DbScript CreateScript()
        {
            // Returns a new PgSqlScript on each call.
            return new PgSqlScript();
        }

        public override void DeriveParameters(DbCommand command)
        {
            // The command must be a PgSqlCommand. Parameters are derived by the driver's command
            // builder.
            PgSqlCommandBuilder.DeriveParameters((PgSqlCommand)command);
        }

        /// <summary>
        /// The parameter must be a PgSqlParameter. Its PgSqlType goes through GetEtlDataType(int),
        /// which already applies facet correction and the DateTimeOffset scale. For example,
        /// PgSqlType.TimeStampTZ gives DateTimeOffset. Only the name and the resulting type number
        /// are set on the returned DTO.
        /// </summary>
        protected override QueryParameterDto CreateQueryParameter(DbParameter parameter)
        {
            var par = new QueryParameterDto { Name = parameter.ParameterName };

            int providerType = (int)((PgSqlParameter)parameter).PgSqlType;
            var size = parameter.Size;
            var precision = ((PgSqlParameter)parameter).Precision;
            var scale = ((PgSqlParameter)parameter).Scale;

            var etlType = GetEtlDataType(providerType, ref size, ref precision, ref scale);

            etlType = CorrectSSISFacets(etlType, ref size, ref precision, ref scale);
            if (etlType == ProviderDataType.DateTimeOffset)
            {
                scale = 7;
            }

            par.Type = (int)etlType;

            return par;
        }
    }
}
