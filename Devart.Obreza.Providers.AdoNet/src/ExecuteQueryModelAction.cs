/*
 * Holds the required query model for a static-view-select query action, plus a hidden bulk flag.
 */
using Devart.Obreza.ConnectionProviders;
using System.ComponentModel;

namespace Devart.Obreza.Providers.AdoNet
{
	[ActionType(ActionType.StaticViewSelect)]
	[ActionDisplayName("Execute Query")]
	public class ExecuteQueryModelAction : IActionBase
	{
		public ExecuteQueryModelAction()
		{
		}

		[Required]
		[RefreshParameters]
    [SubType("queryModel")]
    [RefreshSchema]
		public QueryModelDto QueryModel { get; set; }

    /// <summary>
    /// Off unless set, which matches the bool default, so the constructor does not assign it.
    /// </summary>
    [DefaultValue(false)]
    [Hidden]
    public bool BulkQuery { get; set; }
  }
}
