/*
 * Implements the metadata store over HTTP against a single address. Each entry is read with GET
 * and written with POST to that same address, and the entry key travels in a custom request
 * header. Failures are swallowed, so a failed read returns null and a failed write does nothing.
 * ServiceMetadataBase treats a null read as a miss and loads from the service.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace Devart.Connectivity
{
    public sealed class RestMetadataStore : IMetadataStore
    {
        private readonly string address;

        public RestMetadataStore(string address)
        {
            this.address = address;
        }

        public string GetString(string key)
        {
            var request = CreateRequest(key);
            request.Method = "GET";

            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    string result = ReadResponseString(response);
                    return result;
                }
            }
            catch
            {
            }

            return null;
        }

        public void PutString(string key, string value)
        {
            // Encoding runs before the try block, so a null value throws ArgumentNullException to
            // the caller instead of being swallowed.
            var data = Encoding.UTF8.GetBytes(value);

            var request = CreateRequest(key);
            request.Method = "POST";
            request.ContentType = "text/plain";
            request.ContentLength = data.Length;

            try
            {
                using (var postStream = request.GetRequestStream())
                {
                    postStream.Write(data, 0, data.Length);
                }

                // The response is fetched only to complete the request and is disposed without
                // being read.
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // ignored
                }
            }
            catch
            {
            }
        }

        private HttpWebRequest CreateRequest(string key)
        {
            var request = (HttpWebRequest)WebRequest.Create(address);
            // Because gzip is requested here, ReadResponseString checks Content-Encoding and
            // decompresses the body itself.
            request.Headers.Add("Accept-Encoding", "gzip");
            request.Headers.Add("X-METADATA-KEY", key);
            request.UserAgent = "Devart";
            return request;
        }

        private static string ReadResponseString(HttpWebResponse response)
        {
            var responseStream = response.GetResponseStream();
            if ("gzip".Equals(response.ContentEncoding, StringComparison.OrdinalIgnoreCase))
                responseStream = new GZipStream(responseStream, CompressionMode.Decompress);

            // Disposing the reader also disposes the gzip wrapper, when present, and the
            // underlying response stream.
            using (var reader = new StreamReader(responseStream))
            {
                string result = reader.ReadToEnd();
                return result;
            }
        }
    }
}
