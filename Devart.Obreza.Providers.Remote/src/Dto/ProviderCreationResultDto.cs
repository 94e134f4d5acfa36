/*
 * Pairs a provider identifier with an exception record of message and code.
 */
using System;

namespace Devart.Obreza.Providers.Remote.Dto
{
  public class ProviderCreationResultDto
  {
    public Guid ProviderId { get; set; }

    public ProviderExceptionDto Exception { get; set; }
  }
}
