/*
 * Base result of a proxy call, holding error details, a compression flag, a dispose-provider flag
 * and a state value. Its virtual members are overridden by subclasses that stream data. The
 * success constructor registers the result in the owning proxy's result list and copies the
 * proxy's compression setting; the error constructor does neither. Dispose removes the result from
 * that list once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Remote
{
  public partial class ProviderServerProxy
  {
    public class ActionResult : IDisposable
    {
      protected ProviderServerProxy provider;
      protected bool disposed;

      public ActionResult(ProviderServerProxy provider, bool disposeProvider)
      {
        this.provider = provider;
        this.provider._results.Add(this);
        // The argument is a bool, so this calls the bool overload of SetType, which sets
        // Compressed and not Type.
        SetType(provider._compress);
        SetDisposeProvider(disposeProvider);
        State = -1;
      }

      /// <summary>
      /// An error result is never added to the proxy's list, so State stays 0 and Compressed stays
      /// false.
      /// </summary>
      public ActionResult(ProviderServerProxy provider, string errorMessage, long errorCode, bool disposeProvider)
      {
        this.provider = provider;   
        // A null, empty or whitespace message is replaced by the value of i.dw, so ErrorMessage is
        // never blank here.
        ErrorMessage = String.IsNullOrWhiteSpace(errorMessage) ? i.dw(292611271) : errorMessage;
        ErrorCode = errorCode;
        SetDisposeProvider(disposeProvider);
      }

      public int State { get; set; }

      public int Type { get; private set; }

      private void SetType(int type)
      {
        Type = type;
      }

      public string ErrorMessage { get; protected set; }

      public long ErrorCode { get; protected set; }
      public bool Compressed { get; private set; }

      private void SetType(bool compressed)
      {
        Compressed = compressed;
      }

      public bool DisposeProvider { get; private set; }

      private void SetDisposeProvider(bool disposeProvider)
      {
        DisposeProvider = disposeProvider;
      }


      public virtual ObjectReaderSchema Schema => null;

      public virtual ObjectReaderProperties Properties => null;

      public virtual ObjectReaderType? RootType => null;

      public Guid ProviderId => provider.ProviderId;

      /// <summary>
      /// Throws on the base type, which is the type the proxy returns for errors, so error results
      /// have no data to read.
      /// </summary>
      public virtual Task<byte[]> GetData()
      {
        throw new NotImplementedException();
      }

      public virtual bool NextPart()
      {
        throw new NotImplementedException();
      }

      public virtual void Dispose()
      {
        if (!this.disposed)
        {
          provider._results.Remove(this);
          this.disposed = true;
        }
      }
    }
  }
}
