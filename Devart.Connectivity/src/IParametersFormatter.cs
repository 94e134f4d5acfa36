namespace Devart.Connectivity
{
    /// <summary>
    /// Represents parameters formatting.
    /// </summary>
    public interface IParametersFormatter
    {
        /// <summary>
        /// Returns an object with added parameters.
        /// </summary>
        /// <param name="parameters">A <see cref="IParameters"/> object.</param>
        /// <returns>An object with added parameters.</returns> 
        object Format(IParameters parameters);
    }
}
