/*
 * Empty object the server sends to each newly connected channel.
 */
namespace Devart.Obreza.Net.Dto
{
  public class ServerHandshakeDto
  {
    public ServerHandshakeDto()
    {
    }
  }
}
