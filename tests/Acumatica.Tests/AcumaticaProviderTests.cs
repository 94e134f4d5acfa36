/*
 * Drives the provider only through the generic Execute entry point, naming each action by string,
 * and checks both what comes back and what the AcumaticaServer ends up holding or logging. The
 * constructor starts a seeded server and creates the provider from client credentials, a refresh
 * token and a joined endpoint string. Dispose tears both down. Run and Command flatten a command's
 * object stream into one dictionary per row. The metadata tests instead read the whole stream with
 * ToDictionaryAsync. Tests that read server.RequestLog can tell a filter sent to the server apart
 * from one the provider applied itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AcumaticaStandIn;
using Devart.Connectivity.Acumatica;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Acumatica.Tests
{
  // One test a job. The provider is created from its type name "acumatica" through AcumaticaProviderService, as the
  // agent's ProviderRegistry registers it; each test runs it against its own stand-in server (stubs/AcumaticaServer).
  public sealed class AcumaticaProviderTests : IDisposable
  {
    private readonly AcumaticaServer server;
    private readonly IProvider provider;

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own server and seed
    /// records, and writes made by Insert, Update or Delete in one test are never seen by another.
    /// </summary>
    public AcumaticaProviderTests()
    {
      server = CustomerServer.Start();

      var manager = new ProvidersManager();
      manager.Register(new AcumaticaProviderService());
      // Endpoint name and version travel as one string joined by "<>", the same form GetEndpoints
      // reports as an id (for example "Default<>22.200.001").
      provider = manager.Create("acumatica", new Dictionary<string, object>
      {
        { "domain", server.BaseUrl },
        { "clientId", "client" },
        { "clientSecret", "secret" },
        { "refreshToken", "refresh" },
        { "endpoint", server.EndpointName + "<>" + server.EndpointVersion }
      });
    }

    /// <summary>
    /// The provider is disposed first, while the server is still running. The cast throws
    /// InvalidCastException if the provider does not implement IDisposable.
    /// </summary>
    public void Dispose()
    {
      ((IDisposable)provider).Dispose();
      server.Dispose();
    }

    /// <summary>
    /// Maps a CustomerID to the server-assigned "id" of its record, which Update and Delete use as
    /// the row key. Single throws unless exactly one record matches.
    /// </summary>
    private string ServerId(string customerId)
    {
      return (string)server.Records("Customer").Single(r => (string)r["CustomerID"]["value"] == customerId)["id"];
    }

    /// <summary>
    /// When parameters are given, they are wrapped as a one-object DictionaryObjectReader. A row
    /// starts at an ObjectStart at depth 1 and is added at the matching ObjectEnd. Only MemberValue
    /// tokens at depth 1 fill it, so tokens at any other depth are skipped.
    /// </summary>
    private async Task<List<Dictionary<object, object>>> Run(string action, Dictionary<string, object> options, Dictionary<object, object> parameters = null)
    {
      IObjectReader reader = await provider.Execute(action, options, parameters == null ? null : new DictionaryObjectReader(parameters), CancellationToken.None, ProviderActionBehaviour.None, false);
      var rows = new List<Dictionary<object, object>>();
      // The rows of a command's result: the objects of the root array, their members by name.
      Dictionary<object, object> row = null;
      // An action that returns no reader yields an empty list instead of throwing.
      while (reader != null && await reader.ReadAsync())
      {
        if (reader.Token == ObjectReaderToken.ObjectStart && reader.Depth == 1)
          row = new Dictionary<object, object>();
        else if (reader.Token == ObjectReaderToken.ObjectEnd && reader.Depth == 1)
          rows.Add(row);
        else if (reader.Token == ObjectReaderToken.MemberValue && reader.Depth == 1)
          row[reader.GetName()] = reader.GetValue();
      }
      return rows;
    }

    private Task<List<Dictionary<object, object>>> Command(string sql, Dictionary<object, object> parameters = null)
    {
      return Run("ExecuteCommand", new Dictionary<string, object> { { "CommandText", sql } }, parameters);
    }

    [Fact]
    public async Task GetObjectsListsObjectsAndFields()
    {
      // The result holds a single top-level value, the list of objects, and each object carries
      // its "name" and, because Fields is true, its "columns".
      IObjectReader reader = await provider.Execute("GetObjects", new Dictionary<string, object> { { "Fields", true } }, null, CancellationToken.None, ProviderActionBehaviour.None, false);
      var objects = ((List<object>)(await reader.ToDictionaryAsync()).Values.Single()).Cast<Dictionary<object, object>>().ToList();

      Dictionary<object, object> customer = objects.Single(o => (string)o["name"] == "Customer");
      var fields = ((List<object>)customer["columns"]).Cast<Dictionary<object, object>>().Select(f => (string)f["name"]).ToList();
      Assert.Contains("CustomerID", fields);
      Assert.Contains("CreditLimit", fields);
      // The attachments object is listed next to the Customer entity itself.
      Assert.Contains(objects, o => (string)o["name"] == "CustomerAttachments");
    }

    // The columns GetObject describes for the named object.
    private async Task<IEnumerable<Dictionary<object, object>>> Columns(string name)
    {
      IObjectReader reader = await provider.Execute("GetObject", new Dictionary<string, object> { { "Name", name } }, null, CancellationToken.None, ProviderActionBehaviour.None, false);
      return ((List<object>)(await reader.ToDictionaryAsync())["columns"]).Cast<Dictionary<object, object>>();
    }

    [Fact]
    public async Task AttachmentsContentNamesItsFileNameColumn()
    {
      // The Content column's properties point at "Name" as the column that holds the file name.
      Dictionary<object, object> content = (await Columns("CustomerAttachments")).Single(c => (string)c["name"] == "Content");
      Assert.Equal("Name", ((Dictionary<object, object>)content["properties"])["fileNameColumn"]);
    }

    [Fact]
    public async Task GetObjectDescribesAnEntityNoteAsText()
    {
      Dictionary<object, object> note = (await Columns("Customer")).Single(c => (string)c["name"] == "Note");
      // Convert.ToInt32 accepts whatever integer type the reader gives back for the enum's number.
      Assert.Equal(ProviderDataType.Text, (ProviderDataType)Convert.ToInt32(note["dataType"]));
    }

    [Fact]
    public async Task FetchSchemaGivesResultColumns()
    {
      // No value is passed for :min; FetchSchema only asks for the result columns, which come back
      // in select-list order.
      IObjectReader reader = await provider.Execute("ExecuteCommand", new Dictionary<string, object> { { "CommandText", "SELECT CustomerID, CreditLimit FROM Customer WHERE CreditLimit > :min" } },
        null, CancellationToken.None, ProviderActionBehaviour.FetchSchema, false);

      Assert.Equal(new[] { "CustomerID", "CreditLimit" }, reader.Schema.Fields.Select(f => f.Name));
    }

    [Fact]
    public async Task GetDeletedSimpleGivesTableColumnsAndNoRows()
    {
      IObjectReader reader = await provider.Execute("GetDeletedSimple", new Dictionary<string, object> { { "Table", "Customer" } }, null, CancellationToken.None, ProviderActionBehaviour.None, false);

      Assert.Contains("CustomerID", reader.Schema.Fields.Select(f => f.Name));
      // The schema is filled in even though the row array is empty.
      Assert.Equal("[]", await reader.ToJsonStringAsync());
    }

    [Fact]
    public async Task SelectSendsSupportedFilterToServer()
    {
      // Of the seeded limits 150, 50 and 20, only C001 passes >= 100. The log shows the comparison
      // sent with the literal as "100M".
      var rows = await Command("SELECT CustomerID, CreditLimit FROM Customer WHERE CreditLimit >= 100");

      Assert.Equal("C001", Assert.Single(rows)["CustomerID"]);
      Assert.Contains(server.RequestLog, r => r.Contains("$filter=CreditLimit ge 100M"));
    }

    [Fact]
    public async Task SelectEvaluatesUnsupportedFilterLocally()
    {
      // LIKE is not sent: all three records are fetched and matched locally. "Acme Supplies" and
      // "Acorn Tools" start with "Ac" and "Baker Brothers" does not, giving C001 and C003. The
      // result is sorted because the order of the rows is not part of what is checked.
      var rows = await Command("SELECT CustomerID FROM Customer WHERE CustomerName LIKE 'Ac%'");

      Assert.Equal(new[] { "C001", "C003" }, rows.Select(r => (string)r["CustomerID"]).OrderBy(x => x));
      Assert.DoesNotContain(server.RequestLog, r => r.Contains("$filter"));
    }

    [Fact]
    public async Task InsertCreatesRecordOnServer()
    {
      // The values cover the fields this insert sends; the new record is then read straight from
      // the server's store.
      await Run("Insert", new Dictionary<string, object> { { "Table", "Customer" } }, new Dictionary<object, object>
      {
        { "CustomerID", "C100" }, { "CustomerName", "New Customer" }, { "CustomerClass", "DEFAULT" },
        { "Status", "Active" }, { "StatementCycleID", "MONTHLY" }, { "CreditLimit", 75.5m }
      });

      JObject record = server.Records("Customer").Single(r => (string)r["CustomerID"]["value"] == "C100");
      Assert.Equal("New Customer", (string)record["CustomerName"]["value"]);
      Assert.Equal(75.5m, (decimal)record["CreditLimit"]["value"]);
    }

    [Fact]
    public async Task UpdateChangesRecordOnServer()
    {
      // Keys names "Id", so the record is found by its server id and only CustomerName is changed.
      await Run("Update", new Dictionary<string, object> { { "Table", "Customer" }, { "Keys", new[] { "Id" } } },
        new Dictionary<object, object> { { "Id", ServerId("C002") }, { "CustomerName", "Baker Bros." } });

      Assert.Equal("Baker Bros.", (string)server.Records("Customer").Single(r => (string)r["CustomerID"]["value"] == "C002")["CustomerName"]["value"]);
    }

    [Fact]
    public async Task DeleteRemovesRecordOnServer()
    {
      // No Keys option is passed; the row is identified by its Id value.
      await Run("Delete", new Dictionary<string, object> { { "Table", "Customer" } }, new Dictionary<object, object> { { "Id", ServerId("C003") } });

      Assert.DoesNotContain(server.Records("Customer"), r => (string)r["CustomerID"]["value"] == "C003");
    }

    [Fact]
    public async Task GetEndpointsProcedureListsServerEndpoints()
    {
      var rows = await Run("GetEndpoints", new Dictionary<string, object>());

      Assert.Equal("Default<>22.200.001", Assert.Single(rows)["id"]);
    }

    [Fact]
    public async Task FilterRejectedByServerComesBackAsAcumaticaException()
    {
      // The server refuses a filter on Balance, and the error may arrive wrapped. The loop walks
      // InnerException until it finds the AcumaticaException.
      var error = await Assert.ThrowsAnyAsync<Exception>(() => Command("SELECT CustomerID FROM Customer WHERE Balance = 5"));

      Exception inner = error;
      while (inner != null && !(inner is AcumaticaException))
        inner = inner.InnerException;
      Assert.NotNull(inner);
      Assert.Contains("Filtering by the field 'Balance'", inner.Message);
    }
  }
}
