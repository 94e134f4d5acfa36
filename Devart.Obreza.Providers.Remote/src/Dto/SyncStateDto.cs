/*
 * Holds two maps from identifiers to integers, plus a flag that marks the shared empty instance.
 */
using System;
using System.Collections.Generic;

namespace Devart.Obreza.Providers.Remote.Dto
{
  public class SyncStateDto
  {
    /// <summary>
    /// The field is readonly but the object is not, so a change to its dictionaries or flag reaches
    /// every user.
    /// </summary>
    public static readonly SyncStateDto EmptyState = new SyncStateDto()
    {
      Providers = new Dictionary<Guid, int>(),
      Executions = new Dictionary<Guid, int>(),
      IsEmptyState = true
    };

    public bool IsEmptyState { get; set; }

    public Dictionary<Guid, int> Providers { get; set; }

    public Dictionary<Guid, int> Executions { get; set; }
  }
}
