namespace Devart.Obreza.Providers.Connectivity
{
  using System.Collections.Generic;

  /// <summary>Deletes data by operator.</summary>
  public class DeleteByConditionAction : IActionBase
  {
    /// <summary>Gets or sets the Table.</summary>
    /// <value>The Table name.</value>
    [Required(true)]
    public string Table { get; set; }

    /// <summary>Gets or sets the operator.</summary>
    /// <value>The collection of exact operator.</value>
    public List<string> Operators { get; set; }
  }
}
