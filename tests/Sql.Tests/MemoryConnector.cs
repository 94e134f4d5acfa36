// Test helper: a connector over tables held in memory, joined to the SQL layer the way a real connector
// is (service, metadata, select/insert/update/delete operations). It can only read whole tables and
// change rows by key, so filters, joins, ordering and aggregates run in the SQL layer's local cache.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity;
using Devart.Connectivity.RestClient;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Sql.Tests
{
  /// <summary>
  /// Adds nothing to SqlConnectorOptions; it gives the generic client and service their own options
  /// type.
  /// </summary>
  public sealed class MemoryOptions : SqlConnectorOptions
  {
  }

  public sealed class MemoryClient : ConnectorClient<MemoryOptions>
  {
    public MemoryClient(MemoryOptions options) : base(options)
    {
    }
  }

  public sealed class MemoryMetadata : ServiceMetadataBase
  {
    public MemoryMetadata(IMetadataStore store) : base(store)
    {
    }

    /// <summary>
    /// Every object this metadata creates gets all four access flags set on top of the base
    /// defaults.
    /// </summary>
    protected override MetadataObject CreateObjectInternal()
    {
      MetadataObject mdObject = base.CreateObjectInternal();
      mdObject.Queryable = mdObject.Createable = mdObject.Updateable = mdObject.Deletable = true;
      return mdObject;
    }

    /// <summary>
    /// These table and column names must match the keys of MemoryService.Tables and of each row
    /// dictionary, because the operations below index rows by them.
    /// </summary>
    protected override void LoadObjects()
    {
      MetadataObject customers = AddObject("Customers");
      AddField(customers, "Id", DbType.Int32, true);
      AddField(customers, "Name", DbType.String);
      MetadataObject orders = AddObject("Orders");
      AddField(orders, "Id", DbType.Int32, true);
      AddField(orders, "CustomerId", DbType.Int32);
      AddField(orders, "Amount", DbType.Int32);
    }

    /// <summary>
    /// Nothing to load per object: every field was already added in LoadObjects.
    /// </summary>
    protected override void LoadObject(MetadataObject mdObject)
    {
    }

    private static void AddField(MetadataObject mdObject, string name, DbType dbType, bool primary = false)
    {
      MetadataField field = mdObject.AddField(name);
      field.DbType = dbType;
      // String columns get length 100; other types get 0.
      field.Length = dbType == DbType.String ? 100 : 0;
      field.Primary = primary;
      // Key columns are not nullable; every other column is.
      field.Nullable = !primary;
      field.Createable = field.Updateable = field.Sortable = field.Filterable = true;
    }
  }

  public sealed class MemoryService : SqlConnectorService<MemoryClient, MemoryOptions>
  {
    /// <summary>
    /// Table name to rows, each row mapping column name to value. Names ignore case, so
    /// Tables[MdObject.Name] finds a table whatever case the metadata uses. Rows are changed in
    /// place by the update and delete operations.
    /// </summary>
    public readonly Dictionary<string, List<Dictionary<string, object>>> Tables = new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);

    public MemoryService(MemoryOptions options) : base(options)
    {
    }

    protected override MemoryClient CreateConnectorClient() => new MemoryClient(Options);

    protected override IServiceMetadata CreateMetadata(IMetadataStore store) => new MemoryMetadata(store);

    /// <summary>
    /// Maps each parsed statement kind to its memory operation; a union uses MemorySelect's union
    /// constructor, and any other kind falls to the base class.
    /// </summary>
    public override ISqlOperation CreateSqlOperation(SqlNode statement, bool bypassCache = false)
    {
      switch (statement.Type)
      {
        case SqlNodeType.Select: return new MemorySelect(this, (SqlSelect)statement, bypassCache);
        case SqlNodeType.Union: return new MemorySelect(this, (SqlUnion)statement, bypassCache);
        case SqlNodeType.Insert: return new MemoryInsert(this, (SqlInsert)statement);
        case SqlNodeType.Update: return new MemoryUpdate(this, (SqlUpdate)statement);
        case SqlNodeType.Delete: return new MemoryDelete(this, (SqlDelete)statement);
        default: return base.CreateSqlOperation(statement, bypassCache);
      }
    }

    /// <summary>
    /// Only literal values are handled: a constant, a bound parameter looked up by name, or NULL; a
    /// column or an expression such as Amount + 1 throws NotSupportedException naming the node
    /// type.
    /// </summary>
    internal static object Evaluate(SqlNode node, IParameters parameters)
    {
      if (node is SqlConstant constant)
        return constant.Value;
      if (node is SqlParameter parameter)
        return parameters[parameter.Name].Value;
      if (node is SqlNull)
        return null;
      throw new NotSupportedException(node.Type.ToString());
    }

    // The rows that a key condition (col = value AND ...) selects.
    internal IEnumerable<Dictionary<string, object>> Match(string table, SqlNode where, IParameters parameters)
    {
      var conditions = new List<KeyValuePair<string, object>>();
      Collect(where, parameters, conditions);
      // Both sides are compared as strings, so an Int32 value 2 matches a long parameter 2 or a
      // constant "2"; with no conditions All is true and every row matches. ToList lets callers
      // change or remove rows while walking the result.
      return Tables[table].Where(row => conditions.All(c => Equals(Convert.ToString(row[c.Key]), Convert.ToString(c.Value)))).ToList();
    }

    private static void Collect(SqlNode node, IParameters parameters, List<KeyValuePair<string, object>> conditions)
    {
      // Only AND chains of equalities contribute conditions; any other node adds none.
      var binary = node as SqlBinary;
      if (binary == null)
        return;
      if (binary.Operation == BinaryOperation.And)
      {
        Collect(binary.Left, parameters, conditions);
        Collect(binary.Right, parameters, conditions);
      }
      else if (binary.Operation == BinaryOperation.Equals)
      {
        // The column may be on either side: for 2 = CustomerId the right side is the column and
        // the left side is evaluated as the value.
        var column = (binary.Left as SqlColumn) ?? (SqlColumn)binary.Right;
        conditions.Add(new KeyValuePair<string, object>(column.Name, Evaluate(binary.Left is SqlColumn ? binary.Right : binary.Left, parameters)));
      }
    }
  }

  public sealed class MemorySelect : SelectOperation<MemoryService, SqlSelect>
  {
    public MemorySelect(MemoryService service, SqlSelect statement, bool bypassCache) : base(service, statement, bypassCache)
    {
    }

    public MemorySelect(MemoryService service, SqlUnion statement, bool bypassCache) : base(service, statement, bypassCache)
    {
    }

    protected override SqlSelect Transform(SqlSelect statement) => null;

    protected override SqlSelect TransformPartial(SqlSelect statement) => statement;

    /// <summary>
    /// The remote operation reads whole tables; filtering is not done there.
    /// </summary>
    protected override ISqlOperation CreateRemoteOperation(SqlSelect statement) => new Remote(Service, statement);

    private sealed class Remote : RemoteOperationBase
    {
      public Remote(MemoryService service, SqlSelect statement) : base(service, statement)
      {
      }

      /// <summary>
      /// Parameters are not put into the statement, because ExecuteRemote ignores its where clause.
      /// </summary>
      protected override SqlSelect Prepare(SqlSelect statement, IParameters parameters) => statement;

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        var rows = new StaticRowsQuery();
        // Every row of the table is returned, whatever the where clause; only the columns in
        // Query.Columns are copied, in order, and a column node that is not a SqlColumn fails the
        // cast.
        foreach (var row in Service.Tables[MdObject.Name])
        {
          rows.NewRow();
          foreach (SqlColumn column in Query.Columns)
            rows.AppendValue(column.Name, row[column.Name]);
        }
        return new StaticRowsResultSet(rows, Fields, parameters);
      }

      /// <summary>
      /// The async path runs the same synchronous code and returns a finished task; the token is
      /// not observed.
      /// </summary>
      protected override Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default) => Task.FromResult(ExecuteRemote(parameters));
    }
  }

  public sealed class MemoryInsert : InsertOperation<MemoryService, SqlInsert>
  {
    public MemoryInsert(MemoryService service, SqlInsert statement) : base(service, statement)
    {
    }

    protected override IOperation CreateRemoteOperation(SqlInsert statement) => new Remote(Service, statement);

    private sealed class Remote : RemoteOperationBase
    {
      public Remote(MemoryService service, SqlInsert statement) : base(service, statement)
      {
      }

      protected override SqlInsert Prepare(SqlInsert statement, IParameters parameters) => statement;

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        // Starts with every metadata field set to null, so INSERT (Id, Amount) stores CustomerId
        // as a null value rather than leaving the key out.
        var row = MdObject.Fields.ToDictionary(f => f.Name, f => (object)null, StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < Query.Columns.Count; i++)
          row[Query.Columns[i].Name] = MemoryService.Evaluate(Query.Values[i], parameters);
        Service.Tables[MdObject.Name].Add(row);
        // An insert always reports one affected row.
        return new StatisticsResultSet(1);
      }

      protected override Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default) => Task.FromResult(ExecuteRemote(parameters));
    }
  }

  public sealed class MemoryUpdate : UpdateOperation<MemoryService, SqlUpdate>
  {
    public MemoryUpdate(MemoryService service, SqlUpdate statement) : base(service, statement)
    {
    }

    protected override IOperation CreateRemoteOperation(SqlUpdate statement) => new Remote(Service, statement);

    private sealed class Remote : RemoteOperationBase
    {
      public Remote(MemoryService service, SqlUpdate statement) : base(service, statement)
      {
      }

      protected override SqlUpdate Prepare(SqlUpdate statement, IParameters parameters) => statement;

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        int count = 0;
        // Matched rows are the dictionaries held in Tables, so changing them needs no write-back;
        // count is the number matched, even where a value is unchanged.
        foreach (var row in Service.Match(MdObject.Name, Query.Where, parameters))
        {
          for (int i = 0; i < Query.Columns.Count; i++)
            row[Query.Columns[i].Name] = MemoryService.Evaluate(Query.Values[i], parameters);
          count++;
        }
        return new StatisticsResultSet(count);
      }

      protected override Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default) => Task.FromResult(ExecuteRemote(parameters));
    }
  }

  public sealed class MemoryDelete : DeleteOperation<MemoryService, SqlDelete>
  {
    public MemoryDelete(MemoryService service, SqlDelete statement) : base(service, statement)
    {
    }

    protected override IOperation CreateRemoteOperation(SqlDelete statement) => new Remote(Service, statement);

    private sealed class Remote : RemoteOperationBase
    {
      public Remote(MemoryService service, SqlDelete statement) : base(service, statement)
      {
      }

      protected override SqlDelete Prepare(SqlDelete statement, IParameters parameters) => statement;

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        // The matches are listed first so the table is not changed while being enumerated; Remove
        // finds each row by reference, as dictionaries have no value equality.
        var rows = Service.Match(MdObject.Name, Query.Where, parameters).ToList();
        foreach (var row in rows)
          Service.Tables[MdObject.Name].Remove(row);
        return new StatisticsResultSet(rows.Count);
      }

      protected override Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default) => Task.FromResult(ExecuteRemote(parameters));
    }
  }
}
