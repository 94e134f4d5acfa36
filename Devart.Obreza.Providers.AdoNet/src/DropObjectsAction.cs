/*
 * Carries only an optional tracking key for a drop-objects action.
 */
namespace Devart.Obreza.Providers.AdoNet
{
  public class DropObjectsAction : IActionBase
  {
    public DropObjectsAction()
    {
    }

    public string TrackingKey { get; set; }
  }
}
