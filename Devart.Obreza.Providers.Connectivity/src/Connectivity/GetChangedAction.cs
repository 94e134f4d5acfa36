/*
 * Declares no members of its own and inherits the query model and flag from GetChangesActionBase.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    public class GetChangedAction : GetChangesActionBase
    {
    }
}
