/*
 * Wraps a ModificationModelDto as the input of an Export action; the property has no Required tag.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    using Devart.Obreza.ConnectionProviders;

    [ActionDisplayName("Execute Modification")]
    [ActionType(ActionType.Export)]
    public class ExecuteModificationModelAction : IActionBase
    {
        public ModificationModelDto ModificationModel { get; set; }
    }
}
