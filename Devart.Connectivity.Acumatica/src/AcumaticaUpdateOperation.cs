/*
 * Runs SQL UPDATE statements against Acumatica entities through one of two nested remote
 * operations, chosen by whether the target table is an attachments table. Each nested operation
 * builds its request in Prepare through AcumaticaQueryGenerator.PerformDml, then runs it once per
 * parameter set and reports the number of rows changed. The ordinary path walks an AggregateQuery
 * tree. It runs the base query first, copies its key values into "@p_" parameters, and only then
 * runs the foreign queries; "row not found" errors count as zero rows. The attachments path relies
 * on two helper SELECTs that Prepare must build before execution: one confirms the target row
 * exists, and the other reads the parent's key fields, joined with "/" into the
 * @p_attachment_parent_keys parameter before the request is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Data;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
  /// <summary>
  /// Only the operation factory, the key-field choice and the refresh flag are overridden here; the
  /// actual remote execution lives in the two nested classes.
  /// </summary>
  internal sealed class AcumaticaUpdateOperation : UpdateOperation<AcumaticaService, QueryBase>
  {
    internal AcumaticaUpdateOperation(AcumaticaService service, SqlUpdate statement)
      : base(service, statement)
    {
    }

    /// <summary>
    /// Attachments tables need parent-key lookup and an existence check before the update, so they
    /// get their own operation; every other table uses RemoteOperation.
    /// </summary>
    protected override IOperation CreateRemoteOperation(SqlUpdate statement)
    {
      if (((AcumaticaMetadataObject) MdObject).IsAttachments)
        return new AttachmentsRemoteOperation(this, statement);
      return new RemoteOperation(this, statement);
    }

    /// <summary>
    /// Fixed at false for every table this operation serves, attachments included.
    /// </summary>
    protected override bool IsAggregateRefreshResult
    {
      get { return false; }
    }

    /// <summary>
    /// Attachments tables identify rows by fields flagged IsKey, other tables by fields flagged
    /// Primary; fields not of type AcumaticaMetadataField are dropped, and the result is an empty
    /// array when none are flagged.
    /// </summary>
    protected override IMetadataObjectField[] GetKeyFields(IMetadataObject mdObject)
    {
      AcumaticaMetadataObject metadataObject = (AcumaticaMetadataObject) mdObject;
      if (metadataObject.IsAttachments)
        return mdObject.Fields.OfType<AcumaticaMetadataField>().Where(x => x.IsKey).ToArray();
      else
        return mdObject.Fields.OfType<AcumaticaMetadataField>().Where(x => x.Primary).ToArray();
    }

    /// <summary>
    /// Adds nothing to the base behaviour; the result is passed through unchanged.
    /// </summary>
    protected override List<IMetadataObjectField> GetRequiredFields(IMetadataObject mdObject, SqlDmlStatement stmt)
    {
      return base.GetRequiredFields(mdObject, stmt);
    }

    /// <summary>
    /// Executes the generated query and turns "no matching entity" errors into a zero row count
    /// instead of a failure.
    /// </summary>
    private class RemoteOperation : RemoteOperationBase
    {
      internal RemoteOperation(AcumaticaUpdateOperation operation, SqlUpdate statement)
        : base(operation.Service, statement)
      {
      }

      protected override QueryBase Prepare(SqlUpdate statement, IParameters parameters)
      {
        return AcumaticaQueryGenerator.PerformDml(MdObject, statement, parameters);
      }

      /// <summary>
      /// These two error codes both mean the update target does not exist; callers report 0 rows
      /// for them and rethrow every other AcumaticaException.
      /// </summary>
      private static bool IsRowNotFound(AcumaticaException ex)
      {
        return ex.ErrorCode == "PX.Api.ContractBased.NoEntitySatisfiesTheConditionException" || ex.ErrorCode == "WrongPkValue";
      }

      /// <summary>
      /// One successful call counts as exactly 1 row. With RETURNING, the single response entity is
      /// wrapped in a one-element array so the result set can read it like a list. Exceptions other
      /// than AcumaticaException are not caught here.
      /// </summary>
      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        try
        {
          JToken result = ExecuteQuery(Query, parameters);

          if (HasReturning)
            return new AcumaticaResultSet(Service, (AcumaticaMetadataObject) MdObject, Fields, new JArray() { result });
          else
            return new StatisticsResultSet(1);
        }
        catch (AcumaticaException ex)
        {
          if (IsRowNotFound(ex))
            return new StatisticsResultSet(0);
          throw;
        }
      }

      /// <summary>
      /// Each parameter set is sent separately and successful responses are collected, so the count
      /// equals the rows actually updated. For example, 5 sets with 2 not found give a count of 3.
      /// Any other Acumatica error stops the loop and returns nothing for the sets already
      /// processed.
      /// </summary>
      protected override IResultSet BulkExecuteRemote(IBulkParameters parameters)
      {
        JArray results = new JArray();
        while (parameters.Next())
        {
          try
          {
            JToken result = ExecuteQuery(Query, parameters);
            results.Add(result);
          }
          catch (AcumaticaException ex)
          {
            if (!IsRowNotFound(ex))
              throw;
          }
        }

        if (HasReturning)
          return new AcumaticaResultSet(Service, (AcumaticaMetadataObject) MdObject, Fields, results);
        else
          return new StatisticsResultSet(results.Count);
      }

      /// <summary>
      /// Recursive over AggregateQuery. The base query runs first and its response is what gets
      /// returned; foreign query results are discarded. A plain query is cast to AcumaticaQuery and
      /// sent directly.
      /// </summary>
      private JToken ExecuteQuery(QueryBase query, IParameters parameters)
      {
        AggregateQuery aggregateQuery = query as AggregateQuery;
        if (aggregateQuery != null)
        {
          JToken response = ExecuteQuery(aggregateQuery.BaseQuery, parameters);

          if (aggregateQuery.LinkKeyFields != null)
            foreach (string keyfield in aggregateQuery.LinkKeyFields)
            {
              AcumaticaMetadataField mdField = (AcumaticaMetadataField) MdObject.GetField(keyfield);
              // The value is read from the response under the field's API name but stored under
              // its SQL name, e.g. "@p_" plus the field name; a property missing from the response
              // yields null.
              parameters["@p_" + mdField.Name].Value = response[mdField.ApiName];
            }

          // These must run after the link keys are copied, because they read the base entity's
          // keys from those parameters.
          foreach (QueryBase qry in aggregateQuery.ForeignQueries)
            ExecuteQuery(qry, parameters);

          return response;
        }

        return Service.Execute((AcumaticaQuery) query, parameters);
      }

      /// <summary>
      /// Asynchronous counterpart of ExecuteRemote with the same row counting and not-found
      /// handling.
      /// </summary>
      protected override async Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default)
      {
        try
        {
          JToken result = await ExecuteQueryAsync(Query, parameters, cancellationToken).ConfigureAwait(false);

          if (HasReturning)
            return new AcumaticaResultSet(Service, (AcumaticaMetadataObject)MdObject, Fields, new JArray() { result });
          else
            return new StatisticsResultSet(1);
        }
        catch (AcumaticaException ex)
        {
          if (IsRowNotFound(ex))
            return new StatisticsResultSet(0);
          throw;
        }
      }

      /// <summary>
      /// Asynchronous counterpart of BulkExecuteRemote; rows not found are skipped and not counted.
      /// </summary>
      protected override async Task<IResultSet> BulkExecuteRemoteAsync(IBulkParameters parameters, CancellationToken cancellationToken = default)
      {
        JArray results = new JArray();
        while (await parameters.NextAsync().ConfigureAwait(false))
        {
          try
          {
            JToken result = await ExecuteQueryAsync(Query, parameters, cancellationToken).ConfigureAwait(false);
            results.Add(result);
          }
          catch (AcumaticaException ex)
          {
            if (!IsRowNotFound(ex))
              throw;
          }
        }

        if (HasReturning)
          return new AcumaticaResultSet(Service, (AcumaticaMetadataObject) MdObject, Fields, results);
        else
          return new StatisticsResultSet(results.Count);
      }

      /// <summary>
      /// Asynchronous counterpart of ExecuteQuery: base query first, then link keys, then foreign
      /// queries in order.
      /// </summary>
      private async Task<JToken> ExecuteQueryAsync(QueryBase query, IParameters parameters, CancellationToken cancellationToken = default)
      {
        AggregateQuery aggregateQuery = query as AggregateQuery;
        if (aggregateQuery != null)
        {
          JToken response = await ExecuteQueryAsync(aggregateQuery.BaseQuery, parameters, cancellationToken).ConfigureAwait(false);

          if (aggregateQuery.LinkKeyFields != null)
            foreach (string keyfield in aggregateQuery.LinkKeyFields)
            {
              AcumaticaMetadataField mdField = (AcumaticaMetadataField) MdObject.GetField(keyfield);
              parameters["@p_" + mdField.Name].Value = response[mdField.ApiName];
            }

          foreach (QueryBase qry in aggregateQuery.ForeignQueries)
            await ExecuteQueryAsync(qry, parameters, cancellationToken).ConfigureAwait(false);

          return response;
        }

        return await Service.ExecuteAsync((AcumaticaQuery) query, parameters, cancellationToken).ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Adds two lookups around the update: whether the target attachment row exists, and the parent
    /// entity's composite key.
    /// </summary>
    private class AttachmentsRemoteOperation : RemoteOperationBase
    {
      /// <summary>
      /// Built in Prepare; while it is null the existence check is skipped.
      /// </summary>
      private SqlSelect rowExistenceSelect;
      /// <summary>
      /// Built in Prepare; while it is null the parent-key lookup is skipped and the parameter is
      /// not set.
      /// </summary>
      private SqlSelect attachmentsParentKeysSelect;

      internal AttachmentsRemoteOperation(AcumaticaUpdateOperation operation, SqlUpdate statement)
        : base(operation.Service, statement)
      {
      }

      /// <summary>
      /// Both helper selects are derived from the UPDATE's WHERE clause, so they see the same
      /// parameters at execution time.
      /// </summary>
      protected override QueryBase Prepare(SqlUpdate statement, IParameters parameters)
      {
        AcumaticaMetadataObject mdObject = (AcumaticaMetadataObject)MdObject;

        // The WHERE is cloned so the select does not share expression nodes with the UPDATE
        // statement.
        this.rowExistenceSelect = new SqlSelect()
        {
          From = statement.Table,
          Columns = new List<SqlColumn>() { new SqlColumn() { Name = "Id" } },
          Where = (SqlNode) statement.Where.Clone()
        };

        // The first parent relation names the table whose keys the attachment is stored under.
        string parentTable =  mdObject.ParentRelations.FirstOrDefault().RelatedObject;
        var parentMdObject = (AcumaticaMetadataObject)Metadata.GetObject(parentTable);
        // The WHERE is expected to be a binary whose two operands are themselves binaries; the
        // right-hand value of the right operand supplies the parent Id. A WHERE of any other shape
        // fails the cast.
        SqlNode findParentByIdExpr = ((SqlBinary) ((SqlBinary) statement.Where).Right).Right;
        SqlNode findParentByIdParamExpr = ((SqlBinary) ((SqlBinary) statement.Where).Left).Right;

        // Selects the parent's IsKey columns for the row whose Id equals that expression, in the
        // parent's field order.
        this.attachmentsParentKeysSelect = new SqlSelect()
        {
          From = new SqlTable(parentMdObject.Name),
          Columns = parentMdObject.Fields.Cast<AcumaticaMetadataField>()
            .Where(x => x.IsKey)
            .Select(x => new SqlColumn() { Name = x.Name })
            .ToList(),
          Where = new SqlBinary(Devart.Connectivity.Sql.Expressions.BinaryOperation.Equals,
            new SqlColumn() { Name = "Id" },
            findParentByIdExpr)
        };

        return AcumaticaQueryGenerator.PerformDml(MdObject, statement, parameters);
      }

      /// <summary>
      /// If the existence select finds no row, the result is 0, carrying Fields when RETURNING was
      /// asked for so the result keeps its columns. The update runs before the RETURNING check, so
      /// a RETURNING request throws only after the request has been sent.
      /// </summary>
      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        if (this.rowExistenceSelect != null)
        {
          var selectOperation = Service.CreateSqlOperation(this.rowExistenceSelect);
          using (var reader = selectOperation.Execute(parameters, SqlOperationBehavior.Default))
          {
            if(!reader.Read())
            {
              return HasReturning ? new StatisticsResultSet(0, Fields) : new StatisticsResultSet(0);
            }
          }
        }

        ExecuteQuery(Query, parameters);

        if (HasReturning)
          throw new NotImplementedException("Returning is not supported for 'Attachments' tables.");
        else
          return new StatisticsResultSet(1);
      }

      /// <summary>
      /// Parameter sets whose target row is not found are skipped and left out of the count.
      /// </summary>
      protected override IResultSet BulkExecuteRemote(IBulkParameters parameters)
      {
        JArray results = new JArray();
        while (parameters.Next())
        {
          if (this.rowExistenceSelect != null)
          {
            var selectOperation = Service.CreateSqlOperation(this.rowExistenceSelect);
            using (var reader = selectOperation.Execute(parameters, SqlOperationBehavior.Default))
            {
              if (!reader.Read())
                continue;
            }
          }

          JToken result = ExecuteQuery(Query, parameters);
          results.Add(result);
        }

        if (HasReturning)
          throw new NotImplementedException("Returning is not supported for 'Attachments' tables.");
        else
          return new StatisticsResultSet(results.Count);
      }

      /// <summary>
      /// Reads the first parent row and joins every column as a string with "/"; for example, keys
      /// "SO" and "000123" become "SO/000123". If no parent row exists, the update is not sent and
      /// an AcumaticaException names the parent table and Id.
      /// </summary>
      private JToken ExecuteQuery(QueryBase query, IParameters parameters)
      {
        if (this.attachmentsParentKeysSelect != null)
        {
          var selectOperation = Service.CreateSqlOperation(this.attachmentsParentKeysSelect);
          using (var reader = selectOperation.Execute(parameters, SqlOperationBehavior.Default))
          {
            if(reader.Read())
            {
              var fieldValues = new List<string>();
              for(var i = 0; i < reader.FieldCount; i++)
                fieldValues.Add(reader.GetString(i));

              parameters["@p_attachment_parent_keys"].Value = string.Join("/", fieldValues);
            }
            else
            {
              string parentTable = ((SqlTable) this.attachmentsParentKeysSelect.From).Name;
              // The Id for the message is taken from the parameter on the right of the select's
              // WHERE, which must be a SqlParameter for this cast.
              object id = parameters[((SqlParameter)((SqlBinary) this.attachmentsParentKeysSelect.Where).Right).Name].Value;

              throw new AcumaticaException(
                string.Format("'{0}' with Id = '{1}' not found to attach the file.",
                  parentTable,
                  id
                ));
            }
          }
        }

        return Service.Execute((AcumaticaQuery) query, parameters);
      }

      /// <summary>
      /// Asynchronous counterpart of ExecuteRemote: the existence check comes first, and RETURNING
      /// throws after the update has been sent.
      /// </summary>
      protected override async Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default)
      {
        if (this.rowExistenceSelect != null)
        {
          var selectOperation = Service.CreateSqlOperation(this.rowExistenceSelect);
          using (var reader = await ((IOperation)selectOperation).ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false))
          {
            if(!reader.Read())
            {
              return HasReturning ? new StatisticsResultSet(0, Fields) : new StatisticsResultSet(0);
            }
          }
        }

        await ExecuteQueryAsync(Query, parameters, cancellationToken).ConfigureAwait(false);

        if (HasReturning)
          throw new NotImplementedException("Returning is not supported for 'Attachments' tables.");
        else
          return new StatisticsResultSet(1);
      }

      /// <summary>
      /// Asynchronous counterpart of BulkExecuteRemote; rows that fail the existence check are
      /// skipped and not counted.
      /// </summary>
      protected override async Task<IResultSet> BulkExecuteRemoteAsync(IBulkParameters parameters, CancellationToken cancellationToken = default)
      {
        JArray results = new JArray();
        while (await parameters.NextAsync().ConfigureAwait(false))
        {
          if (this.rowExistenceSelect != null)
          {
            var selectOperation = Service.CreateSqlOperation(this.rowExistenceSelect);
            using (var reader = await ((IOperation)selectOperation).ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false))
            {
              if (!reader.Read())
                continue;
            }
          }

          JToken result = await ExecuteQueryAsync(Query, parameters, cancellationToken).ConfigureAwait(false);
          results.Add(result);
        }

        if (HasReturning)
          throw new NotImplementedException("Returning is not supported for 'Attachments' tables.");
        else
          return new StatisticsResultSet(results.Count);
      }

      /// <summary>
      /// Asynchronous counterpart of ExecuteQuery; it sets the same "/"-joined parent key
      /// parameter, or throws if the parent is missing.
      /// </summary>
      private async Task<JToken> ExecuteQueryAsync(QueryBase query, IParameters parameters, CancellationToken cancellationToken = default)
      {
        if (this.attachmentsParentKeysSelect != null)
        {
          var selectOperation = Service.CreateSqlOperation(this.attachmentsParentKeysSelect);
          using (var reader = selectOperation.Execute(parameters, SqlOperationBehavior.Default))
          {
            if (reader.Read())
            {
              var fieldValues = new List<string>();
              for (var i = 0; i < reader.FieldCount; i++)
                fieldValues.Add(reader.GetString(i));

              parameters["@p_attachment_parent_keys"].Value = string.Join("/", fieldValues);
            }
            else
            {
              string parentTable = ((SqlTable) this.attachmentsParentKeysSelect.From).Name;
              object id = parameters[((SqlParameter)((SqlBinary) this.attachmentsParentKeysSelect.Where).Right).Name].Value;

              throw new AcumaticaException(
                string.Format("'{0}' with Id = '{1}' not found to attach the file.",
                  parentTable,
                  id
                ));
            }
          }
        }

        return await Service.ExecuteAsync((AcumaticaQuery) query, parameters, cancellationToken).ConfigureAwait(false);
      }
    }
  }
}
