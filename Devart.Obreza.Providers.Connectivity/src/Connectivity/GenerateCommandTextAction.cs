/*
 * Carries a query model and a modification model for generating command text; neither is marked
 * Required, so either can be left null.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    using Devart.Obreza.ConnectionProviders;

    [ActionDisplayName("Generate Command Text")]
    public class GenerateCommandTextAction : IActionBase
    {
        [SubType("queryModel")]
        [RefreshSchema]
        [RefreshParameters]
        public QueryModelDto QueryModel { get; set; }

        public ModificationModelDto ModificationModel { get; set; }
    }
}
