/*
 * Runs SQL built by the SQLite generator, and by a provider subclass, against a real SQLite
 * database kept in a temporary file. The first test makes its own file, and the others get theirs
 * from WithFile, which opens the connection, runs the test body and deletes the file once the body
 * is done. Execute runs a statement and discards any result. CommandRunner derives from
 * SQLiteProvider so the tests can reach its protected command-text and update-command methods. It
 * is built over an empty configuration and wraps the test's open connection in an
 * InternalConnection on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Devart.Data.SQLite;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.AdoNet;
using Devart.Obreza.Providers.AdoNet.Databases;
using Xunit;

namespace AdoNet.Tests
{
	/// <summary>
	/// The SQLite generator's statements run on a SQLite file. (The SQLite provider itself reads its connection
	/// properties under hidden names, so it opens no file; see the README.)
	/// </summary>
	public class SQLiteGeneratorTests
	{
		[Fact]
		public void CreatedTableAnswersTheQueryModelsSelect()
		{
			// GetTempFileName creates an empty file, and SQLite opens a zero-length file as a new,
			// empty database.
			var file = Path.GetTempFileName();
			try
			{
				var generator = SQLiteSQLGenerator.Instance;
				var table = new ObjectDto
				{
					Name = "items",
					Columns = new[]
					{
						new FieldDto { Name = "id", DataType = ProviderDataType.Int32, PrimaryKey = true, Properties = new PropertiesDto() },
						new FieldDto { Name = "label", DataType = ProviderDataType.String, Length = 20, Nullable = true, Properties = new PropertiesDto() }
					}
				};
				using (var connection = new SQLiteConnection("Data Source=" + file))
				{
					connection.Open();
					Execute(connection, generator.GetCreateTableText(table, true));
					Execute(connection, "INSERT INTO items VALUES (1, 'a'), (2, 'b'), (3, 'c')");

					// The query selects label where id > 1 and orders by id descending, so of ids
					// 1, 2 and 3 it keeps 3 ('c') and 2 ('b').
					var query = new QueryModelDto
					{
						Columns = new[] { new ResultColumnDto { Expression = new ColumnRefDto { Source = "items", Column = "label" } } },
						Filter = new FilterBuilder().StartGroup(GroupOperator.And).Binary("items", "id", ConditionOperator.Greater, 1).EndGroup().ToGroup(),
						OrderBy = new[] { new OrderByColumn(new ColumnRefDto { Source = "items", Column = "id" }) { Descending = true } }
					};
					var labels = new List<string>();
					using (var cmd = connection.CreateCommand())
					{
						cmd.CommandText = generator.GenerateSelectStatement(query);
						using (var reader = cmd.ExecuteReader())
							while (reader.Read())
								labels.Add(reader.GetString(0));
					}
					// Assert.Equal compares the sequences in order, so it checks the descending
					// ORDER BY as well as the filter.
					Assert.Equal(new[] { "c", "b" }, labels);

					// Dropping the table runs the generated drop text; any SQL error would throw
					// here and fail the test.
					Execute(connection, generator.GetDropTableText(table));
				}
			}
			finally
			{
				// The connection is disposed by the inner using before this finally runs, so the
				// file is closed when it is deleted.
				File.Delete(file);
			}
		}

		[Fact]
		public Task AQuotedTableNameIsNotQuotedAgain() => WithFile(connection =>
		{
			Execute(connection, "CREATE TABLE items (id INTEGER)");
			Execute(connection, SQLiteSQLGenerator.Instance.GetDropTableText(new ObjectDto { Name = "\"items\"" }));
			return Task.CompletedTask;
		});

		[Fact]
		public Task ProviderGivesTheParametersOfACommandText() => WithFile(async connection =>
		{
			var result = await new CommandRunner().Run(connection, "SELECT :n AS n");
			Assert.Equal("n", Assert.Single(result.Schema.Fields).Name);
		});

		[Fact]
		public Task UpdateByANullKeyChangesOnlyTheRowsWithoutAKey() => WithFile(connection =>
		{
			Execute(connection, "CREATE TABLE items (id INTEGER, label TEXT)");
			Execute(connection, "INSERT INTO items VALUES (1, 'a'), (NULL, 'b')");
			Assert.Equal(1, new CommandRunner().Update(connection, "items",
				new ParameterValue("label", "z", ObjectReaderFieldType.String, 0), new ParameterValue("id", null, ObjectReaderFieldType.Int32, 1)));
			return Task.CompletedTask;
		});

		[Fact]
		public Task InsertedBytesAreStoredAsBytesAndFoundByTheirValue() => WithFile(connection =>
		{
			var generator = SQLiteSQLGenerator.Instance;
			// The value 255 is a byte that cannot stand alone in UTF-8 text.
			var data = new byte[] { 1, 2, 255 };
			Execute(connection, "CREATE TABLE items (id INTEGER, data BLOB)");
			Execute(connection, generator.GenerateModificationStatement(new ModificationModelDto { Action = ModificationAction.Insert, Source = "items", Values = new[]
			{
				new ModificationValueDto { Column = new ColumnRefDto { Column = "id" }, Value = new ConstantDto { Value = 1 } },
				new ModificationValueDto { Column = new ColumnRefDto { Column = "data" }, Value = new ConstantDto { Value = data } }
			} }));
			using (var cmd = connection.CreateCommand())
			{
				// The filter compares the data column with the same bytes, typed as Binary;
				// ExecuteScalar returns the first column of the first matching row.
				cmd.CommandText = generator.GenerateSelectStatement(new QueryModelDto
				{
					Columns = new[] { new ResultColumnDto { Expression = new ColumnRefDto { Source = "items", Column = "data" } } },
					Filter = new FilterBuilder().StartGroup(GroupOperator.And).Binary("items", "data", ConditionOperator.Eq, data, ProviderDataType.Binary).EndGroup().ToGroup()
				});
				// IsType<byte[]> fails if the column came back as any other type, such as a
				// string.
				Assert.Equal(data, Assert.IsType<byte[]>(cmd.ExecuteScalar()));
			}
			return Task.CompletedTask;
		});

		/// <summary>Runs on a connection to a new SQLite file, deleted afterwards.</summary>
		private static async Task WithFile(Func<SQLiteConnection, Task> run)
		{
			var file = Path.GetTempFileName();
			try
			{
				using (var connection = new SQLiteConnection("Data Source=" + file))
				{
					connection.Open();
					// The await happens inside the using, so the connection stays open until an
					// asynchronous body has finished.
					await run(connection);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		private sealed class CommandRunner : SQLiteProvider
		{
			/// <summary>
			/// The empty dictionary gives the provider no connection properties; every method used
			/// here works on the connection it is handed instead.
			/// </summary>
			public CommandRunner() : base(new Dictionary<string, object>()) { }

			public Task<IObjectReader> Run(SQLiteConnection connection, string commandText) =>
				ExecuteCommandText(new InternalConnection(connection), commandText, null, CancellationToken.None,
					new ObjectReaderProperties(), ProviderActionBehaviour.GenerateCode, false, false);

			public int Update(SQLiteConnection connection, string table, ParameterValue column, ParameterValue key)
			{
				// The command is disposed after it runs; the result is the number of rows the
				// update changed.
				using (var command = GenerateUpdateCommand(new InternalConnection(connection), table, new[] { column }, new[] { key }))
					return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Executes a statement without reading results; a failing statement throws and so fails
		/// the calling test.
		/// </summary>
		private static void Execute(SQLiteConnection connection, string sql)
		{
			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = sql;
				cmd.ExecuteNonQuery();
			}
		}
	}
}
