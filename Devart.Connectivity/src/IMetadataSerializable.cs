/*
 * Declares reading and writing metadata through binary readers and writers.
 */
using System.IO;

namespace Devart.Connectivity
{
  public interface IMetadataSerializable
  {
    void Read(BinaryReader reader);
    void Write(BinaryWriter writer);
  }
}
