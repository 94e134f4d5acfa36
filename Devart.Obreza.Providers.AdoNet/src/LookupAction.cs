/*
 * A lookup on a required table, run as a reader. It has optional key and result column lists, a
 * hidden array of column-to-alias pairs and a case-insensitivity flag that defaults to off.
 */
using System.ComponentModel;

namespace Devart.Obreza.Providers.AdoNet
{
  [ActionType(ActionType.ExecuteReader)]
  public class LookupAction : IActionBase
  {
    public LookupAction()
    {
    }

    [RefreshSchema]
    [RefreshParameters]
    [Required]
    [SubType("object:queryable")]
    public string Table { get; set; }

    [Hidden]
    public LookupColumn[] Columns { get; set; }

    /// <summary>
    /// Passes false to Required explicitly; like ResultColumns, it is marked ClearOn(Table) through
    /// nameof.
    /// </summary>
    [ClearOn(nameof(Table))]
    [RefreshParameters]
    [Required(false)]
    [SubType("object-columns")]
    public string[] Keys { get; set; }

    [RefreshSchema]
    [SubType("object-columns")]
    [Required(false)]
    [ClearOn(nameof(Table))]
    public string[] ResultColumns { get; set; }

    [DefaultValue(false)]
    public bool CaseInsensitive { get; set; }

    /// <summary>
    /// Pairs a column name with an alias; both strings start null because the constructor assigns
    /// nothing.
    /// </summary>
    public class LookupColumn
    {
      public LookupColumn()
      {
      }

      public string ColumnName { get; set; }
      public string Alias { get; set; }
    }
  }
}
