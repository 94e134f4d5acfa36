/*
 * Describes a lookup against a required queryable table, with optional Keys and ResultColumns name
 * lists that ClearOn ties to Table, a hidden array of column and alias pairs, and CaseInsensitive
 * and BypassCache flags.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    using System.ComponentModel;

    [ActionType(ActionType.Lookup)]
    public class LookupAction : IActionBase
    {
        [Required(true)]
        [SubType("object:queryable")]
        [RefreshSchema]
        [RefreshParameters]
        public string Table { get; set; }

        [Hidden]
        public LookupColumn[] Columns { get; set; }

        /// <summary>
        /// Nested pair type for Columns; nothing initializes either string, so both can be null.
        /// </summary>
        public class LookupColumn
        {
            public string ColumnName { get; set; }

            public string Alias { get; set; }
        }

        [Required(false)]
        [ClearOn("Table")]
        [SubType("object-columns")]
        [RefreshParameters]
        public string[] Keys { get; set; }

        [Required(false)]
        [ClearOn("Table")]
        [SubType("object-columns")]
        [RefreshSchema]
        public string[] ResultColumns { get; set; }

        [DefaultValue(false)]
        public bool CaseInsensitive { get; set; }

        public bool BypassCache { get; set; }
    }
}
