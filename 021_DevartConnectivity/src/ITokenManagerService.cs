/*
 * Declares getting a token, optionally at a given version, and setting a token.
 */
namespace Devart.Connectivity
{
  public interface ITokenManagerService
  {
    TokenInfo GetToken(long? version = null);
    TokenInfo SetToken(string value);
  }
}
