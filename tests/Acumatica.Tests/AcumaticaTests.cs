using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AcumaticaStandIn;
using Devart.Connectivity;
using Devart.Connectivity.Acumatica;
using Devart.Connectivity.Sql;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Acumatica.Tests
{
  // Each test starts its own stand-in server (stubs/AcumaticaServer) and signs in through the connector.
  public sealed class AcumaticaTests : IDisposable
  {
    private readonly AcumaticaServer server;
    private readonly AcumaticaService service;

    public AcumaticaTests()
    {
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();

      server = new AcumaticaServer("http://127.0.0.1:" + port + "/", "client", "secret", "refresh");
      server.Define("Customer", new[] { "CustomerID" }, new[] { "Balance" },
        ("CustomerID", "StringValue"), ("CustomerName", "StringValue"), ("CustomerClass", "StringValue"),
        ("Status", "StringValue"), ("StatementCycleID", "StringValue"), ("CreditLimit", "DecimalValue"),
        ("Balance", "DecimalValue"), ("LastModifiedDateTime", "DateTimeValue"));
      server.Start();
      server.Save("Customer", Customer("C001", "Acme Supplies", 150m));
      server.Save("Customer", Customer("C002", "Baker Brothers", 50m));
      server.Save("Customer", Customer("C003", "Acorn Tools", 20m));

      var options = new AcumaticaConnectorOptions
      {
        BaseUrl = server.BaseUrl,
        EndpointName = server.EndpointName,
        EndpointVersion = server.EndpointVersion,
        AuthenticationOptions = new AcumaticaAuthenticationOptions { ClientId = "client", ClientSecret = "secret", RefreshToken = "refresh" }
      };
      service = new AcumaticaService(options);
      service.Login();
    }

    public void Dispose()
    {
      service.Dispose();
      server.Dispose();
    }

    private static JObject Customer(string id, string name, decimal creditLimit)
    {
      return new JObject
      {
        ["CustomerID"] = new JObject { ["value"] = id },
        ["CustomerName"] = new JObject { ["value"] = name },
        ["CreditLimit"] = new JObject { ["value"] = creditLimit }
      };
    }

    private List<object[]> Query(string sql, Parameters parameters = null)
    {
      parameters = parameters ?? new Parameters();
      var rows = new List<object[]>();
      using (ISqlOperation operation = service.CreateSqlOperation(sql, parameters))
      using (IResultSet result = operation.Execute(parameters))
      {
        while (result.Read())
        {
          var row = new object[result.FieldCount];
          result.GetValues(row);
          rows.Add(row);
        }
      }
      return rows;
    }

    private int Execute(string sql, Parameters parameters)
    {
      using (ISqlOperation operation = service.CreateSqlOperation(sql, parameters))
      using (IResultSet result = operation.Execute(parameters))
        return result.RecordsAffected;
    }

    private string ServerId(string customerId)
    {
      return (string)server.Records("Customer").Single(r => (string)r["CustomerID"]["value"] == customerId)["id"];
    }

    [Fact]
    public void ListsObjectsAndTheirFields()
    {
      IMetadataObject customer = service.Metadata.GetObjects().Single(o => o.Name == "Customer");

      string[] fields = customer.Fields.Select(f => f.Name).ToArray();
      Assert.Contains("Id", fields);
      Assert.Contains("CustomerID", fields);
      Assert.Contains("CreditLimit", fields);
      Assert.Contains("LastModifiedDateTime", fields);
      Assert.Contains(service.Metadata.GetObjects(), o => o.Name == "CustomerAttachments");
    }

    [Fact]
    public void SelectSendsSupportedFilterToServer()
    {
      List<object[]> rows = Query("SELECT CustomerID, CreditLimit FROM Customer WHERE CreditLimit >= 100");

      Assert.Equal("C001", Assert.Single(rows)[0]);
      Assert.Contains(server.RequestLog, r => r.Contains("$filter=CreditLimit ge 100M"));
    }

    [Fact]
    public void SelectEvaluatesUnsupportedFilterLocally()
    {
      List<object[]> rows = Query("SELECT CustomerID FROM Customer WHERE CustomerName LIKE 'Ac%'");

      Assert.Equal(new[] { "C001", "C003" }, rows.Select(r => (string)r[0]).OrderBy(x => x));
      Assert.DoesNotContain(server.RequestLog, r => r.Contains("$filter"));
    }

    [Fact]
    public void InsertCreatesRecordOnServer()
    {
      var parameters = new Parameters();
      parameters.Add("id", System.Data.DbType.String, "C100");
      parameters.Add("name", System.Data.DbType.String, "New Customer");
      parameters.Add("limit", System.Data.DbType.Decimal, 75.5m);

      Execute("INSERT INTO Customer (CustomerID, CustomerName, CustomerClass, Status, StatementCycleID, CreditLimit) VALUES (:id, :name, 'DEFAULT', 'Active', 'MONTHLY', :limit)", parameters);

      JObject record = server.Records("Customer").Single(r => (string)r["CustomerID"]["value"] == "C100");
      Assert.Equal("New Customer", (string)record["CustomerName"]["value"]);
      Assert.Equal(75.5m, (decimal)record["CreditLimit"]["value"]);
    }

    [Fact]
    public void UpdateChangesRecordOnServer()
    {
      var parameters = new Parameters();
      parameters.Add("id", System.Data.DbType.String, ServerId("C002"));
      parameters.Add("name", System.Data.DbType.String, "Baker Bros.");

      int affected = Execute("UPDATE Customer SET CustomerName = :name WHERE Id = :id", parameters);

      Assert.Equal(1, affected);
      Assert.Equal("Baker Bros.", (string)server.Records("Customer").Single(r => (string)r["CustomerID"]["value"] == "C002")["CustomerName"]["value"]);
    }

    [Fact]
    public void DeleteRemovesRecordOnServer()
    {
      var parameters = new Parameters();
      parameters.Add("id", System.Data.DbType.String, ServerId("C003"));

      int affected = Execute("DELETE FROM Customer WHERE Id = :id", parameters);

      Assert.Equal(1, affected);
      Assert.DoesNotContain(server.Records("Customer"), r => (string)r["CustomerID"]["value"] == "C003");
    }

    [Fact]
    public void GetEndpointsProcedureListsServerEndpoints()
    {
      List<object[]> rows = Query("CALL GetEndpoints()");

      Assert.Equal("Default<>22.200.001", Assert.Single(rows)[0]);
    }

    [Fact]
    public void FilterRejectedByServerComesBackAsAcumaticaException()
    {
      var error = Assert.ThrowsAny<Exception>(() => Query("SELECT CustomerID FROM Customer WHERE Balance = 5"));

      Assert.IsType<AcumaticaException>(error);
      Assert.Contains("Filtering by the field 'Balance'", error.Message);
    }

    [Fact]
    public void UpdateOfMissingRecordAffectsNoRows()
    {
      var parameters = new Parameters();
      parameters.Add("id", System.Data.DbType.String, Guid.NewGuid().ToString());
      parameters.Add("name", System.Data.DbType.String, "Nobody");

      Assert.Equal(0, Execute("UPDATE Customer SET CustomerName = :name WHERE Id = :id", parameters));
    }

    [Fact]
    public void SelectReadsEveryPage()
    {
      for (int i = 0; i < 501; i++)
        server.Save("Customer", Customer("P" + i.ToString("D3"), "Paged", 1000m + i));

      List<object[]> rows = Query("SELECT CustomerID FROM Customer WHERE CreditLimit >= 1000");

      Assert.Equal(501, rows.Select(r => (string)r[0]).Distinct().Count());
      Assert.Contains(server.RequestLog, r => r.Contains("$skip=500"));
    }

    [Fact]
    public void AttachmentIsUploadedAndReadBack()
    {
      var parameters = new Parameters();
      parameters.Add("parent", System.Data.DbType.String, ServerId("C001"));
      parameters.Add("content", System.Data.DbType.Binary, new byte[] { 1, 2, 3 });

      Execute("INSERT INTO CustomerAttachments (ParentId, Name, Content) VALUES (:parent, 'terms.txt', :content)", parameters);
      List<object[]> rows = Query("SELECT Name, Content FROM CustomerAttachments WHERE ParentId = :parent", parameters);

      object[] row = Assert.Single(rows);
      Assert.Equal("terms.txt", row[0]);
      Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])row[1]);
    }

    [Fact]
    public void RefusedSignInComesBackAsAcumaticaException()
    {
      var options = new AcumaticaConnectorOptions
      {
        BaseUrl = server.BaseUrl,
        EndpointName = server.EndpointName,
        EndpointVersion = server.EndpointVersion,
        AuthenticationOptions = new AcumaticaAuthenticationOptions { ClientId = "client", ClientSecret = "wrong", RefreshToken = "refresh" }
      };
      using (var other = new AcumaticaService(options))
        Assert.Throws<AcumaticaException>(() => other.Login());
    }
  }
}
