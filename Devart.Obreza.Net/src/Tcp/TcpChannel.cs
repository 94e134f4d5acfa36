/*
 * Frames objects over a TCP socket as a 4-byte big-endian length followed by the body, which is
 * raw bytes in binary mode or UTF-8 text otherwise. The base BufferedChannel calls the overridden
 * Begin* methods, and each asynchronous socket callback reports back through OnConnected, OnSent,
 * OnDisconnected, and OnBinaryRecieved or OnStringRecieved. A channel is either wrapped around an
 * already accepted socket, which counts as connected at once, or built from an address and
 * connected later by BeginConnectInternal. Receiving is a chain of BeginReceive calls that share
 * one 8192-byte buffer and carry a RecvQueueInfo holding a partly parsed frame across reads.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;

using Devart.Obreza.Net.Tcp;


namespace Devart.Obreza.Net.Tcp
{
	public class TcpChannel : BufferedChannel
	{
		private static readonly NetLog log = NetLog.Create(typeof(TcpChannel));
		private static readonly Encoding encoding = Encoding.UTF8;

		/// <summary>
		/// Set at the start of each send and read when the send completes, so that sends taking a
		/// second or more are logged.
		/// </summary>
		private DateTime sendStartTime;

		private EndPoint endPoint;
		private Socket socket;

		private const int bufferMaxSize = 8192;

		/// <summary>
		/// recvBuff is reused by every receive in the chain. sendBuff is reused by any send whose
		/// framed size fits in 8192 bytes.
		/// </summary>
		private byte[] recvBuff = new byte[bufferMaxSize];
		private byte[] sendBuff = new byte[bufferMaxSize];

		/// <summary>
		/// Wraps a socket that is already connected, such as one returned by an accept, so it
		/// raises the connected notification at once without a connect step.
		/// </summary>
		public TcpChannel(Socket socket, bool binaryMode = true, bool showAddressInErrors = false) : this(binaryMode, showAddressInErrors: showAddressInErrors)
		{
			this.socket = socket;
			this.socket.NoDelay = true;
			this.endPoint = socket.RemoteEndPoint;
			this.Address = this.endPoint.ToString();

			this.OnConnected(true);
		}

		/// <summary>
		/// The host string is split into host and port by NetUtils.ParseHostString, and the host
		/// part is then resolved to one address. No socket exists until BeginConnectInternal runs.
		/// </summary>
		public TcpChannel(string host, bool binaryMode = true, bool showAddressInErrors = false) : this(binaryMode, showAddressInErrors: showAddressInErrors)
		{
			string hostOrAddress;
			int port;
			NetUtils.ParseHostString(host, out hostOrAddress, out port);

			IPAddress address = NetUtils.ResolveIpAddress(hostOrAddress);
			this.endPoint = new IPEndPoint(address, port);
			this.Address = this.endPoint.ToString();
		}

		public TcpChannel(string hostOrAddress, int port, bool binaryMode = true, int requestWaitTime = 30000, bool showAddressInErrors = false)
			: this(binaryMode, requestWaitTime, showAddressInErrors)
		{
			IPAddress address = NetUtils.ResolveIpAddress(hostOrAddress);
			this.endPoint = new IPEndPoint(address, port);
			this.Address = this.endPoint.ToString();
		}

		private TcpChannel(bool binaryMode = true, int requestWaitTime = 30000, bool showAddressInErrors = false) : base(binaryMode, requestWaitTime, showAddressInErrors)
		{
		}

		protected override void BeginConnectInternal()
		{
			// Creates an IPv4 stream socket, which is stored in the socket field only once the
			// connect succeeds.
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			socket.NoDelay = true;
			socket.BeginConnect(this.endPoint, this.BeginConnectCallback, socket);
		}

		protected override void BeginDisconnectInternal()
		{
			// The callback raises the disconnected notification even when EndDisconnect throws.
			this.socket.BeginDisconnect(false, this.BeginDisconnectCallback, this.socket);
		}

		protected override void BeginSendBinary(byte[] data)
		{
			this.sendStartTime = DateTime.UtcNow;

			int length = data.Length;
			byte[] buff = this.sendBuff;

			// A frame needs 4 header bytes plus the body. Bodies up to 8188 bytes therefore use
			// the shared buffer, and larger ones get a fresh array.
			if (length + 4 > buff.Length)
			{
				buff = new byte[length + 4];
			}

			// Writes the length big-endian: a 300-byte body gives header bytes 0, 0, 1, 44.
			buff[0] = (byte)((length >> 24) & 0xff);
			buff[1] = (byte)((length >> 16) & 0xff);
			buff[2] = (byte)((length >> 8) & 0xff);
			buff[3] = (byte)((length >> 0) & 0xff);

			Buffer.BlockCopy(data, 0, buff, 4, length);

			SendQueueInfo sendInfo = new SendQueueInfo();
			sendInfo.buff = buff;
			sendInfo.size = length + 4;
			sendInfo.offset = 0;

			this.socket.BeginSend(sendInfo.buff, 0, sendInfo.size, SocketFlags.None, this.BeginSendCallback, sendInfo);
		}

		protected override void BeginSendString(string str)
		{
			this.sendStartTime = DateTime.UtcNow;

			// The header holds the UTF-8 byte count, not the character count, so "é" counts as two
			// bytes although it is one char.
			int length = encoding.GetByteCount(str);
			byte[] buff = this.sendBuff;

			if (length + 4 > buff.Length)
			{
				buff = new byte[length + 4];
			}

			buff[0] = (byte)((length >> 24) & 0xff);
			buff[1] = (byte)((length >> 16) & 0xff);
			buff[2] = (byte)((length >> 8) & 0xff);
			buff[3] = (byte)((length >> 0) & 0xff);

			encoding.GetBytes(str, 0, str.Length, buff, 4);

			SendQueueInfo sendInfo = new SendQueueInfo();
			sendInfo.buff = buff;
			sendInfo.size = length + 4;
			sendInfo.offset = 0;

			this.socket.BeginSend(sendInfo.buff, 0, sendInfo.size, SocketFlags.None, this.BeginSendCallback, sendInfo);
		}

		protected override void BeginRecieveBinary()
		{
			// Each receive chain starts with fresh state expecting a header. ProcessBeginRecive
			// continues the chain with that same state object.
			this.socket.BeginReceive(this.recvBuff, 0, this.recvBuff.Length, SocketFlags.None, this.BeginRecieveCallback, new RecvQueueInfo { newMessage = true, headerLen = 0, stream = new MemoryStream(), objectLen = 0 });
		}

		protected override void BeginRecieveString()
		{
			this.socket.BeginReceive(this.recvBuff, 0, this.recvBuff.Length, SocketFlags.None, this.BeginRecieveCallback, new RecvQueueInfo { newMessage = true, headerLen = 0, stream = new MemoryStream(), objectLen = 0 });
		}

		private void BeginConnectCallback(IAsyncResult res)
		{
			Socket socket = (Socket)res.AsyncState;

			try
			{
				socket.EndConnect(res);
			}
			catch (Exception e)
			{
				log.E(e, "Connection Error");
				// A failed connect closes the new socket and reports failure, leaving the socket
				// field untouched.
				socket.Close();
				this.OnConnected(false);
				return;
			}

			this.socket = socket;

			this.OnConnected(true);
		}

		private void BeginDisconnectCallback(IAsyncResult res)
		{
			Socket socket = (Socket)res.AsyncState;

			try
			{
				socket.EndDisconnect(res);
			}
			catch (Exception e)
			{
				log.E(e, "Disonnection Error");
			}

			this.OnDisconnected();
		}

		private void BeginSendCallback(IAsyncResult res)
		{
			SendQueueInfo sendInfo = (SendQueueInfo)res.AsyncState;

			int sentBytes = 0;
			bool error = false;
			try
			{
				SocketError errorCode = SocketError.Success;
				sentBytes = this.socket.EndSend(res, out errorCode);
				// A non-success socket error or a send of zero bytes counts as failure.
				error = (errorCode != SocketError.Success) || (sentBytes <= 0);
			}
			catch (Exception e)
			{
				log.E(e, "Sending Error.");
				error = true;
			}

			if (!error)
			{
				// BeginSend may send only part of the frame, so the remainder from offset is
				// resubmitted with the same SendQueueInfo. OnSent is raised only once, after the
				// whole frame is sent or an error occurs.
				sendInfo.offset += sentBytes;
				if (sendInfo.offset < sendInfo.size)
				{
					try
					{
						this.socket.BeginSend(sendInfo.buff, sendInfo.offset, sendInfo.size - sendInfo.offset, SocketFlags.None, this.BeginSendCallback, sendInfo);
						return;
					}
					catch (Exception e)
					{
						log.E(e, "Sending Error.");
						error = true;
					}
				}
			}

			// The elapsed time is truncated to whole seconds, so only sends lasting at least one
			// full second are logged.
			long sendTime = (long)DateTime.UtcNow.Subtract(this.sendStartTime).TotalSeconds;
			if (sendTime >= 1)
			{
				log.W("Send operation was slow. Time passed: {0}s.", sendTime);
			}

			this.OnSent(!error);
		}

		private void BeginRecieveCallback(IAsyncResult res)
		{
			bool disconnected = false;
			try
			{
				// ProcessBeginRecive returns true while the receive chain is still running. When
				// it returns false or throws, null is passed to the receive notification for the
				// current mode.
				disconnected = this.ProcessBeginRecive(res);
			}
			catch (Exception e)
			{
				log.E(e, "BeginRecieveCallback error.");
				disconnected = false;
			}

			if (!disconnected)
			{
				if (this.binaryMode)
				{
					this.OnBinaryRecieved(null);
				}
				else
				{
					this.OnStringRecieved(null);
				}
			}
		}

		private bool ProcessBeginRecive(IAsyncResult res)
		{
			RecvQueueInfo recvInfo = (RecvQueueInfo)res.AsyncState;

			int recvBytes = 0;

			bool disconnected = false;
			try
			{
				SocketError errorCode = SocketError.Success;
				recvBytes = this.socket.EndReceive(res, out errorCode);

				// Zero bytes read means the peer closed the connection.
				if (errorCode != SocketError.Success || recvBytes <= 0)
				{
					disconnected = true;
				}
			}
			catch (Exception e)
			{
				log.E(e, "Reciving Error.");
				disconnected = true;
			}

			int offset = 0;
			while (!disconnected && recvBytes > 0)
			{
				if (recvInfo.newMessage)
				{
					// The header can be split across reads, so headerLen counts how many of its 4
					// bytes are consumed, and each byte is shifted into objectLen by its position:
					// bytes 0, 0, 1, 44 give 256 + 44 = 300.
					while (recvBytes > 0 && recvInfo.headerLen < 4)
					{
						// BigEndian
						recvInfo.objectLen += this.recvBuff[offset] << (3 - recvInfo.headerLen) * 8;
						recvBytes--;
						offset++;
						recvInfo.headerLen++;
					}

					// The header is incomplete. recvInfo keeps the partial length and the next
					// read finishes it.
					if (recvInfo.headerLen < 4)
					{
						break;
					}

					// A length above 32 MiB (33554432) stops the receive chain, as does a negative
					// one, which happens when the top header bit is set.
					if (recvInfo.objectLen < 0 || recvInfo.objectLen > 32 * 1024 * 1024)
					{
						log.I("Header error: invalid packet length {0}, offset= {1}, headerLen= {2}.", recvInfo.objectLen, offset, recvInfo.headerLen);
						disconnected = true;
						break;
					}

					recvInfo.newMessage = false;
					recvInfo.headerLen = 0;
				}
				else if (!recvInfo.newMessage)
				{
					// для оптимизации
					if (recvInfo.stream.Length == 0 && recvInfo.objectLen <= recvBytes)
					{
						// Reached only when nothing of this body is buffered yet and the whole
						// body is in the current read, so it is copied straight from recvBuff. Any
						// bytes after it are left for the next loop pass.
						if (this.binaryMode)
						{
							byte[] objectData = new byte[recvInfo.objectLen];
							Buffer.BlockCopy(this.recvBuff, offset, objectData, 0, recvInfo.objectLen);
							offset += recvInfo.objectLen;
							recvBytes -= recvInfo.objectLen;
							recvInfo.objectLen = 0;
							recvInfo.newMessage = true;

							this.OnBinaryRecieved(objectData);
						}
						else
						{
							string str = null;
							// A failed decode sets disconnected, which ends the loop and stops the
							// receive chain.
							if (!(disconnected = !TryStringFromUTF8Bytes(this.recvBuff, offset, recvInfo.objectLen, out str)))
							{
								offset += recvInfo.objectLen;
								recvBytes -= recvInfo.objectLen;
								recvInfo.objectLen = 0;
								recvInfo.newMessage = true;

								this.OnStringRecieved(str);
							}
						}
					}
					else
					{
						// Takes only what this body still lacks, so bytes of the next frame in the
						// same read are left for the following pass.
						int lenght = recvInfo.objectLen - (int)recvInfo.stream.Length;
						lenght = Math.Min(lenght, recvBytes);

						recvInfo.stream.Write(this.recvBuff, offset, lenght);
						offset += lenght;
						recvBytes -= lenght;

						if (recvInfo.objectLen == recvInfo.stream.Length)
						{
							// GetBuffer returns the stream's backing array, which can be longer
							// than the data. Exactly objectLen bytes are copied out before a new
							// stream replaces it.
							byte[] buff = recvInfo.stream.GetBuffer();

							if (this.binaryMode)
							{
								byte[] objectData = new byte[recvInfo.objectLen];
								Buffer.BlockCopy(buff, 0, objectData, 0, recvInfo.objectLen);
								recvInfo.stream = new MemoryStream();
								recvInfo.objectLen = 0;
								recvInfo.newMessage = true;

								this.OnBinaryRecieved(objectData);
							}
							else
							{
								string str = null;
								if (!(disconnected = !TryStringFromUTF8Bytes(buff, 0, recvInfo.objectLen, out str)))
								{
									recvInfo.stream = new MemoryStream();
									recvInfo.objectLen = 0;
									recvInfo.newMessage = true;

									this.OnStringRecieved(str);
								}
							}
						}
					}
				}
			}

			// проверка, иначе sock.BeginReceive выбросит исключение "доступ запрещен"
			if (!disconnected)
			{
				try
				{
					// Re-arms the receive with the same recvInfo, so a frame split across reads
					// continues where it stopped.
					this.socket.BeginReceive(this.recvBuff, 0, this.recvBuff.Length, SocketFlags.None, this.BeginRecieveCallback, recvInfo);
				}
				catch (Exception e)
				{
					log.E(e, "Reciving Error.");
					disconnected = true;
				}
			}

			return !disconnected;
		}

		/// <summary>
		/// A decoding exception is logged and returned as false instead of being thrown.
		/// </summary>
		private static bool TryStringFromUTF8Bytes(byte[] buffer, int offset, int size, out string str)
		{
			try
			{
				str = encoding.GetString(buffer, offset, size);
				return true;
			}
			catch (Exception e)
			{
				str = null;
				log.E(e, "Error while parsing sting");
				return false;
			}
		}

		/// <summary>
		/// Parse state carried between reads. newMessage is true while a header is expected,
		/// headerLen counts header bytes read, objectLen is the body length, and stream holds body
		/// bytes from earlier reads.
		/// </summary>
		private sealed class RecvQueueInfo
		{
			internal bool newMessage;
			internal int headerLen;
			internal MemoryStream stream;
			internal int objectLen;
		}

		/// <summary>
		/// Progress of one framed send: offset counts the bytes already sent out of size.
		/// </summary>
		private sealed class SendQueueInfo
		{
			internal byte[] buff;
			internal int size;
			internal int offset;
		}
	}
}
