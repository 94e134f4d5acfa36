/*
 * Carries only a settable Guid execution identifier, with no other members.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionParametersMoreDto
	{
		public Guid ExecutionId { get; set; }
	}
}
