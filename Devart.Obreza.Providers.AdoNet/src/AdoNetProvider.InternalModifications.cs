/*
 * Holds the data reader wrapper's setup, which names columns and picks converters, plus the
 * insert, delete and single-row update steps that run on a pooled connection. The wrapper's
 * constructor reads the schema table once, makes column names unique and records a converter or
 * null for every ordinal; the typed getters in the other part of the class rely on those entries.
 * The delete and insert steps each return an in-memory DictionaryObjectReader and clear the
 * connection's IsBusy flag in a finally block, under a lock on the connection, whether they
 * succeed or throw. The update step reports only the affected row count, in the result's
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Newtonsoft.Json;

namespace Devart.Obreza.Providers.AdoNet
{
    public abstract partial class AdoNetProvider : Provider
    {
        #region Protected classes

        public partial class DbDataReaderWrapper : DbDataReader
        {
            /// <summary>
            /// The reader that all calls are forwarded to; it stays null for the empty result made
            /// by the parameterless constructor.
            /// </summary>
            private DbDataReader innerReader;
            private List<string> fieldNames;
            /// <summary>
            /// Holds an entry for every ordinal below the field count, null where no conversion is
            /// needed, so indexing by a valid ordinal never misses.
            /// </summary>
            private Dictionary<int, ProviderTypeConverter> typeConverters; // field ordinal -> converter
            /// <summary>
            /// The schema table captured at construction; GetSchemaTable returns this same
            /// instance.
            /// </summary>
            DataTable schema;

            public DbDataReaderWrapper(DbDataReader reader, AdoNetConnectionProvider connectionProvider)
            {
                this.innerReader = reader;
                // A closed reader yields no columns, an empty schema and empty maps.
                int fieldCount = reader.IsClosed ? 0 : this.innerReader.FieldCount;

                this.fieldNames = new List<string>(fieldCount);
                this.typeConverters = new Dictionary<int, ProviderTypeConverter>(fieldCount);

                schema = reader.IsClosed ? new DataTable() : reader.GetSchemaTable();
                for (int i = 0; i < fieldCount; i++)
                {
                    string name = reader.GetName(i);
                    string generatedName = name;
                    int suffix = 1;
                    // Repeated names get a numeric suffix that counts up until the name is unused:
                    // columns id, id, id become id, id1, id2, and columns id1, id, id become id1,
                    // id, id2 because id1 is already taken.
                    while (fieldNames.Contains(generatedName))
                    {
                        generatedName = name + suffix;
                        suffix++;
                    }
                    fieldNames.Add(generatedName);
                    // Schema rows are taken to line up with ordinals; an ordinal with no schema
                    // row gets no converter.
                    if (i < schema.Rows.Count)
                    {
                        // The provider type code is read for every column that has a schema row,
                        // and it is stored in the converter when the connection provider asks for
                        // specific conversion of that row.
                        var providerType = (int)schema.Rows[i][SchemaTableColumn.ProviderType];
                        if(connectionProvider.NeedSpecificConverter(schema.Rows[i]))
                        {
                            typeConverters.Add(i, new ProviderTypeConverter(i, connectionProvider, providerType));
                        }else
                            typeConverters.Add(i, null);
                    }
                    else
                        typeConverters.Add(i, null);
                }
            }

            public DbDataReader InnerReader
            {
                get { return innerReader; }
            }

            public override int GetOrdinal(string name)
            {
                // Matches against the generated unique names, so the second id column is found as
                // id1; an unknown name gives -1, as List.IndexOf does.
                return fieldNames.IndexOf(name);
            }

            public override string GetName(int ordinal)
            {
                return fieldNames[ordinal];
            }

            public override string GetString(int ordinal)
            {
                // Converted columns get their string from the connection provider; all others are
                // read by the inner reader.
                if (typeConverters[ordinal] != null)
                {
                    return typeConverters[ordinal].GetValue<string>(innerReader);
                }
                return innerReader.GetString(ordinal);
            }

            public override object this[int ordinal]
            {
                // The indexers read the inner reader directly, without the converters; the name
                // indexer first resolves the generated name to an ordinal.
                get { return this.innerReader[ordinal]; }
            }

            public override object this[string name]
            {
                get { return innerReader[GetOrdinal(name)]; }
            }

            public override int Depth
            {
                get
                {
                    return this.innerReader.Depth;
                }
            }

            public override int FieldCount
            {
                // A closed inner reader reports 0 fields, matching the empty maps built for it.
                get { if (!innerReader.IsClosed)
                        return innerReader.FieldCount;
                    return 0;
                }
            }
        }

        #endregion

        /// <summary>
        /// Deletes one row per item of the input array and returns one result row per item: empty
        /// on success, or holding the error message when the delete threw. A failing row does not
        /// stop the remaining rows.
        /// </summary>
        private async Task<IObjectReader> ExecuteInternalDelete(IObjectReader objectReader, InternalConnection connection, string commandText)
        {
            try
            {
                var operationResults = new List<Dictionary<object, object>>();
                var arrayReader = new ArrayReader(objectReader);

                while (await arrayReader.MoveNext().ConfigureAwait(false))
                {
                    try
                    {
                        await ExecuteSingleRowDelete(connection, commandText, arrayReader.Current).ConfigureAwait(false);
                        operationResults.Add(new Dictionary<object, object>());
                    }
                    catch (Exception ex)
                    {
                        operationResults.Add(new Dictionary<object, object>
                        {
                            { SystemColumns.ErrorMessage, ex.Message }
                        });
                        // After a failure, the rest of the current item's tokens are read and
                        // discarded before the next MoveNext.
                        while (await arrayReader.Current.ReadAsync().ConfigureAwait(false))
                        {
                        }
                    }
                }

                // The result schema has only the error column, typed as an error field.
                var objectReaderSchema = new ObjectReaderSchema();
                objectReaderSchema.Add(SystemColumns.ErrorMessage, ObjectReaderFieldType.Error);
                return new DictionaryObjectReader(operationResults)
                {
                    Schema = objectReaderSchema
                };
            }
            finally
            {
                // Runs whether the loop finished or threw, so the pooled connection is released
                // either way; IsBusy is changed under a lock on the connection, as
                // ObjectReader.Dispose also does.
                lock (connection)
                {
                    connection.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Builds the insert result by behaviour: Return yields an empty result whose schema
        /// describes the target's top-level columns, SelectData an empty result whose schema lists
        /// the write properties, and ModifyData runs the insert itself. Any other behaviour throws
        /// NotSupportedException. The connection is released in finally even when the insert
        /// throws.
        /// </summary>
        private async Task<IObjectReader> ExecuteInternalInsert(string[] writeProperties, string commandText, IObjectReader objectReader, InternalConnection connection,
            ProviderActionBehaviour behaviour, ActionResultType resultType, string schemaName, string tableName)
        {
            IObjectReader operationResult;
            try
            {
                switch (behaviour)
                {
                    case ProviderActionBehaviour.Return:
                    {
                        IObjectReader objectReaderInsertResult =
                            new DictionaryObjectReader(
                                new List<Dictionary<object, object>>())
                            {
                                Schema = new ObjectReaderSchema()
                            };

                        // commandText is passed as the object identifier to fetch the target's
                        // column metadata, limited to top-level columns.
                        var obj = ConnectionProvider.GetObject(connection.Connection, commandText,
                            new Dictionary<string, string>
                            {
                                {ConnectionProvider.ObjectIdentifier, ConnectionProvider.ObjectIdentifierName},
                                {ConnectionProvider.GetColumnsMetadata, bool.TrueString},
                                {ConnectionProvider.GetOnlyTopLevelColumns, bool.TrueString}
                            });

                        // The filter accepts every column, so all top-level columns enter the
                        // schema; each field's index is the schema's current count, giving 0, 1, 2
                        // in column order.
                        Func<FieldDto, bool> fieldFilter = field => true;
                        foreach (var column in obj.Columns.Where(x => fieldFilter(x)))
                        {
                            objectReaderInsertResult.Schema.Add(CreateObjectReaderField(column,
                                objectReaderInsertResult.Schema.Fields.Count, fieldFilter));
                        }

                        operationResult = objectReaderInsertResult;
                        break;
                    }
                    case ProviderActionBehaviour.SelectData:
                    {
                        // A statistic result is a single dictionary rather than a list of rows.
                        if (resultType == ActionResultType.Statistic)
                        {
                            operationResult = new DictionaryObjectReader(
                                new Dictionary<object, object>())
                            {
                                Schema = new ObjectReaderSchema()
                            };
                        }
                        else
                        {
                            operationResult = new DictionaryObjectReader(
                                new List<Dictionary<object, object>>())
                            {
                                Schema = new ObjectReaderSchema()
                            };
                        }

                        // With no write properties, no metadata is fetched and the schema stays
                        // empty.
                        if (writeProperties is {Length: > 0})
                        {
                            var obj = ConnectionProvider.GetObject(connection.Connection, commandText,
                                new Dictionary<string, string>
                                {
                                    {ConnectionProvider.ObjectIdentifier, ConnectionProvider.ObjectIdentifierName},
                                    {ConnectionProvider.GetColumnsMetadata, bool.TrueString},
                                    {ConnectionProvider.GetOnlyTopLevelColumns, bool.TrueString}
                                });

                            for (var i = 0; i < writeProperties.Length; i++)
                            {
                                // Columns follow the order of writeProperties, not the table's
                                // order; a property that names no column of the target throws
                                // ProviderException.
                                var column = obj.Columns.FirstOrDefault(x => x.Name == writeProperties[i]);
                                if (column == null)
                                    throw new ProviderException(DataProviderResources.TableDoesNotContainSpecifiedColumn(commandText, writeProperties[i]));
                                operationResult.Schema.Add(CreateObjectReaderField(column,
                                    operationResult.Schema.Fields.Count, null));
                            }
                        }

                        break;
                    }
                    case ProviderActionBehaviour.ModifyData:
                    {
                        IObjectReader operationResultForModifyData;
                        // A batch input goes to ExecuteBatchInsert, which also takes the schema
                        // and table names; a statistic result for a batch is refused before any
                        // row is written.
                        if (IsBatch(objectReader))
                        {
                            if (resultType == ActionResultType.Statistic)
                                throw new ProviderException(DataProviderResources.StatisticForBatchQueryIsNotSupported);
                            operationResultForModifyData =
                                await ExecuteBatchInsert(connection, commandText, writeProperties, schemaName,
                                    tableName, objectReader).ConfigureAwait(false);
                        }
                        else
                        {
                            operationResultForModifyData =
                                await ExecuteSingleRowInsert(connection, commandText, writeProperties, objectReader)
                                    .ConfigureAwait(false);
                        }

                        // For statistics, only the first item of the insert result is kept, copied
                        // into a dictionary under the insert result's schema; an empty insert
                        // result gives an empty dictionary. The original reader is disposed once
                        // the copy is made.
                        if (resultType == ActionResultType.Statistic)
                        {
                            using (operationResultForModifyData)
                            {
                                var tempReader = new ArrayReader(operationResultForModifyData);
                                var rows = new Dictionary<object, object>();
                                if (await tempReader.MoveNext().ConfigureAwait(false))
                                    rows = await tempReader.Current.ToDictionaryAsync().ConfigureAwait(false);
                                operationResult = new DictionaryObjectReader(rows)
                                {
                                    Schema = operationResultForModifyData.Schema
                                };
                            }
                        }
                        else
                        {
                            operationResult = operationResultForModifyData;
                        }

                        break;
                    }
                    default:
                        throw new NotSupportedException(behaviour.ToString());
                }
            }
            finally
            {
                lock (connection)
                {
                    connection.IsBusy = false;
                }
            }

            return operationResult;
        }
        
        /// <summary>
        /// Runs one update built from the current row, passing the parameters marked for the key
        /// clause and those marked for the set clause separately. When the row yields no
        /// parameters, no command runs and 0 rows affected is reported.
        /// </summary>
        private async Task<IObjectReader> ExecuteInternalSingleUpdate(string[] writeProperties, string commandText, IObjectReader objectReader, InternalConnection connection)
        {
            var parameters = await GetCurrentRowParameterValues(objectReader).ConfigureAwait(false);
            var affectedRows = 0;
            if (parameters != null)
            {
                using var command = GenerateUpdateCommand(connection, commandText,
                    parameters.Where(pv => pv.IsInKeyClause),
                    parameters.Where(pv => pv.IsInSetClause));
                affectedRows = await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }

            // The result has no rows; the count travels only in its properties.
            var objectReaderProperties = new ObjectReaderProperties();
            objectReaderProperties.SetRowsAffected(affectedRows);
            return new DictionaryObjectReader(
                new List<Dictionary<object, object>>())
            {
                Schema = new ObjectReaderSchema(),
                Properties = objectReaderProperties
            };
        }
    }
}
