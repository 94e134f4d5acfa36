/*
 * Wraps a provider so that each call returns an ActionResult instead of throwing. Execute,
 * GetStream and SetStream await the provider and wrap its reader or stream in a result whose parts
 * are fetched with NextPart and GetData. Provider exceptions become error results that carry their
 * message and code, and any other exception gets code 0. Results created on success register
 * themselves in a shared list and leave it on Dispose. Every result reads the buffer size and
 * compression flag set here.
 */
using Devart.Obreza.Providers.Remote.Dto;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Remote
{
  public partial class ProviderServerProxy : IDisposable
  {
    private IProvider _provider;
    /// <summary>
    /// The ActionResult constructor and Dispose fill and empty this list; the proxy never touches
    /// it after creating it.
    /// </summary>
    private List<ActionResult> _results;
    internal bool _compress;
    internal int _bufferSize;
    private Guid _providerId;

    public ProviderServerProxy(Guid providerId, IProvider provider, int bufferSize, bool compress)
    {
      SetProviderId(providerId);
      _provider = provider;
      _results = new List<ActionResult>();
      _compress = compress;
      _bufferSize = bufferSize;
    }

    public Guid ProviderId => _providerId;

    private void SetProviderId(Guid id)
    {
      this._providerId = id;
    }

    public async Task<ActionResult> Execute(string name, Dictionary<string, object> properties, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
    {
      ActionResult result;
      try
      {
        IObjectReader reader = await _provider.Execute(name, properties, parameters, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false);
        // A null reader gives a NullActionResult rather than an error, so an action can succeed
        // without output.
        if (reader is null)
        {
          result = new NullActionResult(this, disposeProvider);
        }
        else
        {
          result = new ObjectReaderActionResult(this, disposeProvider, reader);
        }
      }
      catch (Devart.Obreza.ProviderException pe)
      {
        result = new ActionResult(this, pe.Message, pe.ErrorCode, disposeProvider);
      }
      catch (Exception e)
      {
        result = new ActionResult(this, e.Message, 0, disposeProvider);
      }
      return result;
    }

    public async Task<ActionResult> GetStream(string name, Dictionary<string, object> properties, CancellationToken cancellationToken, bool disposeProvider)
    {
      ActionResult result;
      try
      {
        System.IO.Stream stream = await _provider.GetStream(name, properties, cancellationToken, disposeProvider).ConfigureAwait(false);
        result = new StreamActionResult(this, disposeProvider, stream);
      }
      catch (Devart.Obreza.ProviderException pe)
      {
        result = new ActionResult(this, pe.Message, pe.ErrorCode, disposeProvider);
      }
      catch (Exception e)
      {
        result = new ActionResult(this, e.Message, 0, disposeProvider);
      }
      return result;
    }
    public async Task<ActionResult> SetStream(System.IO.Stream input, string name, Dictionary<string, object> properties, CancellationToken cancellationToken, bool disposeProvider)
    {
      ActionResult result;
      try
      {
        IObjectReader reader = await _provider.SetStream(input, name, properties, cancellationToken, disposeProvider).ConfigureAwait(false);
        // A null reader is rejected here with ArgumentNullException, which the general catch turns
        // into an error result with code 0.
        result = new ObjectReaderActionResult(this, disposeProvider, reader);
      }
      catch (Devart.Obreza.ProviderException pe)
      {
        result = new ActionResult(this, pe.Message, pe.ErrorCode, disposeProvider);
      }
      catch (Exception e)
      {
        result = new ActionResult(this, e.Message, 0, disposeProvider);
      }
      return result;
    }


    /// <summary>
    /// Only the wrapped provider is disposed; registered results are left to their own Dispose, and
    /// the cast throws if the provider does not implement IDisposable.
    /// </summary>
    public void Dispose()
    {
      ((IDisposable)_provider).Dispose();
    }
  }
}
