/*
 * Declares lookup of a service's metadata objects, complex types and procedures. Each can be
 * listed, fetched by name or checked for existence, and objects can also be removed by name. The
 * contract also covers refreshing all of this metadata and attaching a metadata store, with a
 * property that reports whether such a store is supported.
 */
using System.Collections.Generic;

namespace Devart.Connectivity {
  public interface IServiceMetadata {
    ICollection<IMetadataObject> GetObjects();
    IMetadataObject GetObject(string name);
    bool ObjectExists(string name);
    bool RemoveObject(string name);
    ICollection<IMetadataObject> GetComplexTypes();
    IMetadataObject GetComplexType(string name);
    bool ComplexTypeExists(string name);
    ICollection<IMetadataProcedure> GetProcedures();
    IMetadataProcedure GetProcedure(string name);
    bool ProcedureExists(string name);
    bool IsMetadataStoreSupported { get; }
    void SetMetadataStore(IMetadataStore metadataStore);
    void RefreshAll();
  }
}
