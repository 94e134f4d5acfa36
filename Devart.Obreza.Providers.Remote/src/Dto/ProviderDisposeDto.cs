/*
 * Holds a single provider identifier as a settable data object.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
  public class ProviderDisposeDto
  {
    public Guid Id { get; set; }
  }
}
