/*
 * Keeps a token in a text file of key=value lines and uses an exclusive file handle as a
 * cross-process lock. GetToken opens the file with no sharing, retrying for up to 180 seconds, and
 * reads the token. When the caller already has the current version, GetToken keeps the handle open
 * for 30 seconds so the caller can write a new token through SetToken. SetToken raises the
 * version, rewrites the file and closes the handle. A timer closes the handle if SetToken is not
 * called in time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
namespace Devart.Connectivity
{
    public sealed class FileTokenManagerService : ITokenManagerService, IDisposable
    {
        private const int OpenTimeout = 180;
        private const int RefreshTokenTimeout = 30;
        private const string TokenVersionName = "Version";
        private readonly string filePath;
        private ITokenValueConverter tokenConverter;
        /// <summary>
        /// Open handle that holds the lock between GetToken and SetToken; null when the lock is not
        /// held.
        /// </summary>
        private Stream lockedStream;
        private System.Threading.Timer timer;
        public FileTokenManagerService(string filePath, ITokenValueConverter tokenConverter)
        {
            // Expands variables such as %TEMP% in the path before it is stored.
            filePath = Environment.ExpandEnvironmentVariables(filePath);
            this.filePath = filePath;
            this.tokenConverter = tokenConverter;
            // Creates the file and its folder up front, so the later open with FileMode.Open finds
            // a file.
            CheckFile();
        }
        /// <summary>
        /// Runs the synchronous call on the thread pool.
        /// </summary>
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
            // Recreates the file if it was removed since construction.
            CheckFile();
            lockedStream = SafeOpen(filePath);
            TokenInfo token;
            try
            {
                token = ReadToken(lockedStream);
            }
            catch
            {
                UnlockFile();
                throw;
            }
            // A null version compares as false, so the token is returned as read. If the caller's
            // version is equal or newer, the token is blanked and the file stays locked.
            if (version >= token.Version)
                token.Token = ""; // the same token
            if (string.IsNullOrEmpty(token.Token))
            { // start a timer to refresh the token
                timer = new Timer((state) =>
                {
                    DisposeTimer();
                    UnlockFile();
                }, null, RefreshTokenTimeout * 1000, Timeout.Infinite);
            }
            else
            {
                UnlockFile();
            }
            return token;
        }
        public TokenInfo SetToken(string value)
        {
            DisposeTimer();
            // The handle is null if the timer already closed it or no GetToken kept it open. In
            // that case nothing is written and an empty token with version 0 is returned.
            if (lockedStream == null)
                return new TokenInfo(string.Empty, 0);
            TokenInfo token = null;
            try
            {
                token = ReadToken(lockedStream);
                // For example, version 2 becomes 3.
                token.Version = token.Version + 1;
                token.Token = value;
                WriteToken(token, lockedStream);
                lockedStream.Flush();
            }
            finally
            {
                UnlockFile();
            }
            return token;
        }
        private TokenInfo ReadToken(Stream stream)
        {
            string[] lines = ReadAllLines(stream);
            Dictionary<string, string> dictionary = new Dictionary<string, string>(lines.Length, StringComparer.OrdinalIgnoreCase);
            foreach (string line in lines)
            {
                int index = line.IndexOf('=');
                // Skips lines without '=', lines starting with '=' and lines ending right after
                // it. Example: "Version=3" gives key "Version" and value "3".
                if (index < 1 || index + 1 >= line.Length)
                    continue;
                string key = line.Substring(0, index).Trim();
                string value = line.Substring(index + 1).Trim();
                if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
                    continue;
                // A key repeated in the same or a different case makes Add throw, and GetToken
                // then unlocks and rethrows.
                dictionary.Add(key, value);
            }
            int version = 0;
            string versionStr;
            if (dictionary.TryGetValue(TokenVersionName, out versionStr))
                int.TryParse(versionStr, out version);
            string token = tokenConverter.FromDictionary(dictionary);
            TokenInfo info = new TokenInfo(token, version);
            return info;
        }
        private void WriteToken(TokenInfo token, Stream stream)
        {
            Dictionary<string, string> dictionary = tokenConverter.ToDictionary(token.Token);
            List<string> lines = new List<string>();
            // Version is written first, and the converter's entries follow with empty values left
            // out.
            lines.Add(string.Format("{0}={1}", TokenVersionName, token.Version));
            foreach (KeyValuePair<string, string> item in dictionary)
            {
                if (!string.IsNullOrEmpty(item.Value))
                    lines.Add(string.Format("{0}={1}", item.Key, item.Value));
            }
            WriteAllLines(stream, lines.ToArray());
        }
        private void CheckFile()
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");
            if (!File.Exists(filePath))
            {
                string dir = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                File.CreateText(filePath).Close();
            }
        }
        /// <summary>
        /// An IOException, which includes a sharing violation while another process holds the file,
        /// is retried every 100 ms until OpenTimeout seconds pass and is then rethrown.
        /// </summary>
        private Stream SafeOpen(string path)
        {
            DateTime start = DateTime.Now;
            while (true)
            {
                try
                {
                    return File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException)
                {
                    if ((DateTime.Now - start).TotalSeconds < OpenTimeout)
                        Thread.Sleep(100);
                    else
                        throw;
                }
            }
        }
        private string[] ReadAllLines(Stream stream)
        {
            List<string> lines = new List<string>();
            // Rewinds because the same stream is read again in SetToken after GetToken left it at
            // its end.
            stream.Position = 0;
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, (int)stream.Length);
            using (StringReader reader = new StringReader(Encoding.UTF8.GetString(bytes)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
            }
            return lines.ToArray();
        }
        private void WriteAllLines(Stream stream, params string[] contents)
        {
            StringBuilder str = new StringBuilder();
            foreach (string item in contents)
                str.AppendLine(item);
            byte[] bytesNew = Encoding.UTF8.GetBytes(str.ToString());
            // Truncating before writing discards the old content, so a shorter token leaves no
            // trailing bytes.
            stream.SetLength(0);
            stream.Write(bytesNew, 0, bytesNew.Length);
        }
        public void Dispose()
        {
            DisposeTimer();
            UnlockFile();
        }
        private void DisposeTimer()
        {
            if (timer != null)
            {
                try
                {
                    timer.Dispose();
                }
                catch { }
                finally
                {
                    timer = null;
                }
            }
        }
        /// <summary>
        /// Closing the stream releases the lock. Errors from Close are ignored.
        /// </summary>
        private void UnlockFile()
        {
            if (lockedStream != null)
            {
                try
                {
                    lockedStream.Close();
                }
                catch { }
                finally
                {
                    lockedStream = null;
                }
            }
        }
    }
}
