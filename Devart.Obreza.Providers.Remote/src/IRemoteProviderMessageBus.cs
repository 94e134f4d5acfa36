using System;

namespace Devart.Obreza.Providers.Remote
{
	/// <summary>
	/// The link a RemoteServer or a RemoteClient talks through: sends the protocol DTOs and hands each received one to the registered handler.
	/// </summary>
	public interface IRemoteProviderMessageBus
	{
		Action OnConnect { get; set; }

		Action OnDisconnect { get; set; }

		void Send(object message);

		void SendSafe(object message);

		void RegisterHandler(Action<object> handler);
	}
}
