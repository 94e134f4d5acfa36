/*
 * Carries the required SQL text from which an action derives command parameters.
 */
namespace Devart.Obreza.Providers.AdoNet
{
	[ActionDisplayName("Derive Command Parameters")]
	public class DeriveCommandParametersAction : IActionBase
	{
		public DeriveCommandParametersAction()
		{
		}

		[Required]
		[SubType("sql")]
		public string CommandText { get; set; }
	}
}
