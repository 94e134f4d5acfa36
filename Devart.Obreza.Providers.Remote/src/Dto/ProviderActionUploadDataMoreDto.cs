/*
 * A single settable Guid execution identifier is its only content.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionUploadDataMoreDto
	{
		public Guid ExecutionId { get; set; }
	}
}
