/*
 * Reply that carries a message back to a waiting client.
 */
namespace Devart.Obreza.Net
{
  public sealed class SingleActionResultDto
  {
    public string Message { get; set; }
  }
}
