// Stand-in (not the maker's code): the PostgreSQL type numbers the stand-in reader and parameters report.
namespace Devart.Data.PostgreSql
{
	public enum PgSqlType
	{
		Array = 1,
		BigInt,
		Boolean,
		ByteA,
		Char,
		Date,
		Double,
		Int,
		Interval,
		Json,
		Money,
		Numeric,
		Real,
		SmallInt,
		Text,
		Time,
		TimeStamp,
		TimeStampTZ,
		Uuid,
		VarChar,
		Xml
	}
}
