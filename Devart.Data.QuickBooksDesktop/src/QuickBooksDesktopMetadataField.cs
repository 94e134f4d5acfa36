/*
 * Describes one column of a QuickBooks Desktop object, adding API naming, nesting, line-type, DML
 * and reference settings to the base MetadataField, plus computed flags for nested and reference
 * columns.
 */
namespace Devart.Data.QuickBooksDesktop {
    using Devart.Connectivity;

    internal sealed class QuickBooksDesktopMetadataField : MetadataField {
        /// <summary>
        /// Every field starts out not sortable, filterable or groupable; any of these must be
        /// switched on after construction.
        /// </summary>
        public QuickBooksDesktopMetadataField() {
            Sortable = false;
            Filterable = false;
            Groupable = false;
        }

        /// <summary>
        /// String and array properties here start as null despite their non-nullable type, so
        /// readers must handle null until a value is assigned.
        /// </summary>
        internal string ApiName { get; set; } = null!;
        
        internal string ParentFieldName { get; set; } = null!;
        
        internal string ChildFieldName { get; set; } = null!;
        
        internal string[] ParentNodes { get; set; } = null!;
        
        /// <summary>
        /// Since &amp;&amp; binds tighter than ||, this is true when ParentNodes has an entry or
        /// when both parent and child field names are non-empty; ParentNodes null with
        /// ParentFieldName "X" and an empty ChildFieldName gives false.
        /// </summary>
        internal bool IsSubField { get => ParentNodes != null && ParentNodes.Length > 0 || !string.IsNullOrEmpty(ParentFieldName) && !string.IsNullOrEmpty(ChildFieldName); }
        
        internal int Order { get; set; }

        internal bool RequiredForUpdate { get; set; }

        public string ArrayObject { get; set; } = null!;

        /// <summary>
        /// Gets or sets whether field is a custom field.
        /// </summary>
        public bool IsCustomField { get; set; }

        /// <summary>
        /// Gets or sets a list ID for a specific custom field in custom field query request.
        /// </summary>
        public string CustomFieldId { get; set; } = null!;

        public string RequiredQueryParameter { get; set; } = null!;

        public bool SurrogateKey { get; set; }

        public bool IsLineTypeIndicator { get; set; }

        public FieldLineTypes LineTypes { get; set; }

        public string DmlApiName { get; set; } = null!;

        public bool SimpleDml { get; set; }

        public bool SimpleQuery { get; set; }

        public bool NotNullOrEmptyOnUpdate { get; set; }

        public bool IsParentId { get; set; }

        public bool IsChildId { get; set; }

        public bool IsOwnerId { get; set; }

        public string ReferncedObject { get; set; } = null!;

        /// <summary>
        /// True for any non-empty ReferncedObject, so both null and "" mean the column points to no
        /// other object.
        /// </summary>
        internal bool IsReferenceEntityKey => !string.IsNullOrEmpty(ReferncedObject);

        public QueryIncludeElement IncludeElement { get; set; } = null!;

        public FilterBase Filter { get; set; } = null!;

        public OrAggregate ExclusiveUpdate { get; set; } = null!;
    }
}
