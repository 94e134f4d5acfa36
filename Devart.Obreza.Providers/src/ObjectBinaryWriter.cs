/*
 * Serializes values as tokens of the binary object stream. Each public method writes one token
 * byte through WriteToken and then, for value tokens, the value's bytes through WriteRawInt32,
 * WriteRawInt64 or WriteText, which build little-endian order by shifting rather than from the
 * machine's byte order. The class keeps no state, so the caller owns the token order: start and
 * end pairs for objects and arrays, a name before each value inside an object, and, for large
 * values, BeginLargeData, then the blocks, then an ending token. Nothing is buffered here; each
 * byte goes straight to the given stream.
 */
using System;
using System.IO;
using System.Text;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Writes the tokens of the binary object stream that <see cref="ObjectBinaryReader"/> reads:
	/// a token byte, then the value in little-endian order; strings, names and byte arrays with an
	/// Int32 length before them.
	/// </summary>
	public static class ObjectBinaryWriter
	{
		public static void WriteStartObject(Stream stream) => WriteToken(stream, ObjectBinaryTokenType.StartObject);

		public static void WriteEndObject(Stream stream) => WriteToken(stream, ObjectBinaryTokenType.EndObject);

		public static void WriteStartArray(Stream stream) => WriteToken(stream, ObjectBinaryTokenType.StartArray);

		public static void WriteEndArray(Stream stream) => WriteToken(stream, ObjectBinaryTokenType.EndArray);

		public static void WriteNull(Stream stream) => WriteToken(stream, ObjectBinaryTokenType.Null);

		public static void WritePropertyName(Stream stream, string name)
		{
			WriteToken(stream, ObjectBinaryTokenType.PropertyName);
			// A null name is written as an empty name with length 0, not as a Null token, so a
			// PropertyName token is always followed by text.
			WriteText(stream, name ?? string.Empty);
		}

		public static void WriteBoolean(Stream stream, bool value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Boolean);
			// One byte, 1 for true and 0 for false.
			stream.WriteByte(value ? (byte)1 : (byte)0);
		}

		public static void WriteByte(Stream stream, byte value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Byte);
			stream.WriteByte(value);
		}

		public static void WriteInt16(Stream stream, short value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Int16);
			// Low byte first: -2 (0xFFFE) is written as FE FF.
			stream.WriteByte((byte)value);
			stream.WriteByte((byte)(value >> 8));
		}

		public static void WriteInt32(Stream stream, int value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Int32);
			WriteRawInt32(stream, value);
		}

		public static void WriteInt64(Stream stream, long value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Int64);
			WriteRawInt64(stream, value);
		}

		public static void WriteFloat(Stream stream, float value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Float);
			// The float's 32 bits are taken as an Int32 on this machine and then written
			// little-endian by shifts, like any Int32.
			WriteRawInt32(stream, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
		}

		public static void WriteDouble(Stream stream, double value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Double);
			WriteRawInt64(stream, BitConverter.DoubleToInt64Bits(value));
		}

		public static void WriteDecimal(Stream stream, decimal value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Decimal);
			// decimal.GetBits gives four Int32s (low, middle and high parts, then sign and scale),
			// so the value takes 16 bytes after the token.
			foreach (var part in decimal.GetBits(value))
				WriteRawInt32(stream, part);
		}

		public static void WriteDate(Stream stream, DateTime value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Date);
			// ToBinary keeps the DateTime's Kind with its ticks. Date and DateTime are written
			// alike and differ only in their token byte.
			WriteRawInt64(stream, value.ToBinary());
		}

		public static void WriteDateTime(Stream stream, DateTime value)
		{
			WriteToken(stream, ObjectBinaryTokenType.DateTime);
			WriteRawInt64(stream, value.ToBinary());
		}

		public static void WriteDateTimeOffset(Stream stream, DateTimeOffset value)
		{
			WriteToken(stream, ObjectBinaryTokenType.DateTimeOffset);
			// The ticks are the clock time at the offset. The offset's ticks follow so the instant
			// can be rebuilt: 16 bytes in all.
			WriteRawInt64(stream, value.Ticks);
			WriteRawInt64(stream, value.Offset.Ticks);
		}

		public static void WriteTimeSpan(Stream stream, TimeSpan value)
		{
			WriteToken(stream, ObjectBinaryTokenType.TimeSpan);
			WriteRawInt64(stream, value.Ticks);
		}

		public static void WriteGuid(Stream stream, Guid value)
		{
			WriteToken(stream, ObjectBinaryTokenType.Guid);
			// ToByteArray gives 16 bytes, so no length is written.
			stream.Write(value.ToByteArray(), 0, 16);
		}

		public static void WriteString(Stream stream, string value)
		{
			if (value == null)
			{
				// A null string takes one byte, the Null token, with no length after it.
				WriteNull(stream);
				return;
			}
			WriteToken(stream, ObjectBinaryTokenType.String);
			WriteText(stream, value);
		}

		public static void WriteBytes(Stream stream, byte[] value)
		{
			if (value == null)
			{
				WriteNull(stream);
				return;
			}
			WriteToken(stream, ObjectBinaryTokenType.Binary);
			// An empty array is written as the token and four zero bytes.
			WriteRawInt32(stream, value.Length);
			stream.Write(value, 0, value.Length);
		}

		/// <summary>
		/// Starts a large value: a blob (<paramref name="isBlob"/>) or a text; its blocks follow.
		/// </summary>
		public static void BeginLargeData(Stream stream, bool isBlob)
		{
			WriteToken(stream, isBlob ? ObjectBinaryTokenType.Blob : ObjectBinaryTokenType.Text);
		}

		/// <summary>
		/// Starts a block of <paramref name="length"/> bytes of a large value; the caller writes the bytes.
		/// </summary>
		public static void BlockLargeData(Stream stream, int length)
		{
			WriteToken(stream, ObjectBinaryTokenType.BlockLargeData);
			// Only the length goes here. The block is complete only once the caller writes exactly
			// length bytes after it.
			WriteRawInt32(stream, length);
		}

		/// <summary>
		/// Starts the last block of <paramref name="length"/> bytes of a large value; the caller writes the bytes.
		/// </summary>
		public static void EndLargeData(Stream stream, int length)
		{
			WriteToken(stream, ObjectBinaryTokenType.EndLargeData);
			WriteRawInt32(stream, length);
		}

		/// <summary>
		/// Ends a large value with no more bytes.
		/// </summary>
		public static void EmptyLargeData(Stream stream)
		{
			WriteToken(stream, ObjectBinaryTokenType.EmptyLargeData);
		}

		private static void WriteToken(Stream stream, ObjectBinaryTokenType token)
		{
			stream.WriteByte((byte)token);
		}

		private static void WriteText(Stream stream, string value)
		{
			// The length counts UTF-8 bytes, not characters: "é" gives a length of 2.
			var bytes = Encoding.UTF8.GetBytes(value);
			WriteRawInt32(stream, bytes.Length);
			stream.Write(bytes, 0, bytes.Length);
		}

		private static void WriteRawInt32(Stream stream, int value)
		{
			// Each shift and byte cast keeps 8 bits, lowest first: 0x01020304 is written as 04 03
			// 02 01.
			stream.WriteByte((byte)value);
			stream.WriteByte((byte)(value >> 8));
			stream.WriteByte((byte)(value >> 16));
			stream.WriteByte((byte)(value >> 24));
		}

		private static void WriteRawInt64(Stream stream, long value)
		{
			// Low half first, then high, so the whole Int64 is little-endian: 1L << 32 is written
			// as 00 00 00 00 01 00 00 00.
			WriteRawInt32(stream, (int)value);
			WriteRawInt32(stream, (int)(value >> 32));
		}
	}
}
