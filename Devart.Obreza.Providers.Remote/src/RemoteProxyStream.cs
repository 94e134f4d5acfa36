/*
 * Presents a series of part streams as one read-only, forward-only stream. receive supplies the
 * next part, or null when there are no more, and dispose is called once when this stream is
 * disposed. Seeking, writing, Length and Position throw NotSupportedException.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Remote
{
	/// <summary>
	/// The stream result of a remote action (GetStream): reads the parts the server sends, one after another,
	/// asking for the next part when the current one is used up.
	/// </summary>
	internal sealed class RemoteProxyStream : Stream
	{
		private readonly string name;
		private readonly Func<Task<Stream>> receive;
		private readonly Action dispose;
		private Stream current;
		private bool finished;
		private bool disposed;

		public RemoteProxyStream(string name, Func<Task<Stream>> receive, Action dispose)
		{
			this.name = name;
			this.receive = receive;
			this.dispose = dispose;
		}

		public override bool CanRead => !this.disposed;

		public override bool CanSeek => false;

		public override bool CanWrite => false;

		public override long Length => throw new NotSupportedException();

		public override long Position
		{
			get => throw new NotSupportedException();
			set => throw new NotSupportedException();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// The synchronous read blocks on the same part-by-part loop as ReadAsync.
			return this.ReadAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Returns what the current part gives in one read, without topping count up from later
		/// parts. With parts of 3 and 2 bytes and count 4, calls return 3, then 2, then 0 once
		/// receive yields null. An empty part only leads on to the next receive. After null,
		/// finished stays set and no more parts are asked for. A count of 0 returns 0 at once.
		/// </summary>
		public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
		{
			if (this.disposed)
				throw new ObjectDisposedException(this.name ?? nameof(RemoteProxyStream));

			while (!this.finished && count > 0)
			{
				if (this.current != null)
				{
					int read = this.current.Read(buffer, offset, count);
					if (read > 0)
						return read;
					this.current.Dispose();
					this.current = null;
				}

				this.current = await this.receive().ConfigureAwait(false);
				if (this.current == null)
					this.finished = true;
			}

			return 0;
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The flag is set first, so a second Dispose neither disposes the part again nor repeats
		/// the callback.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				this.disposed = true;
				this.current?.Dispose();
				this.dispose?.Invoke();
			}

			base.Dispose(disposing);
		}
	}
}
