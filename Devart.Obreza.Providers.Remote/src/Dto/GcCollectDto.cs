/*
 * Empty message class; an instance carries no data beyond its type.
 */
namespace Devart.Obreza.Providers.Remote.Dto
{
	public class GcCollectDto
	{
	}
}
