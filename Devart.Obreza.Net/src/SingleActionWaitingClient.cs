/*
 * Stays connected after its object is sent and relays each received SingleActionResultDto message
 * through OnReceived. It disposes itself when a result with a null Message arrives, and it ignores
 * any other received object.
 */
using System;
using Devart.Obreza.Net;
using Devart.Obreza.Net.Dto;

namespace Devart.Obreza.Net
{
  public sealed class SingleActionWaitingClient : SingleActionWaitingClient<ClientHandshakeDto>
  {
    public SingleActionWaitingClient(string clientId, IChannel channel, object obj)
      : base(clientId, channel, obj)
    {
    }
  }

  public class SingleActionWaitingClient<T> : SingleActionClient<T> where T : ClientHandshakeDto, new()
  {
    public SingleActionWaitingClient(string clientId, IChannel channel, object obj)
      : base(clientId, channel, obj)
    {
    }

    public event EventHandler<string> OnReceived;

    protected override void OnRecieved(object obj)
    {
      var result = obj as SingleActionResultDto;

      if (result != null)
      {
        OnReceived?.Invoke(this, result.Message);

        if (result.Message == null)
        {
          Dispose();
        }
      }
    }

    protected override void OnSent(object o, bool success)
    {
      if (success && o.GetType() == obj.GetType())
      {
        // Unlike the base class, this does not dispose, so the connection stays open for results.
        wasSent = true;
      }
    }
  }
}
