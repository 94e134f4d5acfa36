/*
 * Settable bytes payload tied to an execution id, with compression and more flags.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionUploadDataDto
	{
		public Guid ExecutionId { get; set; }
		public Byte[] Data { get; set; }
		public Boolean Compressed { get; set; }
		public Boolean HasMore { get; set; }
	}
}
