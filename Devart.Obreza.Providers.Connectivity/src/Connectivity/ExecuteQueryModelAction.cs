/*
 * Holds a required QueryModelDto for a Source action, plus a BypassCache flag that stays false
 * unless set.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    using Devart.Obreza.ConnectionProviders;

    [ActionDisplayName("Execute Query")]
    [ActionType(ActionType.Source)]
    public class ExecuteQueryModelAction : IActionBase
    {
        [Required(true)]
        [SubType("queryModel")]
        [RefreshSchema]
        [RefreshParameters]
        public QueryModelDto QueryModel { get; set; }

        public bool BypassCache { get; set; }
    }
}
