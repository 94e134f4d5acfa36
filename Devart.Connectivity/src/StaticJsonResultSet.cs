/*
 * A result set over JSON records that are already in hand (an information schema listing, or the
 * rows a procedure builds): nothing more is retrieved.
 */
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity
{
  public sealed class StaticJsonResultSet : JsonResultSetBase
  {
    public StaticJsonResultSet(JArray records, FieldInfoCollection fields, int recordsAffected)
      : base(fields, recordsAffected)
    {
      this.records = records;
      count = records.Count;
      position = -1;
    }

    public StaticJsonResultSet(JObject[] records, FieldInfoCollection fields, int recordsAffected)
      : this(new JArray(records), fields, recordsAffected)
    {
    }

    protected override bool Retrieve()
    {
      return false;
    }

    protected override Task<bool> RetrieveAsync(CancellationToken cancellationToken = default)
    {
      return Task.FromResult(false);
    }
  }
}
