/*
 * An insert into a required table, run as a non-query with dynamic parameters and an optional list
 * of columns to return. InsertWithoutReturningAction reuses it with Returning hidden.
 */
namespace Devart.Obreza.Providers.AdoNet
{
  [ActionParametersType(ActionParametersType.Dynamic)]
  [ActionType(ActionType.ExecuteNonQuery)]
  public class InsertAction : IActionBase
  {
    public InsertAction()
    {
    }

    [RefreshParameters]
    [SubType("object:createable")]
    [RefreshSchema]
    [Required]
    public string Table { get; set; }

    /// <summary>
    /// Virtual so subclasses can override it only to mark it Hidden. ClearOn refers to Table
    /// through nameof, so renaming Table keeps the reference valid.
    /// </summary>
    [ClearOn(nameof(Table))]
    [RefreshSchema]
    [SubType("object-columns")]
    public virtual string[] Returning { get; set; }

    [Hidden]
    public string JobId { get; set; }

    [Hidden]
    public string BatchId { get; set; }
  }

  public class InsertWithoutReturningAction : InsertAction
  {
    public InsertWithoutReturningAction()
    {
    }

    /// <summary>
    /// The override is an auto-property with its own storage and only adds the Hidden attribute.
    /// </summary>
    [Hidden]
    public override string[] Returning { get; set; }
  }
}
