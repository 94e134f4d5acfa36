/*
 * Native type codes shared by the connectors, compared with a field's NativeType.
 */
namespace Devart.Connectivity
{
  public static class NativeDataType
  {
    /// <summary>
    /// A field that refers to another object by its id; the code follows the connectors' own
    /// scalar and JSON type codes (0..15), so none of those is taken for a reference.
    /// </summary>
    public const int Reference = 16;
  }
}
