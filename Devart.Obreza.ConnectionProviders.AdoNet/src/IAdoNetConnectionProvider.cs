/*
 * Declares what an ADO.NET-based connection provider must offer: turning a PropertiesDto into a
 * connection string or an opened DbConnection, creating commands and loaders, mapping CLR types
 * and reader values to ProviderDataType, and reading object metadata. SQL text is built separately
 * through ISQLGenerator, which is available either as a provider-wide property or for a given open
 * connection. Two enums with fixed numeric values close the file.
 */
using System.Collections.Generic;
using Devart.Data;
using System.Data.Common;
using Devart.Common;
using Devart.Obreza.ConnectionProviders.Models;

namespace Devart.Obreza.ConnectionProviders.AdoNet
{
    public interface IAdoNetConnectionProvider : IConnectionProvider
    {
        ISQLGenerator SqlGenerator { get; }
        /// <summary>
        /// Because it takes the DbConnection, an implementation can return a generator chosen for
        /// that connection instead of the fixed SqlGenerator.
        /// </summary>
        ISQLGenerator GetSqlGenerator(DbConnection connection);
        int DateProviderType { get; }
        int TimeProviderType { get; }
        string GetConnectionString(PropertiesDto connection);
        Dictionary<string, object> GetExtraProperties(PropertiesDto connection);
        AdoNetProvider ProviderType { get; }
        DbConnection OpenConnection(PropertiesDto connection);
        /// <summary>
        /// The default of false comes from this declaration when the call is made through the
        /// interface; a default declared on an implementing class applies only to calls made
        /// through the class type.
        /// </summary>
        DbCommand CreateCommand(DbConnection connection, bool enableBulkQuery = false);
        Devart.Common.DbLoader CreateLoader();
        ProviderDataType TypeToEtlType(System.Type type, string providerTypeName);
        /// <summary>
        /// etlType has the type that TypeToEtlType returns, so a caller can map each column once
        /// and pass the result for every row.
        /// </summary>
        object GetValue(System.Data.Common.DbDataReader reader, int ordinal, ProviderDataType etlType);
        IEnumerable<QueryParameterDto> DeriveSqlParameters(PropertiesDto connection, string sql);
        bool LowerCaseIdentifiersOnly { get; }
        bool SupportsReturning { get; }
        ObjectDto GetQuerySchemaTable(PropertiesDto connection, string name, string query);
        IEnumerable<ObjectDto> GetObjects(DbConnection connection, Dictionary<string, string> parameters);
        ObjectDto GetObject(DbConnection connection, string name, Dictionary<string, string> parameters);
    }
    
    
    public interface ISQLGenerator
    {
        string Quote(string name);
        string Unquote(string name);
        bool IsQuoted(string name);
        /// <summary>
        /// Being generic, it accepts any sequence of items together with a function that turns an
        /// item into statement text.
        /// </summary>
        string GetScript<T>(System.Func<T, string> getStatement, IEnumerable<T> args);
        /// <summary>
        /// The default of true is bound at the call site in the same way as enableBulkQuery on
        /// CreateCommand.
        /// </summary>
        string GetCreateTableText(ObjectDto table, bool withRelations = true);
        string GetRenameTableText(string sourceName, string targetName);
        string GetDropTableText(ObjectDto table);
        string GetFK_AddText(string childTableName, RelationDto relation);
        string GetFK_GetNameText(string childTableName, RelationDto relation);
        string GetFK_DropText(string childTableName, string constraintName);
        string GetUK_AddText(ObjectDto table, FieldDto[] columns);
        string GetTruncateTableText(ObjectDto table);
        /// <summary>
        /// With params, callers can pass values inline or as an array; passing no values gives an
        /// empty array, not null.
        /// </summary>
        string GenerateCallStatement(string procName, params object[] values);
        string GenerateSelectStatement(ObjectDto table, IEnumerable<string> columns);
        string GenerateSelectStatement(ObjectDto table, IEnumerable<string> columns, FilterGroupDto filter, OrderByDto orderBy, Dictionary<JoinSourceDto, ObjectDto> relationFields);
        string GenerateSelectStatement(QueryModelDto queryModel);
        string GenerateSelectStatement(QueryColumnModelDto model);

        string GenerateModificationStatement(ModificationModelDto modification);

        string GetTrackingSql_Init(IEnumerable<ObjectDto> tables);
        string GetTrackingSql_Disable();
        string GetTrackingSql_Enable();
        /// <summary>
        /// endTime is nullable here, while GetTrackingSql_Select requires both bounds.
        /// </summary>
        string GetTrackingSql_Truncate(ObjectDto table, System.DateTime? endTime);
        string GetTrackingSql_Select(ObjectDto table, IEnumerable<string> columns, System.DateTime startTime, System.DateTime endTime, bool includeUpdated, bool includeInserted, bool includeDeleted, FilterDto updatesFilter, FilterDto insertsFilter, FilterDto globalFilter);
        string GetColumnDefinition(FieldDto column);

        /// <summary>
        /// A null keyColumns is allowed by the signature and is the default for all three merge
        /// methods.
        /// </summary>
        string GenerateMergeTablesSql_Insert(ObjectDto toTable, ObjectDto fromTable, bool dirty, Dictionary<string, string> keyColumns = null);
        string GenerateMergeTablesSql_Update(ObjectDto toTable, ObjectDto fromTable, Dictionary<string, string> keyColumns = null);
        string GenerateMergeTablesSql_Delete(ObjectDto toTable, ObjectDto fromTable, Dictionary<string, string> keyColumns = null);
        string ValidateName(string name);
        string ValidateColumnName(string name);
        string GetValidTableName(string name);
        string ConvertValueToString(object value, ProviderDataType dType);
        /// <summary>
        /// Every implementation must assign both out values before returning, including when it
        /// returns false.
        /// </summary>
        bool Split(string name, bool throwError, out string schemaName, out string tableName);
        string GetAddColumnText(string tableName, FieldDto column);
        string GetDropColumnText(string tableName, FieldDto column);
        string GetModifyColumnText(string tableName, FieldDto column);
        string GetRenameColumnText(string tableName, string sourceName, string targetName);
        string ParameterPrefix { get; }
        bool UseAsForAlias { get; }
        string GetServerDataTypeDefinition(FieldDto column, bool includeDetails);
    }
    
    
    /// <summary>
    /// The values are explicit, so reordering members does not change stored numbers;
    /// default(NameCase) is Unchanged because it is 0.
    /// </summary>
    public enum NameCase
    {
        Unchanged = 0,
        Capitalized = 1,
        FirstLetterUppercase = 2,
        FirstLetterLowercase = 3,
        Lower = 4,
        Upper = 5
    }
    
    
    /// <summary>
    /// As with NameCase, default(Pluralization) is Unchanged, value 0.
    /// </summary>
    public enum Pluralization
    {
        Unchanged = 0,
        Singularize = 1,
        Pluralize = 2
    }
}
