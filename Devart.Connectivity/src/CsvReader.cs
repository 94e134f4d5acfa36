/*
 * Parses delimited text from a stream into typed rows, one logical row per Read. ReadLine decodes
 * bytes into physical lines that end at RowDelimiter and counts their quotes. ReadRow joins lines
 * while the quote count is odd, SetValues splits the row at delimiters outside quotes, and
 * ParseAndAdd converts each field by its column's DbType. Column names come from SetColumnNames or
 * from the first row through ReadColumns. After a failed row the first error is kept in the Error
 * properties, and the row's lines after the first are requeued so the next Read parses them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;

namespace Devart.Connectivity
{
  public class CsvReader : IDisposable
  {
    /// <summary>
    /// One physical line without its row delimiter, plus the number of quote characters in it;
    /// ReadRow sums these counts to tell whether a quoted field runs on to the next line.
    /// </summary>
    private class FileRowDesc
    {
      public string Row;
      public int Quotes;

      public FileRowDesc(string row, int quotes)
      {
        Row = row;
        Quotes = quotes;
      }
    }
    private Stream stream;
    private byte[] buffer = new byte[512];
    private StringBuilder leftChars = new StringBuilder();
    private Decoder decoder;
    private StringBuilder rowBuilder = new StringBuilder();
    private StringBuilder lineBuilder = new StringBuilder();
    private int rowNumber = 0;

    /// <summary>
    /// Counts the physical lines consumed so far. ReadRow moves it past a row only when that row
    /// parsed without error, and ReadLine treats the value 1 as meaning the first row is being
    /// read.
    /// </summary>
    private int lastReadedFileRowNum = 0;
    private List<object> values = new List<object>();
    private string[] columnNames;
    private Dictionary<string, int> columns = new Dictionary<string, int>();
    private DbType[] columnTypes = null;
    private int[] fieldSizes = null;
    private bool isClosed;
    private string doubleQuote;
    private char quote;
    private StringBuilder valueBuilder = new StringBuilder();
    private bool endOfStream = false;
    private bool columnsReaded = false;

    /// <summary>
    /// Holds the lines consumed by the current row so ResetError can requeue them after a failure;
    /// ReadRow takes lines from reReadLines before it reads the stream.
    /// </summary>
    private Queue<FileRowDesc> lines = new Queue<FileRowDesc>();
    private Queue<FileRowDesc> reReadLines = new Queue<FileRowDesc>();

    public object this[string name] { get { if (columns.TryGetValue(name, out int i)) return GetObject(i); else throw new Exception("Invalid name"); } }
    public object this[int i] { get { return GetObject(i); } }
    public int FieldCount { get { return columnNames == null ? 0 : columnNames.Length; } }
    public Encoding Encoding { get; set; }
    public bool IsClosed { get { return isClosed; } }
    public int RecordsReaded { get { return rowNumber - 1; } }
    public char Delimiter { get; set; }
    public char Quote
    {
      get { return quote; }
      set
      {
        quote = value;
        doubleQuote = quote.ToString() + quote.ToString();
      }
    }

    public string RowDelimiter { get; set; }
    public int BufferSize { get { return buffer.Length; } set { buffer = new byte[value]; } }
    public bool ColumnNamesInFirstRow { get; set; }
    public Dictionary<string, int> Columns { get { return columns; } }

    public string ErrorMessage { get; private set; }
    public int ErrorRowIndex { get; private set; }
    public int ErrorColumnIndex { get; private set; }
    public int ErrorFileRowNumber { get; private set; }
    public string ErrorRow { get; private set; }

    public int ErrorsCount { get; private set; }

    public CsvReader(Stream stream)
    {
      this.stream = stream;
      this.Encoding = Encoding.Default;
      this.Quote = '"';
      this.Delimiter = ',';
      this.RowDelimiter = "\r\n";
      ErrorRowIndex = -1;
      ErrorColumnIndex = 0;
    }

    public void Close() 
    {
      isClosed = true;
    }

    public DbType GetDbType(int i)
    {
      return columnTypes != null ? columnTypes[i] : DbType.String;
    }

    public void SetTypes(DbType[] dbTypes)
    {
      columnTypes = dbTypes;
    }

    public void SetSizes(int[] sizes)
    {
      fieldSizes = sizes;
    }

    public int GetColumnIndex(string name)
    {
      if (columns.TryGetValue(name, out int val))
        return val;
      else
        return -1;
    }

    public object GetObject(int i)
    {
      return (values.Count > i && i >= 0) ? values[i] : null;
    }

    public bool IsDBNull(int i)
    {
      return GetObject(i) == null;
    }

    public bool Read()
    {
      if (IsClosed)
        return false;

      ResetError();

      // && binds tighter than ||, so columns already read are used as they are. Otherwise, with
      // ColumnNamesInFirstRow set, the header is read first and the first data row follows in this
      // same call.
      if (columnsReaded && columns.Count != 0 || ColumnNamesInFirstRow && ReadColumns())
      {
        values.Clear();
        rowNumber++;
        ReadRow();

        if (rowBuilder.Length == 0)
        {
          if (endOfStream)
          {
            isClosed = true;
            return false;
          }
          else
            SetError("Empty row found");

        }
        else if (values.Count != columnNames.Length)
          SetError("Values count(" + values.Count.ToString() + ") is less then columns count(" + columnNames.Length.ToString() + ")");

        // The reader stays open while the last row spanned several lines or lines wait for replay,
        // because ResetError may still requeue them for the next Read.
        isClosed = endOfStream && lines.Count < 2 && reReadLines.Count == 0;
      }
      else
      {
        isClosed = true;
        return false;
      }
      // A row with an error still returns true, so callers check ErrorMessage to tell a failed row
      // from a good one.
      return true;
    }

    public bool ReadColumns()
    {
      if (IsClosed)
        return false;

      values.Clear();
      // Clearing columnsReaded makes ParseAndAdd keep every header field as a raw string, with no
      // type or size checks.
      columnsReaded = false;
      ReadRow();
      lines.Clear();

      columns.Clear();

      columnNames = new string[values.Count];

      for (int i = 0; i < values.Count; i++)
      {
        columnNames[i] = values[i] as string;
        if (!columns.ContainsKey(columnNames[i]))
          columns.Add(columnNames[i], i);
      }

      isClosed = columns.Count == 0;

      columnsReaded = true;

      return !isClosed;
    }

    public void SetColumnNames(string[] names)
    {
      columns.Clear();
      columnNames = new string[names.Length];

      for(int i = 0; i < names.Length; i++)
      {
        columnNames[i] = names[i];
        columns.Add(names[i], i);
      }

      // With ColumnNamesInFirstRow set, columnsReaded stays false, so the next Read still calls
      // ReadColumns and the row it reads replaces these names.
      columnsReaded = !ColumnNamesInFirstRow;
    }

    private void SetError(string message)
    {
      // Only the first error of a row is kept, so a failed cast is not overwritten by the later
      // value-count check in Read; ErrorsCount is only ever incremented.
      if(ErrorMessage == null)
      {
        ErrorMessage = message;
        ErrorRow = rowBuilder.ToString();
        ErrorRowIndex = rowNumber + 1;
        ErrorFileRowNumber = lastReadedFileRowNum;
        ErrorColumnIndex = values.Count;
        ErrorsCount++;
      }
    }

    private void ReadRow()
    {
      rowBuilder.Length = 0;
      
      // The field is post-incremented to this row's first physical line, while fileRowNum rises
      // once per line read. Example: after 2 lines, a 3-line row moves the field to 3, and then to
      // 5 if the row is clean.
      int fileRowNum = lastReadedFileRowNum++;
      
      int quotes = 0;
      bool lineEnterning; 

      do
      {
        fileRowNum++;
        FileRowDesc line = reReadLines.Count > 0 ? reReadLines.Dequeue() : ReadLine();
        lines.Enqueue(line);
        if (quotes % 2 != 0)
          rowBuilder.Append(RowDelimiter);
        rowBuilder.Append(line.Row);
        quotes += line.Quotes;

        // Lines keep being appended while the summed quote count is odd, which means a quoted
        // field is still open, unless no more lines can come; the row delimiter between joined
        // lines is kept in the field.
        lineEnterning = !endOfStream || reReadLines.Count > 0;
        lineEnterning &= quotes % 2 != 0;
      }
      while (lineEnterning);

      if (rowBuilder.Length > 0)
      {
        SetValues();
        // On error the count stays at the row's first line, which matches ResetError dropping only
        // that line and replaying the rest.
        if(ErrorMessage == null)
          lastReadedFileRowNum = fileRowNum;
      }
    }

    private void SetValues()
    {
      int quotesCount = 0;
      valueBuilder.Length = 0;
      for (int i = 0; i < rowBuilder.Length; i++)
      {
        // A delimiter splits fields only when the current field holds an even number of quotes, so
        // a delimiter inside a quoted field stays as text.
        if (rowBuilder[i] == Delimiter && quotesCount % 2 == 0)
        {
          if (quotesCount > 0)
            valueBuilder.Remove(0, 1).Remove(valueBuilder.Length - 1, 1);

          if (!IsQuotesValid(valueBuilder.ToString()))
            return;

          if(!ParseAndAdd(valueBuilder.Replace(this.doubleQuote, this.quote.ToString()).ToString()))
            return;

          quotesCount = 0;
          valueBuilder.Length = 0;
        }

        else
        {
          valueBuilder.Append(rowBuilder[i]);
          if (rowBuilder[i] == Quote)
            quotesCount++;
        }
      }


      if (quotesCount > 0)
        valueBuilder.Remove(0, 1).Remove(valueBuilder.Length - 1, 1);

      if (!IsQuotesValid(valueBuilder.ToString()))
        return;

      ParseAndAdd(valueBuilder.ToString().Replace(this.doubleQuote, this.quote.ToString()));
    }


    private FileRowDesc ReadLine()
    {
      int bytesRead = 0;
      int readedChars = 0;
      int quotesCount = 0;
      int rowDelimiterCount = 0;
      bool first = false;


      do
      {
        if(first)
        {
          // While the first row is being read, each block fresh from the stream is checked for a
          // leading byte-order mark equal to Encoding's preamble, which is cut off before
          // decoding.
          bytesRead -= RemovePreambula();
          first = false;
        }
        else
          first = lastReadedFileRowNum == 1 && bytesRead == 0 && Encoding.GetPreamble().Length != 0;

        decoder = decoder ?? Encoding.GetDecoder();
        char[] chars = new char[decoder.GetCharCount(buffer, 0, bytesRead)];
        leftChars.Append(chars, 0, decoder.GetChars(buffer, 0, bytesRead, chars, 0));
        // The loop resumes at readedChars and keeps rowDelimiterCount across stream reads, so a
        // delimiter split between two buffers is still found. Each character equal to the next
        // expected delimiter character advances the count.
        for (; readedChars < leftChars.Length && rowDelimiterCount < RowDelimiter.Length; readedChars++)
        {
          this.lineBuilder.Append(leftChars[readedChars]);
          if (leftChars[readedChars] == Quote)
            quotesCount++;

          rowDelimiterCount += leftChars[readedChars] != RowDelimiter[rowDelimiterCount] ? 0 : 1;
        }

        if (rowDelimiterCount == RowDelimiter.Length)
        {
          leftChars.Remove(0, readedChars);
          lineBuilder.Remove(lineBuilder.Length - RowDelimiter.Length, RowDelimiter.Length);
          string str = lineBuilder.ToString();
          lineBuilder.Length = 0;
          return new FileRowDesc(str, quotesCount);
        }

        bytesRead = stream.Read(buffer, 0, this.buffer.Length);
      }
      while (bytesRead > 0);

      endOfStream = true;
      
      if (lineBuilder.Length >= RowDelimiter.Length && lineBuilder.ToString().EndsWith(RowDelimiter))
        lineBuilder.Remove(lineBuilder.Length - RowDelimiter.Length, RowDelimiter.Length);

      FileRowDesc desc = new FileRowDesc(lineBuilder.ToString(), quotesCount);
      lineBuilder.Length = 0;
      return desc;
    }

    /// <summary>
    /// Shifts the bytes after the preamble to the start of the buffer and returns the preamble
    /// length, which the caller subtracts from bytesRead.
    /// </summary>
    private int RemovePreambula()
    {
      byte[] preambulia = Encoding.GetPreamble();

      bool isPreambula = true;
      for (int j = 0; isPreambula && j < preambulia.Length; j++)
        isPreambula &= buffer[j] == preambulia[j];


      int res = isPreambula ? preambulia.Length : 0;
      if (isPreambula)
        Array.Copy(buffer, res, buffer, 0, buffer.Length - preambulia.Length);

      return res;
    }

    private bool IsQuotesValid(string val)
    {
      int qCharCount = val.Count(c => c == Quote);
      
      if (qCharCount == 0) 
        return true;

      qCharCount = 0;
      for (int i = 0; i < val.Length - 1; i++)
      {
        // Quotes must come in adjacent pairs: the running count checks the first quote of a pair
        // against the next character and the second against the previous one. Example: a""b
        // passes, while a"b fails at index 1.
        bool invalidQuote = val[i] == Quote && val[i + 1 - 2 * (qCharCount++ % 2)] != Quote;
        if(invalidQuote)
        {
          SetError("Invalid quote");
          return false;
        }
      }

      return true;
    }

    private void ResetError()
    {
      // Replays a failed multi-line row minus its first line. Example: lines [L1, L2, L3] with
      // reReadLines [X] gives [X, L2, L3], and rotating X to the back gives [L2, L3, X].
      if(ErrorMessage != null && lines.Count > 1)
      {
        lines.Dequeue();
        int reReadLinesCount = reReadLines.Count;

        while (lines.Count > 0)
          reReadLines.Enqueue(lines.Dequeue());

        while(reReadLinesCount-- > 0)
          reReadLines.Enqueue(reReadLines.Dequeue());

      }
      lines.Clear();
      ErrorColumnIndex = -1;
      ErrorMessage = null;
      ErrorRowIndex = -1;
      ErrorFileRowNumber = -1;
      ErrorRow = null;
    }

    private bool ParseAndAdd(string str)
    {
      if(!columnsReaded)
      {
        values.Add(str);
        return true;
      }

      bool valid = columnNames.Length == 0 || values.Count < columnNames.Length;

      if(!valid)
      {
        SetError("Values count exceeded count of columns");
        return false;
      }

      int currentIndex = values.Count;

      valid = fieldSizes == null || fieldSizes[currentIndex] <= 0 || str.Length <= fieldSizes[currentIndex];

      if (!valid)
      {
        SetError("Value in column \"" + columnNames[currentIndex] + "\" has to many characters");
        return false;
      }


      DbType type = columnTypes == null ? DbType.String : columnTypes[currentIndex];
      valid = true;

      switch (type)
      {
        case DbType.Byte:
          valid = byte.TryParse(str, out byte resU8);
          values.Add(valid ? resU8 : (byte)0);
          break;
        case DbType.Int16:
          // A failed parse still adds a default value. The false result then makes SetValues stop,
          // so the rest of the row is not parsed.
          valid = short.TryParse(str, out short resI16);
          values.Add(valid ? resI16 : 0);
          break;
        case DbType.Int32:
          valid = int.TryParse(str, out int resI32);
          values.Add(valid ? resI32 : 0);
          break;
        case DbType.Int64:
          valid = long.TryParse(str, out long resI64);
          values.Add(valid ? resI64 : 0);
          break;
        case DbType.Double:
          valid = double.TryParse(str, out double resD64);
          values.Add(valid ? resD64 : 0);
          break;
        case DbType.Single:
          valid = float.TryParse(str, out float resF32);
          values.Add(valid ? resF32 : 0);
          break;
        case DbType.Decimal:
          valid = decimal.TryParse(str, out decimal resDeci);
          values.Add(valid ? resDeci : 0);
          break;
        case DbType.Time:
          valid = TimeSpan.TryParse(str, out TimeSpan resTsp);
          values.Add(valid ? resTsp : TimeSpan.Zero);
          break;
        case DbType.Date:
        case DbType.DateTime:
        case DbType.DateTime2:
          valid = DateTime.TryParse(str, out DateTime resDt);
          values.Add(valid ? resDt : default(DateTime));
          break;
        case DbType.DateTimeOffset:
          valid = DateTimeOffset.TryParse(str, out DateTimeOffset resDto);
          values.Add(valid ? resDto : default(DateTimeOffset));
          break;
        default:
          values.Add(str);
          break;
      }

      if (!valid)
        SetError("Invalid cast");

      return valid;
    }

    public void Dispose()
    {
      if (stream != null)
        stream.Dispose();

      buffer = null;
    }
  }
}
