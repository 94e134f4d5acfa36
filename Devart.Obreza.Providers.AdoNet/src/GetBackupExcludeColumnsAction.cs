/*
 * Parameterless action with no properties; only its class and display name identify it.
 */
namespace Devart.Obreza.Providers.AdoNet
{
  [ActionDisplayName("Get Backup ExcludeColumnsAction")]
  public class GetBackupExcludeColumnsAction : IActionBase
  {
    public GetBackupExcludeColumnsAction()
    {
    }
  }
}
