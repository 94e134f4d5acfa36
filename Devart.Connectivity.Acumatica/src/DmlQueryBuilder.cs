/*
 * Writes one JSON object of parameter placeholders for an insert or update body. Fields at the
 * current nesting level are written directly, and deeper sub-fields are grouped by their next path
 * segment and written recursively as nested objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica {
    internal abstract class DmlQueryBuilder : QueryBuilder {
        internal DmlQueryBuilder(IMetadataObject metadata, IParameters parameters)
            : base(metadata, parameters) {
        }

        protected virtual void FormatJsonBody(AcumaticaQuery query, IEnumerable<KeyValuePair<AcumaticaMetadataField, SqlParameter>> fieldMappings,
            bool keepNullValues, IParameters parameters, int nestingLevel = 0) {
            query.BeginObject();
            // Only fields with a parameter are written here: non-sub-fields, sub-fields whose
            // ApiPath ends at this level, and sub-fields with their own DmlAPIName.
            foreach (var pair in
                fieldMappings.Where(x => x.Value != null && (!x.Key.IsSubField || x.Key.ApiPath.Length == nestingLevel || !String.IsNullOrEmpty(x.Key.DmlAPIName)))) {
                String name = pair.Key.DmlAPIName ?? pair.Key.ApiName;
                Object defaultValue = pair.Key.HasDefault ? pair.Key.DefaultValue : null;
                // Primary, array and parent-relation fields get bare placeholders, references are
                // wrapped as {"id": …}, and other values as {"value": …}.
                if (pair.Key.Primary || pair.Key.Array || pair.Key.IsSubField && mdObject.ParentRelations.Any(x => x.Field.Name == pair.Key.Name))
                    query.AppendNullPlaceholder(parameters.GetOrdinal(pair.Value.Name), pair.Key, name, defaultValue, null, null);
                else if (pair.Key.NativeType == NativeDataType.Reference)
                    query.AppendNullPlaceholder(parameters.GetOrdinal(pair.Value.Name), pair.Key, name, defaultValue, @"{""id"": ", "}");
                else
                    query.AppendNullPlaceholder(parameters.GetOrdinal(pair.Value.Name), pair.Key, name, defaultValue, @"{""value"": ", "}");
            }
            // For example, at level 0 the paths [A] and [A, B] both form group A. The call at
            // level 1 then writes [A] directly and nests [A, B] under B.
            foreach (var fieldsGroup in fieldMappings.Where(x => x.Key.IsSubField && x.Key.ApiPath.Length > nestingLevel && String.IsNullOrEmpty(x.Key.DmlAPIName)).GroupBy(x => x.Key.ApiPath[nestingLevel])) {
                // Each group is built in its own query and appended under its path segment.
                AcumaticaQuery subquery = new AcumaticaQuery("GET", null);
                FormatJsonBody(subquery, fieldsGroup, keepNullValues, parameters, nestingLevel + 1);
                query.AppendComplexPropertyPlaceholder(fieldsGroup.Key, subquery, null);
            }
            query.EndObject();
        }
    }
}
