namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The action that checks a provider's connection.
	/// </summary>
	[ActionDisplayName("Test Connection")]
	public class TestAction : IActionBase
	{
		public TestAction()
		{
		}
	}
}
