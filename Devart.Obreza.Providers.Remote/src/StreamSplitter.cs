using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Remote
{
	/// <summary>
	/// Cuts a stream that is uploaded to a remote provider into blocks of at most bufferSize bytes;
	/// an empty block tells that the stream is over.
	/// </summary>
	public class StreamSplitter
	{
		private readonly Stream _stream;
		private readonly byte[] _buffer;

		public StreamSplitter(Stream stream, int bufferSize)
		{
			if (bufferSize <= 0)
				throw new ArgumentOutOfRangeException(SR.ArgumentOutOfRange_BufferSizeMusBeGreater);

			_stream = stream ?? throw new ArgumentNullException(nameof(stream));
			_buffer = new byte[bufferSize];
		}

		public async Task<byte[]> GetBlockData(bool compressed)
		{
			int count = 0;
			while (count < _buffer.Length)
			{
				int read = await _stream.ReadAsync(_buffer, count, _buffer.Length - count).ConfigureAwait(false);
				if (read == 0)
					break;
				count += read;
			}

			if (compressed && count > 0)
			{
				var output = new MemoryStream();
				using (var gzip = new GZipStream(output, CompressionMode.Compress))
					gzip.Write(_buffer, 0, count);
				return output.ToArray();
			}

			var block = new byte[count];
			Buffer.BlockCopy(_buffer, 0, block, 0, count);
			return block;
		}
	}
}
