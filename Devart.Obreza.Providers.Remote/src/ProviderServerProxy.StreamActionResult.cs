/*
 * Streams a raw stream in chunks of the proxy's buffer size: each GetData does one read and
 * returns the bytes read, gzip-compressed when enabled. A zero-byte read marks completion and
 * returns an empty array. After that NextPart is false, and further GetData calls return null with
 * ErrorMessage set.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Remote
{
  public partial class ProviderServerProxy
  {
    public class StreamActionResult : ActionResult
    {
      private Stream stream;
      private bool isCompleted;

      public StreamActionResult(ProviderServerProxy provider, bool disposeProvider, Stream stream) : base(provider, disposeProvider)
      {
        this.stream = stream;
      }

      async public override Task<byte[]> GetData()
      {
        byte[] inputBuffer;

        if (this.isCompleted)
        {
          this.ErrorMessage = i.dw(292611224);
          return null;
        }

        inputBuffer = new byte[this.provider._bufferSize];
        int count = await this.stream.ReadAsync(inputBuffer, 0, inputBuffer.Length).ConfigureAwait(false);

        // The empty array is the final part and is never compressed.
        if(count == 0)
        {
          this.isCompleted = true;
          return new byte[0];
        }

        // Each chunk becomes a complete, separate gzip stream.
        if (this.Compressed)
        {
          MemoryStream compressedStream = new MemoryStream();
          using (GZipStream gzipStream = new GZipStream(compressedStream, CompressionMode.Compress))
          {
            gzipStream.Write(inputBuffer, 0, count);            
          }

          inputBuffer = compressedStream.ToArray();
        }
        else if (count < inputBuffer.Length)
        {
          byte[] cuttedBuffer = new byte[count];
          Buffer.BlockCopy(inputBuffer, 0, cuttedBuffer, 0, cuttedBuffer.Length);
          inputBuffer = cuttedBuffer;
        }
        return inputBuffer;
      }

      public override bool NextPart()
      {
        return !this.isCompleted;
      }

      public override void Dispose()
      {
        if (!this.disposed)
        {
          this.stream?.Dispose();
          base.Dispose();
        }
      }
    }
  }
}
