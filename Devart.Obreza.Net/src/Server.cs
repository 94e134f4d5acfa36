/*
 * Accepts connections from a ChannelListener and admits only channels whose first received object
 * is a ClientHandshakeDto. Each new channel gets a ServerHandshakeDto and temporary handlers. The
 * first received object or a disconnect detaches those handlers. A handshake then wraps the
 * channel in a WorkChannel, raises OnChannelConnected and keeps the wrapper in channels; any other
 * object disconnects the channel.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Devart.Obreza.Net.Dto;

namespace Devart.Obreza.Net
{
  public partial class Server
  {
    private ChannelListener serverSocket;
    private List<WorkChannel> channels;

    public Server(ChannelListener listener)
    {
      channels = new List<WorkChannel>();

      this.serverSocket = listener;
      serverSocket.ChannelConnected += ChannelConnectedHandler;
    }

    private void ChannelConnectedHandler(object sender, IChannel channel)
    {
      channel.ObjectRecieved += ObjectRecievedHandler;
      channel.Disconnected += DisconnectedHandler;
      // The handlers are attached before sending, so the client's reply cannot arrive unobserved.
      channel.BeginSendObject(new ServerHandshakeDto());
    }

    private void DisconnectedHandler(object sender, EventArgs e)
    {
      DisconnectedHandler((IChannel) sender);
    }

    private void ObjectRecievedHandler(IChannel channel, object obj, Action<object> sendConfirmationDataDelegate)
    {
      // Detaching first means the handshake is handled once and later objects go only to the
      // WorkChannel's handlers.
      channel = DisconnectedHandler(channel);

      if (obj is ClientHandshakeDto)
      {
        var handshake = (ClientHandshakeDto) obj;
        WorkChannel workChannel = new WorkChannel(this, channel, handshake);

        {
          // Raised before the wrapper is added to channels.
          OnChannelConnected?.Invoke(channel, handshake);
        }
        channels.Add(workChannel);
      }
      else
      {
        try
        {
          // Disconnect errors are swallowed; the channel is dropped either way.
          channel.BeginDisconnect();
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Shared by the disconnect event and the first-object path; removing a handler that is not
    /// attached does nothing in C#.
    /// </summary>
    private IChannel DisconnectedHandler(IChannel channel)
    {
      channel.ObjectRecieved -= ObjectRecievedHandler;
      channel.Disconnected -= DisconnectedHandler;
      return channel;
    }

    #region WorkChannel

    private sealed partial class WorkChannel
    {
      private Server server;
      private IChannel channel;

      public WorkChannel(Server server, IChannel channel, ClientHandshakeDto handshake)
      {
        this.server = server;
        this.channel = channel;
        // The wrapper subscribes its own handlers, taking over after Server detaches the handshake
        // handlers.
        this.channel.ObjectRecieved += ObjectRecievedHandler;
        this.channel.ObjectSent += ObjectSentHandler;
        this.channel.Disconnected += DisconnectedHandler;
      }
    }

    #endregion

    /// <summary>
    /// A public delegate field rather than an event; it receives the channel and the client's
    /// handshake.
    /// </summary>
    public Action<IChannel, ClientHandshakeDto> OnChannelConnected;
  }
}
