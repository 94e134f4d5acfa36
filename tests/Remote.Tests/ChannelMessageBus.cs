using System;
using System.Collections.Concurrent;
using System.Threading;
using Devart.Obreza.Net;
using Devart.Obreza.Providers.Remote;

namespace Remote.Tests
{
	// Test helper: carries the remote protocol over one Devart.Obreza.Net channel (a TcpChannel), each DTO sent as one object.
	sealed class ChannelMessageBus : IRemoteProviderMessageBus
	{
		readonly IChannel channel;
		Action<object> handler;

		public ChannelMessageBus(IChannel channel)
		{
			this.channel = channel;
			channel.ObjectRecieved += (c, o, respond) => { Received.Enqueue(o); handler?.Invoke(o); };
		}

		public readonly ConcurrentQueue<object> Received = new ConcurrentQueue<object>();

		public Action OnConnect { get; set; }

		public Action OnDisconnect { get; set; }

		public void Send(object message)
		{
			channel.BeginSendObject(message);
		}

		public void SendSafe(object message)
		{
			try
			{
				Send(message);
			}
			catch (ChannelDisconnectedException)
			{
			}
		}

		public void RegisterHandler(Action<object> handler)
		{
			this.handler = handler;
		}
	}

	// Test helper: two ends of an in-process message bus; what one end sends is serialized as the agent's
	// SignalR bus does (NetUtils.SerializeBinary) and handed, in order, to the other end's handler.
	sealed class LoopbackMessageBus : IRemoteProviderMessageBus
	{
		readonly BlockingCollection<byte[]> inbox = new BlockingCollection<byte[]>();
		readonly SemaphoreSlim answers = new SemaphoreSlim(0);
		LoopbackMessageBus peer;
		Action<object> handler;

		// When set, Send of a message Hold matches returns only once this end has handled a message Answer matches.
		public Func<object, bool> Hold, Answer;

		public static void Pair(out LoopbackMessageBus a, out LoopbackMessageBus b)
		{
			a = new LoopbackMessageBus();
			b = new LoopbackMessageBus();
			a.peer = b;
			b.peer = a;
			a.Start();
			b.Start();
		}

		void Start()
		{
			var thread = new Thread(() =>
			{
				foreach (var data in inbox.GetConsumingEnumerable())
				{
					object message = null;
					try
					{
						message = NetUtils.DeserializeBinary(data);
						handler?.Invoke(message);
					}
					catch
					{
					}
					if (Answer?.Invoke(message) == true)
						answers.Release();
				}
			});
			thread.IsBackground = true;
			thread.Start();
		}

		public Action OnConnect { get; set; }

		public Action OnDisconnect { get; set; }

		public void Send(object message)
		{
			peer.inbox.Add(NetUtils.SerializeBinary(message));
			if (Hold?.Invoke(message) == true)
				answers.Wait(10000);
		}

		public void SendSafe(object message)
		{
			Send(message);
		}

		public void RegisterHandler(Action<object> handler)
		{
			this.handler = handler;
		}
	}
}
