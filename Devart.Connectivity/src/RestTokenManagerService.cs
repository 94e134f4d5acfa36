/*
 * Gets and sets the token through an HTTP endpoint and parses the JSON replies with Json.NET.
 * GetToken sends a GET with the caller's version in the query and reads "value" and "version".
 * SetToken POSTs the token as a JSON string and reads back only the new version. Both return null
 * when the request fails with a WebException, and the client does no locking of its own.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
namespace Devart.Connectivity
{
    public sealed class RestTokenManagerService : ITokenManagerService
    {
        private readonly string address;
        public RestTokenManagerService(string address)
        {
            this.address = address;
        }
        public System.Threading.Tasks.Task<TokenInfo> GetTokenAsync(long? version = null)
        {
            return System.Threading.Tasks.Task.Run(() => GetToken(version));
        }
        public System.Threading.Tasks.Task<TokenInfo> SetTokenAsync(string value)
        {
            return System.Threading.Tasks.Task.Run(() => SetToken(value));
        }
        public TokenInfo GetToken(long? version = null)
        {
            // A null version still sends "version=" with an empty value, because the query string
            // is never empty.
            string query = string.Format("version={0}", version.HasValue ? version.Value.ToString() : string.Empty);
            HttpWebRequest request = CreateRequest("GET", query);
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    string responseString = ReadResponseString(response);
                    JObject obj = JObject.Parse(responseString);
                    string value = (string)obj["value"];
                    JToken versionToken = obj["version"];
                    // The version is read as an int and widened to long. A missing "version" gives
                    // null.
                    int? intVersion = versionToken == null ? (int?)null : versionToken.Value<int>();
                    long? longVersion = intVersion.HasValue ? intVersion.Value : (long?)null;
                    return new TokenInfo(value, longVersion);
                }
            }
            catch (WebException) { }
            return null;
        }
        public TokenInfo SetToken(string value)
        {
            // Wraps the value in double quotes to form a JSON string body.
            byte[] bytes = Encoding.UTF8.GetBytes("\"" + value + "\"");
            HttpWebRequest request = CreateRequest("POST");
            request.ContentType = "application/json";
            request.ContentLength = bytes.Length;
            try
            {
                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(bytes, 0, bytes.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    string responseString = ReadResponseString(response);
                    JObject obj = JObject.Parse(responseString);
                    JToken versionToken = obj["version"];
                    int? intVersion = versionToken == null ? (int?)null : versionToken.Value<int>();
                    long? longVersion = intVersion.HasValue ? intVersion.Value : (long?)null;
                    // Token is null because the reply carries only the new version.
                    return new TokenInfo(null, longVersion);
                }
            }
            catch (WebException) { }
            return null;
        }
        private HttpWebRequest CreateRequest(string method, string query = null)
        {
            string uri = address;
            if (!string.IsNullOrEmpty(query))
                uri = uri + "?" + query;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            // Asks for gzip, and ReadResponseString decompresses when the server uses it.
            request.Headers.Add("Accept-Encoding", "gzip");
            request.UserAgent = "Devart";
            request.Method = method;
            return request;
        }
        private static string ReadResponseString(HttpWebResponse response)
        {
            Stream stream = response.GetResponseStream();
            if ("gzip".Equals(response.ContentEncoding, StringComparison.OrdinalIgnoreCase))
                    stream = new GZipStream(stream, CompressionMode.Decompress);
            // Disposing the reader also closes the response or gzip stream beneath it.
            using (StreamReader reader = new StreamReader(stream))
            {
                string res = reader.ReadToEnd();
                return res;
            }
        }
    }
}
