/*
 * Carries a provider identifier, a type string and named parameter values.
 */
using System;
using System.Collections.Generic;

namespace Devart.Obreza.Providers.Remote.Dto
{
  public class ProviderCreateDto
  {
    public Guid Id { get; set; }

    public string Type { get; set; }

    public Dictionary<string, object> Parameters { get; set; }
  }
}
