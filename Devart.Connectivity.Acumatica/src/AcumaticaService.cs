/*
 * Acts as the connector's central service. CreateSqlOperation routes each parsed SQL node type to
 * the matching Acumatica operation class and leaves other types to the base class. Those
 * operations call back into Execute or ExecuteAsync, which format the query's URL and body from
 * the bound parameters and send them through the client's FailoverExecute. The remaining methods
 * forward directly to the client for endpoints, refresh tokens, object descriptions and file
 * downloads. The client and the metadata are built by factory overrides, the client from Options.
 */
using System;
using System.IO;
using Devart.Connectivity.RestClient;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica {
  public class AcumaticaService: SqlConnectorService<AcumaticaClient, AcumaticaConnectorOptions> {

    /// <summary>
    /// Character limit for the formatted full URL; a longer URL is replaced by the query's short
    /// URI form.
    /// </summary>
    private const int UrlParamsMaxLength = 1800;

    public AcumaticaService(AcumaticaConnectorOptions options): base(options)  {
    }

    /// <summary>
    /// Union and Select both map to AcumaticaSelectOperation and are the only cases that receive
    /// bypassCache; the DML and procedure operations ignore it.
    /// </summary>
    public override ISqlOperation CreateSqlOperation(SqlNode statement, bool bypassCache = false) {
      switch (statement.Type) {
        case SqlNodeType.Union:
          return new AcumaticaSelectOperation(this, (SqlUnion) statement, bypassCache);
        case SqlNodeType.Select:
          return new AcumaticaSelectOperation(this, (SqlSelect) statement, bypassCache);
        case SqlNodeType.Insert:
          return new AcumaticaInsertOperation(this, (SqlInsert) statement);
        case SqlNodeType.Update:
          return new AcumaticaUpdateOperation(this, (SqlUpdate) statement);
        case SqlNodeType.Delete:
          return new AcumaticaDeleteOperation(this, (SqlDelete) statement);
        case SqlNodeType.StoredProcedure:
          return new AcumaticaProcedureCallOperation(this, (SqlStoredProcedure) statement);
        default:
          return base.CreateSqlOperation(statement, bypassCache);
      }
    }

    protected override AcumaticaClient CreateConnectorClient() {
      return new AcumaticaClient(Options);
    }

    protected override IServiceMetadata CreateMetadata(IMetadataStore store) {
      return new AcumaticaMetadata(this, store);
    }

    internal JToken Execute(AcumaticaQuery query, IParameters parameters = null)
    {
      // Example: a 2,000-character full URL exceeds 1,800, so ShortUri is formatted with the same
      // parameters; a URL of exactly 1,800 keeps the full form because the test is strictly
      // greater.
      string url = (string)query.FullUri.Format(parameters);
      if (url.Length > UrlParamsMaxLength)
        url = (string)query.ShortUri.Format(parameters);
      // Attachment queries format their body as a Stream, which is sent as-is and disposed once
      // the request returns.
      if (query is AcumaticaAttachmentsQuery) {
        using (Stream body = (Stream)query.Format(parameters)) {
          return Client.FailoverExecute(url, query.WebRequestMethod, query, query.Headers, body, query.ContentType);
        }
      }
      else {
        // Other queries format to a string, and this runs before the MustReturnNothing check even
        // when no request follows.
        string body = (string)query.Format(parameters);
        // Returns null without contacting the service at all.
        if (query.MustReturnNothing)
          return null;
        // A null or empty body sends a null content stream rather than an empty one.
        if (!string.IsNullOrEmpty(body)) {
          // The data stream built from the body is disposed after FailoverExecute returns.
          using (Stream strData = Client.CreateDataStream(body)) {
            return Client.FailoverExecute(url, query.WebRequestMethod, query, query.Headers, strData, query.ContentType);
          }
        }
        return Client.FailoverExecute(url, query.WebRequestMethod, query, query.Headers, null, query.ContentType);
      }
    }

    public JToken GetEndpoints() {
      return Client.GetEndpoints();
    }

    public string GetRefreshToken(string code, string redirectUri) {
      return Client.GetRefreshToken(code, redirectUri);
    }

    internal JToken DescribeObjects() {
      return Client.DescribeObjects();
    }

    public byte[] DownloadUrl(string fileId) {
      return Client.DownloadFile(fileId);
    }

    #region async methods

    /// <summary>
    /// Follows Execute step for step; because each await sits inside its using block, the body
    /// stream stays open until the request completes.
    /// </summary>
    internal async Task<JToken> ExecuteAsync(AcumaticaQuery query, IParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
    {
      string url = (string)query.FullUri.Format(parameters);
      if (url.Length > UrlParamsMaxLength)
        url = (string)query.ShortUri.Format(parameters);
      if (query is AcumaticaAttachmentsQuery) {
        using (Stream body = (Stream)query.Format(parameters)) {
          return await Client.FailoverExecuteAsync(url, query.WebRequestMethod, query, query.Headers, body, query.ContentType, cancellationToken).ConfigureAwait(false);
        }
      }
      else {
        string body = (string)query.Format(parameters);
        if (query.MustReturnNothing)
          return null;
        if (!string.IsNullOrEmpty(body)) {
          using (Stream strData = Client.CreateDataStream(body)) {
            return await Client.FailoverExecuteAsync(url, query.WebRequestMethod, query, query.Headers, strData, query.ContentType, cancellationToken).ConfigureAwait(false);
          }
        }
        return await Client.FailoverExecuteAsync(url, query.WebRequestMethod, query, query.Headers, null, query.ContentType, cancellationToken).ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Returns the client's task directly without awaiting it here.
    /// </summary>
    public Task<JToken> GetEndpointsAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      return Client.GetEndpointsAsync(cancellationToken);
    }

    public Task<string> GetRefreshTokenAsync(string code, string redirectUri, CancellationToken cancellationToken = default(CancellationToken))
    {
      return Client.GetRefreshTokenAsync(code, redirectUri, cancellationToken);
    }

    /// <summary>
    /// Unlike the other async wrappers, this one awaits the client call, but it yields the same
    /// byte array.
    /// </summary>
    internal async Task<byte[]> DownloadFileAsync(string fileId, CancellationToken cancellationToken = default(CancellationToken))
    {
      return await Client.DownloadFileAsync(fileId, cancellationToken).ConfigureAwait(false);
    }

    #endregion
  }
}
