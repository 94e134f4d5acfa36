/*
 * Declares a key-value store that reads and writes string values.
 */
namespace Devart.Connectivity {
  public interface IMetadataStore {
    string GetString(string key);
    void PutString(string key, string value);
  }
}
