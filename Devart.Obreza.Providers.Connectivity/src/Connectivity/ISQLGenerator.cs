/*
 * Declares the contract for producing SQL text as strings from table, field, relation, filter and
 * query model objects, along with helpers for quoting, validating and splitting names. The members
 * fall into groups: table and constraint DDL, select and modification statements, change-tracking
 * scripts, and column DDL. ParameterPrefix and UseAsForAlias are read-only properties a caller can
 * check when building its own text.
 */
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.Connectivity
{
  public interface ISQLGenerator
  {
    string Quote(string name);
    string Unquote(string name);
    bool IsQuoted(string name);

    /// <summary>
    /// Takes a delegate that turns one item of type T into a statement, plus the items to apply it
    /// to, and returns a single string.
    /// </summary>
    string GetScript<T>(System.Func<T, string> getStatement, System.Collections.Generic.IEnumerable<T> args);

    /// <summary>
    /// When withRelations is left out, the compiler supplies true.
    /// </summary>
    string GetCreateTableText(ObjectDto table, bool withRelations = true);
    string GetDropTableText(ObjectDto table);
    string GetFK_AddText(string childTableName, RelationDto relation);
    string GetFK_GetNameText(string childTableName, RelationDto relation);
    string GetFK_DropText(string childTableName, string constraintName);
    string GetUK_AddText(ObjectDto table, FieldDto[] columns);
    string GetTruncateTableText(ObjectDto table);
    /// <summary>
    /// Because values is a params array, callers can list arguments inline; with none, values is an
    /// empty array.
    /// </summary>
    string GenerateCallStatement(string procName, params object[] values);
    string GenerateSelectStatement(ObjectDto table, System.Collections.Generic.IEnumerable<string> columns);
    /// <summary>
    /// Four overloads share this name, and the compiler picks one from the argument types at each
    /// call.
    /// </summary>
    string GenerateSelectStatement(ObjectDto table, System.Collections.Generic.IEnumerable<string> columns,
        FilterGroupDto filter, OrderByDto orderBy,
        System.Collections.Generic.Dictionary<JoinSourceDto, ObjectDto> relationFields);
    string GenerateSelectStatement(QueryModelDto queryModel);
    string GenerateSelectStatement(QueryColumnModelDto model);
    string GenerateModificationStatement(ModificationModelDto modification);

    string GetTrackingSql_Init(System.Collections.Generic.IEnumerable<ObjectDto> tables);
    string GetTrackingSql_Disable();
    string GetTrackingSql_Enable();
    string GetTrackingSql_Truncate(ObjectDto table, System.DateTime? endTime);
    string GetTrackingSql_Select(ObjectDto table, System.Collections.Generic.IEnumerable<string> columns, 
      System.DateTime startTime, System.DateTime endTime, bool includeUpdated, bool includeInserted, bool includeDeleted,
      FilterDto updatesFilter, FilterDto insertsFilter, FilterDto globalFilter);

    string GetColumnDefinition(FieldDto column);
    string ValidateName(string name);
    string ValidateColumnName(string name);
    string GetValidTableName(string name);
    string ConvertValueToString(object value, ProviderDataType dType);

    /// <summary>
    /// An implementation must assign both out parameters before it returns normally.
    /// </summary>
    bool Split(string name, bool throwError, out string schemaName, out string tableName);

    string GetAddColumnText(string tableName, FieldDto column);
    string GetDropColumnText(string tableName, FieldDto column);
    string GetModifyColumnText(string tableName, FieldDto column);
    
    string ParameterPrefix { get; }
    bool UseAsForAlias { get; }
  }
}
