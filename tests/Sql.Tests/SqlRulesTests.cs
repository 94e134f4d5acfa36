/*
 * Checks the two ways parameters are found: DeriveParameters scans raw SQL text, and
 * ParameterExtractor walks a parsed statement.
 */
using System.Linq;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Internal.Parser;
using Xunit;

namespace Sql.Tests
{
  public class SqlRulesTests
  {
    [Fact]
    public void DerivesParametersOutsideStringsAndComments()
    {
      using (var service = new MemoryService(new MemoryOptions()))
      {
        var parameters = service.DeriveParameters(
          "SELECT * FROM t WHERE a = :p1 AND b = @p2 AND c = ? AND d = '?:x' AND \"e:f\" = 1 /* :z */ -- :y\n AND g = ?3");
        // :p1 loses its colon while @p2 and ?3 keep their prefixes; the bare ?, the string '?:x',
        // the quoted name and both comments yield none.
        Assert.Equal(new[] { "p1", "@p2", "?3" }, parameters.Keys.ToArray());
      }
    }

    [Fact]
    public void ExtractsEachStatementParameterOnce()
    {
      var statement = new CommandTextParser().Parse("UPDATE Orders SET Amount = :a WHERE Id = :id OR CustomerId = :id");
      IParameters parameters = ParameterExtractor.Extract(statement);
      // :id appears twice but is extracted once, after a in order of first appearance.
      Assert.Equal(new[] { "a", "id" }, parameters.Select(p => p.Name).ToArray());
    }
  }
}
