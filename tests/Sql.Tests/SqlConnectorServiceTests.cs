/*
 * Runs SQL text end to end through the in-memory connector. The constructor fills two tables with
 * fixed rows and logs in, and xUnit makes a new instance per test, so changes do not leak between
 * tests; Dispose releases the service. Query collects every row of a result as object arrays, and
 * Change returns the affected-row count. The tests cover filtering, ordering, grouping and joins
 * above the connector, writes that reach the Tables rows, a preview that leaves them alone, the
 * table catalogue and refusal before login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Xunit;

namespace Sql.Tests
{
  public class SqlConnectorServiceTests : IDisposable
  {
    private readonly MemoryService service;

    public SqlConnectorServiceTests()
    {
      // No cache folder: the local cache is the in-memory database the service opens by default.
      service = new MemoryService(new MemoryOptions { UtcDates = true });
      // Ann (1) owns orders 10 and 11 with amounts 5 and 7, Bob (2) owns order 12 with 20, and Cid
      // (3) owns order 13 with 1; the expected values below follow from these.
      service.Tables["Customers"] = new List<Dictionary<string, object>>
      {
        Row("Id", 1, "Name", "Ann"), Row("Id", 2, "Name", "Bob"), Row("Id", 3, "Name", "Cid")
      };
      service.Tables["Orders"] = new List<Dictionary<string, object>>
      {
        Row("Id", 10, "CustomerId", 1, "Amount", 5), Row("Id", 11, "CustomerId", 1, "Amount", 7),
        Row("Id", 12, "CustomerId", 2, "Amount", 20), Row("Id", 13, "CustomerId", 3, "Amount", 1)
      };
      // Login comes after the tables are filled; a service that never logs in refuses statements.
      service.Login();
    }

    public void Dispose()
    {
      service.Dispose();
    }

    private static Dictionary<string, object> Row(params object[] pairs)
    {
      var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      for (int i = 0; i < pairs.Length; i += 2)
        row[(string)pairs[i]] = pairs[i + 1];
      return row;
    }

    private List<object[]> Query(string sql, IParameters parameters = null)
    {
      var rows = new List<object[]>();
      // The same parameters are used both to build the operation and to execute it.
      using (ISqlOperation operation = service.CreateSqlOperation(sql, parameters))
      using (IResultSet result = operation.Execute(parameters))
        while (result.Read())
        {
          var values = new object[result.FieldCount];
          result.GetValues(values);
          rows.Add(values);
        }
      return rows;
    }

    private int Change(string sql, IParameters parameters = null)
    {
      using (ISqlOperation operation = service.CreateSqlOperation(sql, parameters))
      using (IResultSet result = operation.Execute(parameters))
        return result.RecordsAffected;
    }

    [Fact]
    public void SelectsWithWhereOrderByAggregatesAndJoin()
    {
      var filtered = Query("SELECT Id FROM Orders WHERE Amount > 4 ORDER BY Amount DESC");
      // Amounts above 4 are 5, 7 and 20 (orders 10, 11, 12), and descending order gives 12, 11,
      // 10; values go through long so the check does not depend on the result's integer type.
      Assert.Equal(new long[] { 12, 11, 10 }, filtered.Select(r => Convert.ToInt64(r[0])));

      var totals = Query("SELECT c.Name, COUNT(*), SUM(o.Amount) FROM Customers c INNER JOIN Orders o ON c.Id = o.CustomerId GROUP BY c.Name ORDER BY c.Name");
      Assert.Equal(new[] { "Ann", "Bob", "Cid" }, totals.Select(r => (string)r[0]));
      // Ann has 2 orders summing 5 + 7 = 12, Bob 1 order of 20, and Cid 1 order of 1.
      Assert.Equal(new long[] { 2, 1, 1 }, totals.Select(r => Convert.ToInt64(r[1])));
      Assert.Equal(new long[] { 12, 20, 1 }, totals.Select(r => Convert.ToInt64(r[2])));
    }

    [Fact]
    public void InsertsUpdatesAndDeletesThroughTheConnector()
    {
      var parameters = new Parameters();
      parameters.Add("amount", System.Data.DbType.Int32, 42);
      Assert.Equal(1, Change("INSERT INTO Orders (Id, CustomerId, Amount) VALUES (14, 2, :amount)", parameters));
      Assert.Contains(service.Tables["Orders"], r => Convert.ToInt32(r["Id"]) == 14 && Convert.ToInt32(r["Amount"]) == 42);

      // Bob now has order 12 and the inserted order 14, so two rows change.
      Assert.Equal(2, Change("UPDATE Orders SET Amount = 0 WHERE CustomerId = 2"));
      Assert.All(service.Tables["Orders"].Where(r => Convert.ToInt32(r["CustomerId"]) == 2), r => Assert.Equal(0, Convert.ToInt32(r["Amount"])));

      // Ann's orders 10 and 11 are the two removed.
      Assert.Equal(2, Change("DELETE FROM Orders WHERE CustomerId = 1"));
      Assert.DoesNotContain(service.Tables["Orders"], r => Convert.ToInt32(r["CustomerId"]) == 1);
    }

    [Fact]
    public void PreviewDeleteReadsRowsAndChangesNothing()
    {
      // Amounts under 6 are orders 10 (5) and 13 (1), so the preview returns two rows while Orders
      // still holds all four.
      var rows = Query("PREVIEW:DELETE FROM Orders WHERE Amount < 6");
      Assert.Equal(2, rows.Count);
      Assert.Equal(4, service.Tables["Orders"].Count);
    }

    [Fact]
    public void ListsTablesFromInformationSchema()
    {
      // SYS_TABLES lists the two objects declared in MemoryMetadata.LoadObjects.
      var tables = Query("SELECT TABLE_NAME FROM SYS_TABLES ORDER BY TABLE_NAME");
      Assert.Equal(new[] { "Customers", "Orders" }, tables.Select(r => (string)r[0]));
    }

    [Fact]
    public void RefusesStatementsBeforeLogin()
    {
      using (var loggedOut = new MemoryService(new MemoryOptions()))
        Assert.Throws<InvalidOperationException>(() => loggedOut.CreateSqlOperation("SELECT Id FROM Orders", null));
    }
  }
}
