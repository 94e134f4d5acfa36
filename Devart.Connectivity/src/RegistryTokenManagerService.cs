/*
 * Keeps a token as string values under one registry key and coordinates callers through a "lock"
 * value that holds a random marker and a timestamp. GetToken takes the lock and reads the token.
 * If the token is empty, or is not newer than the caller's version, it keeps the lock for up to 30
 * seconds so that caller can refresh it; otherwise it releases the lock at once. SetToken writes
 * only while this instance still holds an unexpired lock, and always releases afterwards. The
 * marker and timer are per-instance state, so an instance serves one get-then-set sequence at a
 * time.
 */
#region Using Directives


using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
#endregion

namespace Devart.Connectivity {
	public sealed class RegistryTokenManagerService: ITokenManagerService, IDisposable {
		/// <summary>
		/// Seconds after which any waiter treats a lock as expired and deletes it.
		/// </summary>
		private const int OpenTimeout = 180;
		/// <summary>
		/// Seconds GetToken keeps the lock for a caller that got an empty token.
		/// </summary>
		private const int RefreshTokenTimeout = 30;
		private const string TokenVersionName = "Version";
		private const string LockValueName = "lock";

		private readonly RegistryKey baseKey;
		private readonly string subKeyName;
		private ITokenValueConverter tokenConverter;
		private Timer timer;
		private string lockMarker;
		private readonly object timerSync = new object();

		public RegistryTokenManagerService(string keyName, ITokenValueConverter tokenConverter) {
			if (string.IsNullOrEmpty(keyName))
				throw new ArgumentNullException("keyName");

			this.tokenConverter = tokenConverter;
			baseKey = GetBaseKeyFromKeyName(keyName, out subKeyName);
		}

		public async Task<TokenInfo> GetTokenAsync(long? version = null) {
			return await Task.Run(() => GetToken(version)).ConfigureAwait(false);
		}

		public async Task<TokenInfo> SetTokenAsync(string value) {
			return await Task.Run(() => SetToken(value)).ConfigureAwait(false);
		}

		public TokenInfo GetToken(long? version = null) {
			lock (timerSync)
				DisposeTimer();
			AcquireLock();
			try {
				var result = ReadToken();
				// A caller already holding an equal or newer version gets an empty token. For
				// example, passing 3 while the registry holds 3 empties Token, so the lock stays
				// held for the refresh.
				if (version != null && version >= result.Version)
					result.Token = "";
				if (string.IsNullOrEmpty(result.Token)) {
					// Fires once after 30000 ms and releases the lock, unless SetToken has already
					// disposed the timer.
					Timer newTimer = null;
					lock (timerSync)
						timer = newTimer = new Timer(delegate(object state) {
							lock (timerSync) {
								if (timer != newTimer)
									return;
								DisposeTimer();
								UnlockKey();
							}
						}, null, RefreshTokenTimeout * 1000, Timeout.Infinite);
				} else {
					UnlockKey();
				}
				return result;
			}
			catch {
				UnlockKey();
				throw;
			}
		}

		public TokenInfo SetToken(string value) {
			lock (timerSync) {
				try {
					DisposeTimer();
					// If the lock expired, was taken by another caller, or was never acquired, nothing
					// is written and version 0 is returned. The finally block still clears the marker.
					if (!CheckLock())
						return new TokenInfo(string.Empty, 0);
					var result = ReadToken();
					// For example, a stored version of 4 is written back as 5.
					result.Version = result.Version == null ? null : result.Version + 1;
					result.Token = value;
					WriteToken(result);
					return result;
				}
				finally {
					UnlockKey();
				}
			}
		}

		private TokenInfo ReadToken() {
			using (var key = baseKey.CreateSubKey(subKeyName)) {
				var names = key.GetValueNames();
				var values = new Dictionary<string, string>(names.Length, StringComparer.OrdinalIgnoreCase);
				foreach (var name in names) {
					var value = key.GetValue(name) as string;
					// The default (unnamed) value, non-string values and empty values are skipped.
					if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value)) {
						continue;
					}
					values.Add(name, value);
				}
				// A missing or unparsable Version reads as 0.
				var version = 0;
				if (values.TryGetValue(TokenVersionName, out var token))
					int.TryParse(token, out version);
				var data = tokenConverter.FromDictionary(values);
				var result = new TokenInfo(data, version);
				return result;
			}
		}

		private void WriteToken(TokenInfo token) {
			var data = tokenConverter.ToDictionary(token.Token);
			var namesToDelete = new List<string>();
			using (var key = baseKey.CreateSubKey(subKeyName)) {
				// Pairs with an empty value are not written, so an earlier value under that name
				// stays in the key.
				key.SetValue(TokenVersionName, string.Format("{0}", token.Version), RegistryValueKind.String);
				foreach (var pair in data) {
					if (!string.IsNullOrEmpty(pair.Value))
						key.SetValue(pair.Key, pair.Value, RegistryValueKind.String);
				}
			}
		}

		private RegistryKey GetBaseKeyFromKeyName(string keyName, out string subKeyName) {
			if (string.IsNullOrEmpty(keyName))
				throw new ArgumentNullException("keyName");

			RegistryKey result;
			var slashPos = keyName.IndexOf('\\');

			// "HKEY_LOCAL_MACHINE\Software\X" gives root HKEY_LOCAL_MACHINE and subkey
			// "Software\X". With no backslash, CurrentUser is used with the whole name as subkey.
			// An unrecognised first segment also selects CurrentUser, and that segment is dropped
			// from the subkey.
			var root = slashPos > -1 ? keyName.Substring(0, slashPos).ToUpper(System.Globalization.CultureInfo.InvariantCulture) : "";
			subKeyName = slashPos > -1 ? keyName.Substring(slashPos + 1) : keyName;

			if (string.IsNullOrEmpty(subKeyName))
				throw new ArgumentException("Invalid regystry key name.");

			switch (root) {
				case "HKEY_CLASSES_ROOT":
					result = Registry.ClassesRoot;
					break;
				case "HKEY_CURRENT_CONFIG":
					result = Registry.CurrentConfig;
					break;
				case "HKEY_CURRENT_USER":
					result = Registry.CurrentUser;
					break;
				case "HKEY_LOCAL_MACHINE":
					result = Registry.LocalMachine;
					break;
				case "HKEY_PERFORMANCE_DATA":
					result = Registry.PerformanceData;
					break;
				case "HKEY_USERS":
					result = Registry.Users;
					break;
				default:
					result = Registry.CurrentUser;
					break;
			}
			return result;
		}

		private string ParseLockValue(string lockValue, out bool expired) {
			// Expects "marker:binaryDate". Without a colon the date is 0, which lies far in the
			// past, so the lock counts as expired.
			var parts = lockValue.IndexOf(':') > -1 ? lockValue.Split(':') : new string[] {lockValue, "0"};
			long binaryDate;
			long.TryParse(parts[1], out binaryDate);
			expired = (DateTime.Now - DateTime.FromBinary(binaryDate)).TotalSeconds > OpenTimeout;
			return parts[0];
		}

		/// <summary>
		/// Blocks without limit. It writes its own marker into an empty lock, then waits 50 ms and
		/// re-reads to see whether another writer replaced it. It waits 100 ms while a foreign
		/// unexpired marker holds, and deletes an expired lock before retrying.
		/// </summary>
		private void AcquireLock() {
			using (var key = baseKey.CreateSubKey(subKeyName)) {
				var loop = true;
				while (loop) {
					var lockValue = key.GetValue(LockValueName) as string;
					if (string.IsNullOrEmpty(lockValue)) {
						lockMarker = Guid.NewGuid().ToString("N");
						key.SetValue(LockValueName, lockMarker + ":" + DateTime.Now.ToBinary());
						Thread.Sleep(50);
					} else {
						bool expired;
						var marker = ParseLockValue(lockValue, out expired);
						if (!expired) {
							if (marker == lockMarker)
								loop = false;
							else
								Thread.Sleep(100);
						}
						else
							key.DeleteValue(LockValueName);
					}
				}
			}
		}

		private bool CheckLock() {
			if (lockMarker == null)
				return false;
			using (var key = baseKey.CreateSubKey(subKeyName)) {
				var lockValue = key.GetValue(LockValueName) as string;
				if (string.IsNullOrEmpty(lockValue))
					return false;
				bool expired;
				var marker = ParseLockValue(lockValue, out expired);
				return !expired && marker == lockMarker;
			}
		}

		/// <summary>
		/// Deletes the lock only when it carries this instance's marker. Errors are swallowed, and
		/// the marker is always cleared.
		/// </summary>
		private void UnlockKey() {
			try {
				if (CheckLock()) {
					using (var key = baseKey.CreateSubKey(subKeyName)) {
						key.DeleteValue(LockValueName);
					}
				}
			}
			catch {
			}
			finally {
				lockMarker = null;
			}
		}

		private void DisposeTimer() {
			if (timer != null) {
				try {
					timer.Dispose();
				}
				catch {
				}
				finally {
					timer = null;
				}
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases any lock still held, including one kept for a pending refresh.
		/// </summary>
		public void Dispose() {
			DisposeTimer();
			UnlockKey();
		}

		#endregion
	}
}
