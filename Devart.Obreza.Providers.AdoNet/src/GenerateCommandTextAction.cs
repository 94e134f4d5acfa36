/*
 * Holds a query model and a modification model from which command text is generated; neither is
 * marked required, and both start null.
 */
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.AdoNet
{
	[ActionDisplayName("Generate Command Text")]
	public class GenerateCommandTextAction : IActionBase
  {
		public GenerateCommandTextAction()
		{
		}

    [SubType("queryModel")]
    [RefreshSchema]
    public QueryModelDto QueryModel { get; set; }

    public ModificationModelDto ModificationModel { get; set; }
  }
}
