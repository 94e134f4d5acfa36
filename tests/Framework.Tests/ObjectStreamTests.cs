/*
 * Tests object readers and BinaryDataStorage by writing rows in and reading them back. JSON text
 * read against a schema, typed CLR values from a dictionary, and hand-written binary data are each
 * stored and compared with their source. Large values are written in blocks with
 * ObjectBinaryWriter and must come back whole. Truncated binary data must fail when its value is
 * read. ArrayReader must give each element of a JSON array once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Framework.Tests
{
	public class ObjectStreamTests
	{
		/// <summary>
		/// The two rows cover a negative decimal, both booleans, and a Note that is null in one row
		/// and set in the other.
		/// </summary>
		const string Rows = "[{\"Id\":1,\"Name\":\"first\",\"Price\":2.5,\"Active\":true,\"Note\":null}," +
			"{\"Id\":2,\"Name\":\"second\",\"Price\":-4.25,\"Active\":false,\"Note\":\"n\"}]";

		/// <summary>
		/// Note is the last field, and the test that appends a property after Note depends on that.
		/// </summary>
		static ObjectReaderSchema RowSchema()
		{
			var schema = new ObjectReaderSchema();
			schema.Add("Id", ObjectReaderFieldType.Int32);
			schema.Add("Name", ObjectReaderFieldType.String);
			schema.Add("Price", ObjectReaderFieldType.Decimal);
			schema.Add("Active", ObjectReaderFieldType.Boolean);
			schema.Add("Note", ObjectReaderFieldType.String);
			return schema;
		}

		[Fact]
		public async Task Json_rows_stored_in_binary_read_back_alike()
		{
			using (var storage = new BinaryDataStorage())
			{
				await storage.FillAsync(new RichJsonStreamReader(Rows, RowSchema()));
				Assert.Equal(2, storage.Count);
				Assert.True(storage.HasSchema);

				var json = await storage.GetReader().ToJsonAsync();

				// The JSON text is passed as the failure message so that a mismatch shows what
				// came back.
				Assert.True(JToken.DeepEquals(JArray.Parse(Rows), json), json.ToString());
			}
		}

		[Fact]
		public async Task Json_property_after_the_last_schema_field_is_left_out()
		{
			// Extra is appended after Note, the last schema field. The result is expected to equal
			// the unchanged Rows, so Extra is dropped.
			var json = await new RichJsonStreamReader(Rows.Replace("\"Note\":null", "\"Note\":null,\"Extra\":[1]"), RowSchema()).ToJsonAsync();

			Assert.True(JToken.DeepEquals(JArray.Parse(Rows), json), json.ToString());
		}

		[Fact]
		public async Task Nested_arrays_become_a_json_tree()
		{
			var reader = new JsonStreamReader();
			reader.Init("{\"a\":[[1,2],[3]]}");

			var json = await reader.ToJsonAsync();

			Assert.Equal("{\"a\":[[1,2],[3]]}", json.ToString(Newtonsoft.Json.Formatting.None));
		}

		[Fact]
		public async Task Typed_values_keep_their_type()
		{
			// The values cover a leap day, a UTC kind, a non-zero offset, the lowest long, a
			// decimal with a fraction, a TimeSpan and raw bytes, so each type has to survive the
			// binary round trip.
			var when = new DateTime(2024, 2, 29, 13, 45, 10, DateTimeKind.Utc);
			var offset = new DateTimeOffset(2024, 2, 29, 13, 45, 10, TimeSpan.FromHours(3));
			var row = new Dictionary<object, object> { { "When", when }, { "Offset", offset }, { "Guid", Guid.NewGuid() }, { "Amount", 12345.678m }, { "Long", long.MinValue }, { "Span", TimeSpan.FromMinutes(90) }, { "Bytes", new byte[] { 1, 2, 3 } } };

			using (var storage = new BinaryDataStorage())
			{
				await storage.FillAsync(new DictionaryObjectReader(row));

				var values = await storage.GetReader().ToDictionaryAsync();

				Assert.Equal(row, values);
			}
		}

		[Theory]
		[InlineData(true, false)]
		[InlineData(true, true)]
		[InlineData(false, true)]
		public async Task Large_value_is_read_whole_across_its_blocks(bool isBlob, bool disposeStream)
		{
			// Random(1) gives the same bytes on every run. In the text case each byte is mapped
			// into 'a' to 'z', so the value is valid ASCII and can be compared through
			// Encoding.ASCII.
			var blob = new byte[250000];
			new Random(1).NextBytes(blob);
			if (!isBlob)
				for (int i = 0; i < blob.Length; i++)
					blob[i] = (byte)('a' + blob[i] % 26);
			var source = new MemoryStream();
			ObjectBinaryWriter.WriteStartObject(source);
			ObjectBinaryWriter.WritePropertyName(source, "Blob");
			// The 250000 bytes are split into a 150000-byte block and a closing 100000-byte block.
			// Each block's length is written just before its bytes.
			ObjectBinaryWriter.BeginLargeData(source, isBlob);
			ObjectBinaryWriter.BlockLargeData(source, 150000);
			source.Write(blob, 0, 150000);
			ObjectBinaryWriter.EndLargeData(source, 100000);
			source.Write(blob, 150000, 100000);
			ObjectBinaryWriter.WriteEndObject(source);

			using (var storage = new BinaryDataStorage())
			{
				// The three cases cover a blob with and without disposing the source stream, and
				// text with disposing.
				await storage.FillAsync(new ObjectBinaryReader(source, null, disposeStream));

				var values = await storage.GetReader().ToDictionaryAsync();

				Assert.Equal(blob, isBlob ? (byte[])values["Blob"] : Encoding.ASCII.GetBytes((string)values["Blob"]));
			}
		}

		[Fact]
		public void Binary_reader_stops_at_the_end_and_refuses_truncated_data()
		{
			var data = new MemoryStream();
			ObjectBinaryWriter.WriteStartObject(data);
			ObjectBinaryWriter.WritePropertyName(data, "Name");
			ObjectBinaryWriter.WriteString(data, "a longer text");
			ObjectBinaryWriter.WriteEndObject(data);
			var bytes = data.ToArray();

			// The property name yields no token of its own: a whole object reads as ObjectStart,
			// Value, ObjectEnd, and then Read returns false.
			var whole = new ObjectBinaryReader(bytes, null);
			var tokens = new List<ObjectReaderToken>();
			while (whole.Read())
				tokens.Add(whole.Token);
			Assert.Equal(new[] { ObjectReaderToken.ObjectStart, ObjectReaderToken.Value, ObjectReaderToken.ObjectEnd }, tokens.ToArray());

			// After the last four bytes are cut off, the start token and the String value header
			// still read. The FormatException is expected only when GetString reads the value
			// itself.
			Array.Resize(ref bytes, bytes.Length - 4);
			var truncated = new ObjectBinaryReader(bytes, null);
			Assert.True(truncated.Read());
			Assert.True(truncated.Read());
			Assert.Equal(ObjectReaderFieldType.String, truncated.Type);
			Assert.Throws<FormatException>(() => truncated.GetString());
		}

		[Fact]
		public async Task Array_reader_gives_each_row_once()
		{
			var json = new JsonStreamReader();
			json.Init(Rows);
			// ArrayReader gives each element of the JSON array as its own reader through MoveNext
			// and Current.
			var arrays = new ArrayReader(json);
			var names = new List<object>();
			while (await arrays.MoveNext())
				names.Add((await arrays.Current.ToDictionaryAsync())["Name"]);

			Assert.Equal(new object[] { "first", "second" }, names);
		}
	}
}
