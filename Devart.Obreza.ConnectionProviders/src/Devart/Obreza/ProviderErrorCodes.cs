/*
 * Numeric error codes for providers, where None and Unspecified share the value zero.
 */
namespace Devart.Obreza
{
    public enum ProviderErrorCodes
    {
        Unspecified = 0,
        None = Unspecified,
        MissingParameter = 10001,
    }
}
