/*
 * Declares a serializable relation from one metadata object's field to a related object and field,
 * with polymorphic targets, cascade delete and a foreign key name.
 */
using System;

namespace Devart.Connectivity
{
  public interface IMetadataRelation : IMetadataSerializable
  {
    string Name { get; }
    IMetadataObject Object { get; }
    IMetadataObjectField Field { get; }
    string RelatedObject { get; }
    string RelatedField { get; }

    bool Polymorphic { get; }
    string[] ReferenceTo { get; }
    bool CascadeDelete { get; }
    string ForeignKeyName { get; }
  }
}
