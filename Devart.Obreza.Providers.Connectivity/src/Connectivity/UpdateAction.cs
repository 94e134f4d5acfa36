/*
 * Declares the update action in two forms: a Target form taking Changes and Cache parameters, and
 * a single form for import and synchronization that reports records affected. Both require an
 * updateable table tagged Property("table") and take a Keys column list that ClearOn ties to
 * Table.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    [ActionType(ActionType.Target)]
    [ActionParametersType(ActionParametersType.Changes, ActionParametersType.Cache)]
    public class UpdateAction : IActionBase
    {
        [Required(true)]
        [SubType("object:updateable")]
        [RefreshParameters]
        [RefreshSchema]
        [Property("table")]
        public string Table { get; set; }

        [ClearOn("Table")]
        [SubType("object-columns")]
        public string[] Keys { get; set; }
    }

    [ActionType(ActionType.Import, ActionType.Synchronization)]
    [ActionParametersType(ActionParametersType.Changes)]
    [ActionResultType(ActionResultType.RecordsAffected)]
    [ActionDisplayName("Update")]
    public class SingleUpdateAction : IActionBase
    {
        /// <summary>
        /// These members are declared virtual, unlike their UpdateAction counterparts, so a derived
        /// class can override Table and Keys.
        /// </summary>
        [Required(true)]
        [SubType("object:updateable")]
        [RefreshParameters]
        [RefreshSchema]
        [Property("table")]
        public virtual string Table { get; set; }

        [ClearOn("Table")]
        [SubType("object-columns")]
        public virtual string[] Keys { get; set; }
    }
}
