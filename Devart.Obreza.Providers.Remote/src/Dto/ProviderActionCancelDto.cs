/*
 * Property bag holding a single Guid execution identifier with a public setter.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionCancelDto
	{
		public Guid ExecutionId { get; set; }
	}
}
