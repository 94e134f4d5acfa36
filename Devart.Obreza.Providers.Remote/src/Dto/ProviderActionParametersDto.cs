/*
 * Settable properties pairing a byte payload with an execution id, compression and more flags,
 * schema text and an optional root type.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionParametersDto
	{
		public Guid ExecutionId { get; set; }
		public Boolean HasMore { get; set; }
		public Byte[] Data { get; set; }
		public Boolean Compressed { get; set; }
		public String Schema { get; set; }
		public ObjectReaderType? RootType { get; set; }
	}
}
