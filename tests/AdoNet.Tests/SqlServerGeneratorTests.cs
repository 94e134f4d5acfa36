/*
 * Checks the exact Transact-SQL text that the SQL Server generator produces for a two-column table
 * and for a filtered, ordered and paged query. No statement is executed, so only the strings are
 * compared.
 */
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;
using Xunit;

namespace AdoNet.Tests
{
	/// <summary>
	/// SQL Server has no server here: its jobs are followed through its SQL generator's statements.
	/// </summary>
	public class SqlServerGeneratorTests
	{
		[Fact]
		public void TableAndQueryModelBecomeTransactSql()
		{
			// OFFSET … FETCH paging, expected below, is SQL Server 2012 syntax.
			var generator = SqlSQLGenerator.Instance2012;
			var table = new ObjectDto
			{
				Name = "items",
				Columns = new[]
				{
					new FieldDto { Name = "id", DataType = ProviderDataType.Int32, PrimaryKey = true, Properties = new PropertiesDto() },
					new FieldDto { Name = "label", DataType = ProviderDataType.String, Length = 20, Nullable = true, Properties = new PropertiesDto() }
				}
			};
			var query = new QueryModelDto
			{
				Columns = new[] { new ResultColumnDto { Expression = new ColumnRefDto { Source = "items", Column = "label" } } },
				Filter = new FilterBuilder().StartGroup(GroupOperator.And).Binary("items", "label", ConditionOperator.Equal, "O'Brien").EndGroup().ToGroup(),
				OrderBy = new[] { new OrderByColumn(new ColumnRefDto { Source = "items", Column = "id" }) { Descending = true } },
				Limit = 5,
				Offset = 10
			};
			// Line endings are normalised to \n, so the expected strings hold whichever newline
			// the generator writes.
			Assert.Equal("CREATE TABLE items (\n   id INT NOT NULL,\n   label NVARCHAR(20),\n   CONSTRAINT PK_items PRIMARY KEY (id)\n)",
				generator.GetCreateTableText(table, true).Replace("\r\n", "\n"));
			// The single quote in O'Brien is doubled inside the literal, and the source is aliased
			// t. Offset 10 and Limit 5 become OFFSET 10 ROWS FETCH NEXT 5 ROWS ONLY, which T-SQL
			// accepts only after an ORDER BY.
			Assert.Equal("SELECT t.label\n  FROM items AS t  WITH (NOLOCK)\nWHERE (t.label = 'O''Brien')\nORDER BY t.id DESC\nOFFSET 10 ROWS\nFETCH NEXT 5 ROWS ONLY",
				generator.GenerateSelectStatement(query).Replace("\r\n", "\n"));
		}
	}
}
