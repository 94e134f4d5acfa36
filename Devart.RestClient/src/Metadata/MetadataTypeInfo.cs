/*
 * Native type codes of REST service metadata, as stored in a field's NativeType.
 */
namespace Devart.RestClient.Metadata
{
  public static class MetadataTypeInfo
  {
    public const int Binary = 14;
  }
}
