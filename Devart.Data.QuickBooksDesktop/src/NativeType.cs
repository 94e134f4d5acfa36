/*
 * Enumerates the field value types, numbered 1 to 14, covering text, dates, numbers, amounts,
 * references, attributes, arrays and enums.
 */
namespace Devart.Data.QuickBooksDesktop
{
	internal enum NativeType
	{
		String = 1,
		Boolean = 2,
		Date = 3,
		Datetime = 4,
		Integer = 5,
		Decimal = 6,
		Amount = 7,
		Price = 8,
		Percent = 9,
		Quantity = 10,
		Reference = 11,
		Attr = 12,
		Array = 13,
		Enum = 14
	}
}
