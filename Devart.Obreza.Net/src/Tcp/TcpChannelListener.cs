/*
 * Accepts incoming TCP connections on one resolved IPv4 endpoint. Each accepted socket is handed
 * to OnChannelConnected as a TcpChannel in the listener's binary or string mode. Start binds the
 * socket and begins the accept chain, and each accept callback re-arms the next until Stop closes
 * the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Devart.Obreza.Net.Tcp
{
	public sealed class TcpChannelListener : ChannelListener
	{
		private static readonly NetLog log = NetLog.Create(typeof(TcpChannelListener));

		private IPEndPoint endPoint;
		private Socket socket;
		private bool binaryMode;

		public TcpChannelListener(string hostOrAddress, int port, bool binaryMode = true)
		{
			IPAddress address = NetUtils.ResolveIpAddress(hostOrAddress);
			this.endPoint = new IPEndPoint(address, port);
			this.binaryMode = binaryMode;
		}

		public TcpChannelListener(string hostOrAddress, bool binaryMode = true)
		{
			string host;
			int port;
			NetUtils.ParseHostString(hostOrAddress, out host, out port);

			IPAddress address = NetUtils.ResolveIpAddress(host);
			this.endPoint = new IPEndPoint(address, port);
			this.binaryMode = binaryMode;
		}

		public override void Start()
		{
			Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				listener.Bind(this.endPoint);
				// Requests the largest possible backlog, which the operating system caps.
				listener.Listen(int.MaxValue);
				listener.BeginAccept(this.BeginAcceptCallback, listener);
			}
			catch
			{
				// On any failure the socket is closed and the error rethrown. The field is set
				// only after the accept chain has started.
				listener.Close();
				throw;
			}

			this.socket = listener;
		}

		public override void Stop()
		{
			this.socket.Close();
			this.socket = null;
		}

		private void BeginAcceptCallback(IAsyncResult res)
		{
			bool exit = false;
			Socket listener = (Socket)res.AsyncState;
			try
			{
				Socket handler = listener.EndAccept(res);
				this.OnChannelConnected(new TcpChannel(handler, this.binaryMode));
			}
			catch (Exception e)
			{
				// ObjectDisposedException comes from Stop closing the listener and ends the chain.
				// Other errors are logged, and accepting continues.
				exit = e is ObjectDisposedException;

				if (!exit)
				{
					log.E(e, null);
				}
			}

			if (!exit)
			{
				try
				{
					this.socket.BeginAccept(this.BeginAcceptCallback, listener);
				}
				catch (Exception e)
				{
					log.E(e, null);
				}
			}
		}
	}
}
