using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Reads values and whole objects out of an <see cref="IObjectReader"/>.
	/// </summary>
	public static class ObjectReaderExtensions
	{
		/// <summary>
		/// The current value as the CLR type of the reader's <see cref="IObjectReader.Type"/>; null on a null token.
		/// </summary>
		public static object GetValue(this IObjectReader reader)
		{
			if (reader.Token == ObjectReaderToken.Null)
				return null;

			switch (reader.Type)
			{
				case ObjectReaderFieldType.Boolean: return reader.GetBoolean();
				case ObjectReaderFieldType.Byte: return reader.GetByte();
				case ObjectReaderFieldType.Int16: return reader.GetInt16();
				case ObjectReaderFieldType.Int32: return reader.GetInt32();
				case ObjectReaderFieldType.Int64: return reader.GetInt64();
				case ObjectReaderFieldType.Float: return reader.GetFloat();
				case ObjectReaderFieldType.Double: return reader.GetDouble();
				case ObjectReaderFieldType.Decimal: return reader.GetDecimal();
				case ObjectReaderFieldType.Date:
				case ObjectReaderFieldType.DateTime: return reader.GetDateTime();
				case ObjectReaderFieldType.DateTimeOffset: return reader.GetDateTimeOffset();
				case ObjectReaderFieldType.Time: return reader.GetTimeSpan();
				case ObjectReaderFieldType.Guid: return reader.GetGuid();
				case ObjectReaderFieldType.Bytes: return reader.GetBytes();
				case ObjectReaderFieldType.Blob:
					using (var data = new MemoryStream())
					{
						var buffer = new byte[81920];
						int count;
						while ((count = reader.GetBlob(buffer, 0, buffer.Length)) > 0)
							data.Write(buffer, 0, count);
						return data.ToArray();
					}
				case ObjectReaderFieldType.Text:
					var text = new StringBuilder();
					string block;
					while (!string.IsNullOrEmpty(block = reader.GetText(81920)))
						text.Append(block);
					return text.ToString();
				default: return reader.GetString();
			}
		}

		public static Dictionary<object, object> ToDictionary(this IObjectReader reader)
		{
			return reader.ToDictionaryAsync().Result;
		}

		/// <summary>
		/// Reads the object the reader stands on (or the first one it reaches) into a dictionary: nested
		/// objects as dictionaries, arrays as lists. An array the reader stands on gives one entry, under
		/// the empty name, holding the list of its items. Like the JSON conversion, it reads one token past the closing one; it
		/// returns null if the reader ends first.
		/// </summary>
		public static async Task<Dictionary<object, object>> ToDictionaryAsync(this IObjectReader reader, CancellationToken cancellationToken = default(CancellationToken))
		{
			while (reader.Token != ObjectReaderToken.ObjectStart && reader.Token != ObjectReaderToken.ArrayStart)
			{
				if (!await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
					return null;
			}

			// A root array has no name to ask its reader for: its one entry goes under the empty name.
			Dictionary<object, object> result;
			if (reader.Token == ObjectReaderToken.ArrayStart)
				result = new Dictionary<object, object> { { string.Empty, await ReadArray(reader, cancellationToken).ConfigureAwait(false) } };
			else
				result = await ReadObject(reader, cancellationToken).ConfigureAwait(false);
			await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
			return result;
		}

		private static async Task<Dictionary<object, object>> ReadObject(IObjectReader reader, CancellationToken cancellationToken)
		{
			var result = new Dictionary<object, object>();
			while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false) && reader.Token != ObjectReaderToken.ObjectEnd)
			{
				var name = reader.GetName() ?? string.Empty;
				result[name] = await ReadItem(reader, cancellationToken).ConfigureAwait(false);
			}
			return result;
		}

		private static async Task<List<object>> ReadArray(IObjectReader reader, CancellationToken cancellationToken)
		{
			var result = new List<object>();
			while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false) && reader.Token != ObjectReaderToken.ArrayEnd)
				result.Add(await ReadItem(reader, cancellationToken).ConfigureAwait(false));
			return result;
		}

		private static async Task<object> ReadItem(IObjectReader reader, CancellationToken cancellationToken)
		{
			switch (reader.Token)
			{
				case ObjectReaderToken.ObjectStart:
					return await ReadObject(reader, cancellationToken).ConfigureAwait(false);
				case ObjectReaderToken.ArrayStart:
					return await ReadArray(reader, cancellationToken).ConfigureAwait(false);
				case ObjectReaderToken.Value:
					return reader.GetValue();
				default:
					return null;
			}
		}
	}
}
