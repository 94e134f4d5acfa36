/*
 * Settable property bag with provider and execution Guids, a name, a string-keyed properties
 * dictionary, a create object, a dispose flag and nested payload data.
 */
using System;
using System.Collections.Generic;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionUploadDto
	{
		public Guid ProviderId { get; set; }

		public Guid ExecutionId { get; set; }
		public String Name { get; set; }
		public Dictionary<String, Object> Properties { get; set; }
		public ProviderCreateDto ProviderCreate { get; set; }
		public Boolean DisposeProvider { get; set; }

		public ProviderActionUploadDataDto Data { get; set; }
	}
}
