/*
 * Runs a client session over an IChannel. It answers the server's ServerHandshakeDto with a
 * THandshake, treats the session as connected once that handshake is sent, and reconnects after
 * each disconnect unless told to stop. Objects passed to BeginSendSafe wait in toSend and go out
 * one at a time, each only after OnChannelSent confirms the previous one. BeginDisconnect and
 * Dispose close the channel once the queue drains, and Wait blocks until the final disconnect is
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Devart.Obreza.Net.Dto;

namespace Devart.Obreza.Net
{
	public class Client<THandshake> : IDisposable where THandshake : ClientHandshakeDto, new()
	{
		bool disconnecting;
		bool shuttingDown;
		/// <summary>
		/// Milliseconds to sleep before reconnecting after a disconnect.
		/// </summary>
		int reconnectTimeout;
		/// <summary>
		/// Set when the client stops for good; Wait polls it.
		/// </summary>
		ManualResetEvent waitDisconnnectEvent;
		IChannel channel;
		/// <summary>
		/// Objects from BeginSendSafe; the head stays queued until its send is confirmed. The queue
		/// also serves as the lock for itself and the disconnect flags.
		/// </summary>
		readonly Queue<object> toSend;
		bool channelActive;
		string clientId;

		static readonly NetLog log = NetLog.Create.Invoke(typeof(Client<THandshake>));

		public Client(string clientId, IChannel channel, int reconnectTimeout)
		{
			this.SetClientId(clientId);
			this.channel = channel;
			this.waitDisconnnectEvent = new ManualResetEvent(false);
			this.toSend = new Queue<object>();
			this.reconnectTimeout = reconnectTimeout;

			this.channel.Connected += this.OnChannelConnected;
			this.channel.Disconnected += this.OnChannelDisconnected;
			this.channel.ObjectSent += this.OnChannelSent;
			this.channel.ObjectRecieved += this.OnChannelRecieved;
		}

		public bool Connected
		{
			get { return this.channelActive; }
		}

		void SetConnected(bool val)
		{
			this.channelActive = val;
		}

		/// <summary>
		/// Runs once; later calls return early. Unsent objects are only logged, and a channel
		/// disconnect is requested.
		/// </summary>
		public virtual void Dispose()
		{
			if (this.shuttingDown)
				return;

			this.disconnecting = false;
			this.shuttingDown = true;

			var count = this.toSend.Count;
			if (count > 0)
			{
				Client<THandshake>.log.E(new Exception(String.Format("{0} disposed with {1} unsent object(s)", this.GetType().Name, count)), null);
			}
			this.channel.BeginDisconnect();
		}

		public string ClientId
		{
			get { return this.clientId; }
		}
		private void SetClientId(string val)
		{
			this.clientId = val;
		}

		public void Connect()
		{
			Client<THandshake>.log.I("Client Connect");
			this.channel.BeginConnect();
		}

		/// <summary>
		/// Polls in 200 ms steps, and -1 waits forever. For a timeout of 500 it waits with 500, 300
		/// and 100 remaining, about 600 ms in all, and returns false if the client has not stopped
		/// by then.
		/// </summary>
		public bool Wait(int timeout = -1)
		{
			bool result = false;
			bool infinite = (timeout == -1);
			while (!result && (infinite || timeout > 0))
			{
				result = this.waitDisconnnectEvent.WaitOne(200);
				if (!infinite)
					timeout -= 200;
			}

			return result;
		}

		/// <summary>
		/// Handshake sent in reply to the server, carrying this client's id.
		/// </summary>
		protected virtual ClientHandshakeDto NewHandshake()
		{
			var t = new THandshake();
			t.ClientId = this.ClientId;
			return t;
		}

		/// <summary>
		/// This metod will be called after an object has been sent.
		/// </summary>
		protected virtual void OnSent(object o, bool success)
		{
		}

		/// <summary>
		/// This metod will be called when an object is received.
		/// </summary>
		protected virtual void OnRecieved(object o)
		{
		}

		protected virtual void OnConnected()
		{
		}
		/// <summary>
		/// Return true to stop instead of reconnecting.
		/// </summary>
		protected virtual bool OnDisconnected()
		{
			return false;
		}

		/// <summary>
		/// Marks a graceful disconnect. If sends are still queued, Dispose is left to
		/// OnChannelSent, which calls it once the last send is confirmed.
		/// </summary>
		protected void BeginDisconnect()
		{
			lock (this.toSend)
			{
				if (this.shuttingDown || this.disconnecting)
					return;

				this.disconnecting = true;
				if (this.toSend.Count > 0)
					return;
			}

			this.Dispose();
		}

		/// <summary>
		/// Sends only while connected; failures are logged and reported as false.
		/// </summary>
		protected bool BeginSend(object o)
		{
			if (this.Connected)
			{
				try
				{
					this.channel.BeginSendObject(o);
					return true;
				}
				catch (Exception e)
				{
					Client<THandshake>.log.E(e, "BeginSend");
				}
			}
			return false;
		}

		/// <summary>
		/// Only an object placed into an empty queue is sent here; later ones wait for
		/// OnChannelSent. Objects queued before the handshake go out once it completes.
		/// </summary>
		protected void BeginSendSafe(object o)
		{
			if (this.shuttingDown)
				throw new ObjectDisposedException(this.GetType().Name);

			bool selfSend = false;
			lock (this.toSend)
			{
				this.toSend.Enqueue(o);
				selfSend = this.toSend.Count == 1;
			}

			if (selfSend)
				this.BeginSend(o);
		}

		/// <summary>
		/// Blocking request through the channel; any failure is logged and yields default(T).
		/// </summary>
		protected virtual T Send<T>(object o)
		{
			object response = null;
			try
			{
				response = this.channel.SendObject(o);
			}
			catch (Exception e)
			{
				Client<THandshake>.log.E(e, "Send");
				return default(T);
			}

			return (T)response;
		}

		void OnChannelConnected(object sender, EventArgs e)
		{
			Client<THandshake>.log.I("Channel connected");
		}

		/// <summary>
		/// Unless OnDisconnected returns true or the client is shutting down, it sleeps
		/// reconnectTimeout on the calling thread and reconnects. Otherwise it marks the client
		/// stopped and releases Wait.
		/// </summary>
		void OnChannelDisconnected(object sender, EventArgs e)
		{
			Client<THandshake>.log.I("Channel disconnected");
			this.SetConnected(false);

			if (!this.OnDisconnected() && !this.shuttingDown)
			{
				Client<THandshake>.log.I("Reconnecting...");
				Thread.Sleep(this.reconnectTimeout);
				this.channel.BeginConnect();
			}
			else
			{
				this.shuttingDown = true;
				this.disconnecting = false;
				this.waitDisconnnectEvent.Set();
			}
		}

		/// <summary>
		/// A server handshake is answered through the channel's reply action; everything else goes
		/// to OnRecieved.
		/// </summary>
		void OnChannelRecieved(IChannel sender, object o, Action<object> responseAction)
		{
			if (o is ServerHandshakeDto)
			{
				Client<THandshake>.log.I("ServerInfo received");
				Client<THandshake>.log.I("Replying with NewHandshake()");
				ClientHandshakeDto info = NewHandshake();

				responseAction.Invoke(info);
				return;
			}
			else
			{
				this.OnRecieved(o);
			}
		}

		/// <summary>
		/// A successful handshake marks the client connected and sends the queue head. For other
		/// objects, a successful send dequeues the matching head and sends the next one. When none
		/// remain during a graceful disconnect, the client disposes itself. OnSent is called for
		/// every non-handshake result.
		/// </summary>
		void OnChannelSent(IChannel ch, object o, bool success)
		{
			object sendingAgain = null;

			if (o is THandshake)
			{
				if (success)
				{
					Client<THandshake>.log.I("Handshake sent");
					this.SetConnected(true);
					this.OnConnected();

					lock (this.toSend)
					{
						if (this.toSend.Count > 0)
						{
							Client<THandshake>.log.I("Sending other {0} object(s)...", this.toSend.Count);
							sendingAgain = this.toSend.Peek();
						}
					}
					if (sendingAgain != null)
						BeginSend(sendingAgain);
				}
				return;
			}
			else
			{
				// Let application know about the data transferred.
				if (success)
				{
					bool last = false;
					sendingAgain = null;
					lock (this.toSend)
					{
						if (!(last = this.toSend.Count == 0))
						{
							var peeked = this.toSend.Peek();

							if (o == peeked)
							{
								this.toSend.Dequeue();
								last = this.toSend.Count == 0;
								if (this.toSend.Count > 0)
									sendingAgain = this.toSend.Peek();
							}
						}
					}

					if (sendingAgain != null)
						this.BeginSend(sendingAgain);
					else if (this.disconnecting && last)
					{
						this.Dispose();
					}

				}

				this.OnSent(o, success);
				return;
			}
		}
	}
}
