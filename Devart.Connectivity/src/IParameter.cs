/*
 * One named parameter with a settable DbType and possibly null value.
 */
using System.Data;

#nullable enable
namespace Devart.Connectivity
{
  public interface IParameter
  {
    string Name { get; set; }

    DbType DbType { get; set; }

    object? Value { get; set; }
  }
}
