/*
 * Names a required table and a list of operators for a delete-by-condition action.
 */
using System.Collections.Generic;

namespace Devart.Obreza.Providers.AdoNet
{
  public class DeleteByConditionAction : IActionBase
  {
    public DeleteByConditionAction()
    {
    }

    [Required]
    public string Table { get; set; }
    /// <summary>
    /// Not initialized by the constructor, so it stays null until a caller sets it.
    /// </summary>
    public List<string> Operators { get; set; }
  }
}
