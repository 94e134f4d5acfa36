/*
 * Base class for a message channel that serializes objects to bytes or strings and hands the
 * transport to subclasses, which use the abstract Begin* methods and call back through the On*
 * methods. Only one object is in flight at a time: BeginSendObject either claims the in-flight
 * slot or queues the object, and OnSent frees the slot and starts the next queued object.
 * SendObject and SendObjectAsync wrap a payload in a numbered Request and wait for a Response with
 * the same Id, which OnObjectRecieved matches. The connection flags and the send queue share the
 * lock on toSend, and events go through a deferred queue that is drained in order on a thread-pool
 * thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.Net.Dto;

namespace Devart.Obreza.Net
{
	public abstract class BufferedChannel : IChannel
	{
		/// <summary>
		/// Set while a connect attempt is pending, so BeginConnect ignores repeat calls until
		/// OnConnected clears it.
		/// </summary>
		bool channelInitReceived;
		/// <summary>
		/// Set on a successful connect and cleared when receiving fails; while it is set,
		/// FireDisconnectedWhenAppropriate does not raise Disconnected.
		/// </summary>
		bool resultForInitSent;
		bool isChannelActive;
		/// <summary>
		/// The object whose send is in progress, or null when nothing is in flight; while it is
		/// non-null, new sends wait in toSend.
		/// </summary>
		object channelState;

		/// <summary>
		/// channelDisconnecting marks a disconnect that has started but is not yet confirmed by
		/// OnDisconnected; disconnected marks one that is confirmed but not yet reported.
		/// </summary>
		bool channelDisconnecting;
		bool disconnected;
		/// <summary>
		/// Source of request ids; it is incremented atomically before use, so the first id is 1.
		/// </summary>
		long lastRequestId;
		Queue<object> toSend;
		Queue<QueuedEvent> deferredEvents;
		static readonly NetLog log = NetLog.Create.Invoke(typeof(BufferedChannel));
		/// <summary>
		/// Reply action given to ObjectRecieved handlers for objects that are not Requests.
		/// </summary>
		readonly Action<object> sendAction;
		/// <summary>
		/// Requests waiting for a Response, keyed by Id; the entry is removed by whichever comes
		/// first: the response, a failed send, or the waiting method.
		/// </summary>
		ConcurrentDictionary<long, Request> requests;
		readonly int requestWaitTime;
		readonly bool showAddressInErrors;
		protected bool binaryMode;

		/// <summary>
		/// Envelope for a call that expects a Response. Payload holds the outgoing data, is cleared
		/// once sent, and then receives the response data. As is set only for asynchronous calls
		/// and decides how the waiter is woken.
		/// </summary>
		public class Request
		{
			public long Id;
			public object Payload;
			internal AsyncAutoResetEvent As;
		}

		/// <summary>
		/// Reply to a Request, matched to it by Id.
		/// </summary>
		public class Response
		{
			public long Id;
			public object Payload;
		}

		public BufferedChannel(bool binaryMode = true, int requestWaitTime = 5000, bool showAddressInErrors = false)
		{
			this.toSend = new Queue<object>();
			this.deferredEvents = new Queue<QueuedEvent>();
			this.requests = new ConcurrentDictionary<long, Request>();
			this.sendAction = this.BeginSendObject;
			this.binaryMode = binaryMode;
			this.requestWaitTime = requestWaitTime;
			this.showAddressInErrors = showAddressInErrors;
		}

		ObjectRecievedHandler onObjectRecieved;
		ObjectSentHandler onObjectSent;
		EventHandler onConnected;
		EventHandler onDisconnected;
		string address;

		public event ObjectRecievedHandler ObjectRecieved
		{
			add
			{
				// Lock-free subscription: combine with the current list, publish only if no other
				// thread replaced the list meanwhile, and otherwise retry. The other accessors
				// below work the same way.
				ObjectRecievedHandler original;
				do
				{
					original = this.onObjectRecieved;
					var comparand = (ObjectRecievedHandler)Delegate.Combine(original, value);
					var updated = Interlocked.CompareExchange(ref this.onObjectRecieved, comparand, original);
					if (updated == original)
						break;
				}
				while (true); 
			}
			remove
			{
				ObjectRecievedHandler original;
				do
				{
					original = this.onObjectRecieved;
					var comparand = (ObjectRecievedHandler)Delegate.Remove(original, value);
					var updated = Interlocked.CompareExchange(ref this.onObjectRecieved, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
		}

		public event ObjectSentHandler ObjectSent
		{
			add
			{
				ObjectSentHandler original;
				do
				{
					original = this.onObjectSent;
					var comparand = (ObjectSentHandler)Delegate.Combine(original, value);
					var updated = Interlocked.CompareExchange(ref this.onObjectSent, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
			remove
			{
				ObjectSentHandler original;
				do
				{
					original = this.onObjectSent;
					var comparand = (ObjectSentHandler)Delegate.Remove(original, value);
					var updated = Interlocked.CompareExchange(ref this.onObjectSent, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
		}

		public event EventHandler Connected
		{
			add
			{
				EventHandler original;
				do
				{
					original = this.onConnected;
					var comparand = (EventHandler)Delegate.Combine(original, value);
					var updated = Interlocked.CompareExchange(ref this.onConnected, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
			remove
			{
				EventHandler original;
				do
				{
					original = this.onConnected;
					var comparand = (EventHandler)Delegate.Remove(original, value);
					var updated = Interlocked.CompareExchange(ref this.onConnected, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
		}

		public event EventHandler Disconnected
		{
			add
			{
				EventHandler original;
				do
				{
					original = this.onDisconnected;
					var comparand = (EventHandler)Delegate.Combine(original, value);
					var updated = Interlocked.CompareExchange(ref this.onDisconnected, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
			remove
			{
				EventHandler original;
				do
				{
					original = this.onDisconnected;
					var comparand = (EventHandler)Delegate.Remove(original, value);
					var updated = Interlocked.CompareExchange(ref this.onDisconnected, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
		}

		/// <summary>
		/// Reflects isChannelActive, which stays true from a successful connect until Disconnected
		/// is queued.
		/// </summary>
		public bool Conntected
		{
			get
			{
				return this.isChannelActive;
			}
		}

		public string Address
		{
			get
			{
				return this.address;
			}
			protected set
			{
				this.address = value;
			}
		}

		protected abstract void BeginConnectInternal();


		/// <summary>
		/// Claims the pending-connect flag under the lock so only one attempt runs. OnConnected
		/// clears the flag again; if the subclass throws, the flag is cleared here and Disconnected
		/// is queued instead of the exception being thrown.
		/// </summary>
		public void BeginConnect()
		{
			lock (this.toSend)
			{
				if (this.channelInitReceived || this.isChannelActive)
					return;

				this.channelInitReceived = true;
			}

			try
			{
				BeginConnectInternal();
			}
			catch (Exception e)
			{
				log.E(e, "BeginConnect failed");
				lock (this.toSend)
					this.channelInitReceived = false;
				PutToQueue(nameof(Disconnected), null);
			}
		}

		protected abstract void BeginDisconnectInternal();

		/// <summary>
		/// Only an active channel can be disconnected. The first caller marks the disconnect as
		/// pending and asks the subclass to close. Later callers, or a close that throws, fall
		/// through to FireDisconnectedWhenAppropriate, which reports Disconnected only once its
		/// conditions hold.
		/// </summary>
		public void BeginDisconnect()
		{
			bool @selected = false;
			lock (this.toSend)
			{
				if (!this.isChannelActive)
					return;

				if (!this.channelDisconnecting && !this.disconnected)
				{
					this.channelDisconnecting = true;
					this.disconnected = false;
					@selected = true;
				}
			}

			if (@selected)
			{
				try
				{
					BeginDisconnectInternal();
					return;
				}
				catch (Exception e)
				{
					// A close that throws counts as finished, so the flags move straight to
					// disconnected.
					log.E(e, "BeginDisconnect failed");
					lock (this.toSend)
					{
						this.channelDisconnecting = false;
						this.disconnected = true;
					}
				}
			}

			this.FireDisconnectedWhenAppropriate();
		}

		protected abstract void BeginSendBinary(byte[] data);
		protected abstract void BeginSendString(string data);

		/// <summary>
		/// Throws ChannelDisconnectedException unless the channel is active and not disconnecting.
		/// If another object is in flight, the data is queued and OnSent sends it later; otherwise
		/// it claims the slot and starts sending on the calling thread.
		/// </summary>
		public void BeginSendObject(object data)
		{
			if (data == null)
				throw new ArgumentNullException();

			lock (this.toSend)
			{
				if (!this.isChannelActive || this.channelDisconnecting || this.disconnected)
					throw new ChannelDisconnectedException(this.showAddressInErrors ? this.Address : null);

				if (this.channelState != null)
				{
					this.toSend.Enqueue(data);
					return;
				}

				this.channelState = data;
			}

			try
			{
				InternalBeginSend(data);
			}
			catch (Exception)
			{
				lock (this.toSend)
					this.channelState = null;

				BeginDisconnect();
				throw;
			}
		}

		/// <summary>
		/// Blocking request/response call. The request is registered before sending so that a fast
		/// response can find it; if the send fails, the request is removed and the exception
		/// rethrown.
		/// </summary>
		public object SendObject(object data)
		{
			Request request = new Request { Id = Interlocked.Increment(ref this.lastRequestId), Payload = data };

			if (!this.requests.TryAdd(request.Id, request))
			{
				throw new InvalidOperationException("Failed to register request");
			}

			try
			{
				BeginSendObject(request);
			}
			catch
			{
				requests.TryRemove(request.Id, out request);
				throw;
			}

			// Waits in 200 ms slices: the default 5000 ms gives 25 slices, and below 200 ms the
			// loop does not run at all. Checking the dictionary on each slice catches a pulse that
			// arrived before Monitor.Wait, because the response handler removes the entry. On
			// timeout, the returned Payload is null if the send completed, since OnObjectSent
			// clears it.
			int iterations = this.requestWaitTime / 200;
			for (int i = 0; i < iterations; i++)
			{
				if (!this.requests.ContainsKey(request.Id))
					break;

				lock (request)
				{
					if (Monitor.Wait(request, 200))
						break;
				}
			}
			data = request.Payload;
			this.requests.TryRemove(request.Id, out request);

			return data;
		}

		/// <summary>
		/// Async variant: races the request's event against a delay of requestWaitTime and returns
		/// Payload either way. A timeout therefore yields null once the send has completed, rather
		/// than throwing.
		/// </summary>
		public async Task<object> SendObjectAsync(object data)
		{
			var request = new Request { Id = Interlocked.Increment(ref this.lastRequestId), Payload = data, As = new AsyncAutoResetEvent() };

			if (!this.requests.TryAdd(request.Id, request))
			{
				throw new InvalidOperationException("Failed to register request");
			}

			try
			{
				BeginSendObject(request);
			}
			catch
			{
				requests.TryRemove(request.Id, out request);
				throw;
			}

			var waitOperation = request.As.WaitAsync();

			var delayOperation = Task.Delay(this.requestWaitTime);

			var completedTask = await Task.WhenAny(waitOperation, delayOperation);

			if (ReferenceEquals(completedTask, waitOperation))
				await waitOperation;

			data = request.Payload;
			this.requests.TryRemove(request.Id, out request);

			return data;
		}

		/// <summary>
		/// binaryMode selects the serializer and the matching abstract send for every object.
		/// </summary>
		protected void InternalBeginSend(object data)
		{
			if (this.binaryMode)
				BeginSendBinary(NetUtils.SerializeBinary(data));
			else
				BeginSendString(NetUtils.SerializeString(data));
		}

		protected void InternalBeginReceive()
		{
			if (this.binaryMode)
				BeginRecieveBinary();
			else
				BeginRecieveString();
		}

		/// <summary>
		/// Subclasses call this when a connect attempt ends; it is ignored if the channel is
		/// already active. Failure queues Disconnected. Success queues Connected and starts
		/// receiving; if receiving fails to start, resultForInitSent is cleared and the channel
		/// disconnects.
		/// </summary>
		protected void OnConnected(bool success)
		{
			lock (this.toSend)
			{
				if (this.isChannelActive)
					return;

				this.channelInitReceived = false;
				this.isChannelActive = success;
				this.resultForInitSent = success;
			}

			if (!success)
			{
				PutToQueue(nameof(Disconnected), null);
				return;
			}

			FireConnectedWhenAppropraiate();

			try
			{
				InternalBeginReceive();
			}
			catch (Exception e)
			{
				log.E(e, "OnConnected failed");
				lock (this.toSend)
					this.resultForInitSent = false;

				BeginDisconnect();
			}
		}

		protected abstract void BeginRecieveBinary();
		protected abstract void BeginRecieveString();

		/// <summary>
		/// Subclasses call this once the transport is closed; it acts only during a disconnect
		/// started by BeginDisconnect.
		/// </summary>
		protected void OnDisconnected()
		{
			lock (this.toSend)
			{
				if (!this.channelDisconnecting)
					return;

				this.channelDisconnecting = false;
				this.disconnected = true;
			}

			this.FireDisconnectedWhenAppropriate();
		}

		/// <summary>
		/// Subclasses call this when the in-flight send finishes. It reports the object and frees
		/// the slot. On failure or a pending disconnect it disconnects; otherwise it dequeues the
		/// next object and sends it. If that next send throws, it is reported as failed and also
		/// leads to a disconnect.
		/// </summary>
		protected void OnSent(bool success)
		{
			OnObjectSent(this.channelState, success);

			bool selfStartSend = false;

			bool disconnect = false;

			lock (this.toSend)
			{
				this.channelState = null;

				if (!success || this.channelDisconnecting || this.disconnected)
					disconnect = true;
				else
				{
					if (this.toSend.Count > 0)
					{
						selfStartSend = true;
						this.channelState = this.toSend.Dequeue();
					}
				}
			}

			if (selfStartSend)
			{
				try
				{
					InternalBeginSend(this.channelState);
				}
				catch (Exception e)
				{
					log.E(e, $"Error in {nameof(OnSent)}");
					OnObjectSent(this.channelState, false);

					lock (this.toSend)
						this.channelState = null;
					disconnect = true;
				}
			}

			if (disconnect)
				BeginDisconnect();
		}

		/// <summary>
		/// A null or empty string, or one that fails to deserialize, is treated as a broken stream:
		/// resultForInitSent is cleared so that Disconnected can later be raised, and the channel
		/// disconnects.
		/// </summary>
		protected void OnStringRecieved(string str)
		{
			object o = null;

			try
			{
				if (!string.IsNullOrEmpty(str))
					o = NetUtils.DeserializeString(str);
			}
			catch (Exception e)
			{
				log.E(e, $"Unable to deserialize");
			}

			if (o != null)
			{
				this.OnObjectRecieved(o);
				return;
			}

			lock (this.toSend)
				this.resultForInitSent = false;

			BeginDisconnect();
		}

		/// <summary>
		/// Same handling as OnStringRecieved, for binary frames; here only a null array skips
		/// deserialization.
		/// </summary>
		protected void OnBinaryRecieved(byte[] array)
		{
			object o = null;

			try
			{
				if (array != null)
					o = NetUtils.DeserializeBinary(array);
			}
			catch (Exception e)
			{
				log.E(e, $"Unable to deserialize");
			}

			if (o != null)
			{
				this.OnObjectRecieved(o);
				return;
			}

			lock (this.toSend)
				this.resultForInitSent = false;

			BeginDisconnect();
		}

		void FireConnectedWhenAppropraiate()
		{
			PutToQueue(nameof(Connected), null);
		}
		/// <summary>
		/// Raises Disconnected only when the channel is active, resultForInitSent is clear, no send
		/// is in flight, no disconnect is pending, and the disconnect has been confirmed. Objects
		/// still queued are reported as failed sends, outside the lock, before Disconnected is
		/// queued.
		/// </summary>
		void FireDisconnectedWhenAppropriate()
		{
			List<object> pendingSends = null;

			lock (this.toSend)
			{
				if (!this.isChannelActive || this.resultForInitSent || this.channelState != null || this.channelDisconnecting || !this.disconnected)
					return;

				this.isChannelActive = false;
				this.disconnected = false;

				pendingSends = new List<object>();

				pendingSends.AddRange(this.toSend);
				this.toSend.Clear();
			}

			foreach (var ps in pendingSends)
				this.OnObjectSent(ps, false);

			PutToQueue(nameof(Disconnected), null);
		}


		/// <summary>
		/// A Response completes its pending request: the payload is copied and the waiter is woken
		/// through Monitor or the async event. A Response with no matching id is dropped, and every
		/// other object goes to the ObjectRecieved handlers.
		/// </summary>
		void OnObjectRecieved(object o)
		{
			Response response = o as Response;
			if (response != null)
			{
				Request request=null;
				if (this.requests.TryGetValue(response.Id, out request))
				{
					request.Payload = response.Payload;
					if (request.As == null)
					{
						lock (request)
							Monitor.Pulse(request);
					}
					else
					{
						request.As.Set();
					}
					this.requests.TryRemove(request.Id, out request);
				}

				return;
			}


			PutToQueue(nameof(ObjectRecieved), o);
		}

		/// <summary>
		/// Requests never raise ObjectSent. A sent Request has its Payload cleared, so a timed-out
		/// wait returns null; a failed one is removed and its waiter woken at once.
		/// </summary>
		void OnObjectSent(object o, bool success)
		{
			Request request = o as Request;
			if (request != null)
			{
				request.Payload = null;
				if (!success && this.requests.TryRemove(request.Id, out request))
				{
					if (request.As != null)
						request.As.Set();
					else
						lock (request)
							Monitor.Pulse(request);
				}

				return;
			}

			PutToQueue(nameof(ObjectSent), o, success);
		}

		/// <summary>
		/// Only the call that takes the queue from empty to one item starts a worker, so at most
		/// one ProcessEvents runs and events keep their order.
		/// </summary>
		void PutToQueue(string e, object relatedObject, bool success = false)
		{
			var qe = new QueuedEvent { EventName = e, RelatedObject = relatedObject, Success = success };
			lock (this.deferredEvents)
			{
				this.deferredEvents.Enqueue(qe);
				if (this.deferredEvents.Count == 1)
					ThreadPool.QueueUserWorkItem(this.ProcessEvents);
			}
		}
		/// <summary>
		/// Peeks instead of dequeuing so that the queue stays non-empty while a handler runs, which
		/// stops PutToQueue from starting a second worker. The item is removed afterwards, and the
		/// loop ends when the queue is empty. Handler exceptions are logged and do not stop the
		/// loop.
		/// </summary>
		void ProcessEvents(object state)
		{
			while (true)
			{
				QueuedEvent qe;
				lock (this.deferredEvents)
					qe = this.deferredEvents.Peek();

				try
				{
					if (qe.EventName == nameof(Connected))
					{
						this.onConnected?.Invoke(this, EventArgs.Empty);
					}
					else if (qe.EventName == nameof(Disconnected))
					{
						this.onDisconnected?.Invoke(this, EventArgs.Empty);
					}
					else if (qe.EventName == nameof(ObjectSent))
					{
						this.onObjectSent?.Invoke(this, qe.RelatedObject, qe.Success);
					}
					else if (qe.EventName == nameof(ObjectRecieved) && this.onObjectRecieved != null)
					{
						Action<object> action = this.sendAction;
						var obj = qe.RelatedObject;
						Request request = (qe.RelatedObject as Request);
						// For a received Request, the handler sees its Payload, and its reply
						// action goes through the blocking SendObject instead of BeginSendObject.
						if (request != null)
						{
							obj = request.Payload;
							action = (o) => { 
								var r = o as Request;
								if (r != null) {

                                    log.I("r====" + o.GetType());
									this.SendObject(new Response { Id = r.Id, Payload = o });

                                }
								else
                                {
                                    log.I("r1====" + o.GetType());
                                    this.SendObject(o);
									

								}
							};
						}
						this.onObjectRecieved.Invoke(this, obj, action);
					}
				}
				catch (Exception e)
				{
					log.E(e, "Exception in OnEvent handler (event='{0}')", qe.EventName ?? string.Empty);
				}

				lock (this.deferredEvents)
				{
					this.deferredEvents.Dequeue();
					if (this.deferredEvents.Count == 0)
						break;
				}
			}
		}

		struct QueuedEvent
		{
			internal string EventName;
			internal object RelatedObject;
			internal bool Success;
		}
	}
}
