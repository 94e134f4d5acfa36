namespace Devart.Obreza.Providers.Connectivity
{
  /// <summary>Deletes tables and constraints related to them from a physical data store with clean up.</summary>
  public class DropObjectsAction : IActionBase
  {
    public string TrackingKey
    {
      get;
      set;
    }
  }
}
