/*
 * Empty subclass whose settings come entirely from GetChangesActionBase.
 */
namespace Devart.Obreza.Providers.AdoNet.SqlShim
{
	public class GetNewAction: GetChangesActionBase { }
}
