/*
 * Keys and helpers for the run facts kept in ObjectReaderProperties. Setters write under the
 * constant keys, getters read them back, and the Measure methods time a piece of work with a
 * stopwatch. Every helper takes a null properties object and then does nothing or gives null.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The named entries of <see cref="ObjectReaderProperties"/> that the providers set and read.
	/// </summary>
	public static class ObjectReaderPropertiesExtensions
	{
		/// <summary>
		/// Keys match regardless of case, since ObjectReaderProperties compares them with
		/// OrdinalIgnoreCase.
		/// </summary>
		public const string RowsAffected = "RowsAffected";
		public const string NativeCommand = "NativeCommand";
		public const string PreviewMode = "PreviewMode";
		public const string ExecutionTime = "ExecutionTime";
		public const string ConnectionTime = "ConnectionTime";
		public const string ConnectionString = "ConnectionString";
		public const string ApplicationName = "ApplicationName";

		public static void SetRowsAffected(this ObjectReaderProperties properties, int rowsAffected)
		{
			if (properties != null)
				properties[RowsAffected] = rowsAffected;
		}

		public static int? GetRowsAffected(this ObjectReaderProperties properties)
		{
			// Convert.ToInt32 also accepts a stored long or numeric string. A missing or null
			// entry gives null, not 0.
			if (properties != null && properties.TryGetValue(RowsAffected, out var value) && value != null)
				return Convert.ToInt32(value);
			return null;
		}

		public static void SetNativeCommand(this ObjectReaderProperties properties, string commandText)
		{
			if (properties != null)
				properties[NativeCommand] = commandText;
		}

		public static void SetPreviewMode(this ObjectReaderProperties properties, bool previewMode)
		{
			if (properties != null)
				properties[PreviewMode] = previewMode;
		}

		public static string GetConnectionString(this ObjectReaderProperties properties)
		{
			// A missing key gives null, and so does a stored value that is not a string.
			return properties != null && properties.TryGetValue(ConnectionString, out var value) ? value as string : null;
		}

		public static string GetApplicationName(this ObjectReaderProperties properties)
		{
			return properties != null && properties.TryGetValue(ApplicationName, out var value) ? value as string : null;
		}

		/// <summary>
		/// Runs <paramref name="execution"/> and records how long it took, in milliseconds.
		/// </summary>
		public static async Task MeasureExecution(this ObjectReaderProperties properties, Func<Task> execution)
		{
			var watch = Stopwatch.StartNew();
			try
			{
				await execution().ConfigureAwait(false);
			}
			finally
			{
				// This runs in finally, so the time is stored even when execution throws; the
				// exception still propagates. The value is a long.
				if (properties != null)
					properties[ExecutionTime] = watch.ElapsedMilliseconds;
			}
		}

		/// <summary>
		/// Runs <paramref name="connect"/> and records how long opening the connection took, in milliseconds.
		/// </summary>
		public static void MeasureConnection(this ObjectReaderProperties properties, Action connect)
		{
			var watch = Stopwatch.StartNew();
			try
			{
				connect();
			}
			finally
			{
				// Stored as a long of milliseconds, also when connect throws.
				if (properties != null)
					properties[ConnectionTime] = watch.ElapsedMilliseconds;
			}
		}
	}
}
