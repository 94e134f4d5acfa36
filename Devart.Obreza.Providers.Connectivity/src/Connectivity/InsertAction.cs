/*
 * Declares the insert action in two forms: a Target form taking Changes and Cache parameters, and
 * a single form for import and synchronization that reports records affected. Both require a
 * createable table and take an optional Returning column list that ClearOn links to the Table
 * property.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    [ActionType(ActionType.Target)]
    [ActionParametersType(ActionParametersType.Changes, ActionParametersType.Cache)]
    public class InsertAction : IActionBase
    {
        [Required(true)]
        [SubType("object:createable")]
        [RefreshSchema]
        [RefreshParameters]
        public string Table { get; set; }

        [ClearOn("Table")]
        [SubType("object-columns")]
        [RefreshSchema]
        public string[] Returning { get; set; }
    }

    [ActionType(ActionType.Import, ActionType.Synchronization)]
    [ActionParametersType(ActionParametersType.Changes)]
    [ActionResultType(ActionResultType.RecordsAffected)]
    [ActionDisplayName("Insert")]
    public class SingleInsertAction : IActionBase
    {
        [Required(true)]
        [SubType("object:createable")]
        [RefreshParameters]
        [RefreshSchema]
        public string Table { get; set; }

        /// <summary>
        /// Unlike Table, this list is tagged only to refresh the schema, not the parameters.
        /// </summary>
        [ClearOn("Table")]
        [SubType("object-columns")]
        [RefreshSchema]
        public string[] Returning { get; set; }
    }
}
