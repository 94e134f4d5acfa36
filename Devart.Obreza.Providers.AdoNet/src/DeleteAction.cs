/*
 * A delete action run as a non-query with dynamic parameters, whose only required input is the
 * target table.
 */
namespace Devart.Obreza.Providers.AdoNet
{
  [ActionParametersType(ActionParametersType.Dynamic)]
  [ActionType(ActionType.ExecuteNonQuery)]
  public class DeleteAction : IActionBase
  {
    public DeleteAction()
    {
    }

    [RefreshParameters]
    [SubType("object:deletable")]
    [RefreshSchema]
    [Required]
    public string Table { get; set; }
  }
}
