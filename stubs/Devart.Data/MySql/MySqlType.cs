// Stand-in (not the maker's code): the MySQL type numbers the stand-in reader and parameters report; the numbers are
// those the MySQL connection provider's type table lists.
namespace Devart.Data.MySql
{
	public enum MySqlType
	{
		VarChar = 1,
		Enum = 2,
		Char = 3,
		Set = 4,
		Int = 5,
		TinyInt = 6,
		SmallInt = 7,
		Binary = 8,
		Decimal = 9,
		Double = 10,
		TimeStamp = 11,
		Date = 12,
		Time = 14,
		Year = 15,
		Bit = 16,
		Text = 17,
		MediumInt = 18,
		DateTime = 19,
		Float = 20,
		BigInt = 21
	}
}
