/*
 * Inherits everything from GetChangesActionBase and declares no members of its own.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    public class GetNewAction : GetChangesActionBase
    {
    }
}
