/*
 * Builds the request for an attachment upload: a PUT sent as application/octet-stream whose body
 * is a stream over the byte array bound at the given parameter ordinal.
 */
using System.IO;
using Devart.Connectivity.Sql.Expressions;
using Devart.RestClient;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
	internal class AcumaticaAttachmentsQuery : AcumaticaQuery
	{
		readonly int contentOrdinal;

		public AcumaticaAttachmentsQuery(int contentOrdinal, AcumaticaMetadataObject mdObject) :
			base("PUT", mdObject)
		{
			this.ContentType = "application/octet-stream";
			this.contentOrdinal = contentOrdinal;

		}

		public override object Format(IParameters parameters)
		{
			// The bound value is cast straight to a byte array, so a value of any other type fails
			// here.
			byte[] fileContent = (byte[])parameters[contentOrdinal].Value;
			return new MemoryStream(fileContent);
		}
	}
}
