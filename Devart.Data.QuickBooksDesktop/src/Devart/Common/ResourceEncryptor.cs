namespace Devart.Common
{
  /// <summary>
  /// The first commit hides some of its messages as encrypted bytes; the key and the decoder are not part of it.
  /// Nothing is decoded here: every hidden string stands as an empty string.
  /// </summary>
  internal static class ResourceEncryptor
  {
    public static string DecryptString(byte[] data)
    {
      return string.Empty;
    }
  }
}
