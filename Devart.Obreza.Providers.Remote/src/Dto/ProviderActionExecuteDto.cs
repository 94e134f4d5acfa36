/*
 * Plain settable property bag with two Guid identifiers, an action name, properties text, nested
 * parameter and create objects, two flags and an integer behaviour code.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionExecuteDto
	{
		public Guid ProviderId { get; set; }

		public Guid ExecutionId { get; set; }
		public String Name { get; set; }
		public String Properties { get; set; }
		public ProviderActionParametersDto Parameters { get; set; }
		public ProviderCreateDto ProviderCreate { get; set; }
		public Boolean ReturnStream { get; set; }
		public Boolean DisposeProvider { get; set; }
		public Int32 ActionBehaviour { get; set; }
	}
}
