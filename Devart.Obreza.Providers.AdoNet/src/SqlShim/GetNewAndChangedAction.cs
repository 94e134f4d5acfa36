/*
 * Another empty GetChangesActionBase subclass; only its type sets it apart from its siblings.
 */
namespace Devart.Obreza.Providers.AdoNet.SqlShim
{
	public class GetNewAndChangedAction: GetChangesActionBase { }
}
