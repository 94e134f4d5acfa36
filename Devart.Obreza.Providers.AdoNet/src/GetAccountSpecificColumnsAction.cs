/*
 * Parameterless action with no properties; only its class and display name identify it.
 */
namespace Devart.Obreza.Providers.AdoNet
{
  [ActionDisplayName("GetAccountSpecificColumnsAction")]
  public class GetAccountSpecificColumnsAction : IActionBase
  {
    public GetAccountSpecificColumnsAction()
    {
    }
  }
}
