/*
 * Classifies an object as None, List or Txn, with None as the default.
 */
namespace Devart.Data.QuickBooksDesktop
{
	internal enum ObjectType
    	{
       		None,
			List,
			Txn
	}
}
