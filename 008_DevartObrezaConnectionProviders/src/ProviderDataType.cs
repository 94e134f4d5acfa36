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
	}
}
