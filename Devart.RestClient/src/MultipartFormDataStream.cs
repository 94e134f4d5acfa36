/*
 * Builds a multipart/form-data request body as a read-only, forward-only stream that serves three
 * parts in turn. First comes a UTF-8 preamble with each form field and the file part's headers,
 * then the file bytes, then a closing boundary. The preamble and trailer are rendered into memory
 * in the constructor, while the file content is read from the supplied stream only as Read asks
 * for it. Setting Position to zero rewinds all three parts so the body can be sent again.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Devart.RestClient
{
  public class MultipartFormDataStream: Stream
  {
    private enum Mode
    {
      Preamble,
      Content,
      Trailing
    }

    private const string dispFileFormat = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"";
    private const string dispParamFormat = "Content-Disposition: form-data; name=\"{0}\"";
    private const string contentTypeFormat = "Content-Type: {0}";
    private const string CrLf = "\r\n";
    private const string boundaryFormat = "--{0}";

    private Stream fileContentStream;
    /// <summary>
    /// Non-null only when the stream was built from a byte array; this marks the file stream as
    /// owned by this instance for Dispose.
    /// </summary>
    private byte[] fileContentData;
    private MemoryStream preambleStream;
    private MemoryStream trailingStream;
    private Mode mode;

    public MultipartFormDataStream(byte[] data, string fileParam, string fileName, string boundary, IEnumerable<KeyValuePair<string, string>> parameters, string contentType)
      : this(new MemoryStream(data), fileParam, fileName, boundary, parameters, contentType)
    {
      fileContentData = data;
    }

    public MultipartFormDataStream(Stream binary, string fileParam, string fileName, string boundary, IEnumerable<KeyValuePair<string, string>> parameters, string contentType)
    {
      mode = Mode.Preamble;
      fileContentStream = binary;  
      StringBuilder sb = new StringBuilder();
      // With boundary "b", field ("k","v"), file param "f" and name "a.txt", the preamble is --b,
      // the k disposition line, a blank line, v, --b, the f/a.txt disposition line, then a blank
      // line, each line ending in CRLF.
      sb.AppendFormat(boundaryFormat, boundary); sb.Append(CrLf);
      foreach (KeyValuePair<string, string> pair in parameters)
      {
        sb.AppendFormat(dispParamFormat, pair.Key); sb.Append(CrLf);
        sb.Append(CrLf);
        sb.Append(pair.Value); sb.Append(CrLf);
        sb.AppendFormat(boundaryFormat, boundary); sb.Append(CrLf);
      }
      sb.AppendFormat(dispFileFormat, fileParam, fileName);
      if (!string.IsNullOrEmpty(contentType))
      {
        sb.Append(CrLf);
        sb.AppendFormat(contentTypeFormat, contentType);
      }
      sb.Append(CrLf);
      sb.Append(CrLf);
      preambleStream = new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString()), false);

      sb = new StringBuilder();
      sb.Append(CrLf);
      // The trailer ends the file part with CRLF and closes the body with the boundary followed by
      // two dashes.
      sb.AppendFormat(boundaryFormat, boundary); sb.Append("--"); sb.Append(CrLf); sb.Append(CrLf);
      trailingStream = new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString()), false);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      int i = 0;

      switch (mode)
      {
        case Mode.Preamble:
          i = preambleStream.Read(buffer, offset, count);
          // An exhausted part hands over to the next in the same call, so 0 is returned only after
          // the trailer is drained; one call never spans two parts.
          if (i == 0) { mode = Mode.Content; goto case Mode.Content; }
          break;
        case Mode.Content:
          i = fileContentStream.Read(buffer, offset, count);
          if (i == 0) { mode = Mode.Trailing; goto case Mode.Trailing; }
          break;
        case Mode.Trailing:
          i = trailingStream.Read(buffer, offset, count);
          break;
      }
      return i;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (preambleStream != null)
          preambleStream.Dispose();
        if (trailingStream != null)
          trailingStream.Dispose();
        // A caller-supplied stream is left open for its owner; only the one wrapped around a byte
        // array is disposed here.
        if (fileContentData != null)
        {
          fileContentData = null;
          fileContentStream.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    public override bool CanRead => true;
    public override bool CanSeek => false;
    public override bool CanWrite => false;

    public override long Length
    {
      // Used as the request's ContentLength, so the file stream must be able to report its Length.
      get { return fileContentStream.Length + preambleStream.Length + trailingStream.Length; }
    }
    public override long Position
    {
      get { throw new System.NotImplementedException(); }
      set
      {
        if (value == 0)
        {
          fileContentStream.Position = 0;
          preambleStream.Position = 0;
          trailingStream.Position = 0;
          mode = Mode.Preamble;
        }
        else
          throw new System.NotImplementedException();
      }
    }

    public override void Flush() { throw new System.NotImplementedException(); }
    public override long Seek(long offset, System.IO.SeekOrigin origin) { throw new System.NotImplementedException(); }
    public override void SetLength(long value) {}
    public override void Write(byte[] buffer, int offset, int count) { throw new System.NotImplementedException(); }
  }
}
