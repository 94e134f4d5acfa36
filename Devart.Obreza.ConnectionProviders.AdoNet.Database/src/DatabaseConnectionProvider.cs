/*
 * Gives database connectors a shared catalogue layer. Subclasses supply the type map, restriction
 * arrays, foreign-key SQL and a script factory, and the base turns ADO.NET schema collections and
 * reader schema tables into ObjectDto, FieldDto and RelationDto values. Entry points that take
 * connection properties run through Execute, which opens a connection, retries once on a fresh one
 * after a connection-lost error and always closes it. The overloads taking a DbConnection use the
 * caller's connection as is. Column types go from GetPrividerType to GetEtlDataType, which looks
 * up TypeMapping, and then to CorrectSSISFacets, which clamps length, precision and scale.
 */
namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Net.Sockets;
    using System.Text;

    public abstract class DatabaseConnectionProvider : AdoNetConnectionProvider
    {
        #region protected virtual methods

        /// <summary>
        /// Returns SQL whose rows ReadRelation reads by ordinal (0 name, 2 column, 3 related table,
        /// 4 related column), and child selects the direction. A null or empty result makes
        /// GetRelations return no relations without running a query.
        /// </summary>
        protected abstract string CreateForeignKeysSql(DbConnection connection, string table, bool child);

        /// <summary>
        /// Builds the restriction array passed to DbConnection.GetSchema for the named collection.
        /// GetTableAndViewList passes null schema and object names to list everything.
        /// </summary>
        protected abstract string[] GetRestriction(string collName, string schema, string objectName, DbConnection conn);

        #endregion

        public abstract Devart.Common.DbScript CreateScript();

        public abstract DbProviderFactory ProviderFactory { get; }

        public override DbConnection CreateConnection()
        {
            return ProviderFactory.CreateConnection();
        }

        public override IEnumerable<ObjectDto> GetObjects(PropertiesDto connection, Dictionary<string, string> parameters)
        {
            IEnumerable<ObjectDto> schema = null;
            string key;
            // Only the presence of this key matters and its value is discarded. When it is
            // present, synonyms are listed instead of tables and views.
            if (parameters.TryGetValue(En.d(29), out key))
                schema = Execute(connection, conn => GetSynonymObjectList(conn));
            else
                schema = Execute(connection, conn => GetTableAndViewList(conn));
            // OrderBy uses the default string comparer, so names are sorted culture-sensitively.
            return schema.OrderBy(obj => obj.Name).ToArray();
        }

        /// <summary>
        /// Makes the same choice as the other overload, but on the caller's connection: there is no
        /// retry and the connection is left open.
        /// </summary>
        public override IEnumerable<ObjectDto> GetObjects(DbConnection connection, Dictionary<string, string> parameters)
        {
            IEnumerable<ObjectDto> schema = null;
            string key;
            if (parameters.TryGetValue(En.d(29), out key))
                schema = GetSynonymObjectList(connection);
            else
                schema = GetTableAndViewList(connection);
            return schema.OrderBy(obj => obj.Name).ToArray();
        }

        public override ObjectDto GetObject(PropertiesDto connection, string name, Dictionary<string, string> parameters)
        {
            // Runs inside Execute, so after a first connection-lost error the whole lambda reruns
            // on a new connection, including the catalogue lookup.
            return Execute(connection, conn =>
            {
                ObjectDto descriptor;
                // A name that SqlGenerator reports as unquoted with spaces is read as schema then
                // object. For example, "sales orders" gives schema "sales" and object "orders",
                // and any further space-separated parts are ignored.
                if (SqlGenerator.IsUnquotedWithSpaces(name))
                {
                    var schemaName = name.Split(' ')[0];
                    var objectName = name.Split(' ')[1];
                    var restrictions = GetRestriction(En.d(33), schemaName, objectName, conn);
                    var foundObjects = conn.GetSchema(En.d(33), restrictions).
                        Rows.Cast<DataRow>().Where(delegate(DataRow schm)
                        {
                            // A row without the view-flag column counts as not a view.
                            bool isView = false;
                            if (schm.Table.Columns.Contains(En.d(27)))
                                isView = CastValueFromSchemaTable<bool>(schm[En.d(27)]);
                            // When the type column exists, a row whose type value is 3 is kept
                            // only if it is flagged as a view, and any other row only if it is
                            // not. Without that column every row passes.
                            if (schm.Table.Columns.Contains(En.d(20)))
                            {
                                short type = CastValueFromSchemaTable<short>(schm[En.d(20)]);
                                return type == 3 ? isView : !isView;
                            }
                            else
                            {
                                return true;
                            }
                        }).Select(schema => ProcessTableMetadata(schema, schema.Table.Columns.Contains(En.d(27)) && CastValueFromSchemaTable<bool>(schema[En.d(27)]))).
                        ToList();

                    ObjectDto foundObject = null;
                    if (foundObjects != null && foundObjects.Any())
                        foundObject = foundObjects[0];
                    // Only the name and both property sets of the first match are copied. No match
                    // throws ProviderException with the formatted name.
                    if (foundObject != null)
                        descriptor = new ObjectDto { Name = foundObject.Name, PublicProperties = foundObject.PublicProperties, Properties = foundObject.Properties };
                    else
                        throw new ProviderException(string.Format(En.d(32), name));
                }
                else
                {
                    // The name is used as given, with no catalogue lookup, and the stored property
                    // holds it with quotes removed.
                    descriptor = new ObjectDto();
                    descriptor.Name = name;
                    if (descriptor.Properties == null)
                        descriptor.Properties = new PropertiesDto();
                    descriptor.Properties.Add(En.d(31), SqlGenerator.Unquote(name));
                }
                // Fields are optional, but when they are requested an empty column list is an
                // error, so an object with no readable columns throws ProviderException.
                if (ShouldIncludeFields(parameters))
                {
                    descriptor.Columns = GetColumns(conn, name);
                    if (descriptor.Columns == null || descriptor.Columns.Length == 0)
                        throw new ProviderException(string.Format(En.d(28), name));
                }
                // Parent relations are fetched with child false and child relations with child
                // true, each as its own query through CreateForeignKeysSql.
                if (ShouldIncludeParentRelations(parameters))
                    descriptor.ParentRelations = GetRelations(conn, name, false);
                if (ShouldIncludeChildRelations(parameters))
                    descriptor.ChildRelations = GetRelations(conn, name, true);
                return IncludeQuotedNames(descriptor, parameters, true);
            });
        }

        /// <summary>
        /// Builds the descriptor straight from the name on the caller's connection, with no space
        /// splitting, lookup or retry. Column and relation rules match the other overload.
        /// </summary>
        public override ObjectDto GetObject(DbConnection connection, string name, Dictionary<string, string> parameters)
        {
            ObjectDto descriptor = new ObjectDto();
            descriptor.Name = name;
            if (descriptor.Properties == null)
                descriptor.Properties = new PropertiesDto();
            descriptor.Properties.Add(En.d(17), SqlGenerator.Unquote(name));
            if (ShouldIncludeFields(parameters))
            {
                descriptor.Columns = GetColumns(connection, name);
                if (descriptor.Columns == null || descriptor.Columns.Length == 0)
                    throw new ProviderException(string.Format(En.d(28), name));
            }
            if (ShouldIncludeParentRelations(parameters))
                descriptor.ParentRelations = GetRelations(connection, name, false);
            if (ShouldIncludeChildRelations(parameters))
                descriptor.ChildRelations = GetRelations(connection, name, true);
            return IncludeQuotedNames(descriptor, parameters, true);
        }

        /// <summary>
        /// Describes the result columns of an arbitrary query; name only labels the descriptor and
        /// is not used to run anything.
        /// </summary>
        public override ObjectDto GetQuerySchemaTable(PropertiesDto connection, string name, string query)
        {
            return Execute(connection, conn => {
                ObjectDto descriptor = new ObjectDto();
                descriptor.Name = name;
                if (descriptor.Properties == null)
                    descriptor.Properties = new PropertiesDto();
                descriptor.Properties.Add(En.d(17), SqlGenerator.Unquote(name));
                DataTable schema = null;
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = query;
                    // SchemaOnly gets column metadata without fetching rows. Unlike GetColumns,
                    // KeyInfo is not requested and SortColumnsSchema is not applied, and an empty
                    // column list is returned rather than rejected.
                    using (DbDataReader reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        schema = reader.GetSchemaTable();
                    }
                }
                descriptor.Columns = ProcessColumnsMetadata(schema).ToArray();
                return descriptor;
            });
        }

        #region public virtual methods

        /// <summary>
        /// Returns true for an InvalidOperationException whose inner message starts with a fixed
        /// prefix, a SocketException with error code 10054, or any TimeoutException. Every other
        /// case is decided by IsConnectionLostError.
        /// </summary>
        public virtual bool IsTransientError(Exception ex)
        {
            # region MyRegion
            if (ex is InvalidOperationException && ex.InnerException != null)
            {
                // The inner message is lowered before comparison, so only a prefix stored in lower
                // case can match.
                if (ex.InnerException.Message.ToLower().StartsWith(En.d(26)))
                    return true;
            }
            // A SocketException with any other code still reaches IsConnectionLostError, because
            // the else-if only skips the timeout check.
            if (ex is SocketException)
            {
                if (((SocketException)ex).ErrorCode == 10054)
                    return true;
            }
            else if (ex is TimeoutException)
            {
                return true;
            }
            #endregion
            return IsConnectionLostError(ex);
        }

        /// <summary>
        /// Reads size, precision and scale from a reader schema row, treating null or DBNull as 0.
        /// It then passes them by ref to GetEtlDataType, which may change both the type and these
        /// values.
        /// </summary>
        public override ProviderDataType GetPrividerType(DataRow schema, ref int length, ref int precision, ref int scale)
        {
            // ProviderType and ColumnSize must be boxed int, and precision and scale boxed short;
            // any other boxed type makes these unboxing casts throw InvalidCastException.
            var dataType = (int)schema[SchemaTableColumn.ProviderType];
            var size = schema[SchemaTableColumn.ColumnSize];
            length = size == DBNull.Value || size == null ? 0 : (int)size;
            var numericPrecision = schema[SchemaTableColumn.NumericPrecision];
            precision = numericPrecision != DBNull.Value && numericPrecision != null ? (short)numericPrecision : 0;
            var numericScale = schema[SchemaTableColumn.NumericScale];
            scale = numericScale != DBNull.Value && numericScale != null ? (short)numericScale : 0;

            return GetEtlDataType(dataType, ref length, ref precision, ref scale);
        }

        /// <summary>
        /// Compares the exception's whole message exactly against two fixed texts; inner exceptions
        /// and partial matches are not considered.
        /// </summary>
        public virtual bool IsConnectionLostError(Exception e)
        {
            #region MyRegion
            if (e.Message == En.d(25) ||
                e.Message == En.d(24))
            {
                return true;
            }
            #endregion

            return false;
        }

        #endregion

        #region private/protected methods

        /// <summary>
        /// Unknown provider type codes fall back to Char and so get Char's length rules; for
        /// example, a length of 0 becomes 4000.
        /// </summary>
        protected virtual ProviderDataType GetEtlDataType(int providerType, ref int length, ref int precision, ref int scale)
        {
            ProviderDataType dataType;
            if (!TypeMapping.TryGetValue(providerType, out dataType))
                dataType = ProviderDataType.Char;

            dataType = CorrectSSISFacets(dataType, ref length, ref precision, ref scale);

            return dataType;
        }

        /// <summary>
        /// Maps provider type codes, the ProviderType column of a schema row, to the common types;
        /// each subclass supplies it.
        /// </summary>
        protected abstract Dictionary<int, ProviderDataType> TypeMapping { get; }

        /// <summary>
        /// Clamps length, precision and scale to per-type limits and promotes over-long strings to
        /// their long variants. Types not listed here keep their values unchanged.
        /// </summary>
        protected ProviderDataType CorrectSSISFacets(ProviderDataType dataType, ref int length, ref int precision, ref int scale)
        {
            #region MyRegion
            if (dataType == ProviderDataType.VarChar)
            {
                // For example, length 10000 becomes LongVarChar with the length kept at 10000,
                // while a reported length of 0 or -1 becomes 8000.
                if (length > 8000)
                    dataType = ProviderDataType.LongVarChar;
                else if (length <= 0)
                    length = 8000;
            }
            else if (dataType == ProviderDataType.Char)
            {
                if (length > 4000)
                    dataType = ProviderDataType.LongChar;
                else if (length <= 0)
                    length = 4000;
            }
            else if (dataType == ProviderDataType.BStr)
            {
                // Unlike VarChar and Char, a zero or negative length is left as is here.
                if (length > 8000)
                    dataType = ProviderDataType.LongVarWChar;
            }
            else if (dataType == ProviderDataType.VarNumeric)
            {
                // Precision is kept within 1 to 29 and scale within 0 to 28. If scale still
                // exceeds precision, precision is raised to 29, so precision 10 with scale 12
                // gives precision 29 and scale 12.
                if (precision < 1 || precision > 29)
                    precision = 29; // maximum value
                if (scale < 0)
                    scale = 0;
                else if (scale > 28)
                    scale = 28;
                if (scale > precision)
                    precision = 29;
            }
            else if (dataType == ProviderDataType.Numeric)
            {
                // Follows the VarNumeric rules; for example, precision 0 with scale -3 becomes
                // precision 29 and scale 0.
                if (precision < 1 || precision > 29)
                    precision = 29; // maximum value
                if (scale < 0)
                    scale = 0;
                else if (scale > 28)
                    scale = 28;
                if (scale > precision)
                    precision = 29;
            }
            else if (dataType == ProviderDataType.FileTime)
            {
                // Sets only an upper bound on scale, so negative scales pass through.
                if (scale > 7)
                    scale = 7;
            }
            else if (dataType == ProviderDataType.Currency)
            {
                if (scale > 3)
                    scale = 3;
            }
            else if (dataType == ProviderDataType.Date ||
                    dataType == ProviderDataType.DBDate)
            {
                if (scale > 7)
                    scale = 7;
            }
            else if (dataType == ProviderDataType.Empty ||
                dataType == ProviderDataType.Boolean ||
                dataType == ProviderDataType.Variant ||
                dataType == ProviderDataType.Null)
            {
                // These types carry no numeric facets, so precision and scale are zeroed while
                // length is kept.
                precision = 0;
                scale = 0;
            }
            #endregion

            return dataType;
        }

        /// <summary>
        /// When this returns false, GetTableAndViewList skips the views query.
        /// </summary>
        protected virtual bool IsViewsSupported(DbConnection conn)
        {
            return true;
        }

        /// <summary>
        /// Maps the column name used to read synonym names from the schema table; the base returns
        /// it unchanged.
        /// </summary>
        protected virtual string GetSynonym(string name)
        {
            return name;
        }

        /// <summary>
        /// Applied to the GetColumns schema table before conversion, so its row order becomes the
        /// field order; the base keeps the provider's order.
        /// </summary>
        protected virtual DataTable SortColumnsSchema(DataTable schema)
        {
            return schema;
        }

        /// <summary>
        /// Prefixes the quoted table name with the quoted schema and a separator only when
        /// GetSchemaName returns a non-empty value. The base GetSchemaName returns null, so the
        /// base result has no schema part.
        /// </summary>
        protected virtual string GetFullTableName(DataRow row)
        {
            var schemaName = GetSchemaName(row);
            return string.IsNullOrEmpty(schemaName) ?
                SqlGenerator.Quote(GetTableName(row)) :
                SqlGenerator.Quote(schemaName) + En.d(16) + SqlGenerator.Quote(GetTableName(row));
        }
        
        protected virtual string GetTableName(DataRow row)
        {
            // The cast requires a string value; DBNull throws.
            return (string)row[En.d(15)];
        }

        protected virtual string GetSchemaName(DataRow row)
        {
            return null;
        }

        /// <summary>
        /// Reads column metadata without data by opening the table directly with SchemaOnly and
        /// KeyInfo; KeyInfo supplies the IsKey values used for PrimaryKey.
        /// </summary>
        protected virtual FieldDto[] GetColumns(DbConnection connection, string objectName)
        {
            #region MyRegion
            using (DbCommand cmd = connection.CreateCommand())
            {
            cmd.CommandType = CommandType.TableDirect;
            // The name goes through the connection's SQL generator to form a table name usable
            // with TableDirect.
            cmd.CommandText = GetSqlGenerator(connection).GetValidTableName(objectName);
            DataTable schema = null;
            using (DbDataReader reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo))
            {
                schema = reader.GetSchemaTable();
            }
            return ProcessColumnsMetadata(SortColumnsSchema(schema)).ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Returns one RelationDto per row, in reader order.
        /// </summary>
        protected virtual RelationDto[] GetRelations(DbConnection connection, string name, bool child)
        {
            #region MyRegion
            List<RelationDto> list = new List<RelationDto>();
            using (DbCommand cmd = connection.CreateCommand())
            {
            cmd.CommandText = CreateForeignKeysSql(connection, name, child);
            if (!string.IsNullOrEmpty(cmd.CommandText))
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        RelationDto relationDto = ReadRelation(reader);
                        list.Add(relationDto);
                    }
                }
            }
            }
            #endregion
            return list.ToArray();
        }

        /// <summary>
        /// Ordinal 1 is never read, and a DBNull in ordinals 0, 2, 3 or 4 makes GetString throw.
        /// The related table is stored quoted in RelatedTable and in one property, and unquoted in
        /// another.
        /// </summary>
        protected virtual RelationDto ReadRelation(IDataReader reader)
        {
            RelationDto relationDto = new RelationDto();
            relationDto.Name = reader.GetString(0);
            relationDto.Column = reader.GetString(2);
            relationDto.RelatedTable = SqlGenerator.Quote(reader.GetString(3));
            relationDto.RelatedColumn = reader.GetString(4);
            relationDto.Properties = new PropertiesDto();
            relationDto.Properties.Add(En.d(14), relationDto.RelatedTable);
            relationDto.Properties.Add(En.d(13), reader.GetString(3));
            return relationDto;
        }

        /// <summary>
        /// Each row of the synonym collection becomes an ObjectDto holding only a name, with none
        /// of the properties that tables and views get.
        /// </summary>
        private IEnumerable<ObjectDto> GetSynonymObjectList(DbConnection conn)
        {
            DataTable schema = conn.GetSchema(En.d(30));
            List<ObjectDto> schemaObjectList = new List<ObjectDto>();
            ObjectDto schemaObject = null;
            string colName = GetSynonym(En.d(7));

            foreach (DataRow row in schema.Rows)
            {
                schemaObject = new ObjectDto();
                schemaObject.Name = (string)row[colName];
                schemaObjectList.Add(schemaObject);
            }
            return schemaObjectList;
        }

        private IEnumerable<ObjectDto> GetTableAndViewList(DbConnection conn)
        {
            // Tables are added first with isView false, then views with isView true, each from its
            // own schema collection query; the caller sorts the combined list.
            DataTable schema = conn.GetSchema(En.d(22), GetRestriction(En.d(22), null, null, conn));
            List<ObjectDto> schemaObjectList = new List<ObjectDto>();
            schemaObjectList.AddRange(ProcessTablesMetadata(schema, false));

            if (IsViewsSupported(conn))
            {
                schema = conn.GetSchema(En.d(21), GetRestriction(En.d(21), null, null, conn));
                schemaObjectList.AddRange(ProcessTablesMetadata(schema, true));
            }
            return schemaObjectList;
        }

        /// <summary>
        /// A column counts as computed when any of read-only, auto-increment, expression or one
        /// provider-specific flag is true. A flag whose column is missing from the schema table
        /// counts as false.
        /// </summary>
        private bool IsComputedField(DataRow schemaRow)
        {
            bool p = false, q = false, r = false, s = false;
            if (schemaRow.Table.Columns.Contains(SchemaTableOptionalColumn.IsReadOnly))
                p = CastValueFromSchemaTable<bool>(schemaRow[SchemaTableOptionalColumn.IsReadOnly]);
            if (schemaRow.Table.Columns.Contains(SchemaTableOptionalColumn.IsAutoIncrement))
                q = CastValueFromSchemaTable<bool>(schemaRow[SchemaTableOptionalColumn.IsAutoIncrement]);
            if (schemaRow.Table.Columns.Contains(SchemaTableColumn.IsExpression))
                r = CastValueFromSchemaTable<bool>(schemaRow[SchemaTableColumn.IsExpression]);
            if (schemaRow.Table.Columns.Contains(En.d(5)))
                s = CastValueFromSchemaTable<bool>(schemaRow[En.d(5)]);
            return p || q || r || s;
        }

        /// <summary>
        /// Processes the schema table returned by the data provider to a list of ObjectDto
        /// </summary>
        /// <param name="schema">Query result schema</param>
        /// <param name="isView">SchemaObject is View</param>
        /// <returns>ObjectDto List</returns>
        private List<ObjectDto> ProcessTablesMetadata(DataTable schema, bool isView)
        {
            List<ObjectDto> list = new List<ObjectDto>();
            foreach (DataRow row in schema.Rows)
            {
                // The base ProcessTableMetadata never returns null, but overrides may, and such
                // rows are skipped.
                ObjectDto obj = ProcessTableMetadata(row, isView);
                if (obj != null)
                    list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// Builds a list entry: the quoted full name as Name, plus properties for kind, bare table
        /// name, schema (only when non-empty), and the singular and plural forms of the name.
        /// </summary>
        protected virtual ObjectDto ProcessTableMetadata(DataRow row, bool isView)
        {
            ObjectDto descriptor = new ObjectDto();
            descriptor.Properties = new PropertiesDto();
            descriptor.Name = GetFullTableName(row);

            descriptor.Properties.Add(En.d(11), isView ? En.d(10) : En.d(17));
            descriptor.Properties.Add(En.d(17), GetTableName(row));
            var schemaName = GetSchemaName(row);
            if (!string.IsNullOrEmpty(schemaName))
                descriptor.Properties.Add(En.d(9), schemaName);

            var objectName = SqlGenerator.Quote(GetTableName(row));
            // When quoting yields a quoted identifier, the bare name is converted and then
            // requoted, so quote characters never reach singularizer or pluralizer. Otherwise the
            // name is converted as is.
            var isQuoted = SqlGenerator.IsQuoted(objectName);
            descriptor.Properties.Add(En.d(4), (isQuoted ? SqlGenerator.Quote(singularizer.Convert(SqlGenerator.Unquote(objectName))) : singularizer.Convert(objectName)));
            descriptor.Properties.Add(En.d(8), (isQuoted ? SqlGenerator.Quote(pluralizer.Convert(SqlGenerator.Unquote(objectName))) : pluralizer.Convert(objectName)));

            descriptor.PublicProperties = new PropertiesDto();
            descriptor.PublicProperties[En.d(1)] = isView ? En.d(0) : En.d(2);
            return descriptor;
        }

        /// <summary>
        /// Produces one FieldDto per schema row in row order; overriding GetEtlDataType or
        /// TypeMapping changes the type and facets of every field.
        /// </summary>
        private List<FieldDto> ProcessColumnsMetadata(DataTable schema)
        {
            List<FieldDto> list = new List<FieldDto>();
            foreach (DataRow row in schema.Rows)
            {
                FieldDto field = new FieldDto();
                field.Name = (string)row[SchemaTableColumn.ColumnName];
                field.Nullable = CastValueFromSchemaTable<bool>(row[SchemaTableColumn.AllowDBNull]);
                field.PrimaryKey = CastValueFromSchemaTable<bool>(row[SchemaTableColumn.IsKey]);
                // Computed columns are neither creatable nor updatable, and Required follows from
                // that. An auto-increment NOT NULL column gets Required false, while a plain NOT
                // NULL column gets Required true.
                var isComputedColumn = IsComputedField(row);
                field.Createable = !isComputedColumn;
                field.Updateable = !isComputedColumn;
                field.Required = field.Createable && !field.Nullable;
                field.Properties = new PropertiesDto();

                int length = 0, precision = 0, scale = 0;

                var dataType = GetPrividerType(row, ref length, ref precision, ref scale);
                field.DataType = dataType;
                // Keeps the raw provider type code as decimal text, before any mapping.
                field.NativeType = Convert.ToString((int)row[SchemaTableColumn.ProviderType]);
                field.Length = length;
                field.Precision = precision;
                field.Scale = scale;
                field.PublicProperties = new PropertiesDto();
                field.PublicProperties[En.d(6)] = isComputedColumn;
                list.Add(field);
            }
            return list;
        }

        /// <summary>
        /// Runs func on a connection opened from the given properties and always closes it
        /// afterwards. The first failure that IsConnectionLostError accepts discards the
        /// connection, opens a new one and reruns func from the start. Any later failure, or any
        /// other kind of failure, is wrapped in ProviderException.
        /// </summary>
        protected T Execute<T>(PropertiesDto connection, Func<DbConnection, T> func)
        {
            bool reopenPermited = true;
            DbConnection conn = OpenConnection(connection);
            try
            {
                T res;
                while (true)
                {
                    try
                    {
                        res = func(conn);
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (reopenPermited && IsConnectionLostError(ex))
                        {
                            reopenPermited = false;
                            try
                            {
                                // Errors while closing the broken connection are swallowed so that
                                // the reopen still happens.
                                if (conn != null)
                                {
                                    conn.Close();
                                    conn.Dispose();
                                }
                            }
                            catch
                            {
                                // ignore
                            }
                            conn = OpenConnection(connection);
                        }
                        else
                        {
                            // IsFatal is true only for a connection-lost error that arrives after
                            // the single retry has been used.
                            throw new ProviderException(ex.Message, ex) { IsFatal = IsConnectionLostError(ex) };
                        }
                    }
                }

                return res;
            }
            finally
            {
                // Closes whichever connection is current, which after a retry is the reopened one.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
        #endregion
    }
}
