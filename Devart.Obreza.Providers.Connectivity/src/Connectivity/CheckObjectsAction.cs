namespace Devart.Obreza.Providers.Connectivity
{
  using System.ComponentModel;

  /// <summary>
  /// Check`s objects before Migrate.
  /// </summary>
  public class CheckObjectsAction : IActionBase
  {
    /// <summary>Initializes a new instance of the <see cref="CheckObjectsAction"/> class.</summary>
    public CheckObjectsAction()
    {
      this.CheckSchema = true;
      this.IgnoreRemovedColumns = true;
    }

    /// <summary>
    /// Gets or sets a value indicating whether check schema should be performed.
    /// </summary>
    /// <value>
    /// <c>true</c> if check schema should be performed; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// Default is <c>true</c>.
    /// </remarks>
    [DefaultValue(true)]
    public bool CheckSchema { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether schema check ignores removed columns.
    /// </summary>
    /// <value>
    /// <c>true</c> if removed columns should be ignored when checking schema; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// Default is <c>true</c>.
    /// </remarks>
    [DefaultValue(true)]
    public bool IgnoreRemovedColumns { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether schema check should check column schema.
    /// </summary>
    /// <value>
    /// <c>true</c> if column schema should be checked when checking schema; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// Default is <c>false</c>.
    /// </remarks>
    [DefaultValue(false)]
    public bool CheckColumnSchema { get; set; }
    /// <summary>
    /// Gets or sets the tracking key.
    /// </summary>
    /// <value>
    /// The tracking key.
    /// </value>
    public string TrackingKey { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether metadata should be updated during check action.
    /// </summary>
    /// <value>
    /// <c>true</c> if schema must be updated; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// Default is <c>false</c>.
    /// </remarks>
    public bool UpdateSchema { get; set; }
  }
}
