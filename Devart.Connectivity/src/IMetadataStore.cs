namespace Devart.Connectivity
{
    /// <summary>
    /// Represents a metadata repository.
    /// </summary>
    public interface IMetadataStore
    {
        /// <summary>
        /// Retrieves the saved value by the key.
        /// </summary>
        /// <param name="key">A key of a metadata value.</param>
        /// <returns>A serialized metadata value.</returns>
        string GetString(string key);
        /// <summary>
        /// Saves a metadata value to the storage by specified key.
        /// </summary>
        /// <param name="key">A key of a metadata value.</param>
        /// <param name="value">A serialized metadata value.</param>
        void PutString(string key, string value);
    }
}
