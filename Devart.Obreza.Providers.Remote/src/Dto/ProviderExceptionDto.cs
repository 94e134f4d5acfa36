/*
 * Carries an error message together with a numeric error code.
 */
namespace Devart.Obreza.Providers.Remote.Dto
{
  public class ProviderExceptionDto
  {
    public string Message { get; set; }

    public long ErrorCode { get; set; }
  }
}
