using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Devart.Obreza.Providers.AdoNet
{
    public abstract partial class AdoNetProvider : Provider, IActionProvider, IDisposable
    {
        private async Task<IObjectReader> ExecuteSingleRowInsertAsync(InternalConnection connection, string objNameOrCommandText, string[] columnNames, IObjectReader rows)
        {
            try
            {
                bool haveColumnNames = columnNames != null && columnNames.Length > 0;
                ObjectReaderSchema schema = new ObjectReaderSchema();
                List<Dictionary<object, object>> result = new List<Dictionary<object, object>>();
                ArrayReader reader = new ArrayReader(rows);

                while (await reader.MoveNext().ConfigureAwait(false))
                {
                    try
                    {
                        IObjectReader singleResult = await ExecuteSingleRowInsert(connection, objNameOrCommandText, (columnNames?.ToArray()), reader.Current).ConfigureAwait(false);
                        if (haveColumnNames)
                        {
                            schema = singleResult.Schema;

                            ArrayReader arrayReader = new ArrayReader(singleResult);
                            if (await arrayReader.MoveNext().ConfigureAwait(false))
                                result.Add(await arrayReader.Current.ToDictionaryAsync().ConfigureAwait(false));
                        }
                        else
                        {
                            result.Add(new Dictionary<object, object>());
                        }
                    }
                    catch (Exception e)
                    {
                        result.Add(new Dictionary<object, object>
                        {
                            {ReservedStringKeyWords.VIRTUAL_TABLE_NAME, e.Message}
                        });
                        while (await reader.Current.ReadAsync().ConfigureAwait(false))
                        {
                        }
                    }
                }

                var read = new DictionaryObjectReader(result) { Schema = schema };
                read.Schema.Add(ReservedStringKeyWords.VIRTUAL_TABLE_NAME, ObjectReaderFieldType.String);
                return read;
            }
            finally
            {
                lock (connection)
                {
                    connection.IsBusy = false;
                }
            }
        }

#if ADONET_UNUSED // left out: cannot compile (calls ExecuteLookup with arguments of another form) and nothing calls it
        private async Task<IObjectReader> GetObjectAsync(InternalConnection connection, string objName, IEnumerable<KeyValuePair<string, string>> fields, string[] unknownFields, ProviderActionBehaviour behaviour, IObjectReader criteria, bool returnObjectInfoInsteadOfEntities, ObjectReaderProperties readerProperties, CancellationToken cancellationToken, bool changeTracking)
        {
            switch (behaviour)
            {
                case ProviderActionBehaviour.ReturnUnknownAsIs:

                    if (unknownFields == null)
                        return new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = criteria?.Schema ?? new ObjectReaderSchema() };

                    DictionaryObjectReader result = new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };

                    if (unknownFields.Length > 0)
                    {
                        ObjectDto objectDto = ConnectionProvider.GetObject(connection.Connection, objName, new Dictionary<string, string> { { ObjectTypeConstants.ObjectContentType, ObjectTypeConstants.ObjectsFieldsOnlyName }, { ObjectTypeConstants.ObjectVolatilityTypeFilter, ObjectTypeConstants.VolatileOnly }, { ObjectTypeConstants.ObjectReadOnlyFilter, ObjectTypeConstants.ReadWriteOnly } });
                        foreach (string unknownField in unknownFields)
                        {
                            FieldDto column = objectDto.Columns.FirstOrDefault(c => String.Equals(c.Name, unknownField, StringComparison.OrdinalIgnoreCase));
                            if (column == null)
                            {
                                throw new ProviderException("Specified field \'" + objName + "\'.\'" + unknownField + "\' not found.");

                            }
                            else
                            {
                                var objectReaderField = CreateObjectReaderField(column, result.Schema.Fields.Count, null);
                                objectReaderField.Name = objectReaderField.Name;
                                result.Schema.Add(objectReaderField);
                            }
                        }
                    }

                    return result;

                case ProviderActionBehaviour.ReturnKnownOnly:
                    DictionaryObjectReader readerWithoutUnknownFields = new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };

                    if (fields?.Count() > 0)
                    {
                        ObjectDto objectDto = ConnectionProvider.GetObject(connection.Connection, objName, new Dictionary<string, string> { { ObjectTypeConstants.ObjectContentType, ObjectTypeConstants.ObjectsFieldsOnlyName }, { ObjectTypeConstants.ObjectVolatilityTypeFilter, ObjectTypeConstants.VolatileOnly }, { ObjectTypeConstants.ObjectReadOnlyFilter, ObjectTypeConstants.ReadWriteOnly } });
                        foreach (var field in fields)
                        {
                            FieldDto column = objectDto.Columns.FirstOrDefault(c => string.Equals(c.Name, field.Key, StringComparison.OrdinalIgnoreCase));
                            if (column == null)
                            {
                                throw new ProviderException("Specified field \'" + objName + "\'.\'" + field.Key + "\' not found.");
                            }
                            else
                            {
                                var objectReaderField = CreateObjectReaderField(column, readerWithoutUnknownFields.Schema.Fields.Count, null);
                                objectReaderField.Name = field.Value ?? objectReaderField.Name;
                                readerWithoutUnknownFields.Schema.Add(objectReaderField);
                            }
                        }
                    }

                    return readerWithoutUnknownFields;
                case ProviderActionBehaviour.LookupBatchedMode:
                    if (IsBatchLookup)
                    {
                        var lookupFields = new LookupAction.LookupColumn[] { new LookupAction.LookupColumn { ColumnName = "caption", Alias = "name" }, new LookupAction.LookupColumn { ColumnName = "id", Alias = "id" } };
                        return await ExecuteBatchLookup(connection, objName, lookupFields.ToDictionary(p => p.ColumnName, p => p.Alias), unknownFields, criteria, returnObjectInfoInsteadOfEntities, readerProperties, cancellationToken, changeTracking).ConfigureAwait(false);
                    }

                    return await ExecuteLookup(connection, objName, fields, unknownFields, criteria, returnObjectInfoInsteadOfEntities, readerProperties, cancellationToken, changeTracking).ConfigureAwait(false);
                default:
                    throw new NotSupportedException(behaviour.ToString());
            }
        }
#endif

        private async Task<IObjectReader> ExecuteUpdateAsync(InternalConnection connection, string objName, string[] mapping, ProviderActionBehaviour behaviour, ActionResultType resultType, IObjectReader rows)
        {
            try
            {
                switch (behaviour)
                {
                    case ProviderActionBehaviour.ReturnUnknownAsIs:
                        DictionaryObjectReader result = new DictionaryObjectReader(new List<Dictionary<object, object>>())
                        {
                            Schema = new ObjectReaderSchema()
                        };

                        var ex = ConnectionProvider.GetObject(connection.Connection, objName, new Dictionary<string, string> { { ObjectTypeConstants.ObjectContentType, ObjectTypeConstants.ObjectsFieldsOnlyName }, { ObjectTypeConstants.ObjectVolatilityTypeFilter, ObjectTypeConstants.VolatileOnly }, { ObjectTypeConstants.ObjectReadOnlyFilter, ObjectTypeConstants.ReadWriteOnly } });
                        Func<FieldDto, bool> isMappedField = c => mapping == null || mapping.Contains(c.Name, StringComparer.OrdinalIgnoreCase);
                        foreach (var column in
                            from column in ex.Columns
                            where isMappedField(column)
                            select column
                        )
                        {
                            result.Schema.Add(CreateObjectReaderField(column, result.Schema.Fields.Count, isMappedField));
                        }

                        return result;

                    case ProviderActionBehaviour.ReturnKnownOnly:

                        if (resultType == ActionResultType.AffectedRecordsCount)
                        {
                            var readerWithAffectedRowsCountSchema = new ObjectReaderSchema();
                            var affectedRowsCountField = new ObjectReaderField(ReservedStringKeyWords.ROWS_AFFECTED_FIELD_NAME, ObjectReaderFieldType.Int32, 0);
                            readerWithAffectedRowsCountSchema.Add(affectedRowsCountField);
                            var reader = new DictionaryObjectReader(readerWithAffectedRowsCountSchema, new Dictionary<object, object>());
                            return reader;
                        }

                        return new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };

                    case ProviderActionBehaviour.LookupBatchedMode:
                        if (mapping != null && mapping.Length > 0 && rows.Schema != null && !rows.Schema.Fields.Any(f => StringComparer.OrdinalIgnoreCase.Equals(f.Name, ReservedStringKeyWords.ROWS_AFFECTED_COUNT_RETURN_TYPE_FIELD_NAME)))
                            throw new ProviderException("Please map ROWS_AFFECTED_COUNT_RETURN_TYPE field for nothing to return when command completes successfully.");

                        IObjectReader singleUpdateResult;
                        if (IsBatch(rows))
                        {
                            if (resultType == ActionResultType.AffectedRecordsCount)
                                throw new ProviderException("The action affected wrong number of rows.");

                            return await ExecuteBatchUpdate(connection, objName, mapping, rows).ConfigureAwait(false);
                        }
                        else
                        {
                            singleUpdateResult = await ExecuteSingleRowUpdate(connection, objName, mapping, rows).ConfigureAwait(false);
                        }

                        if (resultType == ActionResultType.AffectedRecordsCount)
                        {
                            var readerWithAffectedRowsCountSchema = new ObjectReaderSchema();
                            var affectedRowsCountField = new ObjectReaderField(ReservedStringKeyWords.ROWS_AFFECTED_FIELD_NAME, ObjectReaderFieldType.Int32, 0);
                            readerWithAffectedRowsCountSchema.Add(affectedRowsCountField);
                            var reader = new DictionaryObjectReader(readerWithAffectedRowsCountSchema, new Dictionary<object, object> { { ReservedStringKeyWords.ROWS_AFFECTED_FIELD_NAME, singleUpdateResult.Properties.GetRowsAffected() } });
                            return reader;
                        }

                        return singleUpdateResult;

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
        }
    }
}
