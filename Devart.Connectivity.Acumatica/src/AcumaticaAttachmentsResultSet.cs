/*
 * Turns an attachments query into one row per attached file and serves each file's bytes as a
 * column value. ExtractRecords flattens each parent record's "files" array into rows tagged with
 * the parent's id. Before the base class prepares each row, the sync and async Prepare methods
 * download the URL held in the content field into currentContent, which GetValue and IsDBNull then
 * read. The "Name" column is cut down to the part after the last backslash.
 */
using Devart.Connectivity.RestClient;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace Devart.Connectivity.Acumatica
{
  internal class AcumaticaAttachmentsResultSet: AcumaticaResultSet
  {
    private readonly AcumaticaMetadataField contentField;
    private byte[] currentContent;

    internal AcumaticaAttachmentsResultSet(AcumaticaService nativeService, AcumaticaMetadataObject mdObject,
      FieldInfoCollection fields, AcumaticaQuery query, IParameters parameters):
      base(nativeService, mdObject, fields, query, parameters)
    {
      // Stays null when no metadata field has NativeType 14; every content branch below then falls
      // through to the base behaviour.
      contentField = metadataFields.FirstOrDefault(x => x.NativeType == 14);
    }

    public override bool IsDBNull(int i)
    {
      // The content column's nullness comes from the downloaded bytes, not from the raw record,
      // which holds only the URL.
      if (string.Equals(FieldsInfo[i].Name, contentField?.Name, System.StringComparison.OrdinalIgnoreCase))
        return GetValue(i) == null;

      return base.IsDBNull(i);
    }

    public override object GetValue(int i)
    {
      if (string.Equals(FieldsInfo[i].Name, contentField?.Name, System.StringComparison.OrdinalIgnoreCase))
        return currentContent;

      else if (FieldsInfo[i].Name == "Name")
      {
        string value = GetString(i);
        // If there is no backslash, LastIndexOf returns -1 and Substring(0) keeps the whole value;
        // "a\\b\\c.txt" becomes "c.txt".
        if (value != null)
          value = value.Substring(value.LastIndexOf('\\') + 1);

        return value;
      }
      else
        return base.GetValue(i);
    }

    protected override JArray ExtractRecords(JToken queryResponse)
    {
      var attachmentsResp = base.ExtractRecords(queryResponse);
      JArray result = new JArray();
      if (attachmentsResp != null)
      {
        foreach (JToken attachment in attachmentsResp)
        {
          var id = attachment["id"];
          var files = attachment["files"];
          if (files != null)
          {
            foreach (JToken field in files)
            {
              // Mutates the file token in place so each flattened row still carries the id of the
              // attachment record it came from.
              field["parentId"] = id;
              result.Add(field);
            }
          }
        }
      }

      return result;
    }

    protected override JObject PrepareCurrentRecord(JObject currentRecord)

    {
      if (contentField != null)
      {
        // currentContent is replaced on every row, and a missing URL resets it to null so the
        // previous row's bytes are not returned again.
        var url = (string)currentRecord[contentField.ApiName];
        if (url != null)
          currentContent = nativeService.DownloadUrl(url);
        else currentContent = null;
      }

      return base.PrepareCurrentRecord(currentRecord);
    }

    protected override async Task<JObject> PrepareCurrentRecordAsync(JObject currentRecord,
      CancellationToken cancellationToken = default(CancellationToken))
    {
      if (contentField != null)
      {
        var url = (string)currentRecord[contentField.ApiName];
        if (url != null)
          currentContent = await nativeService.DownloadFileAsync(url, cancellationToken).ConfigureAwait(false);
        else currentContent = null;
      }

      return await base.PrepareCurrentRecordAsync(currentRecord, cancellationToken).ConfigureAwait(false);
    }
  }
}
