/*
 * Serves as the shared base for the changed, new, and new-and-changed actions, holding a required
 * query model and an ExcludeUserChanges flag.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    using Devart.Obreza.ConnectionProviders;

    public class GetChangesActionBase : IActionBase
    {
        [Required(true)]
        [RefreshSchema]
        [RefreshParameters]
        public QueryModelDto QueryModel { get; set; }

        public bool ExcludeUserChanges { get; set; }
    }
}
