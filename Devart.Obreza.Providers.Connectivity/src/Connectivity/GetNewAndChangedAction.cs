/*
 * Inherits the query model and flag from GetChangesActionBase and adds no members.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    public class GetNewAndChangedAction : GetChangesActionBase
    {
    }
}
