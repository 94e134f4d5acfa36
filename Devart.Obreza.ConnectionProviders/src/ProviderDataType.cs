// These types has different names in ADO.NET providers:
// DBDATE = DATE (OracleDbType.Date, FbDbType.Date)
// DBTIME = TIME (OracleDbType.IntervalDS)
// DBTIMESTAMP = TIMESTAMP (OracleDbType.TimestampTZ et c.)
// CY = MONEY (SqlDbType.Money)
// I1 = SBYTE, TINYINT
// I2 = SHORT 
// I4 = INT
// I8 = LONG
// UI1, UI2, UI4 ... are self-descriptive
// DATE = System.DateTime
// NUMERIC = Decimal in Entity framework only
// BYTES = none in Entity framework
// "BOOL (VARIANT_BOOL), BYTES, DECIMAL, FILETIME, GUID, IMAGE, NTEXT, NUMERIC, R4, R8, STR (CHAR not supported any more), TEXT, VARIANT, WSTR" 
// are consistent with OLE DB types

namespace Devart.Obreza.ConnectionProviders 	
{
	public enum ProviderDataType 
	{
		DT_AUTO = 0,

		DT_BYTES = 1,

		DT_BOOL = 2,

		DT_DBDATE = 3,

		DT_DBTIMESTAMP = 4,

		DT_DECIMAL = 5,

		DT_R8 = 6,

		DT_GUID = 7,

		DT_I1 = 8,

		DT_I2 = 9,

		DT_I4 = 10,

		DT_I8 = 11,

		DT_R4 = 12,

		DT_WSTR = 13,

		DT_DBTIME = 14,

		DT_UI1 = 15,

		DT_UI2 = 16,

		DT_UI4 = 17,

		DT_UI8 = 18,

		DT_CY = 19,

		DT_DATE = 20,

		DT_FILETIME = 21,

		DT_STR = 22,

		DT_NUMERIC = 23,

		DT_DBTIME2 = 24,

		DT_DBTIMESTAMPOFFSET = 25,

		DT_IMAGE = 26,

		DT_TEXT = 27,

		DT_NTEXT = 28,

		DT_DBTIMESTAMP2 = 29,

		// The names the providers and SQL generators use for their own types; each keeps its own value,
		// so the switches and type maps that tell them apart stay valid.
		AnsiString = 30,
		AnsiStringFixedLength = 31,
		AnsiStringLong = 32,
		BCD = 33,
		BStr = 34,
		BigInt = 35,
		BigIntUnsigned = 36,
		Binary = 37,
		Bit = 38,
		Blob = 39,
		Boolean = 40,
		Byte = 41,
		ByteArray = 42,
		Bytes = 43,
		Char = 44,
		Counter = 45,
		Currency = 46,
		DBDate = 47,
		DBDateTime = 48,
		DBTimeStamp = 49,
		Date = 50,
		DateTime = 51,
		DateTime2 = 52,
		DateTimeOffset = 53,
		DateTimeStamp = 54,
		Decimal = 55,
		Double = 56,
		Empty = 57,
		Enum = 58,
		FileTime = 59,
		Filestream = 60,
		FixedString = 61,
		Float = 62,
		FmtBCD = 63,
		Guid = 64,
		HierarchyId = 65,
		Image = 66,
		Int = 67,
		Int16 = 68,
		Int32 = 69,
		Int64 = 70,
		Int8 = 71,
		IntUnsigned = 72,
		Integer = 73,
		Interval = 74,
		Json = 75,
		Long = 76,
		LongBinary = 77,
		LongChar = 78,
		LongNVarChar = 79,
		LongText = 80,
		LongVarBinary = 81,
		LongVarChar = 82,
		LongVarWChar = 83,
		MediumText = 84,
		Memo = 85,
		Money = 86,
		NChar = 87,
		NText = 88,
		NVarChar = 89,
		Null = 90,
		Numeric = 91,
		Object = 92,
		Real = 93,
		RowVersion = 94,
		SByte = 95,
		ShortDate = 96,
		ShortText = 97,
		Single = 98,
		SmallDateTime = 99,
		SmallInt = 100,
		SmallIntUnsigned = 101,
		SmallMoney = 102,
		SmallTime = 103,
		String = 104,
		StringFixedLength = 105,
		StringLong = 106,
		Text = 107,
		Time = 108,
		TimeOfDay = 109,
		TimeSpan = 110,
		TimeStamp = 111,
		TimeStampWithTimeZone = 112,
		TimeUUID = 113,
		Timestamp = 114,
		TinyInt = 115,
		TinyIntUnsigned = 116,
		UInt16 = 117,
		UInt32 = 118,
		UInt64 = 119,
		UInt8 = 120,
		Undefined = 121,
		Unknown = 122,
		VarBinary = 123,
		VarChar = 124,
		VarChar2 = 125,
		VarNumeric = 126,
		Variant = 127,
		WChar = 128,
		WMemo = 129,
		WString = 130,
		WText = 131,
		WVarChar = 132,
		WideString = 133,
		Xml = 134,
	}
}
