namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The type of a value in an object stream, or of a field in its schema. Names the files use for
	/// the same type are aliases of one value; the types that callers tell apart in one switch stay
	/// distinct.
	/// </summary>
	public enum ObjectReaderFieldType
	{
		None = 0,
		String = 1,
		Boolean = 2,
		Byte = 3,
		Int16 = 4,
		Int32 = 5,
		Int64 = 6,
		Float = 7,
		Double = 8,
		Decimal = 9,
		Date = 10,
		DateTime = 11,
		DateTimeOffset = 12,
		Time = 13,
		Guid = 14,
		Bytes = 15,
		// large binary value read in blocks (GetBlob)
		Blob = 16,
		// large text value read in blocks (GetText)
		Text = 17,
		Object = 18,
		Array = 19,
		Unknown = 20,
		AnsiText = 22,
		LongText = 23,
		MediumText = 24,
		ByteArray = 25,
		RawJson = 26,
		RawXml = 27,
		DataTable = 28,
		Error = 29,

		AnsiString = String,
		Bool = Boolean,
		Int8 = Byte,
		Short = Int16,
		Integer = Int32,
		Int = Int32,
		Long = Int64,
		TimeSpan = Time,
		Binary = Bytes,
		BinaryString = Bytes,
		LargeBlob = Blob,
		UnlimitedBinary = Blob,
		LargeText = Text,
		Clob = Text,
		UnlimitedString = Text,
		LobReader = Text,
		Structure = Object,
		Collection = Array
	}
}
