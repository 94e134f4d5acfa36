/*
 * Holds the required SQL text for a command action that can run as a scalar, reader, non-query,
 * select or static view select.
 */
namespace Devart.Obreza.Providers.AdoNet
{
	[ActionType(ActionType.ExecuteScalar, ActionType.ExecuteReader, ActionType.ExecuteNonQuery, ActionType.Select, ActionType.StaticViewSelect)]
	[ActionDisplayName("Execute Command")]
	public class ExecuteCommandAction : IActionBase
	{
		public ExecuteCommandAction()
		{
		}

		[Required]
		[RefreshParameters]
    [SubType("sql")]
    [RefreshSchema]
		public string CommandText { get; set; }
	}
}
