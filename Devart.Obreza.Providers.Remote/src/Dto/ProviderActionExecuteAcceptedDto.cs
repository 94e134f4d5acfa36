/*
 * Holds just one settable Guid execution identifier and nothing else.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionExecuteAcceptedDto
	{
		public Guid ExecutionId { get; set; }
	}
}
