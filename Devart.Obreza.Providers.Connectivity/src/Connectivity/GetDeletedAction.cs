/*
 * Takes a required table name and an ExcludeUserChanges flag, the same flag GetChangesActionBase
 * has, without deriving from it.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    public class GetDeletedAction : IActionBase
    {
        [Required(true)]
        [RefreshSchema]
        public string Table { get; set; }

        public bool ExcludeUserChanges { get; set; }
    }
}
