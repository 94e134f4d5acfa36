/*
 * Base for listeners that start and stop accepting channels and announce each connected one
 * through an event. Handlers are added and removed without a lock by retrying a compare-and-swap.
 */
using System;
using System.Threading;

namespace Devart.Obreza.Net
{
	public abstract class ChannelListener
	{
		EventHandler<IChannel> onChannelConnected;

		public event EventHandler<IChannel> ChannelConnected
		{
			add
			{
				EventHandler<IChannel> original;
				do
				{
					original = this.onChannelConnected;
					var comparand = (EventHandler<IChannel>)Delegate.Combine(original, value);
					// If another thread changed the field after it was read, the loop retries with
					// the newer value.
					var updated = Interlocked.CompareExchange(ref this.onChannelConnected, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
			remove
			{
				EventHandler<IChannel> original;
				do
				{
					original = this.onChannelConnected;
					var comparand = (EventHandler<IChannel>)Delegate.Remove(original, value);
					var updated = Interlocked.CompareExchange(ref this.onChannelConnected, comparand, original);
					if (updated == original)
						break;
				}
				while (true);
			}
		}

		public abstract void Start();
		public abstract void Stop();

		protected void OnChannelConnected(IChannel channel)
		{
			// The local copy keeps a concurrent removal from nulling the handler between the check
			// and the call.
			var handler = this.onChannelConnected;
			if (channel != null && handler != null)
				handler(this, channel);
		}
	}
}
