/*
 * Base for SQL connectors that turns SQL text into an ISqlOperation. Text starting with LOCAL:
 * skips the parser and runs on the SQLite cache that InternalLogin creates, and PREVIEW: marks a
 * parsed UPDATE or DELETE as a preview. Other text is parsed, normalized with the caller's
 * parameters and checked for information-schema objects, which are answered from shared metadata.
 * Any other statement type is left to derived services that override CreateSqlOperation.
 * DeriveParameters separately scans raw SQL text for parameter markers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Devart.Connectivity;
using Devart.Connectivity.RestClient;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

namespace Devart.Connectivity.Sql
{
  public abstract class SqlConnectorService<TClient, TOptions> : ConnectorService<TClient, TOptions>, ISqlConnectorService
    where TClient : ConnectorClient<TOptions>
    where TOptions : SqlConnectorOptions
  {
    /// <summary>
    /// A static field in a generic class, so there is one instance per closed TClient/TOptions
    /// pair, shared by all services of that pair.
    /// </summary>
    protected static IServiceMetadata informationSchemaMetadata;

    static SqlConnectorService()
    {
      informationSchemaMetadata = new InformationSchemaMetadata();
    }

    public SqlConnectorService(TOptions options)
      : base(options)
    {
      // Copied once here, so later changes affect only caches created by later logins.
      this.CacheFolder = options.CacheFolder;
    }

    public string CacheFolder { get; set; }
    public IServiceMetadata InformationSchemaMetadata
    {
      get
      {
        return informationSchemaMetadata;
      }
    }

    /// <summary>
    /// Null before InternalLogin and again after Dispose.
    /// </summary>
    public IServiceCache Cache { get; private set; }

    public override void Dispose()
    {
      base.Dispose();
      if (this.Cache != null)
      {
        this.Cache.Dispose();
        this.Cache = null;
      }
    }

    protected override void InternalLogin()
    {
      base.InternalLogin();
      // Each login builds a new cache, which is in-memory when CacheFolder is null or empty.
      this.Cache = new ServiceCache(this.CacheFolder, "sqlconnector", this.UtcDates);
    }

    public ISqlOperation CreateSqlOperation(string sql, IParameters parameters, bool bypassCache = false)
    {
      if (this.Client == null)
        throw new InvalidOperationException("Statement cannot be executed. Connector is not logged in.");

      SqlNode statement = GetStatement(sql);
      statement = SqlTreeNormalizer.Normalize(statement, parameters, this.UtcDates);

      var objectNames = ObjectCollector.Perform(statement, false);
      // Information-schema objects cannot be mixed with other sources. Once any named object is
      // one, all must be or the call throws; a pure information-schema query is wrapped so the
      // switch below routes it.
      if (objectNames != null && objectNames.Any(o => !string.IsNullOrEmpty(o) && this.InformationSchemaMetadata.ObjectExists(o)))
      {
        if (!objectNames.All(o => this.InformationSchemaMetadata.ObjectExists(o)))
          throw new InvalidOperationException("Statement cannot be executed. Information schema objects must not be used in the same query with other source objects.");
        else
          statement = new SqlInformationSchemaStatement(statement);
      }
      return CreateSqlOperation(statement, bypassCache);
    }

    /// <summary>
    /// LOCAL: text is not parsed: "local:SELECT 1" becomes a custom statement with text "SELECT 1"
    /// and tag local. PREVIEW: is stripped before parsing and sets Preview only on UPDATE or
    /// DELETE, and is ignored for other statements. Both prefixes match case-insensitively.
    /// </summary>
    SqlNode GetStatement(string sql)
    {
      Sql92Lexer lexer = new Sql92Lexer();
      var parser = new Sql92Parser(lexer);
      bool preview = false;
      
      string text = sql;
      if (!string.IsNullOrEmpty(text))
      {
        if (text.Length >= 6 && text.StartsWith("LOCAL:", StringComparison.InvariantCultureIgnoreCase))
        {
          var localStmt = new SqlCustomStatement(text.Substring(6), "local");
          return localStmt;
        }
        else if (text.Length >= 8 && text.StartsWith("PREVIEW:", StringComparison.InvariantCultureIgnoreCase))
        {
          text = text.Substring(8);
          preview = true;
        }
      }
      lexer.Text = text;

      SqlNode statement = null;
      // The error message quotes the original text, including any prefix.
      if (parser.Parse(false))
        statement = parser.GetCommandTree();
      else throw new InvalidOperationException("You have an error in your SQL syntax: '" + sql + "'.");
      
      if (statement.Type == SqlNodeType.Update)
        ((SqlUpdate)statement).Preview = preview;
      else if (statement.Type == SqlNodeType.Delete)
        ((SqlDelete)statement).Preview = preview;

      return statement;
    }

    public virtual ISqlOperation CreateSqlOperation(SqlNode statement, bool bypassCache = false)
    {
      // Only information-schema and custom statements are handled here, and any other type throws
      // unless a derived service overrides this method.
      switch (statement.Type)
      {
        case SqlNodeType.InformationSchema:
          var informationSchemaStatement = (SqlInformationSchemaStatement)statement;
          // A wrapped UNION stays a union; any other wrapped statement is cast to a plain SELECT.
          if (informationSchemaStatement.Statement.Type == SqlNodeType.Union)
            return new InformationSchemaOperation<ISqlConnectorService>(this, (SqlUnion)informationSchemaStatement.Statement);
          else
            return new InformationSchemaOperation<ISqlConnectorService>(this, (SqlSelect)informationSchemaStatement.Statement);
        case SqlNodeType.Custom:
          var customStmt = (SqlCustomStatement)statement;
          var customStmtType = customStmt.Tag as string;
          return CreateCustomOperation(customStmt, customStmtType);
        default:
          throw new NotSupportedException(string.Format("Statement type '{0}' is not supported.", statement.Type));
      }
    }

    protected virtual ISqlOperation CreateCustomOperation(SqlCustomStatement statement, string type)
    {
      // local statements run on the cache without metadata, so their columns are described from
      // the SQLite schema alone.
      if (type == "local")
        return this.Cache.CreateOperation(statement);
      throw new NotSupportedException(string.Format("Unknown type of custom operation: '{0}'.", type));
    }

    public virtual Dictionary<string, DbType> DeriveParameters(string sql)
    {
      Dictionary<string, DbType> parameters = new Dictionary<string, DbType>();
      StringBuilder builder = new StringBuilder(sql);
      bool insideSingleLineComment = false;  // Inside "--"
      bool insideMultiLineComment = false;   // Inside "/* */"
      bool insideString = false;
      bool insideIdentifier = false;
      int pos = 0;
      var start = 0;
      int length = sql?.Length ?? 0;
      char chr;
      var index = 0;
      var nameBuilder = "";
      while (pos < length)
      {
        chr = builder[pos];
        switch (chr)
        {
          case '\n':
            insideSingleLineComment = false;
            break;
          case '`':
          case '"':
            if (!(insideSingleLineComment || insideMultiLineComment || insideString))
              insideIdentifier = !insideIdentifier;
            break;
          case '-':
            if (!(insideMultiLineComment || insideString || insideIdentifier)
              && builder.Length > (pos + 1)
              && builder[pos + 1] == '-')
            {
              // Entering a single-line comment
              insideSingleLineComment = true;
            }
            break;
          case '/':
            if (!(insideSingleLineComment || insideString || insideIdentifier)
              && builder.Length > (pos + 1)
              && builder[pos + 1] == '*')
            {
              // Entering a multi-line comment
              insideMultiLineComment = true;
            }
            break;
          // A doubled quote inside a string toggles twice, so 'it''s' is still read as one string.
          case '\'':
            if (!(insideSingleLineComment || insideMultiLineComment || insideIdentifier))
            {
              insideString = !insideString;
            }
            break;
          case '*':
            if (!(insideSingleLineComment || insideString || insideIdentifier)
              && (insideMultiLineComment && builder.Length > (pos + 1) && builder[pos + 1] == '/'))
            {
              // Leaving a multi-line comment
              insideMultiLineComment = false;
            }
            break;
          case ':':
          case '?':
          case '@':
            // Preprocess current parameter name
            if (!(insideSingleLineComment || insideString || insideIdentifier || insideMultiLineComment))
            {
              // Name characters are ASCII letters, digits and underscore, and pos stops on the
              // first character outside that set.
              pos = pos + 1;
              start = pos;
              var currentChar = ' ';
              while (pos < length)
              {
                currentChar = builder[pos];
                if ((currentChar >= '0' && currentChar <= '9')
                    || (currentChar >= 'A' && currentChar <= 'Z')
                    || (currentChar >= 'a' && currentChar <= 'z')
                    || currentChar == '_')
                {
                  pos++;
                  continue;
                }
                break;
              }

              // @ and : need a name after them, but a bare ? still counts as a marker.
              if (((pos > start) || (chr == '$')) || (chr == '?'))
              {
                // index counts every accepted marker of any kind, so ? numbers are positions among
                // all markers.
                index++;

                switch (chr)
                {
                  // When Utils.IsNumber accepts the text after ?, the number is kept, e.g. ?2
                  // becomes "?2". Otherwise the running index is used, so a third marker gives
                  // "?3".
                  case '?':
                    nameBuilder = builder.ToString(start, pos - start);
                    if (!Devart.Common.Utils.IsNumber(nameBuilder))
                      nameBuilder = "?" + index.ToString();
                    else nameBuilder = "?" + nameBuilder;
                    break;
                  case '$':
                  // @ names keep their marker, e.g. "@id".
                  case '@':
                    nameBuilder = builder.ToString(start - 1, pos - start + 1);
                    break;
                  case ':':
                    // : names drop the marker, so :id is listed as "id".
                    nameBuilder = builder.ToString(start, pos - start);
                    break;
                  default:
                    throw new InvalidOperationException();
                }
                if (!parameters.ContainsKey(nameBuilder))
                  parameters.Add(nameBuilder, DbType.String);
              }
              // Steps back one so the pos++ below resumes on the character that ended the name,
              // which may itself open a string or comment.
              pos--;
            }
            break;
        }
        pos++;
      }

      return parameters;
    }
  }
}
