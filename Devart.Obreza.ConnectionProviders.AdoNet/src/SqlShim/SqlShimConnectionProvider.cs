/*
 * Adapts a schema-describing ADO.NET connection to the provider model: it builds connection
 * strings, reads tables, columns, relations and enum values through DbConnection.GetSchema, and
 * converts the rows into ObjectDto, FieldDto and RelationDto objects. GetObject drives most of the
 * work, calling CreateObject, then GetColumns (which calls CreateField for each row), then
 * GetObjectEnums, then GetRelations, with each step gated by the request parameters. Every type
 * conversion goes through the shared static typeMap, followed by the same length rule that turns
 * long strings into Text and long binaries into Blob. DbExceptions from schema or command calls
 * are rethrown as ProviderException with the original as inner exception.
 */
using Devart.Data;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.SqlShim.SQLGenerators;
using Devart.Obreza.ConnectionProviders.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Devart.Obreza.ConnectionProviders.AdoNet.SqlShim
{
    public abstract class SqlShimConnectionProvider : AdoNetConnectionProvider, ISqlShimConnectionProvider
    {
        #region Fields

        /// <summary>
        /// Maps DbType to ProviderDataType; fixed-length and variable-length string types share a
        /// target. A DbType that is not listed here, such as DbType.Object, makes every lookup of
        /// this map in the class throw ProviderException.
        /// </summary>
        private static readonly Dictionary<DbType, ProviderDataType> typeMap = new Dictionary<DbType, ProviderDataType>()
        {
            { DbType.SByte, ProviderDataType.SByte },
            { DbType.Int16, ProviderDataType.Int16 },
            { DbType.Int32, ProviderDataType.Int32 },
            { DbType.Int64, ProviderDataType.Int64 },
            { DbType.Byte,ProviderDataType.Byte },
            { DbType.UInt16, ProviderDataType.UInt16 },
            { DbType.UInt32, ProviderDataType.UInt32 },
            { DbType.UInt64, ProviderDataType.UInt64 },
            { DbType.Single, ProviderDataType.Single },
            { DbType.Double, ProviderDataType.Double },
            { DbType.Decimal, ProviderDataType.Decimal },
            { DbType.Boolean, ProviderDataType.Boolean },
            { DbType.String, ProviderDataType.String },
            { DbType.StringFixedLength, ProviderDataType.String },
            { DbType.AnsiString, ProviderDataType.AnsiString },
            { DbType.AnsiStringFixedLength, ProviderDataType.AnsiString },
            { DbType.Binary, ProviderDataType.Binary },
            { DbType.Date, ProviderDataType.Date },
            { DbType.DateTime, ProviderDataType.DateTime },
            { DbType.DateTimeOffset, ProviderDataType.DateTimeOffset },
            { DbType.Time, ProviderDataType.Time },
            { DbType.Guid, ProviderDataType.Guid },
            { DbType.Currency, ProviderDataType.Currency },
        };

        #endregion Fields

        #region Properties

        /// <summary>
        /// Subclasses name their audit columns; GetObject publishes the created and modified names
        /// as object properties only when they are non-empty.
        /// </summary>
        public abstract string CreatedDateColumn { get; }
        public abstract string ModifiedDateColumn { get; }
        public abstract string ModifiedUserColumn { get; }

        #endregion Properties

        #region Methods

        public abstract string GenerateSelectDeleted(string table, DateTime startDate, bool startInclusive, DateTime endDate, bool endInclusive, object excludeUserId = null);

        /// <summary>
        /// By default a change of connection properties never asks for the metadata cache to be
        /// cleared.
        /// </summary>
        public virtual bool NeedClearMetadataCache(PropertiesDto oldParameters, PropertiesDto newParameters)
        {
            return false;
        }

        public abstract HashSet<string> GetColumnsToExcludeFromComparison();

        protected abstract SqlShimConnectionStringBuilder CreateConnectionStringBuilder(PropertiesDto connection);
        #endregion Methods
        public override int DateProviderType
        {
            get
            {
                return 5;
            }
        }
        public override int TimeProviderType
        {
            get
            {
                return 17;
            }
        }
        public override ISQLGenerator SqlGenerator
        {
            get
            {
                return SqlShimSQLGenerator.Instance;
            }
        }
        /// <summary>
        /// The connection argument is ignored; every caller gets the same generator returned by
        /// SqlGenerator.
        /// </summary>
        public ISQLGenerator GetSqlGenerator(DbConnection connection)
        {
            return SqlGenerator;
        }
        /// <summary>
        /// Null by default, so GetObject adds no DeletedColumnName property unless a subclass
        /// overrides this.
        /// </summary>
        public virtual string IsDeletedColumn
        {
            get
            {
                return null;
            }
        }
        public virtual string[] AccountSpecificColumns
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Returning null here and from GetBlobExtensionColumn means GetColumns adds no blob naming
        /// properties to Blob fields.
        /// </summary>
        public virtual string GetBlobNameColumn(ObjectDto table, FieldDto blobColumn)
        {
            return null;
        }
        public virtual string GetBlobExtensionColumn(ObjectDto table, FieldDto blobColumn)
        {
            return null;
        }
        /// <summary>
        /// Starts from the subclass-built builder and adds optional keys before forcing pooling off
        /// and UTC dates on. These two settings are applied last, so they override anything
        /// CreateConnectionStringBuilder set.
        /// </summary>
        public override string GetConnectionString(PropertiesDto connection)
        {
            var ossBuilder = CreateConnectionStringBuilder(connection);

            if (connection.GetOrDefault<int>("DownloadRequestTimeoutMins", -1) > -1)
            {
                var downloadId = connection.GetOrDefault<string>("DownloadId", null);
                if (!string.IsNullOrEmpty(downloadId))
                {
                    string downloadRequestTimeout = null;

                    var timeoutString = ConfigurationManager.AppSettings["core:DownloadSessionTimeoutMins"];
                    if (!string.IsNullOrEmpty(timeoutString))
                    {
                        downloadRequestTimeout = string.Format("ss_timeout={0};SS_CallbackUri=download://localhost/{1}", timeoutString, downloadId);
                    }

                    if (!string.IsNullOrEmpty(downloadRequestTimeout))
                    {
                        ossBuilder["Extended Properties"] = downloadRequestTimeout;
                    }
                }
            }

            var adPoolName = connection.GetOrDefault<string>("AdPoolName", null);
            if (!string.IsNullOrEmpty(adPoolName))
            {
                ossBuilder["ad_account_pool"] = adPoolName;
            }

            // The OAuth2 key is added only when both the app setting and the token manager key are
            // non-empty; otherwise the builder keeps whatever value it already had.
            var oAuth2TokenLibraryPath = ConfigurationManager.AppSettings["core:OAuth2TokenLibraryPath"];
            if (!string.IsNullOrEmpty(oAuth2TokenLibraryPath))
            {
                var tokenManagerKey = GetTokenManagerKey(connection);
                if (!string.IsNullOrEmpty(tokenManagerKey))
                {
                    ossBuilder["oauth2_provider_path"] = string.Format("ss_timeout={0};SS_CallbackUri=download://localhost/{1}", oAuth2TokenLibraryPath, tokenManagerKey);
                }
            }

            ossBuilder.Pooling = false;
            ossBuilder.UtcDates = true;

            return ossBuilder.ToString();
        }

        /// <summary>
        /// Override point for the token manager key; by default it reuses DownloadId, so without a
        /// download id no OAuth2 setting is added.
        /// </summary>
        protected virtual string GetTokenManagerKey(PropertiesDto connection)
        {
            return connection.GetOrDefault<string>("DownloadId", null);
        }

        /// <summary>
        /// Lists every table row without fields or relations; the result array is index-aligned
        /// with the schema rows.
        /// </summary>
        public override IEnumerable<ObjectDto> GetObjects(DbConnection connection, Dictionary<string, string> parameters)
        {
            try
            {
                // Tables
                var tableTable = connection.GetSchema("Tables");

                var result = new ObjectDto[tableTable.Rows.Count];
                for (var i = 0; i < result.Length; i++)
                {
                    var row = tableTable.Rows[i];
                    var item = CreateObject(row);
                    if (item.Properties == null) item.Properties = new PropertiesDto();
                    // Singular and plural forms are stored before IncludeQuotedNames runs, so they
                    // are derived from the raw table name.
                    item.Properties.Add("TableName", SqlShimConnectionProvider.singularizer.Convert(item.Name));
                    item.Properties.Add("TableNamePlural", SqlShimConnectionProvider.pluralizer.Convert(item.Name));
                    result[i] = IncludeQuotedNames(item, parameters, false);
                }

                return result;
            }
            catch (DbException exception)
            {
                throw new ProviderException(exception.Message, exception);
            }
        }

        public override ObjectDto GetObject(DbConnection connection, string name, Dictionary<string, string> parameters)
        {
            try
            {
                // The name is the only restriction. Anything other than exactly one matching row,
                // whether zero or several, is reported as not found.
                var table = connection.GetSchema("Tables", new[] { name });

                if (table.Rows.Count != 1) throw new ProviderException($"Object {name} not found");

                var item = CreateObject(table.Rows[0]);

                if (ConnectionProvider.ShouldIncludeFields(parameters))
                {
                    item.Columns = GetColumns(connection, item);
                    // Enums must be loaded after the columns because FillEnums attaches values to
                    // the FieldDto objects in item.Columns.
                    GetObjectEnums(connection, item);
                }

                if (ConnectionProvider.ShouldIncludeParentRelations(parameters))
                {
                    item.ParentRelations = GetRelations(connection, name, false);
                }

                if (ConnectionProvider.ShouldIncludeChildRelations(parameters))
                {
                    item.ChildRelations = GetRelations(connection, name, true);
                }
                item.Properties.Add("HasTruncateTable", true);
                if (!string.IsNullOrEmpty(CreatedDateColumn))
                {
                    item.Properties.Add("CreatedDateColumnName", CreatedDateColumn);
                }
                if (!string.IsNullOrEmpty(ModifiedDateColumn))
                {
                    item.Properties.Add("ModifiedDateColumnName", ModifiedDateColumn);
                }
                if (!string.IsNullOrEmpty(IsDeletedColumn))
                {
                    item.Properties.Add("DeletedColumnName", IsDeletedColumn);
                }

                return IncludeQuotedNames(item, parameters, false);
            }
            catch (DbException exception)
            {
                throw new ProviderException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Opens its own connection and reads only result metadata: SchemaOnly returns no data
        /// rows, and KeyInfo makes the IsKey column meaningful. Relations are set to empty arrays
        /// rather than left null.
        /// </summary>
        public override ObjectDto GetQuerySchemaTable(PropertiesDto connection, string name, string query)
        {
            try
            {
                using (var ossConnection = OpenConnection(connection))
                {
                    var table = new ObjectDto
                    {
                        Name = name
                    };

                    DataTable schemaTable = null;

                    var command = ossConnection.CreateCommand();
                    command.CommandText = query;
                    using (var reader = command.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo))
                    {
                        schemaTable = reader.GetSchemaTable();
                    }

                    table.Columns = GetFieldsDto(schemaTable).ToArray();
                    table.ParentRelations = new RelationDto[0];
                    table.ChildRelations = new RelationDto[0];

                    return table;
                }
            }
            catch (DbException exception)
            {
                throw new ProviderException(exception.Message, exception);
            }
        }

        /// <summary>
        /// ColumnSize, NumericPrecision and NumericScale are returned through the ref arguments,
        /// with -1 standing for a null or DBNull value. The type then goes through the same size
        /// rule as FixFieldDataType. For example, String with a length of 4000 stays String, 4001
        /// or -1 becomes Text, and Binary with a length of 8000 stays Binary while 0 becomes Blob.
        /// </summary>
        public override ProviderDataType GetPrividerType(DataRow schema, ref int length, ref int precision, ref int scale)
        {
            var providerType = (int)schema[SchemaTableColumn.ProviderType];
            var tmpObj = schema[SchemaTableColumn.ColumnSize];
            length = (tmpObj == DBNull.Value || tmpObj == null) ? -1 : (int)tmpObj;
            tmpObj = schema[SchemaTableColumn.NumericPrecision];
            precision = tmpObj == DBNull.Value || tmpObj == null ? -1 : (short)tmpObj;
            tmpObj = schema[SchemaTableColumn.NumericScale];
            scale = tmpObj == DBNull.Value || tmpObj == null ? -1 : (short)tmpObj;

            ProviderDataType result;

            if (!typeMap.TryGetValue((DbType)providerType, out result))
            {
                throw new ProviderException(string.Format("Unsupported provider type [{0}]", providerType));
            }
            if (result == ProviderDataType.String)
            {
                if (length <= 0 || length > 4000)
                {
                    result = ProviderDataType.Text;
                }
            }
            else if (result == ProviderDataType.Binary)
            {
                if (length <= 0 || length > 8000)
                {
                    result = ProviderDataType.Blob;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds fields from a reader schema table. Unlike CreateField, this marks nothing as
        /// required, createable or updateable, and gives each field an empty property set.
        /// </summary>
        private List<FieldDto> GetFieldsDto(DataTable table)
        {
            var result = new List<FieldDto>();
            foreach (DataRow row in table.Rows)
            {
                var item = new FieldDto
                {
                    Name = (string)row[SchemaTableColumn.ColumnName],
                    PrimaryKey = CastValueFromSchemaTable<bool>(row[SchemaTableColumn.IsKey]),
                    Nullable = CastValueFromSchemaTable<bool>(row[SchemaTableColumn.AllowDBNull]),
                    Required = false,
                    Createable = false,
                    Updateable = false,
                    Properties = new PropertiesDto() { },
                    Length = CastValueFromSchemaTable<int>(row[SchemaTableColumn.ColumnSize]),
                    Precision = CastValueFromSchemaTable<int>(row[SchemaTableColumn.NumericPrecision]),
                    Scale = CastValueFromSchemaTable<int>(row[SchemaTableColumn.NumericScale])
                };
                // The provider type column is unboxed as int and read as a DbType, so it has to
                // hold DbType values for the typeMap lookup to succeed.
                var rowType = (DbType)(int)row[SchemaTableColumn.ProviderType];
                if (!typeMap.TryGetValue(rowType, out ProviderDataType providerDataType))
                {
                    throw new ProviderException(string.Format("Unsupported provider type [{0}]", rowType));
                }
                item.DataType = providerDataType;
                FixFieldDataType(item);
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Opens a dedicated connection and returns the result of SELECT USER as a string.
        /// </summary>
        protected string GetUserInternal(PropertiesDto connection)
        {
            try
            {
                using (var ossConnection = OpenConnection(connection))
                {
                    using (var command = ossConnection.CreateCommand())
                    {
                        command.CommandText = "SELECT USER";
                        return command.ExecuteScalar().ToString();
                    }
                }
            }
            catch (DbException exception)
            {
                throw new ProviderException(exception.Message, exception);
            }
        }

        /// <summary>
        /// IsView is copied into both the internal and the public property sets. GetObjects and
        /// GetObject then add more entries to Properties, so Properties must not be null.
        /// </summary>
        protected virtual ObjectDto CreateObject(DataRow row)
        {
            return new ObjectDto
            {
                Name = (string)row["TABLE_NAME"],
                Createable = (bool)row["IS_INSERTABLE"],
                Updateable = (bool)row["IS_UPDATABLE"],
                Deletable = (bool)row["IS_DELETABLE"],
                Queryable = (bool)row["IS_QUERYABLE"],
                Properties = new PropertiesDto()
                {
                    {"IsView", (bool)row["IS_VIEW"] }
                },
                PublicProperties = new PropertiesDto()
                {
                    { "IsView", (bool)row["IS_VIEW"] }
                }
            };
        }

        /// <summary>
        /// Converts one Columns schema row into a FieldDto. Boolean columns are unboxed directly,
        /// so the schema must supply real booleans; the size columns go through Convert.ToInt32.
        /// </summary>
        protected virtual FieldDto CreateField(DataRow row)
        {
            var item = new FieldDto
            {
                Name = (string)row["COLUMN_NAME"],
                Length = Convert.ToInt32(row["CHARACTER_MAXIMUM_LENGTH"]),
                Scale = Convert.ToInt32(row["COLUMN_SCALE"]),
                Precision = Convert.ToInt32(row["COLUMN_PRECISION"]),
                PrimaryKey = (bool)row["IS_PRIMARYKEY"],
                Nullable = (bool)row["IS_NULLABLE"],
                Required = (bool)row["IS_REQUIRED"],
                Createable = (bool)row["IS_INSERTABLE"],
                Updateable = (bool)row["IS_UPDATABLE"],
                Sortable = (bool)row["IS_SORTABLE"],
                Filterable = (bool)row["IS_FILTERABLE"],
                Custom = (bool)row["CUSTOM_COLUMN"],
                MultiEnum = (bool)row["IS_MULTI_ENUM"],
            };

            var rowType = (DbType)(int)row[SchemaTableColumn.ProviderType];
            if (!typeMap.TryGetValue(rowType, out ProviderDataType type))
            {
                throw new ProviderException(string.Format("Unsupported provider type [{0}]", rowType));
            }
            item.DataType = type;

            FixFieldDataType(item);

            // Identity columns get an IsIDColumn flag in Properties, which is created only when
            // needed.
            var isIdentity = (bool)row["IS_IDENTITY"];
            if (isIdentity)
            {
                if (item.Properties == null) item.Properties = new PropertiesDto();
                item.Properties.Add("IsIDColumn", true);
            }

            // A read-only column, whether read-only on edit or read-only as a key, is still marked
            // Updateable. ReadOnlyPK records which of the two cases applies.
            if ((bool)row["IS_RONLY_EDIT"] || (bool)row["IS_RONLY_PK"])
            {
                if (item.Properties == null) item.Properties = new PropertiesDto();
                item.Properties.Add("ReadOnly", true);
                item.Properties.Add("ReadOnlyPK", (bool)row["IS_RONLY_PK"]);
                item.Updateable = true;
            }

            // A nested FOREIGNKEYS table makes this a composite field, and its rows are converted
            // recursively with the same rules. IS_ARRAY is read only in this case, so IsArray
            // keeps its default value for plain columns.
            if (row["FOREIGNKEYS"] != DBNull.Value && row["FOREIGNKEYS"] != null)
            {
                item.IsArray = (bool)row["IS_ARRAY"];
                var table = (DataTable)row["FOREIGNKEYS"];
                item.NestedColumns = new FieldDto[table.Rows.Count];
                var i = 0;
                foreach (DataRow nestedRow in table.Rows)
                {
                    var nestedField = CreateField(nestedRow);
                    item.NestedColumns[i] = nestedField;
                    i++;
                }
            }

            // Replaces any existing public properties, and is built after the read-only step so
            // that the published Updateable value includes it.
            item.PublicProperties = new PropertiesDto()
            {
                { "IsArray", item.IsArray },
                { "Orientation", (bool)row["IS_ROW"] },
                { "MultiEnum", item.MultiEnum },
                { "Createable", item.Createable },
                { "Updateable", item.Updateable },
                { "Custom", item.Custom },
                { "IsIDColumn", isIdentity }
            };

            return item;
        }

        /// <summary>
        /// RelatedColumns is set only when the schema has a PKCOLUMNS column holding a non-empty
        /// string array; for example, {"Id","Region"} becomes "Id;Region".
        /// </summary>
        protected virtual RelationDto CreateRelation(DataRow row)
        {
            var item = new RelationDto
            {
                Name = (string)row["FK_NAME"],
                Column = (string)row["FKCOLUMN_NAME"],
                RelatedTable = (string)row["PKTABLE_NAME"],
                RelatedColumn = (string)row["PKCOLUMN_NAME"],
                Properties = new PropertiesDto()
                {
                    {"UkRelation", (bool)row["UK_RELATION"] },
                },
            };

            if (row.Table.Columns.Contains("PKCOLUMNS"))
            {
                var schemaColumns = row["PKCOLUMNS"] as string[];
                if (schemaColumns != null && schemaColumns.Length > 0)
                {
                    item.Properties["RelatedColumns"] = string.Join(";", schemaColumns);
                }
            }

            return item;
        }

        protected virtual EnumValueDto CreateEnumValue(DataRow row)
        {
            return new EnumValueDto
            {
                Value = (string)row["VALUE_NAME"]
            };
        }

        /// <summary>
        /// The parameter's DbType is mapped through typeMap and stored as the integer value of
        /// ProviderDataType; unmapped types throw.
        /// </summary>
        protected override QueryParameterDto CreateQueryParameter(DbParameter parameter)
        {
            var item = new QueryParameterDto
            {
                Name = parameter.ParameterName
            };
            ProviderDataType dataType;
            if (!typeMap.TryGetValue(parameter.DbType, out dataType))
            {
                throw new ProviderException(string.Format("Unsupported type: [{0}]", parameter.DbType));
            }
            item.Type = (int)dataType;
            return item;
        }

        private FieldDto[] GetColumns(DbConnection connection, ObjectDto tableSchema)
        {
            // The object name is the first restriction. Rows are converted in order, and fields
            // typed Blob after FixFieldDataType are offered to the blob naming hooks.
            var columnsTable = connection.GetSchema("Columns", new string[] { tableSchema.Name, null, "FieldName", null });

            var result = new FieldDto[columnsTable.Rows.Count];
            for (var i = 0; i < result.Length; i++)
            {
                var row = columnsTable.Rows[i];
                var field = CreateField(row);

                if (field.DataType == ProviderDataType.Blob)
                {
                    var blobNameColumn = GetBlobNameColumn(tableSchema, field);
                    var blobExtensionColumn = GetBlobExtensionColumn(tableSchema, field);

                    if (!string.IsNullOrEmpty(blobNameColumn) || !string.IsNullOrEmpty(blobExtensionColumn))
                    {
                        if (field.Properties == null) field.Properties = new PropertiesDto();
                        if (!string.IsNullOrEmpty(blobNameColumn))
                        {
                            field.Properties.Add("BlobNameColumn", blobNameColumn);
                        }
                        if (!string.IsNullOrEmpty(blobExtensionColumn))
                        {
                            field.Properties.Add("BlobExtColumn", blobExtensionColumn);
                        }
                    }
                }

                result[i] = field;
            }
            return result;
        }

        /// <summary>
        /// Groups enum rows by COLUMN_NAME, keeping row order within each column, then attaches
        /// them to matching fields. When no rows come back, the columns are left untouched.
        /// </summary>
        private void GetObjectEnums(DbConnection connection, ObjectDto tableSchema)
        {
            var enumsTable = connection.GetSchema("TableEnums", new string[] { tableSchema.Name });
            if (enumsTable.Rows.Count == 0)
            {
                return;
            }

            var tableEnums = new Dictionary<string, List<EnumValueDto>>();

            foreach (DataRow row in enumsTable.Rows)
            {
                var columnName = (string)row["COLUMN_NAME"];
                List<EnumValueDto> columnEnums = null;
                if (!tableEnums.TryGetValue(columnName, out columnEnums))
                {
                    tableEnums[columnName] = columnEnums = new List<EnumValueDto>();
                }
                var enumValue = CreateEnumValue(row);
                columnEnums.Add(enumValue);
            }

            FillEnums(tableEnums, tableSchema.Columns, null);
        }

        /// <summary>
        /// Matches enum keys against column paths joined with dots. It descends into nested columns
        /// only when the parent path itself has no entry. For example, the key "Address.City" is
        /// found by visiting Address, which has no entry, and then its nested City.
        /// </summary>
        private static void FillEnums(Dictionary<string, List<EnumValueDto>> enums, FieldDto[] columns, string prefixName)
        {
            foreach (var column in columns)
            {
                var fullColumnName = string.IsNullOrEmpty(prefixName) ? column.Name : prefixName + "." + column.Name;
                List<EnumValueDto> columnEnums = null;
                if (!enums.TryGetValue(fullColumnName, out columnEnums))
                {
                    if (column.NestedColumns != null && column.NestedColumns.Length > 0)
                    {
                        FillEnums(enums, column.NestedColumns, fullColumnName);
                    }
                }
                else
                {
                    column.EnumValues = columnEnums.ToArray();
                }
            }
        }

        /// <summary>
        /// Chooses the ChildRelations or ParentRelations schema collection by the flag, with the
        /// object name as the only restriction.
        /// </summary>
        private RelationDto[] GetRelations(DbConnection connection, string objectName, bool isChildRelations)
        {
            var relationsTable = connection.GetSchema(isChildRelations ? "ChildRelations" : "ParentRelations", new string[] { objectName });

            var result = new RelationDto[relationsTable.Rows.Count];
            for (var i = 0; i < result.Length; i++)
            {
                var row = relationsTable.Rows[i];
                var relation = CreateRelation(row);
                result[i] = relation;
            }
            return result;
        }

        /// <summary>
        /// Applies the same size rule as GetPrividerType to a field already typed: strings outside
        /// 1 to 4000 become Text, and binaries outside 1 to 8000 become Blob.
        /// </summary>
        private void FixFieldDataType(FieldDto field)
        {
            if (field.DataType == ProviderDataType.String)
            {
                if (field.Length <= 0 || field.Length > 4000)
                {
                    field.DataType = ProviderDataType.Text;
                }
            }
            else if (field.DataType == ProviderDataType.Binary)
            {
                if (field.Length <= 0 || field.Length > 8000)
                {
                    field.DataType = ProviderDataType.Blob;
                }
            }
        }
    }
}
