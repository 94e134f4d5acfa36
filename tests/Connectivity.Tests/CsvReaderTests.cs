/*
 * Reads CSV text from an in-memory UTF-8 stream, with the first row as column names. It checks
 * typed values, quoted fields, per-row errors that do not stop reading, buffer splits and
 * duplicate headers. Without SetTypes, values come back as strings.
 */
using System.Data;
using System.IO;
using System.Text;
using Devart.Connectivity;
using Xunit;

namespace Connectivity.Tests
{
  public class CsvReaderTests
  {
    private static CsvReader Open(string text)
    {
      // Open sets only the encoding and the header flag; each test adds types or a buffer size
      // before its first Read.
      var reader = new CsvReader(new MemoryStream(Encoding.UTF8.GetBytes(text)));
      reader.Encoding = Encoding.UTF8;
      reader.ColumnNamesInFirstRow = true;
      return reader;
    }

    [Fact]
    public void ReadsHeaderTypedValuesAndQuotedFieldsSpanningLines()
    {
      // The quoted field holds a comma, doubled quotes and a line break, and reads as one value.
      // The last row has no trailing newline and is still read.
      using (var reader = Open("Id,Name,Amount\r\n1,\"Smith, \"\"J\"\"\r\nline two\",2.5\r\n2,Plain,7"))
      {
        // Types apply by column position, so the values come back as boxed int, string and
        // decimal.
        reader.SetTypes(new[] { DbType.Int32, DbType.String, DbType.Decimal });

        Assert.True(reader.Read());
        Assert.Null(reader.ErrorMessage);
        Assert.Equal(0, reader.GetColumnIndex("Id"));
        Assert.Equal(1, reader["Id"]);
        Assert.Equal("Smith, \"J\"\r\nline two", reader["Name"]);
        Assert.Equal(2.5m, reader["Amount"]);

        Assert.True(reader.Read());
        Assert.Null(reader.ErrorMessage);
        Assert.Equal(2, reader[0]);
        Assert.Equal("Plain", reader[1]);
        Assert.Equal(7m, reader[2]);
        Assert.False(reader.Read());
      }
    }

    [Fact]
    public void NoColumnsMeansNoRow()
    {
      using (var reader = Open(""))
        Assert.False(reader.Read());

      // The header flag is switched off after Open, and Read then returns false even though a data
      // line is present.
      using (var reader = Open("1,2\r\n"))
      {
        reader.ColumnNamesInFirstRow = false;
        Assert.False(reader.Read());
      }
    }

    [Fact]
    public void BadRowIsReportedAndReadingGoesOn()
    {
      // "x" fails the Int32 cast, and "3" gives one value for two columns. Each bad row still
      // makes Read return true, with the error on the reader. The fourth line reads cleanly, and
      // the error count ends at 2.
      using (var reader = Open("Id,Name\r\nx,First\r\n3\r\n4,Last\r\n"))
      {
        reader.SetTypes(new[] { DbType.Int32, DbType.String });

        Assert.True(reader.Read());
        Assert.Equal("Invalid cast", reader.ErrorMessage);
        Assert.Equal("x,First", reader.ErrorRow);

        Assert.True(reader.Read());
        Assert.StartsWith("Values count(1)", reader.ErrorMessage);

        Assert.True(reader.Read());
        Assert.Null(reader.ErrorMessage);
        Assert.Equal(4, reader["Id"]);
        Assert.Equal("Last", reader["Name"]);
        Assert.Equal(2, reader.ErrorsCount);
      }
    }

    [Fact]
    public void MultiByteCharacterSplitBetweenBuffersIsKept()
    {
      // In UTF-8 each é takes two bytes, so the input is A, CR, LF, then 0xC3 0xA9 twice. A 4-byte
      // buffer ends after the first 0xC3, splitting the first é across two reads.
      using (var reader = Open("A\r\n\u00e9\u00e9"))
      {
        reader.BufferSize = 4;
        Assert.True(reader.Read());
        Assert.Equal("\u00e9\u00e9", reader["A"]);
      }
    }

    [Fact]
    public void ByteColumnHoldsTheParsedNumber()
    {
      using (var reader = Open("B\r\n200"))
      {
        // 200 fits in a byte (0–255), and the value has to be a boxed byte, not an int.
        reader.SetTypes(new[] { DbType.Byte });
        Assert.True(reader.Read());
        Assert.Null(reader.ErrorMessage);
        Assert.Equal((byte)200, reader["B"]);
      }
    }

    [Fact]
    public void RepeatedHeaderNameKeepsItsFirstColumn()
    {
      // Lookup by the name Id finds column 0 ("1"), while index 2 still reaches the second Id
      // column ("2").
      using (var reader = Open("Id,Name,Id\r\n1,x,2"))
      {
        Assert.True(reader.Read());
        Assert.Null(reader.ErrorMessage);
        Assert.Equal(3, reader.FieldCount);
        Assert.Equal("1", reader["Id"]);
        Assert.Equal("2", reader[2]);
      }
    }
  }
}
