/*
 * Declares what a SQL shim connection provider adds to an ADO.NET provider: the names of its audit
 * and soft-delete columns, a query builder for deleted rows within a date window, and naming
 * helpers for blob columns.
 */
using System;
using System.Collections.Generic;

using Devart.Obreza.ConnectionProviders.AdoNet;

namespace Devart.Obreza.ConnectionProviders.AdoNet.SqlShim
{
  public interface ISqlShimConnectionProvider : IAdoNetConnectionProvider
  {
    string CreatedDateColumn { get; }
    string ModifiedDateColumn { get; }
    string ModifiedUserColumn { get; }
    string IsDeletedColumn { get; }
    string[] AccountSpecificColumns { get; }
    /// <summary>
    /// Each date bound has its own inclusive flag, and excludeUserId is optional with a null
    /// default.
    /// </summary>
    string GenerateSelectDeleted(string table, DateTime startDate, bool startInclusive, DateTime endDate, bool endInclusive, object excludeUserId = null);
    HashSet<string> GetColumnsToExcludeFromComparison();
    string GetBlobNameColumn(ObjectDto table, FieldDto blobColumn);
    string GetBlobExtensionColumn(ObjectDto table, FieldDto blobColumn);

    /// <summary>
    /// Compares the old and new provider properties to decide whether cached metadata must be
    /// dropped.
    /// </summary>
    bool NeedClearMetadataCache(PropertiesDto oldParameters, PropertiesDto newParameters);
  }
}
