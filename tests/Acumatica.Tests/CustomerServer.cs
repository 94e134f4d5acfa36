/*
 * Builds the seeded server that both Acumatica test classes share. It picks a free loopback port,
 * defines the Customer entity with its key field, its refused-filter field and its typed fields,
 * starts the server, and then saves three customers. Customer builds records in the server's
 * {"value": ...} field form.
 */
using System.Net;
using System.Net.Sockets;
using AcumaticaStandIn;
using Newtonsoft.Json.Linq;

namespace Acumatica.Tests
{
  // The stand-in server both test classes run against: a Customer entity with three records, on a free loopback port.
  internal static class CustomerServer
  {
    public static AcumaticaServer Start()
    {
      // Binding port 0 makes the OS choose a free port. The listener is stopped right away so the
      // server can bind that port.
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();

      var server = new AcumaticaServer("http://127.0.0.1:" + port + "/", "client", "secret", "refresh");
      // The tests expect a filter on Balance, named in the third argument, to be refused by the
      // server.
      server.Define("Customer", new[] { "CustomerID" }, new[] { "Balance" },
        ("CustomerID", "StringValue"), ("CustomerName", "StringValue"), ("CustomerClass", "StringValue"),
        ("Status", "StringValue"), ("StatementCycleID", "StringValue"), ("CreditLimit", "DecimalValue"),
        ("Balance", "DecimalValue"), ("LastModifiedDateTime", "DateTimeValue"));
      server.Start();
      // Records are saved after Start. The credit limits 150, 50 and 20 and the names are what the
      // filter tests count on.
      server.Save("Customer", Customer("C001", "Acme Supplies", 150m));
      server.Save("Customer", Customer("C002", "Baker Brothers", 50m));
      server.Save("Customer", Customer("C003", "Acorn Tools", 20m));
      return server;
    }

    /// <summary>
    /// Only CustomerID, CustomerName and CreditLimit are set; every other field is absent from the
    /// record.
    /// </summary>
    public static JObject Customer(string id, string name, decimal creditLimit)
    {
      return new JObject
      {
        ["CustomerID"] = new JObject { ["value"] = id },
        ["CustomerName"] = new JObject { ["value"] = name },
        ["CreditLimit"] = new JObject { ["value"] = creditLimit }
      };
    }
  }
}
