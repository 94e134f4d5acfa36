/*
 * Declares the channel contract. Connect, send and disconnect start asynchronously and report back
 * through the events, while SendObject and SendObjectAsync return a result.
 */
using System;
using System.Threading.Tasks;
using Devart.Obreza.Net.Dto;

namespace Devart.Obreza.Net
{
	public interface IChannel
	{
		void BeginConnect();
		void BeginSendObject(object data);
		void BeginDisconnect();

		object SendObject(object data);
		Task<object> SendObjectAsync(object data);

		bool Conntected { get; }
		string Address { get; }

		event ObjectSentHandler ObjectSent;
		event ObjectRecievedHandler ObjectRecieved;
		event EventHandler Connected;
		event EventHandler Disconnected;
	}

	/// <summary>
	/// fnResponse lets a handler pass a reply object back.
	/// </summary>
	public delegate void ObjectRecievedHandler(IChannel channel, object obj, Action<object> fnResponse);
	public delegate void ObjectSentHandler(IChannel channel, object obj, bool success);
}
