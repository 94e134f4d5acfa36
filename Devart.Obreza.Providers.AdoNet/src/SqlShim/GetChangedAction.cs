/*
 * Adds no members of its own; it carries only the query model and ExcludeUserChanges flag
 * inherited from GetChangesActionBase.
 */
namespace Devart.Obreza.Providers.AdoNet.SqlShim
{
	public class GetChangedAction : GetChangesActionBase { }
}
