/*
 * Enumerates ten line kinds, including expense, deposit, sales, group, discount, subtotal and
 * journal entry lines.
 */
namespace Devart.Data.QuickBooksDesktop
{
	internal enum LineType
	{
		ItemBasedExpenseLine,
		AccountBasedExpenseLine,
		LineLinkedTxn,
		DepositLine,
		SalesItemLine,
		GroupLine,
		DescriptionOnlyLine,
		DiscountLine,
		SubTotalLine,
		JournalEntryLine
	}
}
