/*
 * Enumerates the four country editions, each named by a two-letter code.
 */
namespace Devart.Data.QuickBooksDesktop
{
	internal enum CountryEdition
	{
		US,
		CA,
		UK,
		AU
	}
}
