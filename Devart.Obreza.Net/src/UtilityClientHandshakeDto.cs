/*
 * A handshake type that adds nothing to ClientHandshakeDto.
 */
using Devart.Obreza.Net.Dto;

namespace Devart.Obreza.Net
{
	public class UtilityClientHandshakeDto : ClientHandshakeDto
	{
		public UtilityClientHandshakeDto()
		{
		}
	}
}
