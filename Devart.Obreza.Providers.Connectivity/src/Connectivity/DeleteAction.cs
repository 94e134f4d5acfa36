/*
 * Declares two parameter classes for a delete action that differ only in their attribute metadata:
 * one is a Target action taking Changes and Cache parameters, the other an Import and
 * Synchronization action taking Changes and reporting RecordsAffected.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    [ActionType(ActionType.Target)]
    [ActionParametersType(ActionParametersType.Changes, ActionParametersType.Cache)]
    public class DeleteAction : IActionBase
    {
        [Required(true)]
        [SubType("object:deletable")]
        [RefreshSchema]
        public string Table { get; set; }
    }

    [ActionType(ActionType.Import, ActionType.Synchronization)]
    [ActionParametersType(ActionParametersType.Changes)]
    [ActionResultType(ActionResultType.RecordsAffected)]
    [ActionDisplayName("Delete")]
    public class SingleDeleteAction : IActionBase
    {
        [Required(true)]
        [SubType("object:deletable")]
        [RefreshParameters]
        [RefreshSchema]
        public string Table { get; set; }
    }
}
