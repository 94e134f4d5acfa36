/*
 * Row change kinds; numbering starts at 1, so the default value zero names no member.
 */
namespace Devart.Obreza.ConnectionProviders 
{
	public enum ModificationAction 
	{
		Insert = 1,

		Update,

		Delete,

		Upsert
	}
}
