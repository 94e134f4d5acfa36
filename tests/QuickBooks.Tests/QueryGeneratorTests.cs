using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;
using Devart.Data.QuickBooksDesktop;
using Xunit;

namespace QuickBooks.Tests
{
  public class QueryGeneratorTests
  {
    // A SELECT with a filter becomes a qbXML query request: the rewriter keeps the condition the field's filter
    // takes, and the generator writes the request with the filter value and the elements to return.
    [Fact]
    public void SelectWithFilterBecomesQbXmlRequest()
    {
      var metadata = new QuickBooksDesktopMetadata(null);
      var hostInfo = new QuickBooksDesktopHostInfo("13.0");
      var select = (SqlSelect)new CommandTextParser().Parse("SELECT __ItemID, Description FROM InvoiceLine WHERE __ItemID = 'T-1'");

      SqlSelect remote = SelectTransformer.Transform(metadata, select, hostInfo, false);
      Assert.NotNull(remote);
      var mdObject = (QuickBooksDesktopMetadataObject)metadata.GetObject("InvoiceLine");
      var parameters = new Parameters();
      string xml = (string)QuickBooksDesktopQueryGenerator.Perform(mdObject, remote, parameters, hostInfo).Format(parameters);

      Assert.Contains("<?qbxml version=\"13.0\"?>", xml);
      Assert.Contains("<InvoiceLineQueryRq>", xml);
      Assert.Contains(">T-1</", xml);
      Assert.Contains("<IncludeRetElement>Description</IncludeRetElement>", xml);
      Assert.Contains("</InvoiceLineQueryRq>", xml);
    }

    // A condition that no field's filter takes is not sent: the SELECT is not rewritten as a whole, and the partial
    // rewrite reads the rows without it, for the local engine to filter.
    [Theory]
    [InlineData("SELECT __ItemID FROM InvoiceLine WHERE FALSE")]
    [InlineData("SELECT __ItemID FROM InvoiceLine WHERE __ItemID = 'T-1' AND FALSE")]
    public void ConditionNoFilterTakesIsNotDropped(string sql)
    {
      var metadata = new QuickBooksDesktopMetadata(null);
      var hostInfo = new QuickBooksDesktopHostInfo("13.0");
      var select = (SqlSelect)new CommandTextParser().Parse(sql);

      Assert.Null(SelectTransformer.Transform(metadata, select, hostInfo, false));
      Assert.Null(SelectTransformer.Transform(metadata, select, hostInfo, true).Where);
    }
  }
}
