namespace Devart.Connectivity.Acumatica
{
    internal enum SupportedFilterOperation
    {
        None = 1 << 0,
        Equals = 1 << 1,
        NotEquals = 1 << 2,
        LessThan = 1 << 3,
        LessThanOrEquals = 1 << 4,
        GreaterThan = 1 << 5,
        GreaterThanOrEquals = 1 << 6,
        All = ~None
    }
}
