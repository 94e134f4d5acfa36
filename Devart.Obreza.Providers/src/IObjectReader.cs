using System;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// A forward-only reader over a tree of objects, arrays and typed values: the stream that every
	/// provider action takes as input and gives as result.
	/// </summary>
	public interface IObjectReader : IDisposable
	{
		ObjectReaderType RootType { get; }

		ObjectReaderToken Token { get; }

		ObjectReaderFieldType Type { get; }

		int Depth { get; }

		ObjectReaderSchema Schema { get; }

		ObjectReaderProperties Properties { get; }

		bool Read();

		Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken));

		string GetName();

		ObjectReaderField GetField();

		string GetString();

		short GetInt16();

		int GetInt32();

		long GetInt64();

		bool GetBoolean();

		DateTime GetDateTime();

		byte GetByte();

		byte[] GetBytes();

		decimal GetDecimal();

		double GetDouble();

		float GetFloat();

		Guid GetGuid();

		DateTimeOffset GetDateTimeOffset();

		TimeSpan GetTimeSpan();

		Task<int> GetBlobAsync(byte[] buffer, int offset, int length);

		int GetBlob(byte[] buffer, int offset, int length);

		Task<string> GetTextAsync(int length);

		string GetText(int blockSize);
	}
}
