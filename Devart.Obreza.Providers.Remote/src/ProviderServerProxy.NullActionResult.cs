/*
 * Result of an action that produced no reader: GetData yields a null array and NextPart reports no
 * further parts, so a read loop stops at once.
 */
using System;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Remote
{
  public partial class ProviderServerProxy
  {
    public class NullActionResult : ActionResult
    {
      public NullActionResult(ProviderServerProxy provider, bool disposeProvider) : base(provider, disposeProvider)
      {
      }

      async public override Task<byte[]> GetData()
      {
        return await Task.FromResult<byte[]>(null);
      }

      public override bool NextPart()
      {
        return false;
      }
    }
  }
}
