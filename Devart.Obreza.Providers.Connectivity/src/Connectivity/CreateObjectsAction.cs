namespace Devart.Obreza.Providers.Connectivity
{
  using System.ComponentModel;

  /// <summary>
  /// Describes create objects action.
  /// </summary>
  public class CreateObjectsAction : IActionBase
  {
    /// <summary>Initializes a new instance of the <see cref="CreateObjectsAction"/> class.</summary>
    public CreateObjectsAction()
    {
      this.CreateForeignKeys = true;
    }

    /// <summary>
    /// Gets or sets a value indicating whether foreign keys should be created inside tables.
    /// </summary>
    /// <value>
    /// <c>true</c> if foreign keys should be created inside tables, otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// Default is <c>true</c>.
    /// </remarks>
    [DefaultValue(true)]
    public bool CreateForeignKeys { get; set; }

    /// <summary>Gets or sets a value indicating whether create should drop and recreate objects.</summary>
    /// <value>
    ///   <c>true</c> if create should drop and recreate objects otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// Default is <c>false</c>.
    /// </remarks>
    [DefaultValue(false)]
    public bool Recreate { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether check schema should be performed.
    /// </summary>
    /// <value>
    /// <c>true</c> if check schema should be performed; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// Default is <c>false</c>.
    /// </remarks>
    [DefaultValue(false)]
    public bool CheckSchema { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether schema check ignores removed columns.
    /// </summary>
    /// <value>
    /// <c>true</c> if removed columns should be ignored when checking schema; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// Default is <c>false</c>.
    /// </remarks>
    [DefaultValue(false)]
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
  }
}
