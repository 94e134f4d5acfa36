/*
 * Marks whether a filter node is a single condition or a group.
 */
namespace Devart.Obreza.ConnectionProviders 
{
	public enum FilterType 
	{
		Condition,
		Group
	}
}
