using System.Linq;

namespace Devart.Obreza.ConnectionProviders.AdoNet
{
	public static class ObjectDtoExtensions
	{
		/// <summary>
		/// The names of the object's primary key columns.
		/// </summary>
		public static string[] GetPrimaryKeyNames(this ObjectDto table)
		{
			return (table.Columns ?? new FieldDto[0]).Where(c => c.PrimaryKey).Select(c => c.Name).ToArray();
		}
	}
}
