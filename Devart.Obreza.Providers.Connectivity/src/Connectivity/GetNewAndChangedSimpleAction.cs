/*
 * Takes a required queryable table name and an optional Columns array, which stays null unless
 * set.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    public class GetNewAndChangedSimpleAction : IActionBase
    {
        [Required(true)]
        [SubType("object:queryable")]
        [RefreshParameters]
        [RefreshSchema]
        public string Table { get; set; }

        public string[] Columns { get; set; }
    }
}
