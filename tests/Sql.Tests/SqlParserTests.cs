/*
 * Checks how CommandTextParser turns SQL text into a SqlNode tree, and how the cache's SQLite
 * generator writes a tree back as text. The tests assert on node types, operators and precedence,
 * and on DML shapes, literals, quoting and comments. Others check the error raised for bad input
 * or for more than one statement, and several compare the generated SQLite text with an expected
 * string.
 */
using System;
using System.Reflection;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;
using Xunit;

namespace Sql.Tests
{
  public class SqlParserTests
  {
    // The cache's SQL generator is internal: it is reached here as the cache reaches it.
    private static string ToSQLite(SqlNode node)
    {
      // GetType with true throws if the type is missing, and a missing Perform method leaves
      // GetMethod returning null, so a renamed generator fails here rather than in an assertion.
      Type generator = typeof(SqlNode).Assembly.GetType("Devart.Connectivity.Sql.Expressions.SQLiteGenerator", true);
      return (string)generator.GetMethod("Perform", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { node });
    }

    [Fact]
    public void ParsesSelectIntoTreeAndGeneratesSQLiteBack()
    {
      SqlNode node = new CommandTextParser().Parse(
        "select c.Name, count(*) as n from Customers c inner join Orders o on c.Id = o.CustomerId where o.Amount + 1 * 2 > 10 and c.Name like 'A%' group by c.Name order by c.Name desc");

      SqlSelect select = Assert.IsType<SqlSelect>(node);
      SqlJoin join = Assert.IsType<SqlJoin>(select.From);
      Assert.Equal(SqlJoinType.Inner, join.JoinType);
      // The alias comes from the reference "Customers c"; the generator writes it back as "AS c".
      Assert.Equal("c", ((SqlTable)join.Left).Alias);
      SqlBinary where = Assert.IsType<SqlBinary>(select.Where);
      Assert.Equal(BinaryOperation.And, where.Operation);
      // Multiplication binds tighter than addition, addition tighter than comparison.
      SqlBinary comparison = Assert.IsType<SqlBinary>(where.Left);
      Assert.Equal(BinaryOperation.GreaterThan, comparison.Operation);
      // o.Amount + 1 * 2 parses as o.Amount + (1 * 2): the comparison's left side is the sum, and
      // the sum's right side is the product.
      SqlBinary sum = Assert.IsType<SqlBinary>(comparison.Left);
      Assert.Equal(BinaryOperation.Plus, sum.Operation);
      Assert.Equal(BinaryOperation.Multiply, Assert.IsType<SqlBinary>(sum.Right).Operation);
      Assert.IsType<SqlLike>(where.Right);
      Assert.False(select.OrderBy[0].Ascending);

      // Keywords and function names come back upper-case and aliases gain AS, while names and
      // literals keep their text.
      Assert.Equal(
        "SELECT c.Name, COUNT(*) AS n FROM Customers AS c INNER JOIN Orders AS o ON c.Id = o.CustomerId WHERE o.Amount + 1 * 2 > 10 AND c.Name LIKE 'A%' GROUP BY c.Name ORDER BY c.Name DESC",
        ToSQLite(node));
    }

    [Fact]
    public void CountStarKeepsTheComparisonAfterIt()
    {
      SqlNode node = new CommandTextParser().Parse("select v.City from Vendors v group by v.City having count(*) >= 1");
      // The ">= 1" after COUNT(*) must survive into the generated text.
      Assert.EndsWith("HAVING COUNT(*) >= 1", ToSQLite(node));
    }

    [Fact]
    public void LikeAndInAfterArithmeticTakeTheWholeSum()
    {
      SqlSelect select = (SqlSelect)new CommandTextParser().Parse("select * from t where a + 1 like 'x%' and b * 2 in (1, 2)");
      SqlBinary where = Assert.IsType<SqlBinary>(select.Where);
      Assert.Equal(BinaryOperation.And, where.Operation);
      // The LIKE and IN arguments are the whole expressions a + 1 and b * 2, not just their last
      // operand.
      Assert.Equal(BinaryOperation.Plus, Assert.IsType<SqlBinary>(Assert.IsType<SqlLike>(where.Left).Argument).Operation);
      Assert.Equal(BinaryOperation.Multiply, Assert.IsType<SqlBinary>(Assert.IsType<SqlIn>(where.Right).Argument).Operation);
    }

    [Fact]
    public void GeneratorKeepsParenthesesThatChangeTheValue()
    {
      SqlNode node = new CommandTextParser().Parse("select (a + b) * c from t where x - (y - z) = 1");
      // Both parenthesized groups change the value: with x=5, y=3, z=1, x - (y - z) is 3 while x -
      // y - z is 1.
      Assert.Equal("SELECT (a + b) * c FROM t WHERE x - (y - z) = 1", ToSQLite(node));
    }

    [Fact]
    public void ParsesDmlStatements()
    {
      var parser = new CommandTextParser();
      SqlInsert insert = Assert.IsType<SqlInsert>(parser.Parse("INSERT INTO Orders (Id, Amount) VALUES (1, :amount)"));
      Assert.Equal("Orders", insert.Table.Name);
      // Values are positional; index 1 pairs with Amount and holds the parameter named amount,
      // without its colon.
      Assert.Equal("amount", Assert.IsType<SqlParameter>(insert.Values[1]).Name);
      SqlUpdate update = Assert.IsType<SqlUpdate>(parser.Parse("UPDATE Orders SET Amount = 5 WHERE Id = 1"));
      Assert.Equal("Amount", update.Columns[0].Name);
      SqlDelete delete = Assert.IsType<SqlDelete>(parser.Parse("DELETE FROM Orders WHERE Id IN (1, 2)"));
      Assert.IsType<SqlIn>(delete.Where);
    }

    [Fact]
    public void ReadsDecimalNumbersWhole()
    {
      SqlUpdate update = (SqlUpdate)new CommandTextParser().Parse("UPDATE Orders SET Amount = 12.345 WHERE Id = 1");
      // 12.345 must be read as one number, not as 12 followed by .345.
      Assert.Equal(12.345m, Convert.ToDecimal(((SqlConstant)update.Values[0]).Value));
    }

    [Fact]
    public void RejectsInvalidSql()
    {
      // A syntax error raises InvalidOperationException whose message contains this phrase.
      var error = Assert.Throws<InvalidOperationException>(() => new CommandTextParser().Parse("SELECT FROM Orders"));
      Assert.Contains("error in your SQL syntax", error.Message);
    }

    [Fact]
    public void RejectsMoreThanOneStatement()
    {
      // Assert.Throws matches the exact type, so only a plain Exception passes here, not a derived
      // one.
      var error = Assert.Throws<Exception>(() => new CommandTextParser().Parse("SELECT 1; SELECT 2"));
      Assert.Equal("Multiple statements are not allowed.", error.Message);
    }

    [Fact]
    public void ReadsQuotedNamesStringsAndComments()
    {
      SqlSelect select = (SqlSelect)new CommandTextParser().Parse("SELECT \"Order Id\" /* note */ FROM Orders WHERE Name = 'O''Brien' -- end");
      // Double quotes delimit a name that contains a space, and the name is stored without them.
      Assert.Equal("Order Id", select.Columns[0].Name);
      // The doubled quote in 'O''Brien' becomes a single quote, and the comments do not disturb
      // the column or the where clause.
      Assert.Equal("O'Brien", ((SqlConstant)((SqlBinary)select.Where).Right).Value);
    }
  }
}
