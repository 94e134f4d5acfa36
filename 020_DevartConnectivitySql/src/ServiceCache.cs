/*
 * Gives a connector its own SQLite database and runs SQL trees against it. The database is either
 * a shared-cache in-memory database or a WAL file in a cache folder. ServiceCache builds the
 * connection string and owns a ConnectionPool. CreateOperation turns a SqlNode into SQLite text
 * and a parameter list once, and each Execute or BulkExecute borrows the calling thread's
 * connection from the pool. Execute hands its open reader, command and connection to a
 * CacheResultSet, which gives the connection back on Dispose, while BulkExecute gives it back
 * before returning. Disposing the cache closes all pooled connections and then deletes the
 * database file, if there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Devart.Data.SQLite;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Cache;
using Devart.Common;

namespace Devart.Connectivity.Sql
{
  public sealed class ServiceCache : IServiceCache
  {
    /// <summary>
    /// Set only for a file-backed cache and stays null for the in-memory case, so Dispose then has
    /// no file to delete.
    /// </summary>
    private string dbPath;
    private ConnectionPool pool;
    private bool utcDates;

    public ServiceCache(string path, string serviceName, bool utcDates)
    {
      this.utcDates = utcDates;
      string cachePath = null;
      // The random suffix keeps two caches with the same serviceName apart, giving names like
      // serviceName_<32 hex digits>.
      string cacheDbFileName = serviceName + "_" + Guid.NewGuid().ToString("N");
      var dbMemory = string.IsNullOrEmpty(path);

      // FailIfMissing=false lets the first open create the database when it does not exist yet.
      string connectionString = "FailIfMissing=false;Binary GUID=false";

      if (dbMemory)
      {
        // With a URI filename and cache=shared, every connection opened with this string sees the
        // same memory database instead of each getting its own.
        connectionString += string.Format(";DataSource='file:{0}?mode=memory&cache=shared';Pooling=true;Min Pool Size=1", cacheDbFileName);
      }
      else
      {
        // The file case appends a second GUID, so the file is serviceName_<guid>_<guid>.db inside
        // the given folder.
        cacheDbFileName = cacheDbFileName + "_" + Guid.NewGuid().ToString("N");
        cachePath = path;
        path = System.IO.Path.Combine(path, cacheDbFileName + ".db");
        // Provider pooling is off for the file, so a Close in ConnectionPool.Release ends the
        // physical connection, and WAL journaling is enabled.
        connectionString += string.Format(";DataSource={0};Pooling=False;Journal Mode=WAL", path);
        this.dbPath = path;
      }
      // cachePath stays null for the in-memory case, which keeps AllocateConnection from creating
      // any folder.
      this.pool = new ConnectionPool(connectionString, cachePath, serviceName);
    }

    /// <summary>
    /// metadata maps base table names to metadata objects used to describe result columns and may
    /// be null.
    /// </summary>
    public ISqlOperation CreateOperation(SqlNode statement, Dictionary<string, IMetadataObject> metadata = null)
    {
      return new Operation(statement, this.pool, metadata, this.utcDates);
    }

    /// <summary>
    /// Holds one statement already translated to SQLite text; every execution builds a fresh
    /// command from it.
    /// </summary>
    sealed class Operation : OperationBase, ISqlOperation
    {
      ConnectionPool pool;
      string commandText;
      IParameters parameters;
      Dictionary<string, IMetadataObject> metadata;
      bool utcDates;

      internal Operation(SqlNode statement, ConnectionPool pool, Dictionary<string, IMetadataObject> metadata, bool utcDates)
      {
        this.pool = pool;
        this.metadata = metadata;
        // Generation and parameter extraction run once, and every later execution reuses
        // commandText and this parameter list.
        this.commandText = SQLiteGenerator.Perform(statement);
        this.parameters = parameters = ParameterExtractor.Extract(statement);
        this.utcDates = utcDates;
      }

      public override IResultSet Execute(IParameters parameters = null)
      {
        return Execute(parameters, SqlOperationBehavior.Default);
      }

      /// <summary>
      /// Writes every row from parameters in batches of up to 500, each batch in its own
      /// transaction, and returns only the row count. For example, 1200 rows give batches of 500,
      /// 500 and 200.
      /// </summary>
      public override IResultSet BulkExecute(IBulkParameters parameters)
      {
        var connection = this.pool.Get();
        try
        {
          int bufferItemCount = 0;
          // This is the width of each buffered row. A null parameters object gives zero, the loop
          // never runs, and the result reports 0 rows.
          int parameterCount = parameters != null ? parameters.Count : 0;
          int count = 0;
          object[][] buffer = null;

          using (var command = CreateCommand())
          {
            command.Connection = connection;

            while (parameters != null && parameters.Next())
            {
              if (buffer == null)
                buffer = new object[500][];

              // Row arrays are reused after a flush: only the first batch allocates them, and
              // later batches overwrite the same arrays.
              var current = buffer[bufferItemCount];
              if (current == null)
                buffer[bufferItemCount] = current = new object[parameterCount];
              // Slot i takes the value named like the command's i-th parameter, which is the order
              // BulkWrite binds them back in.
              for (int i = 0; i < current.Length; i++)
                current[i] = parameters[command.Parameters[i].ParameterName].Value;

              if (++bufferItemCount == buffer.Length)
              {
                // Once the buffer is full, these 500 rows are written and refilling starts again
                // at slot 0.
                BulkWrite(command, buffer, bufferItemCount);
                bufferItemCount = 0;
              }
              count++;
            }
            // This flushes the last partial batch, e.g. the final 200 of 1200 rows.
            if (bufferItemCount > 0)
              BulkWrite(command, buffer, bufferItemCount);

            {
              return new StatisticsResultSet(count);
            }
          }
        }
        finally
        {
          // Runs even when a batch throws, so this thread's reference count on the connection
          // still drops.
          this.pool.Release(connection);
        }
      }

      /// <summary>
      /// Binds values, opens a reader and describes its columns. The returned result set then owns
      /// the command, reader and connection; on failure all three are released in the catch block
      /// instead.
      /// </summary>
      public IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default)
      {
        var command = CreateCommand();

        // Get increments the per-thread reference count, so each call must be matched by one
        // Release, from the result set or the catch block.
        var connection = this.pool.Get();
        DbDataReader reader = null;
        try
        {
          command.Connection = connection;
          if (command.Parameters.Count > 0)
          {
            for (int i = 0; i < command.Parameters.Count; i++)
            {
              if (!string.IsNullOrEmpty(command.Parameters[i].ParameterName) && command.Parameters[i].ParameterName.StartsWith("?"))
              {
                // Positional names map to zero-based indexes, e.g. ?2 reads parameters[1]. All
                // other names are looked up by name.
                int index = int.Parse(command.Parameters[i].ParameterName.TrimStart('?')) - 1;
                command.Parameters[i].Value = GetCorrectedValue(command.Parameters[i].DbType, parameters[index].Value);
              }
              else
                command.Parameters[i].Value = GetCorrectedValue(command.Parameters[i].DbType, parameters[command.Parameters[i].ParameterName].Value);
            }
          }
          // KeyInfo is always requested so the schema table reports base table, base column and
          // key flags, and SchemaOnly returns column information only.
          reader = command.ExecuteReader(behavior == SqlOperationBehavior.SchemaOnly ? CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo : CommandBehavior.KeyInfo);
          var resultInfo = new FieldInfoCollection();
          if (reader.FieldCount > 0)
          {
            var schemaTable = reader.GetSchemaTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
              DataRow row = schemaTable.Rows[i];
              string name = row[SchemaTableColumn.BaseColumnName] as string;
              string table = row[SchemaTableColumn.BaseTableName] as string;
              // When the caller's metadata knows the column's base table and field, that
              // description is used and only the alias comes from the reader.
              if (this.metadata != null && !string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(name))
              {
                IMetadataObject mdobject = null;
                if (this.metadata.TryGetValue(table, out mdobject) && mdobject.FieldExists(name))
                {
                  var field = mdobject.GetField(name);
                  var fieldInfo = ShimUtils.CreateFieldInfo(field);
                  fieldInfo.Alias = reader.GetName(i); ;
                  resultInfo.Add(fieldInfo);
                  continue;
                }
              }

              var precision = row[SchemaTableColumn.NumericPrecision];
              var scale = row[SchemaTableColumn.NumericScale];
              var size = row[SchemaTableColumn.ColumnSize];

              // A table name ending in an underscore plus a GUID loses that suffix, e.g.
              // Orders_<32 hex digits> becomes Orders. If the text after the last underscore does
              // not parse, the name stays as is, e.g. order_items.
              if (!string.IsNullOrEmpty(table) && table.IndexOf("_") != -1)
              {
                string strGUID = table.Substring(table.LastIndexOf("_") + 1);
                Guid objGUID;
                try
                {
                  objGUID = new Guid(strGUID);
                  table = table.Remove(table.LastIndexOf("_"));
                }
                catch (System.FormatException) { }
                catch (System.OverflowException) { }
              }

              // Name falls back to the reader's column name when the schema gives no base column,
              // and a missing precision, scale or size becomes 0.
              resultInfo.Add(new FieldInfo
              {
                Name = name ?? reader.GetName(i),
                DbType = TypeToDbType(reader.GetFieldType(i), row["DataTypeName"] as string),
                Alias = reader.GetName(i),
                Table = table,
                IsKey = (bool)row[SchemaTableColumn.IsKey],
                IsUnique = (bool)row[SchemaTableColumn.IsUnique],
                IsExpression = (bool)row[SchemaTableColumn.IsExpression],
                AllowDBNull = (bool)row[SchemaTableColumn.AllowDBNull],
                NumericPrecision = precision == null || precision == DBNull.Value ? (short)0 : Convert.ToInt16(precision),
                NumericScale = scale == null || scale == DBNull.Value ? (short)0 : Convert.ToInt16(scale),
                Size = size == null || size == DBNull.Value ? 0 : Convert.ToInt32(size)
              });
            }
          }

          return WatchResultSet(new CacheResultSet(this.pool, connection, command, reader, resultInfo, this.utcDates));
        }
        catch (Exception)
        {
          // Releases what was taken above before rethrowing, so a failed execution leaves the
          // pool's count as it was.
          if (reader != null)
            reader.Dispose();
          command.Dispose();
          this.pool.Release(connection);
          throw;
        }
      }

      /// <summary>
      /// Only drops references here; the pool belongs to ServiceCache and is not disposed.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
        if (disposing)
        {
          this.pool = null;
          parameters = null;
          this.metadata = null;
        }
      }

      /// <summary>
      /// Parameters are created in the extracted order with names and types only; Execute or
      /// BulkWrite fills in the values later.
      /// </summary>
      private SQLiteCommand CreateCommand()
      {
        var result = new SQLiteCommand();
        result.CommandText = commandText;
        if (parameters != null)
        {
          foreach (var p in parameters)
          {
            var parameter = result.CreateParameter();
            parameter.ParameterName = p.Name;
            parameter.DbType = p.DbType;
            result.Parameters.Add(parameter);
          }
        }
        return result;
      }

      /// <summary>
      /// All count rows run through one command inside one transaction. Commit happens only after
      /// every row succeeds; an exception leaves the using block uncommitted, so disposal rolls the
      /// transaction back.
      /// </summary>
      static void BulkWrite(SQLiteCommand cmd, object[][] buffer, int count)
      {
        using (var con = cmd.Connection.BeginTransaction())
        {
          var restoreTime = new bool[cmd.Parameters.Count];
          for (int i = 0; i < count; i++)
          {
            var bufferRow = buffer[i];
            for (int f = 0; f < bufferRow.Length; f++)
            {
              // A DateTime bound to a TIME parameter is written as time-of-day text instead, e.g.
              // a value at 14:05:30 becomes "14:05:30".
              if (cmd.Parameters[f].SQLiteType == SQLiteType.Time && bufferRow[f] is DateTime)
              {
                cmd.Parameters[f].SQLiteType = SQLiteType.Text;
                cmd.Parameters[f].Value = ((DateTime)bufferRow[f]).TimeOfDay.ToString();
                restoreTime[f] = true;
              }
              else
                cmd.Parameters[f].Value = bufferRow[f];
            }
            cmd.ExecuteNonQuery();
            // These parameters switch back to TIME so the next row's DateTime values are detected
            // again.
            for (int f = 0; f < restoreTime.Length; f++)
              if (restoreTime[f])
              {
                cmd.Parameters[f].SQLiteType = SQLiteType.Time;
                restoreTime[f] = false;
              }
          }
          con.Commit();
        }
      }

      /// <summary>
      /// For DateTime columns the declared type name picks Date or Time, compared case-sensitively,
      /// so DATE gives Date but date gives DateTime. Any type not listed, including other object
      /// types, throws NotSupportedException.
      /// </summary>
      static DbType TypeToDbType(Type type, string typeName)
      {
        switch (Type.GetTypeCode(type))
        {
          case TypeCode.String:
            return DbType.String;
          case TypeCode.Boolean:
            return DbType.Boolean;
          case TypeCode.Byte:
            return DbType.Byte;
          case TypeCode.DateTime:
            if (!string.IsNullOrEmpty(typeName))
            {
              if ("DATE".Equals(typeName))
                return DbType.Date;
              else if ("TIME".Equals(typeName))
                return DbType.Time;
            }
            return DbType.DateTime;
          case TypeCode.Double:
            return DbType.Double;
          case TypeCode.Single:
            return DbType.Single;
          case TypeCode.Decimal:
            return DbType.Decimal;
          case TypeCode.Char:
            return DbType.String;
          case TypeCode.UInt16:
            return DbType.UInt16;
          case TypeCode.UInt32:
            return DbType.UInt32;
          case TypeCode.UInt64:
            return DbType.UInt64;
          case TypeCode.Int16:
            return DbType.Int16;
          case TypeCode.Int32:
            return DbType.Int32;
          case TypeCode.Int64:
            return DbType.Int64;
          case TypeCode.Object:
            if (type.IsArray && type == typeof(byte[]))
              return DbType.Binary;
            else if (type == typeof(Guid))
              return DbType.Guid;
            break;
        }
        throw new NotSupportedException(string.Format("Unknown type '{0}'.", type.FullName));
      }

      /// <summary>
      /// Only a string bound to a Guid parameter is changed: it becomes a Guid if it parses,
      /// otherwise the string passes through unchanged.
      /// </summary>
      object GetCorrectedValue(DbType dbType, object value)
      {
      	if (dbType == DbType.Guid && value is string)
      	{
      	  try
      	  {
      	    value = new Guid((string)value);
      	  }
      	  catch
      	  {}
      	}
        return value;
      }
    }

    /// <summary>
    /// Keeps the command and borrowed connection alive while the reader is consumed.
    /// </summary>
    private sealed class CacheResultSet : LocalResultSet
    {
      private ConnectionPool pool;
      private SQLiteConnection connection;
      private SQLiteCommand command;
      internal CacheResultSet(ConnectionPool pool, SQLiteConnection connection, SQLiteCommand command, DbDataReader reader, FieldInfoCollection fields, bool utcDates)
        : base(reader, fields, utcDates)
      {
        this.pool = pool;
        this.connection = connection;
        this.command = command;
      }

      protected override void Dispose(bool disposing)
      {
        // Base disposal runs first, then the command is disposed, then the connection goes back to
        // the pool.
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
            // Release only decrements the count; the connection closes once no other result set on
            // that thread still holds it.
            this.pool.Release(connection);
            this.connection = null;
            this.pool = null;
          }
        }
      }
    }

    /// <summary>
    /// Hands out one open connection per managed thread, shared by all operations on that thread
    /// and reference-counted. The entries map also serves as the lock.
    /// </summary>
    sealed class ConnectionPool : IDisposable
    {
      private bool cacheFolderExists;
      private string cacheFolder;
      private string connectionString;
      private Dictionary<int, Entry> entries;
      private string serviceName;

      internal ConnectionPool(string connectionString, string cacheFolder, string serviceName)
      {
        this.cacheFolder = cacheFolder;
        this.connectionString = connectionString;
        this.entries = new Dictionary<int, Entry>();
        this.serviceName = serviceName;
      }

      /// <summary>
      /// Closes every connection still in the map, including ones that result sets still hold, and
      /// swallows any exception.
      /// </summary>
      public void Dispose()
      {
        try
        {
          if (entries.Count > 0)
          {
            foreach (var kvp in entries)
            {
              var entry = kvp.Value;
              if (entry != null)
                entry.Connection.Close();
            }
          }
          entries.Clear();
        }
        catch
        {
        }
      }

      /// <summary>
      /// Returns the calling thread's connection and opens it on first use, so a second Get on the
      /// same thread returns the same object with RefCount 2.
      /// </summary>
      internal SQLiteConnection Get()
      {
        int tid = System.Threading.Thread.CurrentThread.ManagedThreadId;

        lock (entries)
        {
          Entry entry;
          if (!entries.TryGetValue(tid, out entry))
          {
            entry = new Entry();
            entry.Connection = AllocateConnection();
            entry.TID = tid;
            this.entries[tid] = entry;
          }

          entry.RefCount++;
          return entry.Connection;
        }
      }

      /// <summary>
      /// Finds the entry by connection rather than by thread, so a result set disposed on another
      /// thread still releases correctly. A connection not in the map, e.g. after Dispose cleared
      /// it, is ignored.
      /// </summary>
      internal void Release(SQLiteConnection connection)
      {
        lock (entries)
        {
          var entry = this.entries.Values.FirstOrDefault(x => x.Connection == connection);
          if (entry == null)
            return;
          entry.RefCount--;
          if (entry.RefCount == 0)
          {
            entry.Connection.Close();
            entry.Connection = null;
            this.entries.Remove(entry.TID);
          }
        }
      }

      private SQLiteConnection AllocateConnection()
      {
        // The cache folder is checked and created at most once per pool, on the first connection,
        // and only for a file cache.
        if (!string.IsNullOrEmpty(this.cacheFolder) && !this.cacheFolderExists)
        {
          if (!(System.IO.Directory.Exists(this.cacheFolder)))
            System.IO.Directory.CreateDirectory(this.cacheFolder);
          this.cacheFolderExists = true;
        }
        SQLiteConnection con = new SQLiteConnection(this.connectionString);
        con.Open();
        // Each new connection gets the custom SQL functions registered under serviceName before
        // anyone uses it.
        SQLiteCustomFunctionsRegistrator.RegisterInSQLite(con, this.serviceName);

        return con;
      }

      sealed class Entry
      {
        internal SQLiteConnection Connection;
        internal int RefCount;
        /// <summary>
        /// TID lets Release, which finds the entry by connection, remove the right key.
        /// </summary>
        internal int TID;
      }
    }

    /// <summary>
    /// The pool closes first so no connection holds the file, then the file is deleted; if deletion
    /// throws an IOException, the file is left in place.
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
          if (System.IO.File.Exists(this.dbPath))
            System.IO.File.Delete(this.dbPath);
        }
        catch (System.IO.IOException) { }
      }
    }
  }
}
