/*
 * Logical operators for combining conditions, including exclusive or.
 */
namespace Devart.Obreza.ConnectionProviders 
{
	public enum GroupOperator 
	{
		And,
		Or,
		Xor
	}
}
