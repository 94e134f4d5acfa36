using System.Threading.Tasks;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents a token manager service.
    /// </summary>
    public interface ITokenManagerService
    {
        /// <summary>
        /// Gets the <see cref="TokenInfo"/> object.
        /// </summary>
        /// <param name="version">The version of the token.</param>
        /// <returns>Gets the <see cref="TokenInfo"/> object.</returns>
        TokenInfo GetToken(long? version = null);
        /// <summary>
        /// Sets the new access token.
        /// </summary>
        /// <param name="value">A new access token value.</param>
        /// <returns>The <see cref="TokenInfo"/> object.</returns>
        TokenInfo SetToken(string value);

        /// <summary>
        /// The asynchronous version of the <see cref="GetToken"/> method that can be canceled.
        /// </summary>
        /// <param name="version">The version of the token.</param>
        /// <returns>A <see cref="Task{TokenInfo}"/> object that represents the asynchronous operation.</returns>
        Task<TokenInfo> GetTokenAsync(long? version = null);
        /// <summary>
        /// The asynchronous version of the <see cref="SetToken"/> method that can be canceled.
        /// </summary>
        /// <param name="value">A new access token value.</param>
        /// <returns>A <see cref="Task{TokenInfo}"/> object that represents the asynchronous operation.</returns>
        Task<TokenInfo> SetTokenAsync(string value);
    }
}
