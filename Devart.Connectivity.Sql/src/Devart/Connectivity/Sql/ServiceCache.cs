/*
 * Runs parsed SQL statements against a SQLite cache database, which is either a shared-cache
 * in-memory database or a uniquely named file in a given folder. The constructor builds the
 * connection string and one ConnectionPool. The pool lends each managed thread a single open
 * connection and counts references until every Get has a matching Release. CreateOperation
 * compiles a SqlNode into SQLite text and a parameter list. Execute and ExecuteAsync bind values,
 * read the schema into FieldInfo objects and hand the command, reader and connection to a
 * CacheResultSet, which releases them when disposed. The bulk methods buffer parameter rows 500 at
 * a time and write each block in its own transaction.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data.Common;
using System.IO;
using System.Linq;
using Devart.Data;
using Devart.Data.SQLite;
using Devart.Connectivity;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Cache;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// All operations created by CreateOperation share the one ConnectionPool held here, together
  /// with the same utcDates setting.
  /// </summary>
  public sealed class ServiceCache : IServiceCache
  {
    /// <summary>
    /// Holds at most one open connection per managed thread, keyed by thread id, with a reference
    /// count so that nested Get calls on the same thread reuse that connection.
    /// </summary>
    private sealed class ConnectionPool : IDisposable
    {
      /// <summary>
      /// Per-thread record: the connection, the number of Get calls not yet released, and the
      /// thread id, which is the dictionary key that Release uses to remove the entry.
      /// </summary>
      private sealed class Entry
      {
        internal SQLiteConnection Connection;

        internal int RefCount;

        internal int TID;
      }

      /// <summary>
      /// Becomes true after the first check, so the folder is probed and created at most once for
      /// each pool.
      /// </summary>
      private bool cacheFolderExists;

      /// <summary>
      /// Null for the in-memory database; AllocateConnection then skips the folder step.
      /// </summary>
      private string cacheFolder;

      private string connectionString;

      /// <summary>
      /// Maps managed thread id to its entry. The dictionary also serves as the lock object for Get
      /// and Release.
      /// </summary>
      private Dictionary<int, ServiceCache.ConnectionPool.Entry> entries;

      private string serviceName;

      internal ConnectionPool(string connectionString, string cacheFolder, string serviceName)
      {
        this.cacheFolder = cacheFolder;
        this.connectionString = connectionString;
        this.entries = new Dictionary<int, ServiceCache.ConnectionPool.Entry>();
        this.serviceName = serviceName;
      }

      /// <summary>
      /// Closes every pooled connection, whatever its reference count, and empties the map. Any
      /// exception is swallowed.
      /// </summary>
      public void Dispose()
      {
        try
        {
          if (this.entries.Count > 0)
          {
            foreach (KeyValuePair<int, ServiceCache.ConnectionPool.Entry> current in this.entries)
            {
              if (current.Value != null)
              {
                current.Value.Connection.Close();
              }
            }
          }
          this.entries.Clear();
        }
        catch
        {
        }
      }

      /// <summary>
      /// Returns the calling thread's connection, opening one on first use, and raises its count.
      /// Each call must be paired with Release or the connection stays open. For example, two
      /// nested Gets on one thread share one connection with RefCount 2.
      /// </summary>
      internal SQLiteConnection Get()
      {
        int managedThreadId = Thread.CurrentThread.ManagedThreadId;
        ServiceCache.ConnectionPool.Entry entry;
        lock (this.entries)
        {
          if (!this.entries.TryGetValue(managedThreadId, out entry))
          {
            entry = new ServiceCache.ConnectionPool.Entry();
            entry.Connection = this.AllocateConnection();
            entry.TID = managedThreadId;
            this.entries[managedThreadId] = entry;
          }
          entry.RefCount++;
          return entry.Connection;
        }
      }

      /// <summary>
      /// Finds the entry by connection identity rather than by the current thread. Async callers
      /// may resume on another thread after ConfigureAwait(false), so the lookup cannot rely on the
      /// thread. A connection that is not in the map, such as one already removed, is ignored.
      /// </summary>
      internal void Release(SQLiteConnection connection)
      {
        lock (this.entries)
        {
          ServiceCache.ConnectionPool.Entry entry = this.entries.Values.FirstOrDefault((ServiceCache.ConnectionPool.Entry x) => x.Connection == connection);
          if (entry == null)
          {
            return;
          }
          entry.RefCount--;
          // Only the last release closes the connection and drops the entry, so the thread's next
          // Get opens a fresh connection.
          if (entry.RefCount == 0)
          {
            entry.Connection.Close();
            entry.Connection = null;
            this.entries.Remove(entry.TID);
          }
        }
      }

      /// <summary>
      /// Runs under the entries lock from Get. For a file cache it first makes sure the target
      /// folder exists, then opens the connection. It passes the connection to
      /// SQLiteCustomFunctionsRegistrator with the service name, so every pooled connection gets
      /// that setup.
      /// </summary>
      private SQLiteConnection AllocateConnection()
      {
        if (!string.IsNullOrEmpty(this.cacheFolder) && !this.cacheFolderExists)
        {
          if (!Directory.Exists(this.cacheFolder))
          {
            Directory.CreateDirectory(this.cacheFolder);
          }
          this.cacheFolderExists = true;
        }
        SQLiteConnection connection = new SQLiteConnection(this.connectionString);
        connection.Open();
        SQLiteCustomFunctionsRegistrator.RegisterInSQLite(connection, this.serviceName);
        return connection;
      }
    }

    /// <summary>
    /// One compiled statement: the SQLite text and parameter list are computed once in the
    /// constructor. Each Execute builds a fresh command from them, so one Operation can be run many
    /// times.
    /// </summary>
    private sealed class Operation : OperationBase, ISqlOperation, IOperation, IDisposable
    {
      private ServiceCache.ConnectionPool pool;

      private string commandText;

      private IParameters parameters;

      /// <summary>
      /// Optional map from base table name to metadata. When a result column's table and column are
      /// found here, its FieldInfo comes from the metadata instead of the reader schema.
      /// </summary>
      private Dictionary<string, IMetadataObject> metadata;

      /// <summary>
      /// Passed on to every CacheResultSet this operation creates.
      /// </summary>
      private bool utcDates;

      internal Operation(SqlNode statement, ServiceCache.ConnectionPool pool, Dictionary<string, IMetadataObject> metadata, bool utcDates)
      {
        this.pool = pool;
        this.metadata = metadata;
        this.commandText = SQLiteGenerator.Perform(statement);
        this.parameters = ParameterExtractor.Extract(statement);
        this.utcDates = utcDates;
      }

      public async override Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return await this.ExecuteAsync(parameters, SqlOperationBehavior.Default, cancellationToken).ConfigureAwait(false);
      }

      /// <summary>
      /// Binds the values, runs the reader and wraps the result. On success the command, reader and
      /// connection belong to the returned CacheResultSet and are freed when it is disposed. On any
      /// failure they are freed here and the exception is rethrown.
      /// </summary>
      public async Task<IResultSet> ExecuteAsync(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default, CancellationToken cancellationToken = default(CancellationToken))
      {
        SQLiteCommand cmd = this.CreateCommand();
        SQLiteConnection conn = this.pool.Get();
        SQLiteDataReader reader = null;
        try
        {
          cmd.Connection = conn;
          int i;
          // Positional names such as "?2" are resolved by index into parameters, and any other
          // name is resolved by name. parameters must be non-null whenever the command has
          // parameters.
          if (cmd.Parameters.Count > 0)
          {
            for (i = 0; i < cmd.Parameters.Count; i++)
            {
              if (!string.IsNullOrEmpty(cmd.Parameters[i].ParameterName) && cmd.Parameters[i].ParameterName.StartsWith("?"))
              {
                // Worked example: "?3" trims to "3" and becomes zero-based index 2.
                int index = int.Parse(cmd.Parameters[i].ParameterName.TrimStart(new char[] { '?' })) - 1;
                cmd.Parameters[i].Value = this.GetCorrectedValue(cmd.Parameters[i].DbType, parameters[index].Value);
              }
              else
              {
                cmd.Parameters[i].Value = this.GetCorrectedValue(cmd.Parameters[i].DbType, parameters[cmd.Parameters[i].ParameterName].Value);
              }
            }
          }
          // KeyInfo is always requested so that the schema table carries key flags and base table
          // and column names. SchemaOnly is added only for that behavior, which returns column
          // information without rows.
          reader = (SQLiteDataReader)(await cmd.ExecuteReaderAsync((behavior == SqlOperationBehavior.SchemaOnly) ? (CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly) : CommandBehavior.KeyInfo, cancellationToken).ConfigureAwait(false));
          FieldInfoCollection fields = new FieldInfoCollection();
          // A statement with no result columns yields an empty field collection.
          if (reader.FieldCount > 0)
          {
            DataTable schema = reader.GetSchemaTable();
            // Schema table rows come in column ordinal order, so row i describes reader column i.
            for (i = 0; i < reader.FieldCount; i++)
            {
              DataRow row = schema.Rows[i];
              string baseColumnName = row[SchemaTableColumn.BaseColumnName] as string;
              string baseTableName = row[SchemaTableColumn.BaseTableName] as string;
              // A column traced to a known table and field takes its description from metadata and
              // keeps only the reader's column name as its alias. The continue skips the
              // schema-based path below.
              if (this.metadata != null && !string.IsNullOrEmpty(baseTableName) && !string.IsNullOrEmpty(baseColumnName))
              {
                IMetadataObject mdObject = null;
                if (this.metadata.TryGetValue(baseTableName, out mdObject) && mdObject.FieldExists(baseColumnName))
                {
                  IMetadataObjectField mdField = mdObject.GetField(baseColumnName);
                  FieldInfo field = ShimUtils.CreateFieldInfo(mdField);
                  field.Alias = reader.GetName(i);
                  fields.Add(field);
                  continue;
                }
              }

              object precision = row[SchemaTableColumn.NumericPrecision];
              object scale = row[SchemaTableColumn.NumericScale];
              object size = row[SchemaTableColumn.ColumnSize];
              // If the text after the last underscore parses as a Guid, that suffix is dropped, so
              // a table named with a trailing underscore and 32 hex digits reports the part before
              // it. A name like "order_items" is kept because parsing "items" throws
              // FormatException.
              if (!string.IsNullOrEmpty(baseTableName) && baseTableName.IndexOf("_") != -1)
              {
                string tail = baseTableName.Substring(baseTableName.LastIndexOf("_") + 1);
                try
                {
                  Guid guid = new Guid(tail);
                  baseTableName = baseTableName.Remove(baseTableName.LastIndexOf("_"));
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
              }

              // Name falls back to the reader's column name when no base column is known. Missing
              // precision, scale or size become 0.
              fields.Add(new FieldInfo
              {
                Name = (baseColumnName ?? reader.GetName(i)),
                DbType = Operation.TypeToDbType(reader.GetFieldType(i), row["DataTypeName"] as string),
                Alias = reader.GetName(i),
                Table = baseTableName,
                IsKey = (bool)row[SchemaTableColumn.IsKey],
                IsUnique = (bool)row[SchemaTableColumn.IsUnique],
                IsExpression = (bool)row[SchemaTableColumn.IsExpression],
                AllowDBNull = (bool)row[SchemaTableColumn.AllowDBNull],
                NumericPrecision = ((precision == null || precision == DBNull.Value) ? (short)0 : Convert.ToInt16(precision)),
                NumericScale = ((scale == null || scale == DBNull.Value) ? (short)0 : Convert.ToInt16(scale)),
                Size = ((size == null || size == DBNull.Value) ? 0 : Convert.ToInt32(size))
              });
            }
          }
          // From here the CacheResultSet owns cmd, reader and the pooled connection, and disposing
          // it releases them.
          return base.WatchResultSet(new ServiceCache.CacheResultSet(this.pool, conn, cmd, reader, fields, this.utcDates));
        }
        catch (Exception)
        {
          // Undoes both the command creation and the Get, so a failed execution does not leave the
          // thread's reference count raised.
          if (reader != null)
            reader.Dispose();
          cmd.Dispose();
          this.pool.Release(conn);
          throw;
        }
      }

      public async override Task<IResultSet> BulkExecuteAsync(IBulkParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
      {
        return await this.BulkExecuteAsync(parameters, SqlOperationBehavior.Default, cancellationToken).ConfigureAwait(false);
      }

      /// <summary>
      /// Reads parameter rows into a 500-row buffer. Each full buffer is flushed in one
      /// transaction, and a trailing partial buffer is flushed after the loop. For example, 1203
      /// rows give flushes of 500, 500 and 203 and a count of 1203. A null parameters writes
      /// nothing and reports 0.
      /// </summary>
      public async Task<IResultSet> BulkExecuteAsync(IBulkParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default, CancellationToken cancellationToken = default(CancellationToken))
      {
        SQLiteConnection conn = this.pool.Get();
        IResultSet result;
        try
        {
          int i = 0;
          // Each buffered row holds parameters.Count values. Value j is read by the name of
          // command parameter j, so the command's parameter order fixes the column order in the
          // buffer.
          int rowLength = (parameters != null) ? parameters.Count : 0;
          int affected = 0;
          object[][] buffer = null;
          using (SQLiteCommand cmd = this.CreateCommand())
          {
            cmd.Connection = conn;
            while (parameters != null && await parameters.NextAsync(cancellationToken).ConfigureAwait(false))
            {
              if (buffer == null)
              {
                buffer = new object[500][];
              }
              // Row arrays are allocated once and reused across flushes, because i wraps back to 0
              // after each flush.
              object[] row = buffer[i];
              if (row == null)
              {
                row = (buffer[i] = new object[rowLength]);
              }
              for (int j = 0; j < row.Length; j++)
              {
                row[j] = parameters[cmd.Parameters[j].ParameterName].Value;
              }
              if (++i == buffer.Length)
              {
                await Operation.BulkWriteAsync(cmd, buffer, i, cancellationToken).ConfigureAwait(false);
                i = 0;
              }
              affected++;
            }
            if (i > 0)
            {
              await Operation.BulkWriteAsync(cmd, buffer, i, cancellationToken).ConfigureAwait(false);
            }
            // The count is the number of rows read from parameters, not a figure reported by
            // SQLite.
            result = new StatisticsResultSet(affected);
          }
        }
        finally
        {
          // The connection is released even when a write fails; the using block disposes the
          // command.
          this.pool.Release(conn);
        }
        return result;
      }

      public override IResultSet Execute(IParameters parameters = null)
      {
        return this.Execute(parameters, SqlOperationBehavior.Default);
      }

      /// <summary>
      /// Synchronous twin of BulkExecuteAsync, with the same 500-row buffering, one transaction per
      /// block, and the count of rows read as its result.
      /// </summary>
      public override IResultSet BulkExecute(IBulkParameters parameters)
      {
        SQLiteConnection conn = this.pool.Get();
        IResultSet result;
        try
        {
          int i = 0;
          int rowLength = (parameters != null) ? parameters.Count : 0;
          int affected = 0;
          object[][] buffer = null;
          using (SQLiteCommand cmd = this.CreateCommand())
          {
            cmd.Connection = conn;
            while (parameters != null && parameters.Next())
            {
              if (buffer == null)
              {
                buffer = new object[500][];
              }
              object[] row = buffer[i];
              if (row == null)
              {
                row = (buffer[i] = new object[rowLength]);
              }
              for (int j = 0; j < row.Length; j++)
              {
                row[j] = parameters[cmd.Parameters[j].ParameterName].Value;
              }
              if (++i == buffer.Length)
              {
                Operation.BulkWrite(cmd, buffer, i);
                i = 0;
              }
              affected++;
            }
            if (i > 0)
            {
              Operation.BulkWrite(cmd, buffer, i);
            }
            result = new StatisticsResultSet(affected);
          }
        }
        finally
        {
          this.pool.Release(conn);
        }
        return result;
      }

      /// <summary>
      /// Synchronous twin of ExecuteAsync, with the same binding rules, schema mapping and handoff
      /// of command, reader and connection to the result set.
      /// </summary>
      public IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default)
      {
        SQLiteCommand cmd = this.CreateCommand();
        SQLiteConnection connection = this.pool.Get();
        SQLiteDataReader reader = null;
        try
        {
          cmd.Connection = connection;
          int i;
          if (cmd.Parameters.Count > 0)
          {
            for (i = 0; i < cmd.Parameters.Count; i++)
            {
              if (!string.IsNullOrEmpty(cmd.Parameters[i].ParameterName) && cmd.Parameters[i].ParameterName.StartsWith("?"))
              {
                // Same positional rule: "?1" maps to parameters[0].
                int index = int.Parse(cmd.Parameters[i].ParameterName.TrimStart(new char[] { '?' })) - 1;
                cmd.Parameters[i].Value = this.GetCorrectedValue(cmd.Parameters[i].DbType, parameters[index].Value);
              }
              else
              {
                cmd.Parameters[i].Value = this.GetCorrectedValue(cmd.Parameters[i].DbType, parameters[cmd.Parameters[i].ParameterName].Value);
              }
            }
          }
          // KeyInfo supplies the base names and key flags read below; SchemaOnly returns no rows.
          reader = cmd.ExecuteReader((behavior == SqlOperationBehavior.SchemaOnly) ? (CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly) : CommandBehavior.KeyInfo);
          FieldInfoCollection fields = new FieldInfoCollection();
          if (reader.FieldCount > 0)
          {
            DataTable schema = reader.GetSchemaTable();
            for (i = 0; i < reader.FieldCount; i++)
            {
              DataRow row = schema.Rows[i];
              string baseColumnName = row[SchemaTableColumn.BaseColumnName] as string;
              string baseTableName = row[SchemaTableColumn.BaseTableName] as string;
              if (this.metadata != null && !string.IsNullOrEmpty(baseTableName) && !string.IsNullOrEmpty(baseColumnName))
              {
                IMetadataObject mdObject = null;
                if (this.metadata.TryGetValue(baseTableName, out mdObject) && mdObject.FieldExists(baseColumnName))
                {
                  IMetadataObjectField mdField = mdObject.GetField(baseColumnName);
                  FieldInfo field = ShimUtils.CreateFieldInfo(mdField);
                  field.Alias = reader.GetName(i);
                  fields.Add(field);
                  continue;
                }
              }

              object precision = row[SchemaTableColumn.NumericPrecision];
              object scale = row[SchemaTableColumn.NumericScale];
              object size = row[SchemaTableColumn.ColumnSize];
              // Strips a Guid suffix after the last underscore, as in ExecuteAsync.
              if (!string.IsNullOrEmpty(baseTableName) && baseTableName.IndexOf("_") != -1)
              {
                string tail = baseTableName.Substring(baseTableName.LastIndexOf("_") + 1);
                try
                {
                  Guid guid = new Guid(tail);
                  baseTableName = baseTableName.Remove(baseTableName.LastIndexOf("_"));
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
              }

              fields.Add(new FieldInfo
              {
                Name = (baseColumnName ?? reader.GetName(i)),
                DbType = Operation.TypeToDbType(reader.GetFieldType(i), row["DataTypeName"] as string),
                Alias = reader.GetName(i),
                Table = baseTableName,
                IsKey = (bool)row[SchemaTableColumn.IsKey],
                IsUnique = (bool)row[SchemaTableColumn.IsUnique],
                IsExpression = (bool)row[SchemaTableColumn.IsExpression],
                AllowDBNull = (bool)row[SchemaTableColumn.AllowDBNull],
                NumericPrecision = ((precision == null || precision == DBNull.Value) ? (short)0 : Convert.ToInt16(precision)),
                NumericScale = ((scale == null || scale == DBNull.Value) ? (short)0 : Convert.ToInt16(scale)),
                Size = ((size == null || size == DBNull.Value) ? 0 : Convert.ToInt32(size))
              });
            }
          }
          // The returned result set now owns the command, reader and connection.
          return base.WatchResultSet(new ServiceCache.CacheResultSet(this.pool, connection, cmd, reader, fields, this.utcDates));
        }
        catch (Exception)
        {
          if (reader != null)
            reader.Dispose();
          cmd.Dispose();
          this.pool.Release(connection);
          throw;
        }
      }

      /// <summary>
      /// Only drops references. Result sets already returned keep their own pool reference and
      /// release their connections themselves.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
        if (disposing)
        {
          this.pool = null;
          this.parameters = null;
          this.metadata = null;
        }
      }

      /// <summary>
      /// Builds a new command that has no connection, with one parameter per extracted statement
      /// parameter, named and typed but without values. Callers bind values and attach a
      /// connection.
      /// </summary>
      private SQLiteCommand CreateCommand()
      {
        SQLiteCommand command = new SQLiteCommand();
        command.CommandText = this.commandText;
        if (this.parameters != null)
        {
          foreach (IParameter current in ((IEnumerable<IParameter>)this.parameters))
          {
            SQLiteParameter parameter = command.CreateParameter();
            parameter.ParameterName = current.Name;
            parameter.DbType = current.DbType;
            command.Parameters.Add(parameter);
          }
        }
        return command;
      }

      /// <summary>
      /// Writes the first count buffered rows in one transaction, reusing the same command and
      /// replacing its parameter values for each row. Commit happens only after every row succeeds.
      /// If a row fails, disposing the uncommitted transaction rolls the block back.
      /// </summary>
      private static async Task BulkWriteAsync(SQLiteCommand cmd, object[][] buffer, int count, CancellationToken cancellationToken = default(CancellationToken))
      {
        SQLiteTransaction transaction = cmd.Connection.BeginTransaction();
        using (transaction)
        {
          for (int i = 0; i < count; i++)
          {
            object[] row = buffer[i];
            for (int j = 0; j < row.Length; j++)
            {
              if (cmd.Parameters[j].SQLiteType == SQLiteType.DateTime && row[j] is DateTime)
              {
                cmd.Parameters[j].Value = (DateTime)row[j];
              }
              else
              {
                cmd.Parameters[j].Value = row[j];
              }
            }
            await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
          }
          transaction.Commit();
        }
      }

      /// <summary>
      /// Synchronous form of BulkWriteAsync: one transaction per block, committed only after every
      /// row has executed.
      /// </summary>
      private static void BulkWrite(SQLiteCommand cmd, object[][] buffer, int count)
      {
        SQLiteTransaction transaction = cmd.Connection.BeginTransaction();
        using (transaction)
        {
          for (int i = 0; i < count; i++)
          {
            object[] row = buffer[i];
            for (int j = 0; j < row.Length; j++)
            {
              if (cmd.Parameters[j].SQLiteType == SQLiteType.DateTime && row[j] is DateTime)
              {
                cmd.Parameters[j].Value = (DateTime)row[j];
              }
              else
              {
                cmd.Parameters[j].Value = row[j];
              }
            }
            cmd.ExecuteNonQuery();
          }
          transaction.Commit();
        }
      }

      /// <summary>
      /// Maps the reader's CLR field type to a DbType. For DateTime, a declared type name of
      /// exactly "DATE" or "TIME" (case-sensitive) refines the result to Date or Time. Byte arrays
      /// and Guid are the only Object types mapped; any other unmapped type throws
      /// NotSupportedException.
      /// </summary>
      private static DbType TypeToDbType(Type type, string typeName)
      {
        switch (Type.GetTypeCode(type))
        {
          case TypeCode.Object:
            if (type.IsArray && type == typeof(byte[]))
            {
              return DbType.Binary;
            }
            if (type == typeof(Guid))
            {
              return DbType.Guid;
            }
            break;
          case TypeCode.Boolean:
            return DbType.Boolean;
          // A single character is reported as a string.
          case TypeCode.Char:
            return DbType.String;
          case TypeCode.SByte:
            return DbType.SByte;
          case TypeCode.Byte:
            return DbType.Byte;
          case TypeCode.Int16:
            return DbType.Int16;
          case TypeCode.UInt16:
            return DbType.UInt16;
          case TypeCode.Int32:
            return DbType.Int32;
          case TypeCode.UInt32:
            return DbType.UInt32;
          case TypeCode.Int64:
            return DbType.Int64;
          case TypeCode.UInt64:
            return DbType.UInt64;
          case TypeCode.Single:
            return DbType.Single;
          case TypeCode.Double:
            return DbType.Double;
          case TypeCode.Decimal:
            return DbType.Decimal;
          case TypeCode.DateTime:
            if (!string.IsNullOrEmpty(typeName))
            {
              if ("DATE".Equals(typeName))
              {
                return DbType.Date;
              }
              if ("TIME".Equals(typeName))
              {
                return DbType.Time;
              }
            }
            return DbType.DateTime;
          case TypeCode.String:
            return DbType.String;
          default:
            throw new NotSupportedException(string.Format("Unknown type '{0}'.", type.FullName));
        }
        throw new NotSupportedException(string.Format("Unknown type '{0}'.", type.FullName));
      }

      /// <summary>
      /// Turns a string into a Guid when the target parameter is Guid-typed. A string that does not
      /// parse is passed through unchanged, and values of other types are never touched.
      /// </summary>
      private object GetCorrectedValue(DbType dbType, object value)
      {
        if (dbType == DbType.Guid && value is string)
        {
          try
          {
            value = new Guid((string)value);
          }
          catch
          {
          }
        }
        return value;
      }
    }

    /// <summary>
    /// Keeps the command and the pooled connection alive until disposed, while the reader, fields
    /// and utcDates go to LocalResultSet.
    /// </summary>
    private sealed class CacheResultSet : LocalResultSet
    {
      private ServiceCache.ConnectionPool pool;

      private SQLiteConnection connection;

      private SQLiteCommand command;

      internal CacheResultSet(ServiceCache.ConnectionPool pool, SQLiteConnection connection, SQLiteCommand command, DbDataReader reader, FieldInfoCollection fields, bool utcDates) : base(reader, fields, utcDates)
      {
        this.pool = pool;
        this.connection = connection;
        this.command = command;
      }

      /// <summary>
      /// Disposes the base first, then the command, then returns the connection to the pool.
      /// Nulling each field turns a repeated Dispose into a no-op for these steps.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
        base.Dispose(disposing);
        if (disposing)
        {
          if (this.command != null)
          {
            this.command.Dispose();
            this.command = null;
          }
          if (this.connection != null)
          {
            this.pool.Release(this.connection);
            this.connection = null;
            this.pool = null;
          }
        }
      }
    }

    /// <summary>
    /// Set only for file caches; Dispose deletes this file.
    /// </summary>
    private string dbPath;

    private ServiceCache.ConnectionPool pool;

    private bool utcDates;

    /// <summary>
    /// An empty path selects a shared-cache in-memory database, and any other path selects a
    /// WAL-journaled file in that folder with pooling off.
    /// </summary>
    public ServiceCache(string path, string serviceName, bool utcDates)
    {
      this.utcDates = utcDates;
      string cacheFolder = null;
      // A new Guid in the name keeps two caches for the same service apart. For example, service
      // "Sales" in folder "cache" gets "cache/Sales_<32 hex>_<32 hex>.db", since file names also
      // get a second Guid.
      string name = serviceName + "_" + Guid.NewGuid().ToString("N");
      bool inMemory = string.IsNullOrEmpty(path);
      string connectionString = "FailIfMissing=false;Binary GUID=false";
      if (inMemory)
      {
        connectionString += string.Format(";DataSource='file:{0}?mode=memory&cache=shared';Pooling=true;Min Pool Size=1", name);
      }
      else
      {
        name = name + "_" + Guid.NewGuid().ToString("N");
        cacheFolder = path;
        path = Path.Combine(path, name + ".db");
        connectionString += string.Format(";DataSource={0};Pooling=False;Journal Mode=WAL", path);
        this.dbPath = path;
      }
      this.pool = new ServiceCache.ConnectionPool(connectionString, cacheFolder, serviceName);
    }

    /// <summary>
    /// Each call compiles the statement anew. The operation shares this cache's pool and date
    /// setting.
    /// </summary>
    public ISqlOperation CreateOperation(SqlNode statement, Dictionary<string, IMetadataObject> metadata = null)
    {
      return new ServiceCache.Operation(statement, this.pool, metadata, this.utcDates);
    }

    /// <summary>
    /// Closes the pooled connections first, then deletes the database file for a file cache. An
    /// IOException from the delete is ignored and the file stays. A second call finds the pool null
    /// and the file gone, so it does nothing.
    /// </summary>
    public void Dispose()
    {
      if (this.pool != null)
      {
        this.pool.Dispose();
        this.pool = null;
      }
      if (!string.IsNullOrEmpty(this.dbPath))
      {
        try
        {
          if (File.Exists(this.dbPath))
            File.Delete(this.dbPath);
        }
        catch (IOException)
        {
        }
      }
    }
  }
}
