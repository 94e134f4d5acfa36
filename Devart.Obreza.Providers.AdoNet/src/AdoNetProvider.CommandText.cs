/*
 * Runs SQL commands and inserts for ADO.NET-based providers and returns their results as object
 * readers. InternalExecute gets a connection, passes it to a generator callback (for example one
 * that calls ExecuteCommandText or ExecuteInsertSql), and releases the connection only if nothing
 * still marks it busy. ExecuteCommandText builds command parameters from the first item of
 * structured input and then returns a reader over the command's result, or only a schema of
 * derived parameters when generating code. The Execute override turns an action name and options
 * into an action configuration and passes it to another Execute overload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.Models;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json.Linq;

namespace Devart.Obreza.Providers.AdoNet
{
  public abstract partial class AdoNetProvider : Provider, IActionProvider, IDisposable
  {
    #region Integration with Obreza components

    /// <summary>
    /// The connection is assigned inside the MeasureConnection callback and captured by the
    /// closure, so it stays null if getting it throws, and both the catch and finally blocks check
    /// for that.
    /// </summary>
    protected async Task<IObjectReader> InternalExecute(ObjectReaderProperties properties, Func<InternalConnection, Task<IObjectReader>> generator, bool closeConnection)
    {
      InternalConnection connection = null;
      try
      {
        properties.MeasureConnection(() =>
        {
          connection = GetConnection(properties.GetConnectionString(), properties.GetApplicationName());
        });
        return await generator(connection).ConfigureAwait(false);
      }
      catch
      {
        // On failure the busy flag is cleared under the connection's lock, so the finally block
        // can remove and dispose the connection when closeConnection is set; the bare throw keeps
        // the original exception and stack.
        if (connection != null)
        {
          lock (connection)
          {
            connection.IsBusy = false;
          }
        }
        throw;
      }
      finally
      {
        // The shared connections lock is taken before the connection lock, as AcquireConnection takes
        // them; a connection still marked busy, such as one an open reader is using, is left
        // registered and undisposed.
        if (closeConnection && connection != null)
        {
          lock (connections)
          lock (connection)
          {
            if (!connection.IsBusy)
            {
              connections.Remove(connection);
              connection.Dispose();
            }
          }
        }
      }
    }

    /// <summary>
    /// The result starts as an empty dictionary reader with an empty schema, and that is what comes
    /// back when there are no returning columns or no row values.
    /// </summary>
    protected async Task<IObjectReader> ExecuteInsertSql(InternalConnection co, string sqlGenerationTableName, [NotNull] IObjectReader properties, string[] returningColumns)
    {
      bool returnValues = returningColumns != null && returningColumns.Length != 0;
      IObjectReader result = new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };
      var rows = await GetCurrentRowParameterValues(properties).ConfigureAwait(false);
      // When no row values are available, no command is built or run.
      if (rows != null)
      using (DbCommand cmd = GenerateInsertCommand(co, sqlGenerationTableName, rows, returningColumns))
      {
        if (returnValues)
        {
          using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
          using (var readerWrapper = new DbDataReaderWrapper(reader, ConnectionProvider))
          {
            var table = readerWrapper.GetSchemaTable();
            using (var adoReader = new ObjectReader(this, new InternalConnection(co.Connection), readerWrapper, false, SupportNestedObjects))
            {
              InitObjectReaderSchema(adoReader.Schema, table);
              var backingReader = new ArrayReader(adoReader);
              var dictList = new List<Dictionary<object, object>>();
              // Only the first row the insert returns is copied, so generated values come back for
              // at most one row.
              if (await backingReader.MoveNext().ConfigureAwait(false))
              {
                dictList.Add(await backingReader.Current.ToDictionaryAsync().ConfigureAwait(false));
              }
              var dictResult = new DictionaryObjectReader(dictList)
              {
                Schema = adoReader.Schema
              };
              result = dictResult;
            }
          }
        }
        else
          await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
      }
      return result;
    }

    protected async Task<IObjectReader> ExecuteCommandText(InternalConnection co, string commandText, IObjectReader properties, CancellationToken token, ObjectReaderProperties readerProperties, ProviderActionBehaviour readerBehavior, bool nativeParameters)
      => await ExecuteCommandText(co, commandText, properties, token, readerProperties, readerBehavior, nativeParameters, false).ConfigureAwait(false);

    protected virtual async Task<IObjectReader> ExecuteCommandText(InternalConnection co, string commandText, IObjectReader properties, CancellationToken token, ObjectReaderProperties readerProperties, ProviderActionBehaviour readerBehavior, bool nativeParameters, bool buildDictionary)
    {
      // A null or empty command text is rejected before anything is recorded or run.
      if (string.IsNullOrEmpty(commandText))
      {
        throw new ProviderException(global::m.fm(-2027574173));
      }
      readerProperties.SetNativeCommand(commandText);

      // In GenerateCode mode nothing is executed; each derived parameter becomes a schema field
      // with its leading '@' and then ':' trimmed, so "@id" and ":id" both become "id".
      if (readerBehavior == ProviderActionBehaviour.GenerateCode)
      {
        IObjectReader reader = new DictionaryObjectReader(new List<Dictionary<object, object>>())
        {
          Schema = new ObjectReaderSchema()
        };
        foreach (var param in DeriveSqlParameters(co.Connection, commandText))
        {
          reader.Schema.Add(param.Name.TrimStart('@').TrimStart(':'), ((ProviderDataType)param.Type).ToObjectReaderFieldType());
        }
        return reader;
      }

      using (DbCommand cmd = ConnectionProvider.CreateCommand(co.Connection, nativeParameters))
      {
        cmd.CommandText = commandText;

        if (properties != null)
        {
          // Only the first item of the input is used; its tokens are read in order, and each Value
          // or Null token becomes one parameter named after the current field.
          var backingReader = new ArrayReader(properties);
          if (await backingReader.MoveNext().ConfigureAwait(false))
          {
            IObjectReader param = backingReader.Current;
            while (await param.ReadAsync().ConfigureAwait(false))
            {
              // Objects or arrays nested below the top level are passed as a single string
              // parameter holding their JSON text.
              while ((param.Token == ObjectReaderToken.StartObject || param.Token == ObjectReaderToken.StartArray) && param.Depth > 1)
              {
                DbParameter joinValuesParameter = cmd.CreateParameter();
                joinValuesParameter.ParameterName = param.GetName();
                SetParameterValue(joinValuesParameter, param.ToJsonString(false, false, null), ObjectReaderFieldType.String);
                cmd.Parameters.Add(joinValuesParameter);
              }

              switch (param.Token)
              {
                case ObjectReaderToken.Value:
                case ObjectReaderToken.Null:
                  DbParameter tokenParameter = cmd.CreateParameter();
                  tokenParameter.ParameterName = param.GetName();
                  if (param.Token == ObjectReaderToken.Null)
                  {
                    // A null token binds DBNull.Value but keeps the field's declared type.
                    SetParameterValue(tokenParameter, DBNull.Value, param.Type);
                  }
                  else
                  {
                    SetParameterValue(tokenParameter, param.GetValue(), param.Type);
                  }

                  cmd.Parameters.Add(tokenParameter);
                  break;
              }
            }
          }
        }
        else if (readerBehavior != ProviderActionBehaviour.Execute)
        {
          ConnectionProvider.DeriveParameters(cmd);
        }

        DbDataReaderWrapper dataReader = null;
        DbDataReader reader = null;
        try
        {
          await readerProperties.MeasureExecution(async () =>
          {
            // Every behaviour except Execute runs as SchemaOnly, so only column metadata comes
            // back; KeyInfo is always added so that key columns appear in the schema table.
            reader = await cmd.ExecuteReaderAsync((readerBehavior != ProviderActionBehaviour.Execute ? System.Data.CommandBehavior.SchemaOnly : System.Data.CommandBehavior.Default) | System.Data.CommandBehavior.KeyInfo, token).ConfigureAwait(false);
          }).ConfigureAwait(false);

          dataReader = new DbDataReaderWrapper(reader, ConnectionProvider);
          SetObjectReaderProperties(readerProperties, dataReader);
          var table = dataReader.GetSchemaTable();

          // On success the data reader is not disposed here; it goes to the returned ObjectReader
          // together with the connection.
          var returnReader = new ObjectReader(this, co, dataReader, buildDictionary: buildDictionary, supportNestedObjects: SupportNestedObjects, properties: readerProperties);
          InitObjectReaderSchema(returnReader.Schema, table);
          return returnReader;
        }
        catch
        {
          // On failure the raw reader is disposed before the rethrow, because no ObjectReader took
          // it over.
          reader?.Dispose();
          throw;
        }
      }
    }

    #endregion

    #region Integration with ADO.NET

    public override async Task<IObjectReader> Execute(string name, Dictionary<string, object> options, IObjectReader properties, CancellationToken token, ProviderActionBehaviour nextReaderBehavior, bool keepConnection)
    {
      // The action configuration is built from the runtime type of this provider, so the derived
      // provider class decides which action the name resolves to.
      return await Execute(ProviderConfigurationFactory.CreateAction(GetType(), name, options, true, true), properties, token, nextReaderBehavior, keepConnection).ConfigureAwait(false);
    }
    #endregion
  }
}
