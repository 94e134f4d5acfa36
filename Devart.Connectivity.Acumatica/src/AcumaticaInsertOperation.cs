/*
 * Inserts a row into an Acumatica entity and runs extra checks around the insert. Prepare turns
 * the SQL INSERT into a query through AcumaticaQueryGenerator.PerformDml. It also stores helper
 * SELECTs in fields that the execute paths read later, so it must run before them. Before a leaf
 * query is sent, a SELECT on the key columns rejects duplicates, and attachment inserts look up
 * the parent row's keys. Aggregate queries run their base query first, copy link key values from
 * its response into parameters, then run their foreign queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using System.Threading;
using System.Threading.Tasks;

#nullable disable

namespace Devart.Connectivity.Acumatica {

  /// <summary>
  /// Insert operation whose remote work is done by the nested RemoteOperation; the base class
  /// drives statement handling and calls CreateRemoteOperation.
  /// </summary>
  internal sealed class AcumaticaInsertOperation : InsertOperation<AcumaticaService, QueryBase> {

    internal AcumaticaInsertOperation(AcumaticaService service, SqlInsert statement) : base(service, statement) {
    }

    /// <summary>
    /// Builds a new RemoteOperation bound to the same service for the given statement.
    /// </summary>
    protected override IOperation CreateRemoteOperation(SqlInsert statement) {
      return new RemoteOperation(Service, statement);
    }

    protected override bool IsAggregateRefreshResult {
      get { return false; }
    }

    /// <summary>
    /// Holds per-statement state built in Prepare and used by the sync and async execute paths.
    /// </summary>
    private sealed class RemoteOperation : InsertOperation<AcumaticaService, QueryBase>.RemoteOperationBase {

      /// <summary>
      /// Null when the inserted columns include no key field; otherwise selects the key columns of
      /// rows whose keys equal the inserted values.
      /// </summary>
      private SqlSelect rowExistenceSelect;
      /// <summary>
      /// Parameter names in the same order as rowExistenceSelect.Columns, so index i of one matches
      /// index i of the other.
      /// </summary>
      private List<string> rowExistenceParamNames;
      /// <summary>
      /// Set only for attachment entities; selects the parent entity's key fields for the row whose
      /// Id equals the inserted ParentId.
      /// </summary>
      private SqlSelect attachmentsParentKeysSelect;
      /// <summary>
      /// Set only for attachment entities inserted with RETURNING; re-reads the new attachment by
      /// ParentId and Name.
      /// </summary>
      private SqlSelect attachmentsReturningSelect;

      internal RemoteOperation(AcumaticaService service, SqlInsert statement)
        : base(service, statement) { }

      protected override QueryBase Prepare(SqlInsert statement, IParameters parameters) {      
        AcumaticaMetadataObject mdObject = (AcumaticaMetadataObject) MdObject;

        // Key status comes from each column's native field, so only inserted key columns take part
        // in the duplicate check.
        List<SqlColumn> keyColumns = statement.Columns.Where(x => mdObject.GetNativeField(x.Name).IsKey).ToList();
        if (keyColumns.Any()) {
          // Aggregate folds the equalities with AND. For keys A and B with values @p1 and @p2 this
          // gives (A = @p1) AND (B = @p2); a single key gives just its equality.
          rowExistenceSelect = new SqlSelect() {
            From = statement.Table,
            Columns = keyColumns,
            Where = keyColumns.Select(x => new SqlBinary(BinaryOperation.Equals, x, statement.Values[statement.Columns.IndexOf(x)])).Aggregate((x, y) => y == null ? x : new SqlBinary(BinaryOperation.And, x, y)),
          };
          // The cast requires every inserted key value to be a SqlParameter; a literal value here
          // raises InvalidCastException.
          rowExistenceParamNames = keyColumns.Select(x => ((SqlParameter) statement.Values[statement.Columns.IndexOf(x)]).Name).ToList();
        }

        if (mdObject.IsAttachments) {
          // The first parent relation names the parent table, so an attachment entity must have at
          // least one parent relation.
          string parentTableName = mdObject.ParentRelations.FirstOrDefault().RelatedObject;
          AcumaticaMetadataObject parentMdObject = (AcumaticaMetadataObject) Metadata.GetObject(parentTableName);
          SqlNode parentIdValue = null;
          SqlNode name = null;
          // Collects the values given for ParentId and Name; a column left out of the INSERT
          // leaves its value null.
          for (int i = 0; i < statement.Columns.Count; i++) {
            if (statement.Columns[i].Name == "ParentId")
              parentIdValue = statement.Values[i];
            if (statement.Columns[i].Name == "Name")
              name = statement.Values[i];
          }

          // The key fields are selected in metadata order, and that order later decides the order
          // of the "/"-joined parent keys.
          this.attachmentsParentKeysSelect = new SqlSelect() {
            From = new SqlTable(parentMdObject.Name),
            Columns = parentMdObject.Fields.Cast<AcumaticaMetadataField>().Where(x => x.IsKey).Select(x => new SqlColumn() { Name = x.Name }).ToList(),
            Where = new SqlBinary(BinaryOperation.Equals, new SqlColumn() { Name = "Id" }, parentIdValue)
          };

          if (statement.HasReturning) {
            // The clone gets its own Where, so the statement's Returning select is left unchanged.
            this.attachmentsReturningSelect = (SqlSelect) statement.Returning.Clone();
            this.attachmentsReturningSelect.Where = new SqlBinary(BinaryOperation.And) {
              Left = new SqlBinary(BinaryOperation.Equals) {
                Left = new SqlColumn() { Name = "ParentId" },
                Right = parentIdValue
              },
              Right = new SqlBinary(BinaryOperation.Equals) {
                Left = new SqlColumn() { Name = "Name" },
                Right = name
              }
            };
          }
        }

        // The generated query may be a plain query or an AggregateQuery tree; ExecuteQuery walks
        // either form.
        return AcumaticaQueryGenerator.PerformDml(MdObject, statement, parameters);
      }

      /// <summary>
      /// Sends the prepared query and then builds the result the caller sees.
      /// </summary>
      protected override IResultSet ExecuteRemote(IParameters parameters) {
        JToken result = ExecuteQuery(Query, parameters);
        if (HasReturning) {
          if (((AcumaticaMetadataObject) this.MdObject).IsAttachments) {
            // The attachment response is not used here; returned rows come from the re-select by
            // ParentId and Name, executed with the same parameters.
            return new ResultSetWrapper(Service.CreateSqlOperation(attachmentsReturningSelect).Execute(parameters, SqlOperationBehavior.Default), 1);
          }
          // The single JSON response object becomes the one row of the result set.
          return new AcumaticaResultSet(Service, (AcumaticaMetadataObject) MdObject, Fields, new JArray() { result });
        } else {
          // Without RETURNING, the result reports statistics with the value 1.
          return new StatisticsResultSet(1);
        }
      }

      /// <summary>
      /// Walks the query tree recursively and returns the response of the top-level base query.
      /// </summary>
      private JToken ExecuteQuery(QueryBase query, IParameters parameters) {
        AggregateQuery aggregateQuery = query as AggregateQuery;
        if (aggregateQuery != null) {
          // The base query runs first because its response supplies the values of the link keys.
          JToken response = ExecuteQuery(aggregateQuery.BaseQuery, parameters);
          if (aggregateQuery.LinkKeyFields != null) {
            foreach (string keyfield in aggregateQuery.LinkKeyFields) {
              AcumaticaMetadataField mdField = (AcumaticaMetadataField) MdObject.GetField(keyfield);
              // For a link key field K whose ApiName is X, parameter "@p_K" gets response[X]; that
              // parameter must already exist in the collection.
              parameters["@p_" + mdField.Name].Value = response[mdField.ApiName];
            }
          }
          // Responses of foreign queries are discarded, but an exception from any of them stops
          // the insert.
          foreach (QueryBase qry in aggregateQuery.ForeignQueries) {
            ExecuteQuery(qry, parameters);
          }
          return response;
        } else {
          // On each leaf query, any row found with the same key values aborts the insert before
          // the request is sent.
          if (this.rowExistenceSelect != null) {
            ISqlOperation selectOperation = Service.CreateSqlOperation(this.rowExistenceSelect);
            using (IResultSet reader = selectOperation.Execute(parameters, SqlOperationBehavior.Default)) {
              if (reader.Read()) {
                Dictionary<string, string> fieldValues = new Dictionary<string, string>();
                for (int i = 0; i < this.rowExistenceSelect.Columns.Count; i++)
                  fieldValues.Add(this.rowExistenceSelect.Columns[i].Name, parameters[this.rowExistenceParamNames[i]].Value?.ToString());

                // With keys A = 1 and B = 2 the text becomes "'A' = '1' and 'B' = '2'".
                string values = string.Join(" and ", fieldValues.Select(x => $"'{x.Key}' = '{x.Value}'"));
                throw new AcumaticaException("Another entity already exists with the key field(s): " + values + " in the table '" + MdObject.Name + "'.");
              }
            }
          }

          // Attachment inserts need the parent's key values, which are fetched before the
          // attachment request.
          if (this.attachmentsParentKeysSelect != null) {
            ISqlOperation selectOperation = Service.CreateSqlOperation(this.attachmentsParentKeysSelect);
            using (IResultSet reader = selectOperation.Execute(parameters, SqlOperationBehavior.Default)) {
              if (reader.Read()) {
                List<string> fieldValues = new List<string>();
                for (int i = 0; i < reader.FieldCount; i++)
                  fieldValues.Add(reader.GetString(i));
                // Parent keys "X" and "Y" are joined as "X/Y" into a parameter that the generated
                // query is expected to carry.
                parameters["@p_attachment_parent_keys"].Value = string.Join("/", fieldValues);
              } else {
                // The Id shown in the error is read from the parameter on the right side of the
                // Where, so ParentId must be supplied as a SqlParameter.
                string parentTable = ((SqlTable) this.attachmentsParentKeysSelect.From).Name;
                object id = parameters[((SqlParameter) ((SqlBinary) this.attachmentsParentKeysSelect.Where).Right).Name].Value;
                throw new AcumaticaException(String.Format("'{0}' with Id = '{1}' not found to attach the file.", parentTable, id));
              }
            }
          }

          // Leaf queries must be AcumaticaQuery instances; any other QueryBase type fails the
          // cast.
          return Service.Execute((AcumaticaQuery) query, parameters);
        }
      }

      /// <summary>
      /// Runs the duplicate check and the parent key lookup first, then executes the query tree and
      /// builds the result as the sync path does.
      /// </summary>
      protected override async Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default) {
        if (this.rowExistenceSelect != null) {
          ISqlOperation selectOperation = Service.CreateSqlOperation(this.rowExistenceSelect);
          using (IResultSet reader = await selectOperation.ExecuteAsync(parameters, SqlOperationBehavior.Default).ConfigureAwait(false)) {
            if (await reader.ReadAsync().ConfigureAwait(false)) {
              Dictionary<string, string> fieldValues = new Dictionary<string, string>();
              for (int i = 0; i < this.rowExistenceSelect.Columns.Count; i++)
                fieldValues.Add(this.rowExistenceSelect.Columns[i].Name, parameters[this.rowExistenceParamNames[i]].Value?.ToString());

              // Key values are joined here without quotes around them.
              string values = string.Join(" and ", fieldValues.Select(x => "'" + x.Key + "' = " + x.Value));
              throw new AcumaticaException("Another entity already exists with the key field(s): " + values + " in the table '" + MdObject.Name + "'.");
            }
          }
        }

        if (this.attachmentsParentKeysSelect != null) {
          ISqlOperation selectOperation = Service.CreateSqlOperation(this.attachmentsParentKeysSelect);
          using (IResultSet reader = await selectOperation.ExecuteAsync(parameters, SqlOperationBehavior.Default).ConfigureAwait(false)) {
            if (await reader.ReadAsync().ConfigureAwait(false)) {
              List<string> fieldValues = new List<string>();
              for (int i = 0; i < reader.FieldCount; i++)
                fieldValues.Add(reader.GetString(i));
              parameters["@p_attachment_parent_keys"].Value = string.Join("/", fieldValues);
            } else {
              string parentTable = ((SqlTable) this.attachmentsParentKeysSelect.From).Name;
              object id = parameters[((SqlParameter) ((SqlBinary) this.attachmentsParentKeysSelect.Where).Right).Name].Value;
              throw new AcumaticaException(String.Format("'{0}' with Id = '{1}' not found to attach the file.", parentTable, id));
            }
          }
        }

        // ExecuteQueryAsync repeats both checks on each leaf query it sends.
        JToken result = await ExecuteQueryAsync(Query, parameters, cancellationToken).ConfigureAwait(false);
        if (HasReturning) {
          if (((AcumaticaMetadataObject) this.MdObject).IsAttachments) {
            // The attachment re-select is awaited here and wrapped in the same way as in the sync
            // path.
            return new ResultSetWrapper(await Service.CreateSqlOperation(attachmentsReturningSelect).ExecuteAsync(parameters, SqlOperationBehavior.Default).ConfigureAwait(false), 1);
          }
          return new AcumaticaResultSet(Service, (AcumaticaMetadataObject) MdObject, Fields, new JArray() { result });
        } else {
          return new StatisticsResultSet(1);
        }
      }

      /// <summary>
      /// Async counterpart of ExecuteQuery; the cancellation token is passed down the recursive
      /// calls.
      /// </summary>
      private async Task<JToken> ExecuteQueryAsync(QueryBase query, IParameters parameters, CancellationToken cancellationToken = default) {
        AggregateQuery aggregateQuery = query as AggregateQuery;
        if (aggregateQuery != null) {
          JToken response = await ExecuteQueryAsync(aggregateQuery.BaseQuery, parameters, cancellationToken).ConfigureAwait(false);
          if (aggregateQuery.LinkKeyFields != null) {
            foreach (string keyfield in aggregateQuery.LinkKeyFields) {
              AcumaticaMetadataField mdField = (AcumaticaMetadataField) MdObject.GetField(keyfield);
              // Sets each link key parameter from the base response before any foreign query reads
              // it.
              parameters["@p_" + mdField.Name].Value = response[mdField.ApiName];
            }
          }
          foreach (QueryBase qry in aggregateQuery.ForeignQueries) {
            await ExecuteQueryAsync(qry, parameters, cancellationToken).ConfigureAwait(false);
          }
          return response;
        } else {
          if (this.rowExistenceSelect != null) {
            ISqlOperation selectOperation = Service.CreateSqlOperation(this.rowExistenceSelect);
            using (IResultSet reader = await selectOperation.ExecuteAsync(parameters, SqlOperationBehavior.Default).ConfigureAwait(false)) {
              if (await reader.ReadAsync().ConfigureAwait(false)) {
                Dictionary<string, string> fieldValues = new Dictionary<string, string>();
                for (int i = 0; i < this.rowExistenceSelect.Columns.Count; i++)
                  fieldValues.Add(this.rowExistenceSelect.Columns[i].Name, parameters[this.rowExistenceParamNames[i]].Value?.ToString());

                string values = string.Join(" and ", fieldValues.Select(x => "'" + x.Key + "' = " + x.Value));
                throw new AcumaticaException("Another entity already exists with the key field(s): " + values + " in the table '" + MdObject.Name + "'.");
              }
            }
          }

          if (this.attachmentsParentKeysSelect != null) {
            ISqlOperation selectOperation = Service.CreateSqlOperation(this.attachmentsParentKeysSelect);
            using (IResultSet reader = await selectOperation.ExecuteAsync(parameters, SqlOperationBehavior.Default).ConfigureAwait(false)) {
              if (await reader.ReadAsync().ConfigureAwait(false)) {
                List<string> fieldValues = new List<string>();
                for (int i = 0; i < reader.FieldCount; i++)
                  fieldValues.Add(reader.GetString(i));
                parameters["@p_attachment_parent_keys"].Value = string.Join("/", fieldValues);
              } else {
                string parentTable = ((SqlTable) this.attachmentsParentKeysSelect.From).Name;
                object id = parameters[((SqlParameter) ((SqlBinary) this.attachmentsParentKeysSelect.Where).Right).Name].Value;
                throw new AcumaticaException(String.Format("'{0}' with Id = '{1}' not found to attach the file.", parentTable, id));
              }
            }
          }

          // The response of the leaf query is returned to the caller, which passes it up the tree.
          return await Service.ExecuteAsync((AcumaticaQuery) query, parameters).ConfigureAwait(false);
        }
      }
    }
  }
}
