/*
 * Trigger of the polling-timestamp kind, set up by a table name and a polling interval, both
 * marked as required.
 */
using System.ComponentModel;

namespace Devart.Obreza.Providers
{
  [TriggerInfo("Deleted Record", "GetDeletedSimple", ProviderTriggerType.PollingTimestamp)]
  public class DeletedRecordTrigger : TriggerBase
  {
    private string table;
    private int pollInterval;

    public DeletedRecordTrigger()
    {
    }


    [Required(true)]
    [RefreshSchema]
    [RefreshParameters]
    [SubType("object:queryable")]
    public string Table
    {
      get { return table; }
      set { table = value; }
    }

    /// <summary>
    /// DefaultValue only describes the default to tools and does not set it, so the backing field
    /// starts at 0 until it is assigned.
    /// </summary>
    [DefaultValue(60)]
    [SubType("pollInterval")]
    [Required(true)]
    [Natural]
    public int PollInterval
    {
      get { return pollInterval; }
      set { pollInterval = value; }
    }
  }
}
