/*
 * Stores a token in a registry subkey and serializes access to it across processes with a lock
 * value that holds a random marker and a timestamp. GetToken takes the lock and reads the token.
 * When the caller already has the current version, GetToken keeps the lock and gives the caller 30
 * seconds to call SetToken, which raises the version, writes the new token and releases the lock.
 * A timer releases the lock if SetToken is not called in time. The supplied converter turns
 * registry values into a token string and back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;
namespace Devart.Connectivity
{
    public sealed class RegistryTokenManagerService : ITokenManagerService, IDisposable
    {
        /// <summary>
        /// Age in seconds after which a lock value counts as abandoned and may be deleted by
        /// whoever reads it next.
        /// </summary>
        private const int OpenTimeout = 180;
        /// <summary>
        /// Seconds GetToken keeps the lock while waiting for SetToken before the timer releases it.
        /// </summary>
        private const int RefreshTokenTimeout = 30;
        private const string TokenVersionName = "Version";
        private const string LockValueName = "lock";
        private readonly RegistryKey baseKey;
        private readonly string subKeyName;
        private ITokenValueConverter tokenConverter;
        private System.Threading.Timer timer;
        /// <summary>
        /// Marker this instance wrote into the lock value; null when this instance does not hold
        /// the lock.
        /// </summary>
        private string lockMarker;
        /// <summary>
        /// Guards the timer field and the hand-off between the timer callback and SetToken.
        /// </summary>
        private readonly object timerSync = new object();
        public RegistryTokenManagerService(string keyName, ITokenValueConverter tokenConverter)
        {
            if (string.IsNullOrEmpty(keyName))
                throw new ArgumentNullException("keyName");
            this.tokenConverter = tokenConverter;
            // Splits the name into a hive and a subkey path, which every later read, write and
            // lock call reuses.
            baseKey = GetBaseKeyFromKeyName(keyName, out subKeyName);
        }
        public TokenInfo GetToken(long? version = null)
        {
            AcquireLock();
            try
            {
                TokenInfo token = ReadToken();
                // A null version compares as false, so the stored token is returned. Example: the
                // caller passes 5 and the stored version is 5, so the token is blanked and the
                // lock is kept for a refresh.
                if (version >= token.Version)
                    token.Token = ""; // the same token
                if (string.IsNullOrEmpty(token.Token))
                { // start a timer to refresh the token
                    lock (timerSync)
                    {
                        // Replaces any timer from an earlier call, so only the newest timer can
                        // release the lock.
                        DisposeTimer();
                        Timer newTimer = null;
                        newTimer = new Timer((state) =>
                        {
                            lock (timerSync)
                            {
                                // A callback from a timer that has since been replaced or disposed
                                // must not release the lock that a later GetToken now relies on.
                                if (timer != newTimer)
                                    return;
                                DisposeTimer();
                                UnlockKey();
                            }
                        }, null, RefreshTokenTimeout * 1000, Timeout.Infinite);
                        timer = newTimer;
                    }
                }
                else
                {
                    // The caller received a usable token, so the lock is released at once.
                    UnlockKey();
                }
                return token;
            }
            catch
            {
                // Releases the lock before rethrowing, so other processes are not blocked until
                // the lock expires.
                UnlockKey();
                throw;
            }
        }
        public TokenInfo SetToken(string value)
        {
            lock (timerSync)
            {
                TokenInfo token = null;
                try
                {
                    // Stopping the timer first keeps it from releasing the lock while the write is
                    // in progress.
                    DisposeTimer();
                    // If the timer already fired, the lock expired, or another process took it,
                    // nothing is written and an empty token with version 0 is returned.
                    if (!CheckLock())
                        return new TokenInfo(string.Empty, 0);
                    token = ReadToken();
                    // Raises the stored version, for example from 5 to 6, so a caller holding 5
                    // sees a newer token on its next GetToken.
                    token.Version = token.Version + 1;
                    token.Token = value;
                    WriteToken(token);
                    return token;
                }
                finally
                {
                    UnlockKey();
                }
            }
        }
        private TokenInfo ReadToken()
        {
            // CreateSubKey opens the key or creates it, so a missing key reads as an empty token
            // with version 0.
            using (RegistryKey subKey = baseKey.CreateSubKey(subKeyName))
            {
                string[] lines = subKey.GetValueNames();
                Dictionary<string, string> dictionary = new Dictionary<string, string>(lines.Length, StringComparer.OrdinalIgnoreCase);
                foreach (string line in lines)
                {
                    string value = subKey.GetValue(line) as string;
                    // Non-string values and empty names or values are skipped. The lock and
                    // Version entries are still passed to the converter along with the token
                    // values.
                    if (string.IsNullOrEmpty(line) || string.IsNullOrEmpty(value))
                        continue;
                    dictionary.Add(line, value);
                }
                int version = 0;
                string versionStr;
                if (dictionary.TryGetValue(TokenVersionName, out versionStr))
                    int.TryParse(versionStr, out version);
                string token = tokenConverter.FromDictionary(dictionary);
                TokenInfo info = new TokenInfo(token, version);
                return info;
            }
        }
        private void WriteToken(TokenInfo token)
        {
            Dictionary<string, string> dictionary = tokenConverter.ToDictionary(token.Token);
            using (RegistryKey subKey = baseKey.CreateSubKey(subKeyName))
            {
                // Version is written as a string value, which is the form ReadToken parses back.
                subKey.SetValue(TokenVersionName, string.Format("{0}", token.Version), RegistryValueKind.String);
                foreach (KeyValuePair<string, string> item in dictionary)
                {
                    // Entries with empty values are not written.
                    if (!string.IsNullOrEmpty(item.Value))
                        subKey.SetValue(item.Key, item.Value, RegistryValueKind.String);
                }
            }
        }
        private RegistryKey GetBaseKeyFromKeyName(string keyName, out string subKeyName)
        {
            if (string.IsNullOrEmpty(keyName))
                throw new ArgumentNullException("keyName");
            RegistryKey rootKey;
            // Example: "HKEY_LOCAL_MACHINE\Software\App" gives the hive HKEY_LOCAL_MACHINE and the
            // subkey "Software\App". A name with no backslash becomes a subkey under
            // HKEY_CURRENT_USER.
            int index = keyName.IndexOf('\\');
            // Hive names match case-insensitively because the prefix is upper-cased with the
            // invariant culture.
            string rootName = index > -1 ? keyName.Substring(0, index).ToUpper(CultureInfo.InvariantCulture) : "";
            subKeyName = index > -1 ? keyName.Substring(index + 1) : keyName;
            if (string.IsNullOrEmpty(subKeyName))
                throw new ArgumentException("Invalid regystry key name.");
            switch (rootName)
            {
                case "HKEY_CLASSES_ROOT":
                    rootKey = Registry.ClassesRoot;
                    break;
                case "HKEY_CURRENT_CONFIG":
                    rootKey = Registry.CurrentConfig;
                    break;
                case "HKEY_CURRENT_USER":
                    rootKey = Registry.CurrentUser;
                    break;
                case "HKEY_LOCAL_MACHINE":
                    rootKey = Registry.LocalMachine;
                    break;
                case "HKEY_PERFORMANCE_DATA":
                    rootKey = Registry.PerformanceData;
                    break;
                case "HKEY_USERS":
                    rootKey = Registry.Users;
                    break;
                // An unrecognised first segment falls back to HKEY_CURRENT_USER and is dropped, so
                // "Software\App" resolves to HKEY_CURRENT_USER\App.
                default:
                    rootKey = Registry.CurrentUser;
                    break;
            }
            return rootKey;
        }
        private string ParseLockValue(string lockValue, out bool expired)
        {
            // A value with no colon gets the time "0". A time that fails to parse also stays 0.
            // Both read as DateTime.MinValue, so such locks always count as expired.
            string[] parts = lockValue.IndexOf(':') > -1 ? lockValue.Split(':') : new string[] { lockValue, "0" };
            long time;
            long.TryParse(parts[1], out time);
            // Local time is used both when the lock is written through ToBinary and here, and the
            // age is compared with OpenTimeout seconds.
            expired = (DateTime.Now - DateTime.FromBinary(time)).TotalSeconds > OpenTimeout;
            return (parts[0]);
        }
        private void AcquireLock()
        {
            using (RegistryKey subKey = baseKey.CreateSubKey(subKeyName))
            {
                bool acquire = true;
                // The loop ends only once this instance reads its own live marker back.
                while (acquire)
                {
                    string curLockValue = subKey.GetValue(LockValueName) as string;
                    if (string.IsNullOrEmpty(curLockValue))
                    {
                        lockMarker = Guid.NewGuid().ToString("N");
                        // Writes "marker:time" with no atomic check. The short sleep and the
                        // re-read on the next pass confirm that no other process overwrote the
                        // value in between.
                        subKey.SetValue(LockValueName, lockMarker + ":" + DateTime.Now.ToBinary().ToString());
                        Thread.Sleep(50);
                    }
                    else
                    {
                        // An expired lock is deleted so the next pass can claim it.
                        bool expired;
                        string marker = ParseLockValue(curLockValue, out expired);
                        if (!expired)
                        {
                            // Another holder's live lock makes this loop poll every 100 ms until
                            // that lock is released or passes OpenTimeout.
                            if (marker == lockMarker)
                                acquire = false;
                            else
                                Thread.Sleep(100);
                        }
                        else
                            subKey.DeleteValue(LockValueName);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only while the lock value is live and carries this instance's marker.
        /// </summary>
        private bool CheckLock()
        {
            if (lockMarker == null)
                return false;
            using (RegistryKey subKey = baseKey.CreateSubKey(subKeyName))
            {
                string curLockValue = subKey.GetValue(LockValueName) as string;
                if (string.IsNullOrEmpty(curLockValue))
                    return false;
                bool expired;
                string marker = ParseLockValue(curLockValue, out expired);
                return (!expired && marker == lockMarker);
            }
        }
        /// <summary>
        /// Deletes the lock value only when this instance still owns it, so a lock taken over by
        /// another process is left alone. Errors are swallowed and lockMarker is always cleared.
        /// </summary>
        private void UnlockKey()
        {
            try
            {
                if (CheckLock())
                {
                    using (RegistryKey subKey = baseKey.CreateSubKey(subKeyName))
                    {
                        subKey.DeleteValue(LockValueName);
                    }
                }
            }
            catch { }
            finally
            {
                lockMarker = null;
            }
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
        /// Stops any pending refresh timer and releases a lock this instance still holds.
        /// </summary>
        public void Dispose()
        {
            DisposeTimer();
            UnlockKey();
        }
    }
}
