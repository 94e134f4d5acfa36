// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
namespace Devart.Data.Oracle
{
	public enum OracleDbType
	{
		Array = 1, BFile, Blob, Boolean, Char, Clob, Cursor, Date, Double, Float, Integer, IntervalDS, IntervalYM, Long, LongRaw,
		NChar, NClob, NVarChar, Number, Object, Ref, Raw, RowId, Table, TimeStamp, TimeStampLTZ, TimeStampTZ, VarChar, Xml,
		AnyData, Byte, Int16, Int64
	}
}
