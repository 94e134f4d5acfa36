/*
 * Answers SELECT queries over a set of system views (SYS_TABLES, SYS_COLUMNS, constraints, key
 * usage, procedures and their parameters and results) by building JSON rows from the service's own
 * metadata instead of querying a data source. The nested rewriter first tries to copy the
 * statement into a plain single-table select whose WHERE is only ANDed equality tests; any
 * unsupported clause makes it return null. TransformPartial instead keeps only FROM and the column
 * list. The remote operation's Prepare walks the WHERE into a column-to-value map in its
 * conditions field, so it must run before ExecuteRemote. Execution turns that map into string
 * restrictions, then switches on the view name to pick a Convert method whose rows are wrapped in
 * a StaticJsonResultSet.
 */
using System;
using System.Collections.Generic;
using Devart.Connectivity.Sql.Expressions;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using Newtonsoft.Json;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// Select operation bound to the service's information-schema metadata rather than its regular
  /// metadata; rows are produced locally by InformationSchemaRemoteOperation.
  /// </summary>
  public class InformationSchemaOperation<TService> : SelectOperation<TService, string> where TService : ISqlConnectorService
  {
    
    /// <summary>
    /// Union form of the statement; like the select constructor, it describes columns against
    /// InformationSchemaMetadata.
    /// </summary>
    public InformationSchemaOperation(TService service, SqlUnion statement)
      : base (service, statement, false, service.InformationSchemaMetadata)
    {
      
    }

    public InformationSchemaOperation(TService service, SqlSelect statement)
      : base(service, statement, false, service.InformationSchemaMetadata)
    {
      
    }

    /// <summary>
    /// Each select that reaches the remote stage is answered by the in-memory remote operation
    /// below, never by the service's data calls.
    /// </summary>
    protected override ISqlOperation CreateRemoteOperation(SqlSelect statement)
    {
        return new InformationSchemaRemoteOperation(Service, statement);
    }
   
    /// <summary>
    /// The rewriter returns null as soon as it meets an unsupported clause, and the cast passes
    /// that null through, so callers get either a full copy or null. Disposing the rewriter drops
    /// its references to metadata and per-statement state.
    /// </summary>
    protected override SqlSelect Transform(SqlSelect statement)
    {
        using (InformationSchemaRewriter rewriter = new InformationSchemaRewriter(Service.InformationSchemaMetadata))
            return (SqlSelect)statement.Accept(rewriter);
    }

    protected override SqlSelect TransformPartial(SqlSelect statement)
    {
        // Clones first so the caller's statement is not changed, then drops every clause except
        // FROM and the column list. The remote operation therefore sees no WHERE and applies no
        // restrictions, so it returns every visible row of the view.
        SqlSelect clone = (SqlSelect)statement.Clone();
        clone.OrderBy = null;
        clone.GroupBy = null;
        clone.Having = null;
        clone.IsDistinct = false;
        clone.Limit = null;
        clone.Where = null;
        return clone;
    }
    
    protected class InformationSchemaRemoteOperation : ServiceRemoteOperation<TService, string, SqlSelect>
    {
      /// <summary>
      /// Maps a filtered column name, ignoring case, to the node on the other side of its
      /// comparison (a constant or a parameter). Prepare rebuilds it and both Execute methods read
      /// it, so Prepare must come first.
      /// </summary>
      private Dictionary<string, object> conditions;

      public InformationSchemaRemoteOperation(TService service, SqlSelect statement)
        : base(service, statement)
      {
      }

      /// <summary>
      /// Assumes FROM is a single SqlTable; a join or other source fails the cast. The name is
      /// resolved in the information-schema metadata, so it must be one of the SYS_ views.
      /// </summary>
      protected override IMetadataObject GetObject(SqlSelect statement)
      {
        SqlTable table = (SqlTable)statement.From;
        return Service.InformationSchemaMetadata.GetObject(table.Name);
      }

      protected override string Prepare(SqlSelect statement, IParameters parameters)
      {
        // A fresh map per Prepare stops restrictions from an earlier statement leaking into this
        // one.
        conditions = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        if (statement.Where != null)
          VisitCondition(statement.Where);
        // The view name is returned as the prepared command and is also what
        // QueryInformationSchemaObject switches on.
        return MdObject.Name;
      }

      protected override Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
      {
        // Parameter nodes are resolved by name from the values supplied at execution time;
        // constants use their literal value. Example: WHERE TABLE_NAME = :t with t = "Account"
        // gives restrictions {TABLE_NAME: "Account"}.
        Dictionary<string, string> restrictions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, object> condition in conditions)
        {
          if (((SqlNode)condition.Value).Type == SqlNodeType.Parameter)
            restrictions.Add(condition.Key, parameters[((SqlParameter)condition.Value).Name].Value.ToString());
          else
            restrictions.Add(condition.Key, ((SqlConstant)condition.Value).Value.ToString());
        }
        // The work runs synchronously before the task is created, so the returned task is already
        // completed.
        return Task.FromResult<IResultSet>(QueryInformationSchemaObject(restrictions));
      }
      
      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        // Same resolution as the async path: parameters are looked up by name at execution time
        // and constants keep their literal value, both turned into strings.
        Dictionary<string, string> restrictions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, object> condition in conditions)
        {
          if (((SqlNode)condition.Value).Type == SqlNodeType.Parameter)
            restrictions.Add(condition.Key, parameters[((SqlParameter)condition.Value).Name].Value.ToString());
          else
            restrictions.Add(condition.Key, ((SqlConstant)condition.Value).Value.ToString());
        }
        return QueryInformationSchemaObject(restrictions);
      }

      /// <summary>
      /// Each view accepts only a few restriction keys; any other key in the map is ignored. A name
      /// restriction narrows the source to zero or one object, and without it every non-hidden
      /// object is used. A missing name gives an empty result rather than an error.
      /// </summary>
      private IResultSet QueryInformationSchemaObject(Dictionary<string, string> restrictions)
      {
          string restriction;
          // The switch on a string is ordinal and case-sensitive, so the view name must match
          // these literals exactly.
          switch (MdObject.Name)
          {
              case "SYS_TABLES":
                  IMetadataObject[] baseTables;
                  // ObjectExists is checked first so that an unknown name yields an empty array
                  // instead of a lookup failure.
                  if (restrictions.TryGetValue("TABLE_NAME", out restriction))
                      baseTables = Service.Metadata.ObjectExists(restriction) ? new[] {Service.Metadata.GetObject(restriction)} : new IMetadataObject[0];
                  else
                      baseTables = Service.Metadata.GetObjects().Where(obj => !obj.Hidden).ToArray();
                  // Fields is the column description built by DescribeFields for this statement.
                  return new StaticJsonResultSet(ConvertSysTables(baseTables), Fields, 0);
              case "SYS_COLUMNS":
                  IEnumerable<IMetadataObjectField> fields;
                  // Hidden fields are left out in both branches, so only visible columns are
                  // listed.
                  if (restrictions.TryGetValue("TABLE_NAME", out restriction))
                      fields = !Service.Metadata.ObjectExists(restriction) ? new IMetadataObjectField[0] : Service.Metadata.GetObject(restriction).Fields.Where(x => !x.Hidden);
                  else
                      fields = Service.Metadata.GetObjects().Where(obj => !obj.Hidden).SelectMany(obj => obj.Fields).Where(x => !x.Hidden);
                  // The lambda captures the restriction variable itself, so ToArray below must run
                  // before that variable is reused. The column name match is exact and
                  // case-sensitive, unlike the case-insensitive restriction keys.
                  if (restrictions.TryGetValue("COLUMN_NAME", out restriction))
                      fields = fields.Where(f => String.Equals(f.Name, restriction));
                  return new StaticJsonResultSet(ConvertSysColumns(fields.ToArray()), Fields, 0);
              case ("SYS_TABLE_CONSTRAINTS"):
                  IMetadataObject[] tableConstraints;
                  if (restrictions.TryGetValue("TABLE_NAME", out restriction))
                      tableConstraints = Service.Metadata.ObjectExists(restriction) ? new[] {Service.Metadata.GetObject(restriction)} : new IMetadataObject[0];
                  else
                      tableConstraints = Service.Metadata.GetObjects().Where(obj => !obj.Hidden).ToArray();
                  // An empty string means no constraint-name filter; ConvertTableConstraints tests
                  // it with IsNullOrEmpty.
                  string tableConstraintName = "";
                  if (restrictions.TryGetValue("CONSTRAINT_NAME", out restriction))
                      tableConstraintName = restriction;
                  // Codes: 0 means no restriction, 1 primary, 2 unique, 3 foreign. Any other text
                  // becomes -1, which matches neither branch in ConvertTableConstraints, so the
                  // result is empty. The text must match exactly, including case.
                  int tableConstraintType = 0;
                  if (restrictions.TryGetValue("CONSTRAINT_TYPE", out restriction))
                  {
                      if (restriction == "PRIMARY KEY")
                          tableConstraintType = 1;
                      else if (restriction == "UNIQUE KEY")
                          tableConstraintType = 2;
                      else if (restriction == "FOREIGN KEY")
                          tableConstraintType = 3;
                      else
                          tableConstraintType = -1;
                  }
                  return new StaticJsonResultSet(ConvertTableConstraints(tableConstraints, tableConstraintName, tableConstraintType), Fields, 0);
              case ("SYS_REFERENTIAL_CONSTRAINTS"):
                  IMetadataObject[] objects;
                  // This view is keyed by OBJECT, not TABLE_NAME, matching the OBJECT column that
                  // ConvertReferentialConstraints writes.
                  if (restrictions.TryGetValue("OBJECT", out restriction))
                      objects = Service.Metadata.ObjectExists(restriction) ? new[] {Service.Metadata.GetObject(restriction)} : new IMetadataObject[0];
                  else
                      objects = Service.Metadata.GetObjects().Where(obj => !obj.Hidden).ToArray();
                  // Each of the three string filters stays empty when its restriction is absent,
                  // and ConvertReferentialConstraints skips empty filters.
                  string constraintName = "";
                  if (restrictions.TryGetValue("CONSTRAINT_NAME", out restriction))
                      constraintName = restriction;
                  string uniqueConstraintName = "";
                  if (restrictions.TryGetValue("UNIQUE_CONSTRAINT_NAME", out restriction))
                      uniqueConstraintName = restriction;
                  string relatedObject = "";
                  if (restrictions.TryGetValue("RELATED_OBJECT", out restriction))
                      relatedObject = restriction;
                  return new StaticJsonResultSet(ConvertReferentialConstraints(objects, constraintName, uniqueConstraintName, relatedObject), Fields, 0);
              case ("SYS_KEY_COLUMN_USAGE"):
                  IMetadataObject[] baseObjects;
                  if (restrictions.TryGetValue("TABLE_NAME", out restriction))
                      baseObjects = Service.Metadata.ObjectExists(restriction) ? new[] { Service.Metadata.GetObject(restriction) } : new IMetadataObject[0];
                  else
                      baseObjects = Service.Metadata.GetObjects().Where(obj => !obj.Hidden).ToArray();
                  // Empty means no filter; when set, the name is matched against both key names
                  // and foreign-key names.
                  string constraintName1 = "";
                  if (restrictions.TryGetValue("CONSTRAINT_NAME", out restriction))
                      constraintName1 = restriction;
                  return new StaticJsonResultSet(ConvertTableKeyColumnUsage(baseObjects, constraintName1), Fields, 0);
              case ("SYS_PROCEDURES"):
                  IMetadataProcedure[] procedures;
                  // Procedures follow the same pattern as tables: an exact name gives zero or one
                  // entry, otherwise every non-hidden procedure is used.
                  if (restrictions.TryGetValue("PROCEDURE_NAME", out restriction))
                      procedures = Service.Metadata.ProcedureExists(restriction) ? new [] { Service.Metadata.GetProcedure(restriction) } : new IMetadataProcedure[0];
                  else
                      procedures = Service.Metadata.GetProcedures().Where(obj => !obj.Hidden).ToArray();
                  return new StaticJsonResultSet(ConvertSysProcedures(procedures), Fields, 0);
              case ("SYS_PROCEDURE_PARAMETERS"):
                  IEnumerable<IMetadataProcedureParameter> parameters;
                  // Parameters are not filtered by any hidden flag; only the owning procedures are
                  // filtered, and only when no name is given.
                  if (restrictions.TryGetValue("PROCEDURE_NAME", out restriction))
                      parameters = !Service.Metadata.ProcedureExists(restriction) ? new IMetadataProcedureParameter[0] : Service.Metadata.GetProcedure(restriction).Parameters;
                  else
                      parameters = Service.Metadata.GetProcedures().Where(obj => !obj.Hidden).SelectMany(obj => obj.Parameters);
                  // As with COLUMN_NAME, the captured restriction is read when ToArray runs, which
                  // happens before any further reuse.
                  if (restrictions.TryGetValue("PARAMETER_NAME", out restriction))
                      parameters = parameters.Where(f => String.Equals(f.Name, restriction));
                  return new StaticJsonResultSet(ConvertSysProcedureParameters(parameters.ToArray()), Fields, 0);
              case ("SYS_PROCEDURE_RESULTS"):
                  IEnumerable<IMetadataProcedureResultField> results;
                  // Result fields accept only a PROCEDURE_NAME restriction.
                  if (restrictions.TryGetValue("PROCEDURE_NAME", out restriction))
                      results = !Service.Metadata.ProcedureExists(restriction) ? new IMetadataProcedureResultField[0] : Service.Metadata.GetProcedure(restriction).ResultFields;
                  else
                      results = Service.Metadata.GetProcedures().Where(obj => !obj.Hidden).SelectMany(obj => obj.ResultFields);
                  return new StaticJsonResultSet(ConvertSysProcedureResults(results.ToArray()), Fields, 0);
          default:
            // Any information-schema object without a case above fails here at execution time.
            throw new InvalidOperationException(String.Format("Unsupported information schema object '{0}'.", MdObject.Name));
        }
      }

        /// <summary>
        /// One row per object. ALLOWED_OPERATIONS is a bit mask: create 1, update 2, delete 4, so
        /// an object that can be created and deleted but not updated gets 5.
        /// </summary>
        private JObject[] ConvertSysTables(IMetadataObject[] objects)
        {
            JObject[] result = new JObject[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                IMetadataObject obj = objects[i];
                JObject tables = new JObject();
                tables.Add("TABLE_NAME", obj.Name);
                tables.Add("TABLE_TYPE", "TABLE");
                tables.Add("CUSTOM", obj.Custom);
                tables.Add("CAN_QUERY", obj.Queryable);

                int operations = 0;
                if (obj.Createable)
                    operations |= 1;
                if (obj.Updateable)
                    operations |= 2;
                if (obj.Deletable)
                    operations |= 4;
                tables.Add("ALLOWED_OPERATIONS", operations);
                tables.Add("API_NAME", obj.Name);
                result[i] = tables;
            }
            return result;
        }

        /// <summary>
        /// One row per field. ORDINAL_POSITION is the field's 1-based place among its parent's
        /// non-hidden fields, found by a linear scan using reference equality. Example: fields A
        /// (hidden), B, C give C position 2. A field not found in that list gets no
        /// ORDINAL_POSITION.
        /// </summary>
        private JObject[] ConvertSysColumns(IMetadataObjectField[] fields)
        {
            JObject[] result = new JObject[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                IMetadataObjectField field = fields[i];
                JObject columns = new JObject();
                columns.Add("TABLE_NAME", field.Parent.Name);
                columns.Add("COLUMN_NAME", field.Name);
                int order = 1;
                foreach (IMetadataObjectField f in field.Parent.Fields.Where(x => !x.Hidden))
                {
                    if (f == field)
                    {
                        columns.Add("ORDINAL_POSITION", order);
                        break;
                    }
                    ++order;
                }
                columns.Add("IS_NULLABLE", field.Nullable ? "YES" : "NO");
                columns.Add("DATA_TYPE", TypeUtils.GetDataTypeName(field.DbType));
                columns.Add("DB_TYPE", (int)field.DbType);
                columns.Add("NATIVE_TYPE", field.NativeType);
                columns.Add("CHARACTER_MAXIMUM_LENGTH", field.Length);
                columns.Add("NUMERIC_PRECISION", field.Precision);
                columns.Add("NUMERIC_SCALE", field.Scale);
                columns.Add("HAS_DEFAULT", field.HasDefault);
                columns.Add("COLUMN_DEFAULT", field.DefaultValue);
                columns.Add("IS_COMPUTED", field.Computed);
                // A single primary-key field counts as unique, but fields of a composite primary
                // key do not unless they are flagged Unique themselves. Example: with two visible
                // primary fields, each reports false.
                columns.Add("IS_UNIQUE", field.Unique || (field.Primary && field.Parent.Fields.Where(x => !x.Hidden).Count(p => p.Primary) == 1));

                // Fields carry only create (1) and update (2) bits; there is no delete bit at
                // column level.
                int operations = 0;
                if (field.Createable)
                    operations |= 1;
                if (field.Updateable)
                    operations |= 2;
                columns.Add("ALLOWED_OPERATIONS", operations);

                columns.Add("API_NAME", field.Name);
                columns.Add("IS_REQUIRED", field.Required ? "YES" : "NO");
                result[i] = columns;
            }
            return result;
        }

        /// <summary>
        /// Primary and unique constraints are built per object by grouping key fields on
        /// UniqueKeyName, so each group gives one row. Foreign keys come after all of them, taken
        /// from the objects' ParentRelations. Code -1 enters neither block and returns an empty
        /// array.
        /// </summary>
        private JObject[] ConvertTableConstraints(IMetadataObject[] objects, string constraintName, int constraintType)
        {
            // constraintType: 0 - all types, 1 - primary key, 2 - unique key, 3 - foreign key
            List<JObject> result = new List<JObject>();

            for (int i = 0; i < objects.Length; i++)
            {
                IMetadataObject obj = objects[i];

                if (constraintType == 0 || constraintType == 1 || constraintType == 2)
                {
                    IEnumerable<IMetadataObjectField> fields;
                    if (constraintType == 1)
                        fields = obj.Fields.Where(f => f.Primary);
                    else if (constraintType == 2)
                        fields = obj.Fields.Where(f => f.Unique);
                    else
                        fields = obj.Fields.Where(f => f.Primary || f.Unique);
                    // The name filter is applied before grouping, so only the group with that name
                    // can survive.
                    if (!String.IsNullOrEmpty(constraintName))
                        fields = fields.Where(f => String.Equals(f.UniqueKeyName, constraintName));

                    // GroupBy keeps groups in the order their first field appears in obj.Fields.
                    IEnumerable<IGrouping<string, IMetadataObjectField>> fieldsByKeyName = fields.GroupBy(x => x.UniqueKeyName, y => y);

                    foreach (IGrouping<string, IMetadataObjectField> keyFields in fieldsByKeyName)
                    {
                        JObject keys = new JObject();
                        keys.Add("CONSTRAINT_NAME", keyFields.Key);
                        keys.Add("TABLE_NAME", obj.Name);
                        // A group counts as a primary key only if every field in it is primary; a
                        // mixed group is reported as a unique key.
                        keys.Add("CONSTRAINT_TYPE", keyFields.All(f => f.Primary) ? "PRIMARY KEY" : "UNIQUE KEY");
                        keys.Add("IS_DEFERRABLE", "NO");
                        keys.Add("INITIALLY_DEFERRED", "NO");
                        result.Add(keys);
                    }
                }
            }

            // Foreign-key rows always follow the primary and unique key rows in the output.
            if (constraintType == 0 || constraintType == 3)
            {
                IEnumerable<IMetadataRelation> keyRelations = objects.SelectMany(o => o.ParentRelations);
                if (!String.IsNullOrEmpty(constraintName))
                    keyRelations = keyRelations.Where(r => String.Equals(r.ForeignKeyName, constraintName));

                foreach (IMetadataRelation relation in keyRelations)
                {
                    JObject keys = new JObject();
                    keys.Add("CONSTRAINT_NAME", relation.ForeignKeyName);
                    // TABLE_NAME comes from the relation's own object, not from the loop over
                    // objects.
                    keys.Add("TABLE_NAME", relation.Object.Name);
                    keys.Add("CONSTRAINT_TYPE", "FOREIGN KEY");
                    keys.Add("IS_DEFERRABLE", "NO");
                    keys.Add("INITIALLY_DEFERRED", "NO");
                    result.Add(keys);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Rows come from each object's ParentRelations, narrowed in turn by foreign-key name, by
        /// the UniqueKeyName of the referenced field, and by referenced object name. Each filter is
        /// skipped when its string is empty.
        /// </summary>
        private JObject[] ConvertReferentialConstraints(IMetadataObject[] objects, string constraintName, string uniqueConstraintName, string relatedObject)
        {
            List<JObject> result = new List<JObject>();

            IEnumerable<IMetadataRelation> keyRelations = objects.SelectMany(o => o.ParentRelations);
            if (!String.IsNullOrEmpty(constraintName))
                keyRelations = keyRelations.Where(r => String.Equals(r.ForeignKeyName, constraintName));
            if (!String.IsNullOrEmpty(uniqueConstraintName))
                keyRelations = keyRelations.Where(r => r.Object.Metadata.ObjectExists(r.RelatedObject) && r.Object.Metadata.GetObject(r.RelatedObject).FieldExists(r.RelatedField) && String.Equals(r.Object.Metadata.GetObject(r.RelatedObject).GetField(r.RelatedField).UniqueKeyName, uniqueConstraintName));
            if (!String.IsNullOrEmpty(relatedObject))
                keyRelations = keyRelations.Where(r => String.Equals(r.RelatedObject, relatedObject));

            foreach (IMetadataRelation relation in keyRelations)
            {
                JObject keys = new JObject();
                keys.Add("CONSTRAINT_NAME", relation.ForeignKeyName);
                // A relation whose referenced object or field is not in the metadata is skipped;
                // the partly built row is discarded.
                if (!relation.Object.Metadata.ObjectExists(relation.RelatedObject))
                    continue;
                if (!relation.Object.Metadata.GetObject(relation.RelatedObject).FieldExists(relation.RelatedField))
                    continue;
                keys.Add("UNIQUE_CONSTRAINT_NAME", relation.Object.Metadata.GetObject(relation.RelatedObject).GetField(relation.RelatedField).UniqueKeyName);
                keys.Add("OBJECT", relation.Object.Name);
                keys.Add("FIELD", relation.Field.Name);
                keys.Add("RELATED_OBJECT", relation.RelatedObject);
                keys.Add("RELATED_FIELD", relation.RelatedField);
                keys.Add("MATCH_OPTION", "NONE");
                // UPDATE_RULE is fixed, while DELETE_RULE reflects the relation's CascadeDelete
                // flag.
                keys.Add("UPDATE_RULE", "NO ACTION");
                keys.Add("DELETE_RULE", relation.CascadeDelete ? "CASCADE" : "NO ACTION");
                result.Add(keys);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Emits one row per column of each primary or unique key, then one row per foreign-key
        /// relation.
        /// </summary>
        private JObject[] ConvertTableKeyColumnUsage(IMetadataObject[] objects, string constraintName)
        {
            List<JObject> result = new List<JObject>();
            for (int i = 0; i < objects.Length; i++)
            {
                IMetadataObject obj = objects[i];
                IEnumerable<IMetadataObjectField> fields = obj.Fields.Where(f => f.Primary || f.Unique);
                if (!String.IsNullOrEmpty(constraintName))
                    fields = fields.Where(f => String.Equals(f.UniqueKeyName, constraintName));

                IEnumerable<IGrouping<string, IMetadataObjectField>> fieldsByKeyName = fields.GroupBy(x => x.UniqueKeyName, y => y);

                foreach (IGrouping<string, IMetadataObjectField> keyFields in fieldsByKeyName)
                {
                    // Positions restart at 1 for each key group and follow field order. Example:
                    // key K over Id1, Id2 gives rows with positions 1 and 2.
                    int ordinalPosition = 1;
                    foreach (IMetadataObjectField field in keyFields)
                    {
                        JObject keys = new JObject();
                        keys.Add("CONSTRAINT_NAME", keyFields.Key);
                        keys.Add("TABLE_NAME", obj.Name);
                        keys.Add("COLUMN_NAME", field.Name);
                        keys.Add("ORDINAL_POSITION", ordinalPosition);
                        result.Add(keys);
                        ordinalPosition++;
                    }
                }
            }

            // A relation has one local field, so each foreign key gives a single row at position
            // 1.
            IEnumerable<IMetadataRelation> keyRelations = objects.SelectMany(o => o.ParentRelations);
            if (!String.IsNullOrEmpty(constraintName))
                keyRelations = keyRelations.Where(r => String.Equals(r.ForeignKeyName, constraintName));

            foreach (IMetadataRelation relation in keyRelations)
            {
                JObject keys = new JObject();
                keys.Add("CONSTRAINT_NAME", relation.ForeignKeyName);
                keys.Add("TABLE_NAME", relation.Object.Name);
                keys.Add("COLUMN_NAME", relation.Field.Name);
                keys.Add("ORDINAL_POSITION", 1);
                result.Add(keys);
            }

            return result.ToArray();
        }

        /// <summary>
        /// One row per procedure, with counts taken from its full Parameters and ResultFields
        /// collections.
        /// </summary>
        private JObject[] ConvertSysProcedures(IMetadataProcedure[] objects)
        {
            JObject[] result = new JObject[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                IMetadataProcedure obj = objects[i];
                JObject procedures = new JObject();
                procedures.Add("PROCEDURE_NAME", obj.Name);
                procedures.Add("CUSTOM", obj.Custom);
                procedures.Add("PARAMETERS_COUNT", obj.Parameters.Count);
                procedures.Add("RESULT_FIELDS_COUNT", obj.ResultFields.Count);
                result[i] = procedures;
            }
            return result;
        }

        /// <summary>
        /// One row per parameter. ORDINAL_POSITION is its 1-based place in the parent's full
        /// parameter list, found by a reference-equality scan; FLAGS is the flag enum written as
        /// its integer value.
        /// </summary>
        private JObject[] ConvertSysProcedureParameters(IMetadataProcedureParameter[] fields)
        {
            JObject[] result = new JObject[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                IMetadataProcedureParameter field = fields[i];
                JObject parameters = new JObject();
                parameters.Add("PROCEDURE_NAME", field.Parent.Name);
                parameters.Add("PARAMETER_NAME", field.Name);
                int order = 1;
                foreach (IMetadataProcedureParameter param in field.Parent.Parameters)
                {
                    if (param == field)
                    {
                        parameters.Add("ORDINAL_POSITION", order);
                        break;
                    }
                    order++;
                }
                parameters.Add("IS_NULLABLE", field.Nullable ? "YES" : "NO");
                parameters.Add("DATA_TYPE", TypeUtils.GetDataTypeName(field.DbType));
                parameters.Add("DB_TYPE", (int)field.DbType);
                parameters.Add("NATIVE_TYPE", field.NativeType);
                parameters.Add("CHARACTER_MAXIMUM_LENGTH", field.Length);
                parameters.Add("NUMERIC_PRECISION", field.Precision);
                parameters.Add("NUMERIC_SCALE", field.Scale);
                parameters.Add("IS_ENUM", field.Enum);
                parameters.Add("IS_MULTIENUM", field.MultiEnum);
                parameters.Add("IS_OPTIONAL", field.Optional);
                parameters.Add("HAS_DEFAULT", field.HasDefault);
                parameters.Add("VALUE_DEFAULT", field.DefaultValue);
                parameters.Add("FLAGS", (int)field.Flags);
                result[i] = parameters;
            }
            return result;
        }

        /// <summary>
        /// Same shape as the parameter rows. Ordinals are counted within the parent's ResultFields,
        /// and the row has no field-name column.
        /// </summary>
        private JObject[] ConvertSysProcedureResults(IMetadataProcedureResultField[] fields)
        {
            JObject[] result = new JObject[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                IMetadataProcedureResultField field = fields[i];
                JObject results = new JObject();
                results.Add("PROCEDURE_NAME", field.Parent.Name);
                int order = 1;
                foreach (IMetadataProcedureResultField res in field.Parent.ResultFields)
                {
                    if (res == field)
                    {
                        results.Add("ORDINAL_POSITION", order);
                        break;
                    }
                    order++;
                }
                results.Add("IS_NULLABLE", field.Nullable ? "YES" : "NO");
                results.Add("DATA_TYPE", TypeUtils.GetDataTypeName(field.DbType));
                results.Add("DB_TYPE", (int)field.DbType);
                results.Add("NATIVE_TYPE", field.NativeType);
                results.Add("CHARACTER_MAXIMUM_LENGTH", field.Length);
                results.Add("NUMERIC_PRECISION", field.Precision);
                results.Add("NUMERIC_SCALE", field.Scale);
                results.Add("IS_ENUM", field.Enum);
                results.Add("IS_MULTIENUM", field.MultiEnum);
                results.Add("FLAGS", (int)field.Flags);
                result[i] = results;
            }
            return result;
        }


      /// <summary>
      /// Recursively flattens AND and OR groups, treating both alike, and records each leaf
      /// comparison as column name to value node. The leaf's operator is not checked here. Example:
      /// TABLE_NAME = 'A' AND COLUMN_NAME = :c gives {TABLE_NAME: 'A', COLUMN_NAME: :c}.
      /// </summary>
      internal void VisitCondition(SqlNode expr)
      {
        if (IsConditionGroup(expr))
        {
          VisitCondition(((SqlBinary)expr).Left);
          VisitCondition(((SqlBinary)expr).Right);
        }
        else
        {
          if (expr.Type == SqlNodeType.Binary)
          {
            SqlBinary binary = (SqlBinary)expr;
            // Supports the reversed form 'A' = TABLE_NAME; when neither side is a column, the cast
            // to SqlColumn fails.
            bool columnFirst = binary.Left.Type == SqlNodeType.Column;
            string name = ((SqlColumn)(columnFirst ? binary.Left : binary.Right)).Name;
            // If a column appears more than once, only its first comparison is kept.
            if (!conditions.ContainsKey(name))
              conditions.Add(name, columnFirst ? binary.Right : binary.Left);
          }
          else
            throw new InvalidOperationException(string.Format("Invalid Condition: '{0}'", expr.Type.ToString()));
        }
      }

      /// <summary>
      /// Only AND and OR nodes are walked into; every other binary node is treated as a leaf
      /// comparison.
      /// </summary>
      private static bool IsConditionGroup(SqlNode expr)
      {
        if (expr.Type == SqlNodeType.Binary && (((SqlBinary)expr).Operation == BinaryOperation.And || ((SqlBinary)expr).Operation == BinaryOperation.Or))
          return true;
        return false;
      }

      /// <summary>
      /// Describes only plain columns and skips expression columns, so an index here can differ
      /// from the index in the select list. A column qualified by another table name is described
      /// through that table's metadata object.
      /// </summary>
      protected override FieldInfoCollection DescribeFields(IMetadataObject mdObject, SqlSelect statement)
      {
        FieldInfoCollection fields = new FieldInfoCollection();
        for (int i = 0; i < statement.Columns.Count; i++)
        {
          if (!statement.Columns[i].IsExpression)
          {
            FieldInfo fieldInfo;
            if (statement.Columns[i].TableName == mdObject.Name)
              fieldInfo = OperationUtilities.DescribeField(mdObject, statement.Columns[i]);
            else
              fieldInfo = OperationUtilities.DescribeField(mdObject.Metadata.GetObject(statement.Columns[i].TableName), statement.Columns[i]);
            fields.Add(fieldInfo);
          }
        }
        fields.Lock();
        return fields;
      }
    }

    /// <summary>
    /// Copies a select node by node while checking that it fits the restricted form. Returning null
    /// from any visit rejects the whole statement.
    /// </summary>
    private sealed class InformationSchemaRewriter : SqlRewriter
    {
      /// <summary>
      /// mdObject is the object named in FROM, set per select; whereColumns holds the field names
      /// already constrained, so each column can be filtered at most once.
      /// </summary>
      IServiceMetadata metadata;
      IMetadataObject mdObject;
      List<string> whereColumns;

      internal InformationSchemaRewriter(IServiceMetadata metadata)
      {
        this.metadata = metadata;
        whereColumns = new List<string>();
      }

      /// <summary>
      /// Clears the per-statement state while keeping the metadata reference.
      /// </summary>
      internal void Reset()
      {
        mdObject = null;
        whereColumns = new List<string>();
      }

      /// <summary>
      /// After disposal the fields are null, so the instance cannot visit again.
      /// </summary>
      public override void Dispose()
      {
        this.metadata = null;
        this.mdObject = null;
        this.whereColumns = null;
      }

      /// <summary>
      /// Any LIMIT, GROUP BY, HAVING, DISTINCT, scoped select or ORDER BY rejects the statement
      /// outright.
      /// </summary>
      public override SqlNode VisitSelect(SqlSelect statement)
      {
        if (statement.Limit != null)
          return null;
        if (statement.GroupBy != null)
          return null;
        if (statement.Having != null)
          return null;
        if (statement.IsDistinct)
          return null;
        if (statement.Scoped)
          return null;
        if (statement.OrderBy != null)
          return null;
        SqlSelect visitSelect = new SqlSelect();
        // A join or union gives null here, because their visit methods return null or the result
        // is not a SqlTable.
        visitSelect.From = Visit(statement.From) as SqlTable;
        if (visitSelect.From == null)
          return null;
        // mdObject must be set before the WHERE is visited, because VisitBinary looks fields up
        // through it.
        mdObject = metadata.GetObject(((SqlTable)visitSelect.From).Name);
        for (int i = 0; i < statement.Columns.Count; i++)
        {
          SqlColumn column = statement.Columns[i];
          column = Visit(column) as SqlColumn;
          if (column == null)
            return null;
          visitSelect.AddColumn(column);
        }
        if (statement.Where != null)
        {
          // Any WHERE at all is rejected when the object as a whole is not filterable.
          if (!mdObject.Filtrable)
            return null;
          visitSelect.Where = Visit(statement.Where);
          if (visitSelect.Where == null)
            return null;
        }
        return visitSelect;
      }

      /// <summary>
      /// Only name and alias are copied into the new table node.
      /// </summary>
      public override SqlNode VisitTable(SqlTable expr)
      {
        if (expr.Type != SqlNodeType.Table)
          return null;
        SqlTable sqlTable = new SqlTable();
        sqlTable.Name = expr.Name;
        sqlTable.Alias = expr.Alias;
        return sqlTable;
      }

      /// <summary>
      /// Expression columns are rejected; plain columns are copied by the base rewriter.
      /// </summary>
      public override SqlNode VisitColumn(SqlColumn expr)
      {
        if (expr.IsExpression)
          return null;
        return (SqlColumn)base.VisitColumn(expr);
      }

      public override SqlNode VisitOrderItem(OrderItem node)
      {
        return null;
      }

      public override SqlNode VisitConstant(SqlConstant expr)
      {
        SqlConstant sqlConstant = new SqlConstant();
        sqlConstant.Value = expr.Value;
        sqlConstant.ValueType = expr.ValueType;
        return sqlConstant;
      }

      public override SqlNode VisitParameter(SqlParameter expr)
      {
        SqlParameter sqlParameter = new SqlParameter();
        sqlParameter.Name = expr.Name;
        sqlParameter.DataType = expr.DataType;
        return sqlParameter;
      }

      public override SqlNode VisitNull(SqlNull expr)
      {
        return (SqlNull)expr.Clone();
      }

      /// <summary>
      /// Accepted shapes: an AND of two accepted binaries; a column compared with a constant or
      /// parameter; and that comparison written with the column on the right. For the column-first
      /// form, the field must be filterable, the operator must be Equals, and the column must not
      /// be used earlier.
      /// </summary>
      public override SqlNode VisitBinary(SqlBinary expr)
      {
        if (expr.IsArithmetic)
          return null;
        SqlNodeType type1 = expr.Left.Type;
        SqlNodeType type2 = expr.Right.Type;
        SqlNode left;
        SqlNode right;
        switch (type1)
        {
          case SqlNodeType.Binary:
            // OR between subexpressions is rejected, and so is mixing a binary left side with a
            // non-binary right side.
            if (type2 != SqlNodeType.Binary || expr.Operation == BinaryOperation.Or)
              return null;
            left = Visit(expr.Left);
            right = Visit(expr.Right);
            if (left == null || right == null)
              return null;
            break;
          case SqlNodeType.Column:
            if (type2 != SqlNodeType.Constant && type2 != SqlNodeType.Parameter)
              return null;
            SqlColumn sqlColumn = (SqlColumn)expr.Left;
            IMetadataObjectField field = mdObject.GetField(sqlColumn.Name);
            // A second test on the same field rejects the statement. Example: TABLE_NAME = 'A' AND
            // TABLE_NAME = 'B' makes this visit return null, and so the whole select.
            if (whereColumns.Contains(field.Name))
              return null;
            if (!field.Filterable)
              return null;
            if (expr.Operation != BinaryOperation.Equals)
              return null;
            left = Visit(expr.Left);
            if (left == null)
              return null;
            right = Visit(expr.Right);
            if (right == null)
              return null;
            // The column is recorded only after both sides were accepted.
            whereColumns.Add(field.Name);
            break;
          case SqlNodeType.Constant:
          case SqlNodeType.Parameter:
            if (type2 != SqlNodeType.Column)
              return null;
            right = Visit(expr.Right);
            if (right == null)
              return null;
            left = Visit(expr.Left);
            if (left == null)
              return null;
            break;
          default:
            return null;
        }
        // A new node is built so the rewritten tree shares no nodes with the input.
        SqlBinary sqlBinary = new SqlBinary();
        sqlBinary.Operation = expr.Operation;
        sqlBinary.Left = left;
        sqlBinary.Right = right;
        return sqlBinary;
      }

      /// <summary>
      /// LIKE, unary, IN, BETWEEN, CASE, EXISTS, aggregates and LIMIT all return null, so any of
      /// them in the statement rejects it.
      /// </summary>
      public override SqlNode VisitLike(SqlLike expr)
      {
        return null;
      }

      public override SqlNode VisitUnary(SqlUnary expr)
      {
        return null;
      }

      public override SqlNode VisitIn(SqlIn expr)
      {
        return null;
      }

      public override SqlNode VisitBetween(SqlBetween expr)
      {
        return null;
      }

      public override SqlNode VisitJoin(SqlJoin expr)
      {
        return null;
      }

      public override SqlNode VisitUnion(SqlUnion expr)
      {
        return null;
      }

      public override SqlNode VisitCase(SqlCase expr)
      {
        return null;
      }

      public override SqlNode VisitExists(SqlExists expr)
      {
        return null;
      }

      public override SqlNode VisitAggregateFunction(SqlAggregateFunction expr)
      {
        return null;
      }

      public override SqlNode VisitLimit(SqlLimit expr)
      {
        return null;
      }
    }
  }
}
