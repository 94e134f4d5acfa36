using System.Collections.Generic;

namespace Devart.Connectivity
{
    #region TokenConverter

    /// <summary>
    /// Represents a token converter from a dictianory to the string.
    /// </summary>
    public interface ITokenValueConverter
    {
        /// <summary>
        /// Converts a dictionary to the string representation of the tokens.
        /// </summary>
        /// <param name="list">The dictionary with token values.</param>
        /// <returns>A string that represents tokens.</returns>
        string FromDictionary(Dictionary<string, string> list);
        /// <summary>
        /// Converts a string that represents tokens to the dictionary.
        /// </summary>
        /// <param name="tokens">The string that represents tokens.</param>
        /// <returns>A dictionary with token values.</returns>
        Dictionary<string, string> ToDictionary(string tokens);
    }
    #endregion
}
