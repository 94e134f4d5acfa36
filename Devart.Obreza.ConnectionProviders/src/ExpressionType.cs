/*
 * Kinds of operand an expression can be built from.
 */
namespace Devart.Obreza.ConnectionProviders 
{
	public enum ExpressionType 
	{
		Column,
		Function,
		Constant,
		Parameter
	}
}
