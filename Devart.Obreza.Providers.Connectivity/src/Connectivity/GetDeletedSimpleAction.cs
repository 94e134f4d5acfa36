/*
 * Takes only a required table name, tagged with the object:queryable subtype and both refresh
 * attributes.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    public class GetDeletedSimpleAction : IActionBase
    {
        [Required(true)]
        [SubType("object:queryable")]
        [RefreshParameters]
        [RefreshSchema]
        public string Table { get; set; }
    }
}
