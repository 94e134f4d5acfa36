namespace Devart.Obreza
{
    public enum ProviderErrorCodes
    {
        Unspecified = 0,
        MissingParameter = 10001,
    }
}
