/*
 * Contains nothing but a settable Guid execution identifier property.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionResultNextPartAcceptedDto
	{
		public Guid ExecutionId { get; set; }
	}
}
