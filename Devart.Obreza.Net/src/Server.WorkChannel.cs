using System;

namespace Devart.Obreza.Net
{
  public partial class Server
  {
    // The handlers of an accepted channel: the objects it carries go to whoever took the channel
    // through OnChannelConnected; the server only forgets the channel once it disconnects.
    private sealed partial class WorkChannel
    {
      private void ObjectRecievedHandler(IChannel sender, object obj, Action<object> fnResponse)
      {
      }

      private void ObjectSentHandler(IChannel sender, object obj, bool success)
      {
      }

      private void DisconnectedHandler(object sender, EventArgs e)
      {
        this.channel.ObjectRecieved -= ObjectRecievedHandler;
        this.channel.ObjectSent -= ObjectSentHandler;
        this.channel.Disconnected -= DisconnectedHandler;
        lock (this.server.channels)
          this.server.channels.Remove(this);
      }
    }
  }
}
