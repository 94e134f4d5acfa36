/*
 * Runs each provider job against a live MySQL and a live PostgreSQL server in turn. Providers are
 * built by type name from a ProvidersManager loaded with every IProviderService in the
 * MySqlProvider assembly. Json and Plain turn anonymous objects and DTOs into
 * DictionaryObjectReader input, and Run reads every result back as a JArray. WithTable,
 * WithCustomers and WithOrders create tables under random names, run the job, and drop the tables
 * in finally blocks. The servers are handled one after another inside a single test, so a failure
 * on the first server means the second is never reached.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet.Database;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.AdoNet.Databases;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AdoNet.Tests
{
	/// <summary>
	/// The jobs of the database providers, each run from a provider created by its type name against the MariaDB and
	/// PostgreSQL servers MYSQL_TEST_CS and PG_TEST_CS point at (both must be set: bash .ci/databases prints them).
	/// </summary>
	public class AdoNetProviderTests
	{
		// (provider type, connection properties) of the two test servers.
		public static IEnumerable<(string Type, Dictionary<string, object> Properties)> Servers()
		{
			// Servers is an iterator, so these reads and the Assert run when it is first
			// enumerated, not when it is called.
			var mysql = Environment.GetEnvironmentVariable("MYSQL_TEST_CS");
			var pg = Environment.GetEnvironmentVariable("PG_TEST_CS");
			Assert.False(string.IsNullOrEmpty(mysql) || string.IsNullOrEmpty(pg), "MYSQL_TEST_CS and PG_TEST_CS must point at the test servers (bash .ci/databases prints them)");
			{
				var cs = new DbConnectionStringBuilder { ConnectionString = mysql };
				// The provider expects different property names than the connection string uses:
				// its "User Id" becomes "Username" for MySQL and "User" for PostgreSQL.
				yield return (MySqlProvider.TypeName, new Dictionary<string, object>
				{
					{ "Server", cs["Server"] }, { "Port", cs["Port"] }, { "Username", cs["User Id"] },
					{ "Password", cs["Password"] }, { "Database", cs["Database"] }
				});
			}
			{
				var cs = new DbConnectionStringBuilder { ConnectionString = pg };
				yield return (PgSqlProvider.TypeName, new Dictionary<string, object>
				{
					{ "Host", cs["Host"] }, { "Port", cs["Port"] }, { "User", cs["User Id"] },
					{ "Password", cs["Password"] }, { "Database", cs["Database"] }
				});
			}
		}

		private static IProvider Create(string type, Dictionary<string, object> properties)
		{
			var manager = new ProvidersManager();
			// Every non-abstract type implementing IProviderService is registered; IsAbstract also
			// excludes interfaces. Activator.CreateInstance requires each type to have a public
			// parameterless constructor.
			foreach (var service in typeof(MySqlProvider).Assembly.GetTypes()
				.Where(t => typeof(IProviderService).IsAssignableFrom(t) && !t.IsAbstract))
				manager.Register((IProviderService)Activator.CreateInstance(service));
			return manager.Create(type, properties);
		}

		// The value as an object stream: its JSON form as nested dictionaries and lists.
		private static IObjectReader Json(object value)
		{
			// JToken.FromObject serializes anonymous objects and DTOs with Newtonsoft's rules. A
			// top-level array becomes a reader of several objects, each of which must be an
			// object, or the Cast fails. Any other value must serialize to an object.
			var plain = Plain(JToken.FromObject(value));
			return plain is List<object> list
				? new DictionaryObjectReader(list.Cast<Dictionary<object, object>>())
				: new DictionaryObjectReader((Dictionary<object, object>)plain);
		}

		private static object Plain(JToken token)
		{
			switch (token)
			{
				// Keys are boxed to object because DictionaryObjectReader takes Dictionary<object,
				// object>.
				case JObject o: return o.Properties().ToDictionary(p => (object)p.Name, p => Plain(p.Value));
				case JArray a: return a.Select(Plain).ToList();
				// JValue.Value gives the CLR value, for example a long for a JSON integer, or
				// null.
				default: return ((JValue)token).Value;
			}
		}

		/// <summary>
		/// The params array always serializes to a JSON array, so the rows reach the provider as a
		/// list even when there is just one.
		/// </summary>
		private static IObjectReader Rows(params object[] rows) => Json(rows);

		private static async Task<JArray> Run(IProvider provider, string action, Dictionary<string, object> options, IObjectReader parameters = null)
		{
			using (var result = await provider.Execute(action, options, parameters, System.Threading.CancellationToken.None, ProviderActionBehaviour.None, true))
			{
				var json = await result.ToJsonAsync();
				// A result that is a single object or value is wrapped, so callers can always
				// index and enumerate rows.
				return json as JArray ?? new JArray(json);
			}
		}

		private static ObjectDto Table(string name, params FieldDto[] columns) => new ObjectDto { Name = name, Columns = columns };

		/// <summary>
		/// Key columns are made non-nullable and all others nullable. Every column is createable
		/// and updateable, with an empty property set.
		/// </summary>
		private static FieldDto Column(string name, ProviderDataType type, bool key = false, int length = 0) =>
			new FieldDto { Name = name, DataType = type, PrimaryKey = key, Nullable = !key, Length = length, Createable = true, Updateable = true, Properties = new PropertiesDto() };

		/// <summary>
		/// Format "N" gives 32 hex digits without dashes, and the first 8 follow the prefix, so
		/// names are short and differ between runs.
		/// </summary>
		private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

		// The parameter mark of the server's SQL.
		private static string Mark(IProvider provider) => provider is MySqlProvider ? "?" : ":";

		// Creates the described table on each server, runs the job on it and drops it again.
		private static async Task WithTable(Func<string, ObjectDto> describe, Func<IProvider, string, Task> job)
		{
			// Each server gets its own provider and its own random table.
			foreach (var (type, properties) in Servers())
			{
				var provider = Create(type, properties);
				var table = Unique("h6t");
				// CreateObjects takes its table definitions as the input stream, not as options.
				await Run(provider, "CreateObjects", null, Json(new[] { describe(table) }));
				try
				{
					await job(provider, table);
				}
				finally
				{
					// The drop runs even when the job throws, so a failed test does not leave its
					// table behind.
					await Run(provider, "DropObjects", null, Json(new[] { Table(table) }));
				}
			}
		}

		// Creates a customers table with three rows, runs the job on it and drops it again.
		private static Task WithCustomers(Func<IProvider, string, Task> job) => WithTable(table => Table(table,
			Column("id", ProviderDataType.Int32, key: true), Column("name", ProviderDataType.String, length: 50), Column("amount", ProviderDataType.Int32)), async (provider, table) =>
		{
			// The three rows (ids 1 to 3, amounts 10, 20 and 30) are what the filter, lookup and
			// key tests below count on.
			await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } },
				Rows(new { id = 1, name = "Ann", amount = 10 }, new { id = 2, name = "Bob", amount = 20 }, new { id = 3, name = "Cid", amount = 30 }));
			await job(provider, table);
		});

		/// <summary>
		/// Every query orders by id, so tests can compare rows by position.
		/// </summary>
		private static QueryModelDto Query(string table, FilterGroupDto filter = null, params string[] columns) => new QueryModelDto
		{
			Columns = columns.Select(c => new ResultColumnDto { Expression = new ColumnRefDto { Source = table, Column = c } }).ToArray(),
			Filter = filter,
			OrderBy = new[] { new OrderByColumn(new ColumnRefDto { Source = table, Column = "id" }) }
		};

		private static async Task<JArray> Select(IProvider provider, QueryModelDto query) =>
			await Run(provider, "ExecuteQueryModel", new Dictionary<string, object> { { "QueryModel", query } });

		[Fact]
		public async Task CreateObjectsMakesATableThatGetObjectDescribesAndDropObjectsRemoves()
		{
			// This test manages its own table so it can check that CreateObjects, GetObject and
			// DropObjects report correctly.
			foreach (var (type, properties) in Servers())
			{
				var provider = Create(type, properties);
				var table = Unique("h6t");
				await Run(provider, "CreateObjects", null, Json(new[] { Table(table, Column("id", ProviderDataType.Int32, key: true), Column("note", ProviderDataType.String, length: 20)) }));
				var described = await Run(provider, "GetObject", new Dictionary<string, object> { { "Name", table }, { "ParentRelations", false }, { "ChildRelations", false } });
				var columns = described[0]["columns"].Select(c => (string)c["name"]).ToArray();
				Assert.Equal(new[] { "id", "note" }, columns);
				Assert.True((bool)described[0]["columns"][0]["primaryKey"]);

				var dropped = await Run(provider, "DropObjects", null, Json(new[] { Table(table) }));
				// DropObjects reports its outcome per object: true once the table has been
				// removed, then false for a table that no longer exists, rather than throwing.
				Assert.True((bool)dropped[0]["Dropped"]);
				var again = await Run(provider, "DropObjects", null, Json(new[] { Table(table) }));
				Assert.False((bool)again[0]["Dropped"]);
			}
		}

		[Fact]
		public async Task QueryModelReadsRowsWithFilterAndOrder()
		{
			await WithCustomers(async (provider, table) =>
			{
				// amount > 15 keeps Bob (20) and Cid (30) and drops Ann (10).
				var filter = new FilterBuilder().StartGroup(GroupOperator.And).Binary(table, "amount", ConditionOperator.Greater, 15).EndGroup().ToGroup();
				var rows = await Select(provider, Query(table, filter, "id", "name"));
				Assert.Equal(new[] { "Bob", "Cid" }, rows.Select(r => (string)r["name"]).ToArray());
				// The value's type is given explicitly so that it is compared as text.
				filter = new FilterBuilder().StartGroup(GroupOperator.And).Binary(table, "name", ConditionOperator.Eq, "Bob", ProviderDataType.String).EndGroup().ToGroup();
				Assert.Equal(2, (int)Assert.Single(await Select(provider, Query(table, filter, "id", "name")))["id"]);
			});
		}

		[Fact]
		public async Task AQueryModelKeepsItsConnectionWhileReadAndFreesItWhenDisposed()
		{
			await WithCustomers(async (provider, table) =>
			{
				// Each server has its own SQL for the current session id.
				var session = new Dictionary<string, object> { { "CommandText", provider is MySqlProvider ? "SELECT CONNECTION_ID() AS sid" : "SELECT pg_backend_pid() AS sid" } };
				var first = (long)(await Run(provider, "ExecuteCommand", session)).Single()["sid"];
				// While this reader is open, a separate command runs on another session, so the
				// query keeps its own connection. Once it is disposed, the next command gets the
				// first session again.
				using (var query = await provider.Execute("ExecuteQueryModel", new Dictionary<string, object> { { "QueryModel", Query(table, null, "id") } }, null, System.Threading.CancellationToken.None, ProviderActionBehaviour.None, true))
				{
					Assert.NotEqual(first, (long)(await Run(provider, "ExecuteCommand", session)).Single()["sid"]);
					Assert.Equal(new[] { 1, 2, 3 }, ((JArray)await query.ToJsonAsync()).Select(r => (int)r["id"]).ToArray());
				}
				Assert.Equal(first, (long)(await Run(provider, "ExecuteCommand", session)).Single()["sid"]);
			});
		}

		[Fact]
		public async Task QueryModelJoinsTwoTables()
		{
			await WithCustomers(async (provider, table) =>
			{
				var orders = Unique("h6o");
				await Run(provider, "CreateObjects", null, Json(new[] { Table(orders, Column("oid", ProviderDataType.Int32, key: true), Column("customer", ProviderDataType.Int32), Column("total", ProviderDataType.Int32)) }));
				try
				{
					await Run(provider, "Insert", new Dictionary<string, object> { { "Table", orders } }, Rows(new { oid = 7, customer = 2, total = 99 }));
					// Sources joins table.id to orders.customer under the label "o", which the
					// second result column refers to. Only customer 2 has an order, so only Bob's
					// row with total 99 is expected.
					var query = new QueryModelDto
					{
						Columns = new[]
						{
							new ResultColumnDto { Expression = new ColumnRefDto { Source = table, Column = "name" } },
							new ResultColumnDto { Expression = new ColumnRefDto { Source = "o", Column = "total" } }
						},
						Sources = new[] { new TableRefDto { Table = table, Column = "id", RelatedTable = orders, RelatedColumn = "customer", Relation = "o", Label = "o" } }
					};
					var rows = await Select(provider, query);
					Assert.Single(rows);
					Assert.Equal("Bob", (string)rows[0]["name"]);
					Assert.Equal(99, (int)rows[0]["total"]);
				}
				finally
				{
					await Run(provider, "DropObjects", null, Json(new[] { Table(orders) }));
				}
			});
		}

		[Fact]
		public async Task InsertUpdateAndDeleteChangeTheRows()
		{
			await WithCustomers(async (provider, table) =>
			{
				// Update matches rows on the id named in Keys. Delete is given only the id.
				await Run(provider, "Update", new Dictionary<string, object> { { "Table", table }, { "Keys", new[] { "id" } } }, Rows(new { id = 2, name = "Bea", amount = 21 }));
				await Run(provider, "Delete", new Dictionary<string, object> { { "Table", table } }, Rows(new { id = 1 }));
				var rows = await Select(provider, Query(table, null, "id", "name", "amount"));
				Assert.Equal(new[] { 2, 3 }, rows.Select(r => (int)r["id"]).ToArray());
				Assert.Equal("Bea", (string)rows[0]["name"]);
				Assert.Equal(21, (int)rows[0]["amount"]);
			});
		}

		[Fact]
		public async Task ExecuteCommandBindsItsParameters()
		{
			await WithCustomers(async (provider, table) =>
			{
				var mark = Mark(provider);
				// Parameter names carry the server's mark ("?name" on MySQL, ":name" on
				// PostgreSQL) and are bound by name from the input object.
				await Run(provider, "ExecuteCommand", new Dictionary<string, object> { { "CommandText", "UPDATE " + table + " SET name = " + mark + "name WHERE id = " + mark + "id" } },
					Json(new { name = "Cy", id = 3 }));
				var rows = await Select(provider, Query(table, null, "id", "name"));
				Assert.Equal(new[] { "Ann", "Bob", "Cy" }, rows.Select(r => (string)r["name"]).ToArray());
			});
		}

		[Fact]
		public async Task GetNewSimpleReturnsTheRowsAfterTheLastKey()
		{
			await WithCustomers(async (provider, table) =>
			{
				// With 1 as the last key seen, only the rows with a greater id come back: 2 and 3.
				var rows = await Run(provider, "GetNewSimple", new Dictionary<string, object> { { "Table", table }, { "UniqueKey", "id" }, { "Columns", new[] { "id", "name" } } },
					Json(new { id = 1 }));
				Assert.Equal(new[] { 2, 3 }, rows.Select(r => (int)r["id"]).ToArray());
			});
		}

		[Fact]
		public async Task TestPingsTheConnection()
		{
			// Test yields no row content on success, so the children of all returned rows add up
			// to nothing.
			foreach (var (type, properties) in Servers())
				Assert.Empty((await Run(Create(type, properties), "Test", null)).SelectMany(row => row.Children()));
		}

		[Fact]
		public async Task GenerateCommandTextGivesTheSelectOfAQueryModel()
		{
			await WithCustomers(async (provider, table) =>
			{
				var rows = await Run(provider, "GenerateCommandText", new Dictionary<string, object> { { "QueryModel", Query(table, null, "id", "name") } });
				// Only the start of the SQL and the presence of the table name are checked,
				// because the generated text differs between servers.
				Assert.StartsWith("SELECT", (string)rows.Single()["CommandText"]);
				Assert.Contains(table, (string)rows.Single()["CommandText"]);
			});
		}

		[Fact]
		public async Task ExecuteCommandReadsTheRowsOfASelect()
		{
			await WithCustomers(async (provider, table) =>
			{
				// id <= 2 keeps Ann and Bob, in id order.
				var rows = await Run(provider, "ExecuteCommand", new Dictionary<string, object> { { "CommandText", "SELECT id, name FROM " + table + " WHERE id <= " + Mark(provider) + "id ORDER BY id" } },
					Json(new { id = 2 }));
				Assert.Equal(new[] { "Ann", "Bob" }, rows.Select(r => (string)r["name"]).ToArray());
			});
		}

		[Fact]
		public async Task LookupMatchesATextKeyAndIgnoresItsCaseWhenAsked()
		{
			await WithCustomers(async (provider, table) =>
			{
				var options = new Dictionary<string, object> { { "Table", table }, { "Keys", new[] { "name" } }, { "ResultColumns", new[] { "id" } } };
				// An exact text match finds Bob. Once CaseInsensitive is set, "ANN" also matches
				// Ann, whose id is 1.
				Assert.Equal(2, (int)(await Run(provider, "Lookup", options, Json(new { name = "Bob" }))).Single()["id"]);
				options["CaseInsensitive"] = true;
				Assert.Equal(1, (int)(await Run(provider, "Lookup", options, Json(new { name = "ANN" }))).Single()["id"]);
			});
		}

		[Fact]
		public async Task InsertGivesBackTheReturningColumns()
		{
			await WithCustomers(async (provider, table) =>
			{
				// The Returning columns come back for each inserted row, in input order.
				var rows = await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table }, { "Returning", new[] { "id", "name" } } },
					Rows(new { id = 4, name = "Dee", amount = 40 }, new { id = 5, name = "Eve", amount = 50 }));
				Assert.Equal(new[] { 4, 5 }, rows.Select(r => (int)r["id"]).ToArray());
				Assert.Equal(new[] { "Dee", "Eve" }, rows.Select(r => (string)r["name"]).ToArray());
			});
		}

		[Fact]
		public async Task InsertQuotesAColumnNameWithASpace()
		{
			await WithTable(table => Table(table, Column("id", ProviderDataType.Int32, key: true), Column("full name", ProviderDataType.String, length: 50)), async (provider, table) =>
			{
				// A dictionary is used because an anonymous type cannot have a member name with a
				// space. Insert reports failures per row in ErrorMessage, and a null ErrorMessage
				// means the row went in.
				var inserted = await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } }, Rows(new Dictionary<string, object> { { "id", 1 }, { "full name", "Ann Lee" } }));
				Assert.Null((string)inserted.Single()["ErrorMessage"]);
				Assert.Equal("Ann Lee", (string)(await Select(provider, Query(table, null, "id", "full name"))).Single()["full name"]);
			});
		}

		[Fact]
		public async Task CreateObjectsGivesLongTextAndLongBinaryColumnsARoomyType()
		{
			// 70000 characters exceed a 65535-byte TEXT, so the declared length of 100000 must
			// lead to a larger column type. The raw column is left null.
			var memo = new string('m', 70000);
			await WithTable(table => Table(table, Column("id", ProviderDataType.Int32, key: true), Column("memo", ProviderDataType.String, length: 100000),
				Column("raw", ProviderDataType.Binary, length: 1000)), async (provider, table) =>
			{
				var inserted = await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } }, Rows(new { id = 1, memo }));
				Assert.Null((string)inserted.Single()["ErrorMessage"]);
				Assert.Equal(memo, (string)(await Select(provider, Query(table, null, "id", "memo"))).Single()["memo"]);
			});
		}

		[Fact]
		public async Task CreateObjectsKeepsTheFractionOfASingleColumn()
		{
			await WithTable(table => Table(table, Column("id", ProviderDataType.Int32, key: true), Column("ratio", ProviderDataType.Single)), async (provider, table) =>
			{
				// 1.5 is exactly representable as a float, so an exact comparison is safe.
				await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } }, Rows(new { id = 1, ratio = 1.5 }));
				Assert.Equal(1.5, (double)(await Select(provider, Query(table, null, "id", "ratio"))).Single()["ratio"]);
			});
		}

		[Fact]
		public async Task AGuidColumnKeepsItsValueAndCastsToAGuid()
		{
			var uid = Guid.NewGuid();
			await WithTable(table => Table(table, Column("id", ProviderDataType.Int32, key: true), Column("uid", ProviderDataType.Guid)), async (provider, table) =>
			{
				await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } }, Rows(new { id = 1, uid }));
				var query = Query(table, null, "id");
				// cast's second argument is the target type given as a constant. The value is read
				// back as a string and parsed to a Guid.
				query.Columns = query.Columns.Append(new ResultColumnDto { Expression = new FunctionDto { Name = "cast", Values = new List<ExpressionDto>
					{ new ColumnRefDto { Source = table, Column = "uid" }, new ConstantDto { Value = ProviderDataType.Guid } } }, Label = "uid" }).ToArray();
				Assert.Equal(uid, Guid.Parse((string)(await Select(provider, query)).Single()["uid"]));
			});
		}

		[Fact]
		public async Task ZonedTimestampsAndTimesAreReadAndChangeTimeZoneConvertsThem()
		{
			await WithTable(table => Table(table, Column("id", ProviderDataType.Int32, key: true), Column("at", ProviderDataType.DateTimeOffset)), async (provider, table) =>
			{
				// On MySQL the table is still created and dropped, but nothing is checked.
				if (!(provider is PgSqlProvider))
					return; // ChangeTimeZone and the zoned-value readers are the PostgreSQL provider's alone
				// 03:04:05 at +02:00 is 01:04:05 UTC, the value ChangeTimeZone to "UTC" must give
				// back.
				await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } }, Rows(new { id = 1, at = new DateTimeOffset(2020, 1, 2, 3, 4, 5, TimeSpan.FromHours(2)) }));
				var query = Query(table, null, "id");
				query.Columns = query.Columns.Append(new ResultColumnDto { Expression = new FunctionDto { Name = "ChangeTimeZone", Values = new List<ExpressionDto>
					{ new ColumnRefDto { Source = table, Column = "at" }, new ConstantDto { Value = "UTC" } } }, Label = "at" }).ToArray();
				Assert.Equal(new DateTime(2020, 1, 2, 1, 4, 5), (DateTime)(await Select(provider, query)).Single()["at"]);
				// The time column is added with raw SQL, and the existing row takes its default.
				await Run(provider, "ExecuteCommand", new Dictionary<string, object> { { "CommandText", "ALTER TABLE " + table + " ADD t time DEFAULT '03:04:05'" } });
				var row = (await Select(provider, Query(table, null, "at", "t"))).Single();
				// Without the function, the value comes back as text with its offset.
				// DateTimeOffset equality compares the instant.
				Assert.Equal(new DateTimeOffset(2020, 1, 2, 3, 4, 5, TimeSpan.FromHours(2)), DateTimeOffset.Parse((string)row["at"]));
				Assert.Equal("03:04:05", (string)row["t"]);
			});
		}

		/// <summary>
		/// Builds PropertiesDto from the PostgreSQL server's properties with case-insensitive keys,
		/// for calling PgSqlConnectionProvider directly.
		/// </summary>
		private static PropertiesDto PgProperties() =>
			new PropertiesDto(Servers().Single(s => s.Type == PgSqlProvider.TypeName).Properties, StringComparer.OrdinalIgnoreCase);

		private static Task<JArray> Describe(IProvider provider, string table, bool fields = true, bool relations = true) =>
			Run(provider, "GetObject", new Dictionary<string, object> { { "Name", table }, { "Fields", fields }, { "ParentRelations", relations }, { "ChildRelations", relations } });

		// Runs the job on the customers table and an orders table whose customer column refers to it.
		private static Task WithOrders(Func<IProvider, string, string, Task> job) => WithCustomers(async (provider, table) =>
		{
			var orders = Unique("h6r");
			await Run(provider, "ExecuteCommand", new Dictionary<string, object> { { "CommandText",
				"CREATE TABLE " + orders + " (oid int primary key, customer int, total int, FOREIGN KEY (customer) REFERENCES " + table + " (id))" } });
			try
			{
				await job(provider, table, orders);
			}
			finally
			{
				await Run(provider, "DropObjects", null, Json(new[] { Table(orders) }));
			}
		});

		[Fact]
		public async Task GetObjectLeavesOutTheFieldsAndRelationsNotAskedFor()
		{
			await WithOrders(async (provider, table, orders) =>
			{
				// With fields and relations not asked for, each list is either missing or empty.
				var described = (await Describe(provider, orders, fields: false, relations: false)).Single();
				Assert.True(described["columns"] == null || !described["columns"].HasValues);
				Assert.True(described["parentRelations"] == null || !described["parentRelations"].HasValues);
				Assert.True(described["childRelations"] == null || !described["childRelations"].HasValues);
			});
		}

		[Fact]
		public async Task GetObjectGivesTheRelationsOfBothTablesAndInsertStillWorks()
		{
			await WithOrders(async (provider, table, orders) =>
			{
				// relatedTable is checked with Contains because the name may come back qualified.
				var parent = (await Describe(provider, orders)).Single()["parentRelations"].Single();
				Assert.Equal("customer", (string)parent["column"]);
				Assert.Contains(table, (string)parent["relatedTable"]);
				Assert.Equal("id", (string)parent["relatedColumn"]);
				var child = (await Describe(provider, table)).Single()["childRelations"].Single();
				Assert.Contains(orders, (string)child["relatedTable"]);
				Assert.Equal("customer", (string)child["relatedColumn"]);
				if (provider is PgSqlProvider)
				{
					// Calling the connection provider directly with "public."-qualified names
					// exposes the destination schema and table in the relation properties.
					var pg = new PgSqlConnectionProvider();
					var parentProperties = pg.GetObject(PgProperties(), "public." + orders, new Dictionary<string, string>()).ParentRelations.Single().Properties;
					Assert.Equal(new[] { "public", table }, new[] { parentProperties["DestSchema"], parentProperties["DestTableName"] });
					var childProperties = pg.GetObject(PgProperties(), "public." + table, new Dictionary<string, string>()).ChildRelations.Single().Properties;
					Assert.Equal(new[] { "public", orders }, new[] { childProperties["DestSchema"], childProperties["DestTableName"] });
					// GetFK_GetNameText yields SQL that looks up the key's constraint name, which
					// must equal the name GetObject reported.
					var fkName = PgSqlSQLGenerator.Instance.GetFK_GetNameText(orders, new RelationDto { Column = "customer" });
					Assert.Equal((string)parent["name"], (string)(await Run(provider, "ExecuteCommand", new Dictionary<string, object> { { "CommandText", fkName } })).Single()["constraint_name"]);
				}
				// An insert into the referenced table still succeeds with the key in place, giving
				// four rows.
				await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } }, Rows(new { id = 4, name = "Dee", amount = 40 }));
				Assert.Equal(4, (await Select(provider, Query(table, null, "id"))).Count);
			});
		}

		[Fact]
		public async Task GetObjectGivesTheColumnTypesAndLengths()
		{
			await WithCustomers(async (provider, table) =>
			{
				var columns = (await Describe(provider, table, relations: false)).Single()["columns"];
				if (provider is PgSqlProvider)
				{
					var pgObject = new PgSqlConnectionProvider().GetObject(PgProperties(), "public." + table, new Dictionary<string, string>());
					Assert.Equal("public", pgObject.Properties["Schema"]);
				}
				// Columns are described in creation order: id, name and then amount.
				Assert.Equal(ProviderDataType.Int32, (ProviderDataType)(int)columns[0]["dataType"]);
				Assert.True((bool)columns[0]["primaryKey"]);
				// MySQL keeps a String column as TEXT, PostgreSQL as varchar of its length.
				Assert.Equal(provider is PgSqlProvider ? 50 : 65535, (int)columns[1]["length"]);
				Assert.Equal(ProviderDataType.Int32, (ProviderDataType)(int)columns[2]["dataType"]);
			});
		}

		[Fact]
		public async Task CheckObjectsFindsTheCreatedTableValid()
		{
			await WithCustomers(async (provider, table) =>
			{
				var described = Table(table, Column("id", ProviderDataType.Int32, key: true), Column("name", ProviderDataType.String, length: 50), Column("amount", ProviderDataType.Int32));
				// The second table has a fresh random name and is never created, so it must report
				// Exists false.
				var checks = await Run(provider, "CheckObjects", new Dictionary<string, object> { { "CheckSchema", true }, { "CheckColumnSchema", true } },
					Json(new[] { described, Table(Unique("h6m"), Column("id", ProviderDataType.Int32, key: true)) }));
				Assert.Equal(new[] { true, false }, checks.Select(c => (bool)c["Exists"]).ToArray());
				Assert.True((bool)checks[0]["Valid"]);
			});
		}

		[Fact]
		public async Task CreateObjectsKeysOnlyTheColumnsMarkedUnique()
		{
			// code is non-nullable and marked unique; name repeats "Ann" freely. Only the third
			// row, which repeats code 2, must fail.
			var code = Column("code", ProviderDataType.Int32);
			code.Nullable = false;
			code.Properties["unique"] = true;
			await WithTable(table => Table(table, Column("id", ProviderDataType.Int32, key: true), Column("name", ProviderDataType.String, length: 50), code), async (provider, table) =>
			{
				var inserted = await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } },
					Rows(new { id = 1, name = "Ann", code = 1 }, new { id = 2, name = "Ann", code = 2 }, new { id = 3, name = "Bob", code = 2 }));
				// ErrorMessage may be absent or a JSON null when a row succeeds.
				Assert.Equal(new[] { true, true, false }, inserted.Select(r => r["ErrorMessage"] == null || r["ErrorMessage"].Type == JTokenType.Null).ToArray());
			});
		}

		[Fact]
		public async Task CreateObjectsWithATrackingKeyRecordsInsertsThatClearTrackingObjectsRemoves()
		{
			foreach (var (type, properties) in Servers())
			{
				var provider = Create(type, properties);
				var table = Unique("h6k");
				var described = Table(table, Column("id", ProviderDataType.Int32, key: true), Column("name", ProviderDataType.String, length: 50));
				// The tracking store is a separate table named after the tracked one plus
				// "_tracking_store".
				var store = "SELECT id FROM " + table + "_tracking_store";
				try
				{
					await Run(provider, "CreateObjects", new Dictionary<string, object> { { "TrackingKey", "id" } }, Json(new[] { described }));
					await Run(provider, "Insert", new Dictionary<string, object> { { "Table", table } }, Rows(new { id = 1, name = "Ann" }));
					Assert.Equal(1, (int)(await Run(provider, "ExecuteCommand", new Dictionary<string, object> { { "CommandText", store } })).Single()["id"]);
					await Run(provider, "ClearTrackingObjects", null, Json(new[] { described }));
					Assert.Empty((await Run(provider, "ExecuteCommand", new Dictionary<string, object> { { "CommandText", store } })).SelectMany(row => row.Children()));
				}
				finally
				{
					// Both tables are dropped even if the store was never made; DropObjects
					// reports a missing table instead of throwing.
					await Run(provider, "DropObjects", null, Json(new[] { Table(table), Table(table + "_tracking_store") }));
				}
			}
		}
	}
}
