/*
 * Defines the command execution action, with a required SQL text and a BypassCache flag, along
 * with an execute procedure action holding two hidden strings and four actions that declare no
 * members.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    [ActionDisplayName("Execute Command")]
    [ActionType(ActionType.Source, ActionType.Lookup, ActionType.Target, ActionType.Import, ActionType.Synchronization)]
    public class ExecuteCommandAction : IActionBase
    {
        [Required(true)]
        [SubType("sql")]
        [RefreshSchema]
        [RefreshParameters]
        public string CommandText { get; set; }

        /// <summary>
        /// Not tagged Required, so it stays at the bool default of false unless set.
        /// </summary>
        public bool BypassCache { get; set; }
    }

    [ActionDisplayName("Execute Procedure")]
    public class InternalExecuteProcedureAction : IActionBase
    {
        [Hidden]
        public string Procedure { get; set; }

        [Hidden]
        public string ResultType { get; set; }
    }

    /// <summary>
    /// Declares no members, like the three classes below it; the type and its display name are all
    /// it carries.
    /// </summary>
    [ActionDisplayName("Get Reserved Words")]
    public class GetReservedWordsAction : IActionBase
    {
    }

    [ActionDisplayName("Get Backup ExcludeColumnsAction")]
    public class GetBackupExcludeColumnsAction : IActionBase
    {
    }

    [ActionDisplayName("GetAccountSpecificColumnsAction")]
    public class GetAccountSpecificColumnsAction : IActionBase
    {
    }

    [ActionDisplayName("Get DataSource Description")]
    public class GetDataSourceDescriptionAction : IActionBase
    {
    }
}
