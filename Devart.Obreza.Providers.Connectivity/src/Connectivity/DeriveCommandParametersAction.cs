/*
 * Holds one required SQL command text as action input, tagged to refresh both schema and
 * parameters.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    [ActionDisplayName("Derive Command Parameters")]
    public class DeriveCommandParametersAction : IActionBase
    {
        [Required(true)]
        [SubType("sql")]
        [RefreshSchema]
        [RefreshParameters]
        public string CommandText { get; set; }
    }
}
