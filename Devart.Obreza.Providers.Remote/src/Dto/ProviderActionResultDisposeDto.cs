/*
 * Single-property class whose one member is a settable Guid execution identifier.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionResultDisposeDto
	{
		public Guid ExecutionId { get; set; }
	}
}
