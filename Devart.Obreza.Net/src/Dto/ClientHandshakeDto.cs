/*
 * Handshake object a client sends; the server admits only this type.
 */
namespace Devart.Obreza.Net.Dto
{
	public class ClientHandshakeDto
	{
		public string ClientId { get; set; }

		public ClientHandshakeDto()
		{
		}
	}
}
