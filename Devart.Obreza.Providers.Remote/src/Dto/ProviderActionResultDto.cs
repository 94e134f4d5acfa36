/*
 * Settable property bag combining an execution id, schema and properties text, a byte payload with
 * an integer type code, more and compression flags, an exception object and an optional root type.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
	public class ProviderActionResultDto
	{
		public Guid ExecutionId { get; set; }
		public String Schema { get; set; }
		public String Properties { get; set; }
		public Byte[] Data { get; set; }
		public Int32 DataType { get; set; }
		public Boolean HasMore { get; set; }
		public Boolean Compressed { get; set; }
		public ProviderExceptionDto Exception { get; set; }
		public ObjectReaderType? RootType { get; set; }
	}
}
