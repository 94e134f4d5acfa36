/*
 * Holds the low-level helpers the metadata builders rely on. AddField fills one field from a
 * native type and flags, with ToDbType choosing the ADO.NET type. AddReferenceFields and
 * AddChildReferenceFields turn fields flagged as reference keys into parent and child relations
 * named after the objects involved. DecodingFields turns a comma-separated list into enum values.
 */
namespace Devart.Data.QuickBooksDesktop {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Devart.Connectivity;

    internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase {
        /// <summary>
        /// Createable is !readOnly || required, so a required read-only field can still be set on
        /// insert but never on update; Nullable is false whenever the field is required or unique.
        /// Example: readOnly=true and required=true give Createable=true, Updateable=false and
        /// Nullable=false.
        /// </summary>
        private QuickBooksDesktopMetadataField AddField(QuickBooksDesktopMetadataObject obj, string name, string apiName, string parentFieldName, string childFieldName, NativeType nativeType, int order, bool required, bool readOnly, bool filterable, bool sortable, int length, bool nullable) {
            QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)obj.AddField(name);
            field.ApiName = apiName;
            field.Array = nativeType == NativeType.Array;
            field.ParentFieldName = parentFieldName;
            field.ChildFieldName = childFieldName;
            if (!string.IsNullOrEmpty(parentFieldName))
                field.ParentNodes = parentFieldName.Split('.');
            field.NativeType = (int)nativeType;
            field.DbType = ToDbType(nativeType);
            field.Order = order;
            field.Required = required;
            field.Nullable = !field.Required && !field.Unique && nullable;
            field.Createable = !readOnly || required;
            field.Updateable = !readOnly;
            field.Filterable = filterable;
            field.Sortable = sortable;
            field.Length = length;
            // All five decimal-backed types (Decimal, Amount, Price, Percent, Quantity) get scale
            // 5 and precision 22.
            if (field.DbType == DbType.Decimal) {
                field.Scale = 5;
                field.Precision = 22;
            }
            // A zero length is replaced only for Attr and Enum (100) and String (Int32.MaxValue);
            // every other type keeps 0.
            if (field.Length == 0) {
                if (field.NativeType == (int)NativeType.Attr)
                    field.Length = 100;
                else if (field.NativeType == (int)NativeType.Enum)
                    field.Length = 100;
                else if (field.NativeType == (int)NativeType.String)
                    field.Length = Int32.MaxValue;
            }
            return field;
        }

        private void AddReferenceFields(QuickBooksDesktopMetadata metadata, MetadataObject table) {
            // Reference keys are grouped by their name minus its last two characters, e.g.
            // "CustomerID" gives "Customer", and that prefix must name an object in metadata; a
            // key name shorter than two characters makes Substring throw.
            foreach (IGrouping<string, IMetadataObjectField> refs in table.Fields.Where(f => ((QuickBooksDesktopMetadataField)f).IsReferenceEntityKey).GroupBy(r => r.Name.Substring(0, r.Name.Length - 2))) {
                IMetadataObject parent = metadata.GetObject(refs.Key);
                string suffix;
                // With more than one key in a group, each relation name gets a " (from <prefix>"
                // suffix; otherwise the name is just "<table>-<parent>", e.g. "Invoice-Customer".
                bool multiRef = refs.Count() > 1;
                suffix = string.Empty;
                foreach(IMetadataObjectField rfKey in refs) {
                    if (multiRef)
                        suffix = " (from " + rfKey.Name.Substring(0, rfKey.Name.Length - 2);
                    MetadataRelation rel = table.AddParentRelation($"{table.Name}-{parent.Name}{suffix}");
                    rel.Field = rfKey;
                    rel.RelatedObject = parent.Name;
                    // The related field is the parent's primary key, so the parent object must
                    // have one when this runs.
                    rel.RelatedField = ((QuickBooksDesktopMetadataObject)parent).GetPrimaryKey().Name;
                }
            }
        }

        /// <summary>
        /// For each object in metadata, each of its reference key fields yields one child relation
        /// on parent named "&lt;parent&gt;-&lt;object&gt;", linking parent's primary key to that
        /// field; multiRef is counted per object.
        /// </summary>
        private void AddChildReferenceFields(ServiceMetadataBase metadata, MetadataObject parent) {
            foreach (IMetadataObject table in metadata.GetObjects()) {
                IEnumerable<IMetadataObjectField> refs = table.Fields.Where(r => ((QuickBooksDesktopMetadataField)r).IsReferenceEntityKey);
                string suffix;
                bool multiRef = refs.Count() > 1;
                suffix = string.Empty;
                foreach (var rfKey in refs) {
                    if (multiRef)
                        suffix = " (from " + rfKey.Name.Substring(0, rfKey.Name.Length - 2);
                    MetadataRelation rel = parent.AddChildRelation($"{parent.Name}-{table.Name}{suffix}");
                    rel.Field = ((QuickBooksDesktopMetadataObject)parent).GetPrimaryKey();
                    rel.RelatedObject = table.Name;
                    rel.RelatedField = rfKey.Name;
                }
            }
        }

        private void DecodingFields(MetadataField field, string value) {
            // Empty entries are dropped and nothing is trimmed, so "A,,B" gives A and B while "A,
            // B" keeps " B"; a null value throws NullReferenceException, and an empty or
            // comma-only string leaves the field unchanged.
            string[] strValues = value.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (strValues.Length > 0) {
                var enumValues = new MetadataEnumValue[strValues.Length];
                for (int i = 0; i < strValues.Length; i++) {
                    enumValues[i] = new MetadataEnumValue();
                    enumValues[i].Name = strValues[i];
                    enumValues[i].Value = strValues[i];
                }
                field.Enum = true;
                field.EnumValues = enumValues;
                // Only a non-positive length is replaced, by the longest value's length:
                // "Open,Closed" gives 6.
                if (field.Length <= 0) {
                    field.Length = strValues.Max(v => v.Length);
                }
            }
        }

        private static DbType ToDbType(NativeType type) {
            switch (type) {
                case NativeType.String:
                    return DbType.String;
                case NativeType.Boolean:
                    return DbType.Boolean;
                case NativeType.Date:
                    return DbType.Date;
                case NativeType.Datetime:
                    return DbType.DateTime;
                case NativeType.Integer:
                    return DbType.Int32;
                case NativeType.Decimal:
                case NativeType.Amount:
                case NativeType.Price:
                case NativeType.Percent:
                case NativeType.Quantity:
                    return DbType.Decimal;
                case NativeType.Reference:
                case NativeType.Attr:
                case NativeType.Array:
                    return DbType.String;
                case NativeType.Enum:
                    return DbType.String;
                default:
                    throw new NotSupportedException($"NativeType {type} is not supported");
            }
        }
    }
}
