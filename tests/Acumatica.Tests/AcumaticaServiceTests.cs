/*
 * Tests AcumaticaService directly, below the provider layer, against a fresh seeded server for
 * each test instance. The constructor signs in with Login before any test runs. Query and Execute
 * each create an ISqlOperation and run it with the same Parameters object, disposing both the
 * operation and its result set. Query copies every row into an object array; Execute returns
 * RecordsAffected. Assertions read the server's records and RequestLog to confirm the effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AcumaticaStandIn;
using Devart.Connectivity;
using Devart.Connectivity.Acumatica;
using Devart.Connectivity.Sql;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Acumatica.Tests
{
  // Rules the provider's jobs rest on, through the connector (AcumaticaService) against the stand-in server
  // (stubs/AcumaticaServer): paging, an update of a missing record, attachments, a refused sign-in.
  public sealed class AcumaticaServiceTests : IDisposable
  {
    private readonly AcumaticaServer server;
    private readonly AcumaticaService service;

    public AcumaticaServiceTests()
    {
      server = CustomerServer.Start();

      var options = new AcumaticaConnectorOptions
      {
        BaseUrl = server.BaseUrl,
        EndpointName = server.EndpointName,
        EndpointVersion = server.EndpointVersion,
        AuthenticationOptions = new AcumaticaAuthenticationOptions { ClientId = "client", ClientSecret = "secret", RefreshToken = "refresh" }
      };
      service = new AcumaticaService(options);
      // Signing in here lets every test go straight to SQL; the refused sign-in test builds its
      // own service instead.
      service.Login();
    }

    public void Dispose()
    {
      service.Dispose();
      server.Dispose();
    }

    private List<object[]> Query(string sql, Parameters parameters = null)
    {
      // A null argument becomes an empty Parameters object, because both CreateSqlOperation and
      // Execute are handed it.
      parameters = parameters ?? new Parameters();
      var rows = new List<object[]>();
      using (ISqlOperation operation = service.CreateSqlOperation(sql, parameters))
      using (IResultSet result = operation.Execute(parameters))
      {
        while (result.Read())
        {
          // The array is sized by FieldCount so GetValues can fill one slot per column.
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
    public void UpdateOfMissingRecordAffectsNoRows()
    {
      var parameters = new Parameters();
      // A random Guid matches no record, so the update reports 0 affected rows rather than
      // failing.
      parameters.Add("id", System.Data.DbType.String, Guid.NewGuid().ToString());
      parameters.Add("name", System.Data.DbType.String, "Nobody");

      Assert.Equal(0, Execute("UPDATE Customer SET CustomerName = :name WHERE Id = :id", parameters));
    }

    [Fact]
    public void InsertOfExistingKeyAfterOtherColumnsIsRefused()
    {
      // CustomerID is not the first column, yet the duplicate key is still detected and quoted in
      // the message. The unchanged name of C001 shows the existing record was not overwritten.
      var error = Assert.Throws<AcumaticaException>(() => Execute("INSERT INTO Customer (CustomerName, CustomerID, CustomerClass, Status, StatementCycleID) " +
        "VALUES ('Other', 'C001', 'DEFAULT', 'Active', 'MONTHLY')", new Parameters()));

      Assert.Contains("'CustomerID' = 'C001'", error.Message);
      Assert.Equal("Acme Supplies", (string)server.Records("Customer").Single(r => (string)r["CustomerID"]["value"] == "C001")["CustomerName"]["value"]);
    }

    [Fact]
    public void SelectReadsEveryPage()
    {
      // The 501 added records have limits from 1000 to 1500, and no seed record reaches 1000, so
      // exactly 501 rows qualify.
      for (int i = 0; i < 501; i++)
        server.Save("Customer", CustomerServer.Customer("P" + i.ToString("D3"), "Paged", 1000m + i));

      List<object[]> rows = Query("SELECT CustomerID FROM Customer WHERE CreditLimit >= 1000");

      // Distinct guards against a record counted twice across pages. The "$skip=500" request shows
      // that a second page was fetched.
      Assert.Equal(501, rows.Select(r => (string)r[0]).Distinct().Count());
      Assert.Contains(server.RequestLog, r => r.Contains("$skip=500"));
    }

    [Fact]
    public void AttachmentIsUploadedAndReadBack()
    {
      var parameters = new Parameters();
      parameters.Add("parent", System.Data.DbType.String, ServerId("C001"));
      // One Parameters object serves both statements; the SELECT uses only :parent.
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
      // Same server, but with a wrong client secret, so Login itself must throw.
      var options = new AcumaticaConnectorOptions
      {
        BaseUrl = server.BaseUrl,
        EndpointName = server.EndpointName,
        EndpointVersion = server.EndpointVersion,
        AuthenticationOptions = new AcumaticaAuthenticationOptions { ClientId = "client", ClientSecret = "wrong", RefreshToken = "refresh" }
      };
      using (var other = new AcumaticaService(options))
        Assert.Contains("invalid_grant", Assert.Throws<AcumaticaException>(() => other.Login()).Message);
    }
  }
}
