/*
 * Holds option flags for a create-objects action; only foreign key creation is on by default,
 * unlike CheckObjectsAction, which also turns on schema checks.
 */
using System.ComponentModel;

namespace Devart.Obreza.Providers.AdoNet
{
  public class CreateObjectsAction : IActionBase
  {
    /// <summary>
    /// Assigns CreateForeignKeys so it matches its DefaultValue(true); the false defaults need no
    /// assignment because false is the bool default.
    /// </summary>
    public CreateObjectsAction()
    {
      CreateForeignKeys = true;
    }

    [DefaultValue(true)]
    public bool CreateForeignKeys { get; set; }

    [DefaultValue(false)]
    public bool Recreate { get; set; }

    [DefaultValue(false)]
    public bool CheckSchema { get; set; }

    [DefaultValue(false)]
    public bool IgnoreRemovedColumns { get; set; }

    [DefaultValue(false)]
    public bool CheckColumnSchema { get; set; }

    public string TrackingKey { get; set; }
  }
}
