namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The first byte of each token of the binary object stream that <see cref="ObjectBinaryWriter"/>
	/// writes and <see cref="ObjectBinaryReader"/> reads.
	/// </summary>
	public enum ObjectBinaryTokenType : byte
	{
		StartObject = 1,
		EndObject = 2,
		StartArray = 3,
		EndArray = 4,
		PropertyName = 5,
		Null = 6,
		Boolean = 7,
		Byte = 8,
		Int16 = 9,
		Int32 = 10,
		Int64 = 11,
		Float = 12,
		Double = 13,
		Decimal = 14,
		Date = 15,
		DateTime = 16,
		DateTimeOffset = 17,
		TimeSpan = 18,
		Guid = 19,
		String = 20,
		Binary = 21,
		// large values: the Blob or Text token, then blocks, each a BlockLargeData or EndLargeData
		// token with an Int32 length and the bytes; EmptyLargeData ends the value.
		Blob = 22,
		Text = 23,
		BlockLargeData = 24,
		EndLargeData = 25,
		EmptyLargeData = 26
	}
}
