/*
 * Holds one public Guid execution identifier property and no behaviour.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionResultNextPartDto
	{
		public Guid ExecutionId { get; set; }
	}
}
