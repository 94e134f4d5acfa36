/*
 * Declares keyed value lookup by id and saving or replacing byte blobs.
 */
using System;

public interface IBlobStorage
{
    string LookupValue(int id, string key, string defaultValue, bool create);
    void SaveBlob(Guid id, byte[] data, bool overwrite);
    void ReplaceBlob(Guid id, byte[] data, bool overwrite);
    void SaveBlob(byte[] data);
}
