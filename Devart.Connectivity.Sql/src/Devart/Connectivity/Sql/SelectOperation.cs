/*
 * Runs a parsed SELECT or UNION against a connector service in one of two ways: as a single remote
 * operation, or through a local cache. The constructor chooses the path. Statements the subclass
 * can translate fully go remote. For the rest, a temp-table plan fetches each referenced table's
 * needed rows remotely, bulk-inserts them into uniquely named cache tables, and then runs the
 * rewritten statement against the cache. The fill batch runs before every execution, and the drop
 * batch runs when the operation is disposed. Remote results come from CreateResultSet, which
 * recursively composes aggregate, static-row and subclass-supplied native result sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql {
  /// <summary>
  /// Subclasses supply the translation hooks and the native result set factories; the base class
  /// builds the cache plan and owns and disposes all its parts.
  /// </summary>
  public abstract class SelectOperation<TService, TQuery> : ServiceOperation<TService>, ISqlOperation where TService : ISqlConnectorService {
    /// <summary>
    /// Wraps one sub-query of an aggregate query as an IOperation, so the aggregate result set can
    /// run it later through the owning operation's result set factories with a fixed object and
    /// field set.
    /// </summary>
    private sealed class QueryRemoteOperation : OperationBase {
      private SelectOperation<TService, TQuery> operation;
      private TService service;
      private QueryBase query;
      private IMetadataObject mdObject;
      private FieldInfoCollection fields;

      internal QueryRemoteOperation(SelectOperation<TService, TQuery> operation, QueryBase query, IMetadataObject mdObject, FieldInfoCollection fields) {
        this.operation = operation;
        // The service is captured once here and passed to the owning operation on every execution.
        this.service = operation.Service;
        this.mdObject = mdObject;
        this.fields = fields;
        this.query = query;
      }

      public override async Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken)) {
        return await operation.CreateResultSetAsync(service, mdObject, fields, query, parameters, cancellationToken).ConfigureAwait(false);
      }

      public override IResultSet Execute(IParameters parameters = null) {
        return operation.CreateResultSet(service, mdObject, fields, query, parameters);
      }

      /// <summary>
      /// Only drops references; the owning operation and the service are not disposed.
      /// </summary>
      protected override void Dispose(bool disposing) {
        if (disposing) {
          mdObject = null;
          query = null;
          fields = null;
        }
      }
    }

    /// <summary>
    /// Base for remote operations over a SELECT: it finds the target object and describes the
    /// result fields from metadata.
    /// </summary>
    protected abstract class RemoteOperationBase : ServiceRemoteOperation<TService, TQuery, SqlSelect> {
      public RemoteOperationBase(TService service, SqlSelect statement) : base(service, statement) { }

      /// <summary>
      /// The target is the leftmost table of the FROM clause: GetSqlTable follows the Left side of
      /// joins, so ((A JOIN B) JOIN C) resolves to A.
      /// </summary>
      protected override IMetadataObject GetObject(SqlSelect statement) {
        SqlTable endPoint = GetSqlTable(statement.From);
        return Metadata.GetObject(endPoint.Name);
      }

      /// <summary>
      /// Each plain column and each aggregate column yields one field, in statement order; other
      /// expression columns add no field.
      /// </summary>
      protected override FieldInfoCollection DescribeFields(IMetadataObject mdObject, SqlSelect statement) {
        FieldInfoCollection fields = new FieldInfoCollection();
        for (int columnNumber = 0; columnNumber < statement.Columns.Count; columnNumber++) {
          if (!statement.Columns[columnNumber].IsExpression) {
            FieldInfo fieldInfo;
            // Columns of the main object are described from it directly; columns qualified with
            // another table, as in a join, are described from that table's metadata.
            if(statement.Columns[columnNumber].TableName == mdObject.Name)
              fieldInfo = OperationUtilities.DescribeField(mdObject, statement.Columns[columnNumber]);
            else
              fieldInfo = OperationUtilities.DescribeField(mdObject.Metadata.GetObject(statement.Columns[columnNumber].TableName), statement.Columns[columnNumber]);
            fields.Add(fieldInfo);
          } else if (statement.Columns[columnNumber].Expression.Type == SqlNodeType.AggregateFunction) {
            FieldInfo fieldInfo = new FieldInfo();
            fieldInfo.IsExpression = true;
            fieldInfo.IsReadOnly = true;
            var func = (SqlAggregateFunction)statement.Columns[columnNumber].Expression;
            fieldInfo.DbType = GetAggFuncDbType(Metadata, func);
            fieldInfo.Alias = statement.Columns[columnNumber].Alias;
            // The field name is the enum member name, for example Count or Sum, and the alias is
            // the one given in the statement.
            fieldInfo.Name = func.AggregationType.ToString();
            fields.Add(fieldInfo);
          }
        }
        fields.Lock();
        return fields;
      }

      /// <summary>
      /// COUNT always reports Int64. AVG, MIN, MAX and SUM report the DbType of their argument
      /// column, so SUM(Amount) over a Decimal field reports Decimal. Any other aggregation type
      /// throws.
      /// </summary>
      protected static DbType GetAggFuncDbType(IServiceMetadata metadata ,SqlAggregateFunction func) {
        switch (func.AggregationType) {
          case SqlAggregationType.Count:
            return DbType.Int64;
          case SqlAggregationType.Avg:
          case SqlAggregationType.Min:
          case SqlAggregationType.Max:
          case SqlAggregationType.Sum:
            // The argument is cast to a plain column, and its type is read from the metadata of
            // that column's own table.
            var col = (SqlColumn) func.Argument;
            IMetadataObject mdObject = metadata.GetObject(col.TableName);
            IMetadataObjectField field = mdObject.GetField(col.Name);
            return field.DbType;
          default:
            throw new InvalidOperationException(string.Format("Unsupported AggregationType '{0}'", func.AggregationType));
        }
      }

      /// <summary>
      /// Returns null for any FROM node that is neither a table nor a join.
      /// </summary>
      protected static SqlTable GetSqlTable(SqlNode from) {
        if (from.Type == SqlNodeType.Table) {
          return (SqlTable)from;
        } else if (from.Type == SqlNodeType.Join) {
          return GetSqlTable(((SqlJoin)from).Left);
        } else {
          return null;
        }
      }
    }

    /// <summary>
    /// Copies the rows of a remote SELECT into a cache table by feeding the select's result set,
    /// row by row, to a bulk insert.
    /// </summary>
    private sealed class FillCacheBulkOperation : OperationBase {
      private IOperation selectOperation;
      private IOperation insertOperation;
      private bool utcDates;

      internal FillCacheBulkOperation(IOperation selectOperation, IOperation insertOperation, bool utcDates) {
        this.selectOperation = selectOperation;
        this.insertOperation = insertOperation;
        this.utcDates = utcDates;
      }

      public override async Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken)) {
        // When disabled, nothing is read or written, and a StatisticsResultSet with 0 is returned.
        if (Disable)
          return new StatisticsResultSet(0);

        // The remote result set stays open while the insert consumes it through the bulk
        // parameters, and it is disposed only after the bulk insert returns.
        using (IResultSet data = await selectOperation.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false)) {
          // With UTC dates the values are passed as read; otherwise LocalDateBulkParameters
          // converts date-time values to local time first.
          if (utcDates)
            return await insertOperation.BulkExecuteAsync(new BulkParameters(data)).ConfigureAwait(false);
          else
            return await insertOperation.BulkExecuteAsync(new LocalDateBulkParameters(data)).ConfigureAwait(false);
        }
      }

      public override IResultSet Execute(IParameters parameters = null) {
        if (Disable)
          return new StatisticsResultSet(0);

        using (IResultSet data = selectOperation.Execute(parameters)) {
          if (utcDates)
            return insertOperation.BulkExecute(new BulkParameters(data));
          else
            return insertOperation.BulkExecute(new LocalDateBulkParameters(data));
        }
      }

      /// <summary>
      /// Set by the owning SelectOperation before each execution, to true only for SchemaOnly
      /// requests, so schema discovery copies no data.
      /// </summary>
      public bool Disable {
        get;
        set;
      }

      /// <summary>
      /// Both child operations are owned and disposed here; the null check makes a second Dispose
      /// call do nothing.
      /// </summary>
      protected override void Dispose(bool disposing) {
        if (disposing && selectOperation != null) {
          selectOperation.Dispose();
          insertOperation.Dispose();
          selectOperation = null;
          insertOperation = null;
        }
      }
    }

    /// <summary>
    /// Bulk parameter source that exposes the current row of a result set as named parameters,
    /// converting date-time values to local time.
    /// </summary>
    private sealed class LocalDateBulkParameters : Parameters, IBulkParameters {
      private IResultSet resultSet;

      internal LocalDateBulkParameters(IResultSet resultSet) {
        this.resultSet = resultSet;
        // One parameter is registered per result field, named by its alias when present and
        // otherwise by its name, and typed with the field's DbType.
        foreach (var fieldInfo in resultSet.FieldsInfo)
          this.Add(fieldInfo.Alias ?? fieldInfo.Name, fieldInfo.DbType, null);
      }

      /// <summary>
      /// Advances one row and copies each column into the parameter of the same name, with null for
      /// DB nulls; returning false ends the bulk insert.
      /// </summary>
      public bool Next() {
        if (resultSet.Read()) {
          for (int i = 0; i < resultSet.FieldCount; i++)
            if (resultSet.IsDBNull(i))
              this[resultSet.GetName(i)].Value = null;
            else {
              object value = resultSet.GetValue(i);

              // DateTime columns are always converted; DateTime2 columns are converted only when
              // the value really is a DateTime. ToLocalTime treats values of Unspecified kind as
              // UTC.
              if (resultSet.FieldsInfo[i].DbType == DbType.DateTime || (resultSet.FieldsInfo[i].DbType == DbType.DateTime2 && value is DateTime))
                value = ((DateTime)value).ToLocalTime();

              this[resultSet.GetName(i)].Value = value;
            }

          return true;
        }
        else
          return false;
      }

      /// <summary>
      /// Async twin of Next, with the same per-row copy and conversion.
      /// </summary>
      public async Task<bool> NextAsync(CancellationToken cancellationToken = default(CancellationToken)) {
        if (await resultSet.ReadAsync(cancellationToken).ConfigureAwait(false)) {
          for (int i = 0; i < resultSet.FieldCount; i++)
            if (resultSet.IsDBNull(i))
              this[resultSet.GetName(i)].Value = null;
            else {
              object value = resultSet.GetValue(i);

              if (resultSet.FieldsInfo[i].DbType == DbType.DateTime || (resultSet.FieldsInfo[i].DbType == DbType.DateTime2 && value is DateTime))
                value = ((DateTime)value).ToLocalTime();

              this[resultSet.GetName(i)].Value = value;
            }

          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Outer batch of per-table fill batches, run before each cached execution; it stays null when
    /// no temp tables are needed.
    /// </summary>
    private IOperation preOperation = null;
    /// <summary>
    /// Runs the final statement: either a remote operation, or a cache operation over temp tables
    /// or cache-only objects.
    /// </summary>
    private ISqlOperation mainOperation;
    /// <summary>
    /// Batch of temp-table drops, executed once during Dispose.
    /// </summary>
    private IOperation postOperation = null;
    /// <summary>
    /// True when mainOperation runs in the cache. This turns on the pre-operations, the parameter
    /// date conversion and the wrapping of results in WatchResultSet.
    /// </summary>
    private bool useCache = false;

    /// <summary>
    /// Returns a fully remote form of the statement, or null when it must be evaluated in the
    /// cache.
    /// </summary>
    protected abstract SqlSelect Transform(SqlSelect statement);
    /// <summary>
    /// Returns the remote SELECT that fetches one table's rows for its temp table; null makes the
    /// statement unexecutable.
    /// </summary>
    protected abstract SqlSelect TransformPartial(SqlSelect statement);
    protected abstract ISqlOperation CreateRemoteOperation(SqlSelect statement);

    /// <summary>
    /// Both constructors reject a null statement and build the whole execution plan at once;
    /// bypassCache forbids every cache-based plan.
    /// </summary>
    public SelectOperation(TService service, SqlSelect statement, bool bypassCache, IServiceMetadata metadata = null) : base(service, metadata) {
      if (statement == null)
        throw new ArgumentNullException("statement");
      Prepare(statement, bypassCache);
    }

    public SelectOperation(TService service, SqlUnion statement, bool bypassCache, IServiceMetadata metadata = null) : base(service, metadata) {
      if (statement == null)
        throw new ArgumentNullException("statement");
      Prepare(statement, bypassCache);
    }

    /// <summary>
    /// Fallback used only for single-table statements when primary-key extraction yields no remote
    /// select; the default null leaves the per-table extraction path in use.
    /// </summary>
    protected virtual SqlSelect TransformPartialOriginal(SqlSelect statement) {
      return null;
    }

    /// <summary>
    /// Prepare calls this for every referenced object and rejects the statement at the first false.
    /// </summary>
    protected virtual bool CanQuery(IMetadataObject mdObject) {
      return mdObject.Queryable;
    }

    /// <summary>
    /// Pre-operations are disposed first, then the main operation, and last the post-operations run
    /// and are disposed.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (preOperation != null) {
          preOperation.Dispose();
          preOperation = null;
        }

        mainOperation.Dispose();
        mainOperation = null;

        if (postOperation != null) {
          // Post-operations are executed, not only disposed, so the temp tables created by the
          // fill batches are dropped here.
          using (postOperation) {
            postOperation.Execute();
          }
          postOperation = null;
        }
      }
      base.Dispose(disposing);
    }

    public override async Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken)) {
      return await ExecuteAsync(parameters, SqlOperationBehavior.Default, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Under SchemaOnly every FillCacheBulkOperation is disabled; the drop and declare operations
    /// in each per-table batch are left as they are.
    /// </summary>
    public new async Task<IResultSet> ExecuteAsync(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default, CancellationToken cancellationToken = default(CancellationToken)) {
      OperationUtilities.PrepareParameters(parameters, Service.UtcDates);

      if (useCache) {
        if (preOperation != null) {
          // The two-level walk matches what CreateLocalOperation builds: an outer batch of
          // per-table batches, each holding one FillCacheBulkOperation.
          if (preOperation is BatchOperation) {
            foreach (var batchOp in ((BatchOperation)preOperation).Operations.OfType<BatchOperation>())
              foreach (var fillCacheOp in batchOp.Operations.OfType<FillCacheBulkOperation>())
                fillCacheOp.Disable = (behavior == SqlOperationBehavior.SchemaOnly);
          }
          // The fill runs on every execution, so each call reads the remote rows into the temp
          // tables again.
          await preOperation.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false);
        }

        // The cache gets a copy of the parameters. When the service does not use UTC dates,
        // DateTime and DateTime2 values become local time, matching how LocalDateBulkParameters
        // stores copied rows. Null parameters stay null.
        Parameters convertedParams = null;
        if (parameters != null) {
          convertedParams = new Parameters();
          foreach (IParameter parameter in parameters) {
            convertedParams.Add(parameter.Name, parameter.DbType);
            if (!Service.UtcDates && parameter.Value is DateTime && (parameter.DbType == DbType.DateTime || parameter.DbType == DbType.DateTime2))
              convertedParams[parameter.Name].Value = ((DateTime)parameter.Value).ToLocalTime();
            else
              convertedParams[parameter.Name].Value = parameter.Value;
          }
        }

        IResultSet resultSet = await mainOperation.ExecuteAsync(convertedParams, behavior, cancellationToken).ConfigureAwait(false);
        // Only cache results are wrapped; remote results on the other branch are returned as
        // produced.
        return WatchResultSet(resultSet);
      } else
        return await mainOperation.ExecuteAsync(parameters, behavior, cancellationToken).ConfigureAwait(false);
    }

    public override IResultSet Execute(IParameters parameters = null) {
      return Execute(parameters, SqlOperationBehavior.Default);
    }

    /// <summary>
    /// Synchronous twin of the behavior-aware ExecuteAsync, with the same fill toggling and
    /// parameter conversion.
    /// </summary>
    public new IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default) {
      OperationUtilities.PrepareParameters(parameters, Service.UtcDates);

      if (useCache) {
        if (preOperation != null) {
          if (preOperation is BatchOperation) {
            foreach (var batchOp in ((BatchOperation)preOperation).Operations.OfType<BatchOperation>())
              foreach (var fillCacheOp in batchOp.Operations.OfType<FillCacheBulkOperation>())
                fillCacheOp.Disable = (behavior == SqlOperationBehavior.SchemaOnly);
          }
          preOperation.Execute(parameters);
        }      
        
        Parameters convertedParams = null;
        if (parameters != null) {
          convertedParams = new Parameters();
          foreach (IParameter parameter in parameters) {
            convertedParams.Add(parameter.Name, parameter.DbType);
            if (!Service.UtcDates && parameter.Value is DateTime && (parameter.DbType == DbType.DateTime || parameter.DbType == DbType.DateTime2))
              convertedParams[parameter.Name].Value = ((DateTime)parameter.Value).ToLocalTime();
            else
              convertedParams[parameter.Name].Value = parameter.Value;
          }
        }

        IResultSet resultSet = mainOperation.Execute(convertedParams, behavior);
        return WatchResultSet(resultSet);
      } else
        return mainOperation.Execute(parameters, behavior);
    }

    /// <summary>
    /// Every case where no plan fits raises the same LocalSQLEngineException.
    /// </summary>
    private Exception StatementCannotBeExecuted() {
      return new LocalSQLEngineException();
    }

    /// <summary>
    /// Fixes useCache, mainOperation and, for temp-table plans, the pre- and post-operations.
    /// </summary>
    private void Prepare(SqlNode statement, bool bypassCache) {
      IMetadataObject[] usedObjects = ObjectCollector.Perform(Metadata, statement);
      // A statement that references no service objects goes to the cache unchanged, with no object
      // map; with bypassCache it cannot run at all.
      if (usedObjects == null || usedObjects.Length == 0) {
        if (bypassCache)
          throw StatementCannotBeExecuted();
        else {
          useCache = true;
          mainOperation = Service.Cache.CreateOperation(statement, null);
        }
      } else {
        for (int i = 0; i < usedObjects.Length; i++)
          if (!CanQuery(usedObjects[i]))
            throw DoesNotSupportSelectError(usedObjects[i].Name);

        // Aliases are resolved against metadata and the statement is normalized before any
        // transform, so the subclass hooks get the normalized form.
        statement = AliasResolver.Perform(Metadata, statement);
        statement = SelectNormalizer.Normalize(statement);
        // A SELECT goes remote when Transform accepts it and to the cache otherwise; a UNION
        // always goes to the cache; any other node type throws.
        if (statement.Type == SqlNodeType.Select) {
          var newOp = Transform((SqlSelect)statement);
          if (newOp != null)
            mainOperation = CreateRemoteOperation(newOp);
          else if (!bypassCache)
            mainOperation = CreateLocalOperation(statement, usedObjects);
          else
            throw StatementCannotBeExecuted();
        } else if (statement.Type == SqlNodeType.Union) {
          if (!bypassCache)
            mainOperation = CreateLocalOperation(statement, usedObjects);
          else
            throw StatementCannotBeExecuted();
        } else
          throw StatementCannotBeExecuted();
      }
    }

    /// <summary>
    /// Builds a cache plan in three parts: a temp table per source select, a fill batch per table,
    /// and a rewritten statement that reads those temp tables.
    /// </summary>
    private ISqlOperation CreateLocalOperation(SqlNode statement, IMetadataObject[] usedObjects) {
      useCache = true;
      Dictionary<string, IMetadataObject> usingObjects = null;
      List<IOperation> preOperations = new List<IOperation>();
      List<IOperation> postOperations = new List<IOperation>();

      List<IMetadataObject> processedObjects = new List<IMetadataObject>(usedObjects.Length);
      for (int i = 0; i < usedObjects.Length; i++) {
        var name = usedObjects[i].Name;
        processedObjects.Add(usedObjects[i]);
      }

      if (processedObjects != null) {
        List<SqlSelect> selects = new List<SqlSelect>();
        bool canUseFullColumns = true;

        // For a single-table SELECT, the plan first tries one narrow remote fetch: the needed
        // columns, restricted by primary key and kept only if Transform can run it remotely, or
        // else the subclass fallback.
        if (usedObjects.Length == 1 && statement.Type == SqlNodeType.Select) {
          var extracted = ExtractColumns((SqlSelect)statement, usedObjects[0]);

          var extractedByPk = ExtractByPrimaryKey(extracted, usedObjects[0]);
          if (extractedByPk != null)
            extractedByPk = Transform(extractedByPk);
          if (extractedByPk == null) {
            extractedByPk = TransformPartialOriginal(extracted);
          }

          if (extractedByPk != null) {
            selects.Add(extractedByPk);
            // A narrow select is used as it is, so the loop below skips TransformPartial.
            canUseFullColumns = false;
          }
        }
        if (canUseFullColumns)
          selects = SelectExtractor.Extract(Metadata, statement, processedObjects);

        Dictionary<string, string> usingTables = new Dictionary<string, string>(usedObjects.Length);
        for (int i = 0; i < selects.Count; i++) {
          var subSelect = selects[i];
          var subTable = (SqlTable)subSelect.From;
          // The Guid format N gives 32 hex digits without hyphens, so a table named Orders gets a
          // cache table named Orders_ followed by those digits, unique per operation.
          string tempTableName = subTable.Name + "_" + Guid.NewGuid().ToString("N");
          // The map key is upper-cased unless names are case sensitive, so Orders becomes ORDERS;
          // TableNameReplacer gets the same flag for its lookups.
          usingTables[((ServiceMetadataBase)Metadata).CaseSensitiveNames ? subTable.Name : subTable.Name.ToUpper()] = tempTableName;
          IMetadataObject mdObject = Metadata.GetObject(subTable.Name);
          SqlSelect lSelect;
          if (canUseFullColumns) {
            lSelect = TransformPartial(subSelect);
            if (lSelect == null)
              throw StatementCannotBeExecuted();
          } else
            lSelect = subSelect;

          // Columns are aliased c0, c1 and so on, and the insert statement uses these aliases as
          // its parameter names.
          for (int j = 0; j < lSelect.Columns.Count; j++) {                                                
            var c = lSelect.Columns[j];
            c.Alias = "c" + j.ToString();
          }
          // Two separate drop operations are built. One starts every fill, so each execution
          // declares a new table; the other is kept for Dispose.
          IOperation declareOp = Service.Cache.CreateOperation(CreateTempTableDeclarationStatement(lSelect, tempTableName), null);
          IOperation cleanUpOp = Service.Cache.CreateOperation(new SqlDropTable(tempTableName), null);
          IOperation removeOp = Service.Cache.CreateOperation(new SqlDropTable(tempTableName), null);
          IOperation selectOp = CreateRemoteOperation(lSelect);
          IOperation insertOp = Service.Cache.CreateOperation(CreateTempTableInsertStatement(lSelect, mdObject, tempTableName), null);

          IOperation fillTableOp = new FillCacheBulkOperation(selectOp, insertOp, Service.UtcDates);
          // Each per-table batch gets drop, declare and fill, in that order.
          IOperation batchOp = new BatchOperation(true, cleanUpOp, declareOp, fillTableOp);
          preOperations.Add(batchOp);
          postOperations.Add(removeOp);
        }

        // Rewrites the statement to reference the temp tables instead of the service tables.
        statement = TableNameReplacer.Perform(statement, usingTables, Service.UtcDates, ((ServiceMetadataBase)Metadata).CaseSensitiveNames);

        // Maps each temp table name to the metadata of the table it copies.
        usingObjects = new Dictionary<string, IMetadataObject>();
        foreach (KeyValuePair<string, string> pair in usingTables) {
          usingObjects[pair.Value] = Metadata.GetObject(pair.Key);
        }
      }

      // The outer batches are created only when there is at least one temp table.
      if (preOperations.Count > 0)
        preOperation = new BatchOperation(false, preOperations.ToArray());
      if (postOperations.Count > 0)
        postOperation = new BatchOperation(false, postOperations.ToArray());

      var cachedOperation = Service.Cache.CreateOperation(statement, usingObjects);
      return cachedOperation;
    }

    /// <summary>
    /// The default delegates to SelectExtractor; a null result makes CreateLocalOperation try
    /// TransformPartialOriginal.
    /// </summary>
    protected virtual SqlSelect ExtractByPrimaryKey(SqlSelect select, IMetadataObject mdObject) {
      return SelectExtractor.ExtractByPrimaryKey(select, mdObject);
    }

    protected virtual SqlSelect ExtractColumns(SqlSelect select, IMetadataObject mdObject) {
      SqlSelect extractStatement = SelectExtractor.CollectColumns(this.Metadata, select, mdObject);
      // When no columns of this table were collected, the primary key columns are fetched instead,
      // or the first field if the table has no primary key, so the fetch has at least one column.
      if (!extractStatement.HasColumns) {
        var primaryKeys = mdObject.Fields.Where(x => x.Primary).ToList();
        if (primaryKeys.Count == 0)
          primaryKeys.Add(mdObject.Fields.First());
        foreach (var key in primaryKeys) {
          SqlColumn c = new SqlColumn();
          c.Name = key.Name;
          c.ColumnType = OperationUtilities.DbTypeToSqlType(key.DbType);
          c.TableName = mdObject.Name;
          extractStatement.AddColumn(c);
        }
      }
      return extractStatement;
    }

    /// <summary>
    /// Declares one temp column per selected column, named by the source field rather than its c
    /// alias, typed by the select column, and sized from the field's length, precision and scale.
    /// </summary>
    private SqlTableDeclaration CreateTempTableDeclarationStatement(SqlSelect select, string tempTableName) {
      IMetadataObject mdObject = Metadata.GetObject(((SqlTable)select.From).Name);

      var ret = new SqlTableDeclaration(tempTableName);
      foreach (SqlColumn column in select.Columns) {
        var f = mdObject.GetField(column.Name);
        var cd = new SqlColumnDeclaration(column.Name, column.ColumnType, false, false) {
          Length = f.Length,
          Precision = f.Precision,
          Scale = f.Scale,
          Unique = false
        };

        ret.ColumnDeclarations.Add(cd);
      }

      return ret;
    }

    /// <summary>
    /// Fills each column, by source name, from a parameter named by the column alias (such as c0)
    /// and typed from the metadata field; the bulk parameters set those values row by row.
    /// </summary>
    private SqlInsert CreateTempTableInsertStatement(SqlSelect select, IMetadataObject mdObject, string tempTableName) {
      SqlInsert ret = new SqlInsert();
      ret.Table = new SqlTable(tempTableName);

      for (int i = 0; i < select.Columns.Count; i++) {
        var selectColumn = select.Columns[i];
        var metadataField = mdObject.GetField(selectColumn.Name);
        string valueName = selectColumn.Alias ?? selectColumn.Name;

        ret.AddColumn(new SqlColumn() { Name = selectColumn.Name, ColumnType = selectColumn.ColumnType });
        ret.AddValue(new SqlParameter(valueName, OperationUtilities.DbTypeToSqlType(metadataField.DbType)));
      }
      return ret;
    }

    protected static Exception DoesNotSupportSelectError(string name) {
      return new InvalidOperationException(string.Format("Table '{0}' does not support SELECT statement.", name));
    }

    /// <summary>
    /// Builds a result set by the query kind: aggregate queries are composed recursively, static
    /// rows are wrapped, and anything else goes to the native factory.
    /// </summary>
    public async Task<ResultSetBase> CreateResultSetAsync(TService service, IMetadataObject mdObject, FieldInfoCollection fields, QueryBase query, IParameters parameters, CancellationToken cancellationToken = default(CancellationToken)) {
      if (query is AggregateQuery) {
        AggregateQuery aggregateQuery = (AggregateQuery)query;
        FieldInfoCollection baseFields = new FieldInfoCollection();
        foreach (FieldInfo fieldInfo in fields)
          baseFields.Add(fieldInfo);
        // Link key fields of the object that are missing from the requested fields are added,
        // compared case-insensitively, so the base query also returns the keys passed to
        // AggregateResultSet.
        foreach (var mdKeyField in mdObject.Fields.Where(f => aggregateQuery.LinkKeyFields.Any(key => string.Equals(key, f.Name, StringComparison.InvariantCultureIgnoreCase)))) {
          if (!baseFields.Any(f => string.Equals(mdKeyField.Name, f.Name, StringComparison.InvariantCultureIgnoreCase)))
            baseFields.Add(new FieldInfo(mdKeyField));
        }
        baseFields.Lock();
        // Level fields are the base fields named in ForeignFields. For example, fields {Id, Name}
        // with link key AccountId give base {Id, Name, AccountId}, and ForeignFields {accountid}
        // give level {AccountId}.
        FieldInfoCollection levelFields = new FieldInfoCollection();
        foreach (FieldInfo fieldInfo in baseFields.Where(f => aggregateQuery.ForeignFields.Any(foreign => string.Equals(foreign, f.Name, StringComparison.InvariantCultureIgnoreCase))))
          levelFields.Add(fieldInfo);
        levelFields.Lock();
        IMetadataObject baseMdObject = mdObject;
        FieldInfoCollection foreignFields = fields;
        // The base query recurses, so it may itself be an aggregate, static or native query.
        var baseResult = await CreateResultSetAsync(service, mdObject, baseFields, aggregateQuery.BaseQuery, parameters, cancellationToken).ConfigureAwait(false);
        string[] linkKeys = aggregateQuery.LinkKeyFields;
        // Foreign queries are not run here; each one is wrapped for AggregateResultSet to execute
        // later with the level fields.
        IOperation[] foreignQueries = aggregateQuery.ForeignQueries.Select(qry => new QueryRemoteOperation(this, qry, mdObject, levelFields)).ToArray();
        // The caller's original fields, not baseFields, describe the combined result.
        AggregateResultSet result = new AggregateResultSet(baseMdObject, foreignFields, baseResult, linkKeys, foreignQueries, parameters, aggregateQuery.IgnoreJoinError, aggregateQuery.OuterJoinMode, aggregateQuery.FindJustFirstRow);
        if (aggregateQuery.Limit != null)
          result.Limit = aggregateQuery.Limit.Value;

        return result;
      } else if (query is StaticRowsQuery)
        return new StaticRowsResultSet((StaticRowsQuery)query, fields, parameters);
      else
        return await CreateNativeResultSetAsync(service, mdObject, fields, query, parameters, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The default throws NotSupportedException; subclasses that produce native queries override
    /// it.
    /// </summary>
    protected virtual Task<ResultSetBase> CreateNativeResultSetAsync(TService service, IMetadataObject mdObject, FieldInfoCollection fields, QueryBase query, IParameters parameters, CancellationToken cancellationToken = default(CancellationToken)) {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Synchronous twin of CreateResultSetAsync, with the same field assembly and recursion.
    /// </summary>
    public ResultSetBase CreateResultSet(TService service, IMetadataObject mdObject, FieldInfoCollection fields, QueryBase query, IParameters parameters) {
      if (query is AggregateQuery) {
        AggregateQuery aggregateQuery = (AggregateQuery)query;
        FieldInfoCollection baseFields = new FieldInfoCollection();
        foreach (FieldInfo fieldInfo in fields)
          baseFields.Add(fieldInfo);
        foreach (var mdKeyField in mdObject.Fields.Where(f => aggregateQuery.LinkKeyFields.Any(key => string.Equals(key, f.Name, StringComparison.InvariantCultureIgnoreCase)))) {
          if (!baseFields.Any(f => string.Equals(mdKeyField.Name, f.Name, StringComparison.InvariantCultureIgnoreCase)))
            baseFields.Add(new FieldInfo(mdKeyField));
        }
        baseFields.Lock();
        FieldInfoCollection levelFields = new FieldInfoCollection();
        foreach (FieldInfo fieldInfo in baseFields.Where(f => aggregateQuery.ForeignFields.Any(foreign => string.Equals(foreign, f.Name, StringComparison.InvariantCultureIgnoreCase))))
          levelFields.Add(fieldInfo);
        levelFields.Lock();
        IMetadataObject baseMdObject = mdObject;
        FieldInfoCollection foreignFields = fields;
        ResultSetBase baseResult = CreateResultSet(service, mdObject, baseFields, aggregateQuery.BaseQuery, parameters);
        string[] linkKeys = aggregateQuery.LinkKeyFields;
        IOperation[] foreignQueries = aggregateQuery.ForeignQueries.Select(qry => new QueryRemoteOperation(this, qry, mdObject, levelFields)).ToArray();
        AggregateResultSet result = new AggregateResultSet(baseMdObject, foreignFields, baseResult, linkKeys, foreignQueries, parameters, aggregateQuery.IgnoreJoinError, aggregateQuery.OuterJoinMode, aggregateQuery.FindJustFirstRow);
        if (aggregateQuery.Limit != null)
          result.Limit = aggregateQuery.Limit.Value;

        return result;
      } else if (query is StaticRowsQuery)
        return new StaticRowsResultSet((StaticRowsQuery)query, fields, parameters);
      else
        return CreateNativeResultSet(service, mdObject, fields, query, parameters);
    }      

    /// <summary>
    /// The default throws NotSupportedException, the same as the async factory.
    /// </summary>
    protected virtual ResultSetBase CreateNativeResultSet(TService service, IMetadataObject mdObject, FieldInfoCollection fields, QueryBase query, IParameters parameters) {
      throw new NotSupportedException();
    }
  }
}
