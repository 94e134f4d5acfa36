/*
 * Streams an object reader's content in blocks. A splitter sized by the proxy's buffer size writes
 * one block into a reused memory stream on each GetData call, and the block is gzip-compressed
 * when compression is on. NextPart asks the splitter whether data remains. Dispose releases the
 * stream and the reader before unregistering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.Remote
{
  public partial class ProviderServerProxy
  {
    public class ObjectReaderActionResult : ActionResult
    {
      private BufferSplitter splitter;
      private IObjectReader reader;
      private MemoryStream memoryStream;

      public ObjectReaderActionResult(ProviderServerProxy provider, bool disposeProvider, IObjectReader reader) : base(provider, disposeProvider)
      {
        // The base constructor has already registered this result, so a null reader is
        // unregistered before the throw.
        if (reader == null)
        {
          base.Dispose();
        }
        this.reader = reader ?? throw new ArgumentNullException(i.dw(292611203));
        this.splitter = new BufferSplitter(reader, provider._bufferSize);
        this.memoryStream = new MemoryStream(provider._bufferSize);
      }

      public override ObjectReaderSchema Schema => this.reader.Schema;

      public override ObjectReaderProperties Properties => this.reader.Properties;

      public override ObjectReaderType? RootType => this.reader.RootType;

      async public override Task<byte[]> GetData()
      {
        // Rewinding and truncating lets the same buffer be reused for every block.
        memoryStream.Position = 0;
        memoryStream.SetLength(0);

        if (await splitter.WriteBlock(memoryStream).ConfigureAwait(false))
        {
          if (this.Compressed)
          {
            // An empty block skips compression and comes back as an empty array.
            if (memoryStream.Length > 0)
            {
              memoryStream.Position = 0;
              MemoryStream compressedStream = new MemoryStream();
              using (GZipStream gzipStream = new GZipStream(compressedStream, CompressionMode.Compress))
              {
                memoryStream.CopyTo(gzipStream);
              }
              return compressedStream.ToArray();
            }
          }

          return memoryStream.ToArray();

        }
        else
        {
          this.ErrorMessage = i.dw(292611242);
          return null;
        }
      }

      public override bool NextPart()
      {
        return splitter.HasData();
      }

      public override void Dispose()
      {
        if (!this.disposed)
        {
          // Failures while disposing the stream or reader are swallowed, so unregistration still
          // runs.
          try
          {
            this.memoryStream?.Dispose();
            (this.reader as IDisposable)?.Dispose();
          }
          catch { }
          base.Dispose();
        }
      }
    }
  }
}
