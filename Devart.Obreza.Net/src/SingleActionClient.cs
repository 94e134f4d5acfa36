/*
 * Connects, sends one object as soon as the connection is up, and disposes itself once a send of
 * that object's type succeeds. OnDisconnected reports whether that send happened, and NewHandshake
 * builds a handshake of type T that carries the ClientId.
 */
using Devart.Obreza.Net;
using Devart.Obreza.Net.Dto;

namespace Devart.Obreza.Net
{
  public sealed class SingleActionClient : SingleActionClient<ClientHandshakeDto>
  {
    public SingleActionClient(string clientId, IChannel channel, object obj) : base(clientId, channel, obj)
    {
    }
  }

  public class SingleActionClient<T> : Client<T> where T : ClientHandshakeDto, new()
  {
    protected bool wasSent = false;
    protected readonly object obj;

    public SingleActionClient(string clientId, IChannel channel, object obj)
      : base(clientId, channel, reconnectTimeout: 1000)
    {
      this.obj = obj;
    }

    protected override void OnConnected()
    {
      BeginSend(obj);
    }

    protected override bool OnDisconnected()
    {
      return wasSent;
    }

    protected override ClientHandshakeDto NewHandshake()
    {
      var result = new T();
      result.ClientId = ClientId;
      return result;
    }

    protected override void OnRecieved(object o)
    {
    }

    protected override void OnSent(object o, bool success)
    {
      // Matches by runtime type, so any sent object of the same type as obj counts.
      if (success && o.GetType() == obj.GetType())
      {
        wasSent = true;
        Dispose();
      }
    }
  }
}
