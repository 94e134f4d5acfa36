/*
 * Wraps a modification model for an action executed as a non-query with output; the model starts
 * null because the constructor leaves it unset.
 */
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.AdoNet
{
  [ActionType(ActionType.ExecuteNonQueryWithOutput)]
  [ActionDisplayName("Execute Modification")]
  public class ExecuteModificationModelAction : IActionBase
  {
    public ExecuteModificationModelAction()
    {
    }

    public ModificationModelDto ModificationModel { get; set; }
  }
}
