/*
 * Holds option flags for a check-objects action, with schema checking and ignoring of removed
 * columns both on by default.
 */
using System.ComponentModel;

namespace Devart.Obreza.Providers.AdoNet
{
  public class CheckObjectsAction : IActionBase
  {
    /// <summary>
    /// Sets the two true defaults so the runtime values match the DefaultValue attributes, which
    /// only describe a default and do not assign it.
    /// </summary>
    public CheckObjectsAction()
    {
      CheckSchema = true;
      IgnoreRemovedColumns = true;
    }

    [DefaultValue(true)]
    public bool CheckSchema { get; set; }

    [DefaultValue(true)]
    public bool IgnoreRemovedColumns { get; set; }

    [DefaultValue(false)]
    public bool CheckColumnSchema { get; set; }

    public string TrackingKey { get; set; }
    public bool UpdateSchema { get; set; }
  }
}
