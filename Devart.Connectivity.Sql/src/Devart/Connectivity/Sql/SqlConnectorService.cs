/*
 * Turns SQL text into an executable operation for a connector. The text is parsed into a statement
 * tree, normalized with the supplied parameters and checked for information-schema objects, then
 * routed to an information-schema, local-cache or custom operation. Login creates the local cache
 * and Dispose releases it, so cache-backed operations need a logged-in service. DeriveParameters
 * works apart from the parser: it scans the raw text for parameter markers and lists their names.
 * The base routing handles only information-schema and custom statements, and derived classes can
 * override the virtual overloads to handle other types.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity.Sql.Expressions;
using System.Linq;
using Devart.Connectivity.Sql.Internal.Parser;
using System.Data;
using Devart.Common;
using System.Text;

namespace Devart.Connectivity.Sql
{
  public abstract class SqlConnectorService<TClient, TOptions> : ConnectorService<TClient, TOptions>, ISqlConnectorService
    where TClient : RestClient.ConnectorClient<TOptions>
    where TOptions : SqlConnectorOptions
  {
    /// <summary>
    /// Because it is static in a generic class, one instance is shared by all services with the
    /// same type arguments, and it is built once in the static constructor.
    /// </summary>
    protected static IServiceMetadata informationSchemaMetadata;

    static SqlConnectorService()
    {
      informationSchemaMetadata = new InformationSchemaMetadata();
    }

    public SqlConnectorService(TOptions options) : base(options)
    {
      // The folder is copied from the options but stays settable, since the cache is created from
      // it only at login.
      CacheFolder = Options.CacheFolder;
    }

    public string CacheFolder { get; set; }

    public IServiceMetadata InformationSchemaMetadata { get { return informationSchemaMetadata; } }

    public IServiceCache Cache { get; private set; }

    public override void Dispose()
    {
      base.Dispose();

      if (Cache != null)
      {
        Cache.Dispose();
        Cache = null;
      }
    }

    /// <summary>
    /// The cache is created only after the base login succeeds, so Cache is null until then.
    /// </summary>
    protected override void InternalLogin()
    {
      base.InternalLogin();

      Cache = new ServiceCache(CacheFolder, "sqlconnector", UtcDates);
    }

    protected override async Task InternalLoginAsync(CancellationToken cancellationToken = default)
    {
      await base.InternalLoginAsync(cancellationToken).ConfigureAwait(false);

      Cache = new ServiceCache(CacheFolder, "sqlconnector", UtcDates);
    }

    #region Operation factory

    /// <summary>
    /// The steps run in a fixed order: parse, normalize against the parameters, then collect the
    /// referenced object names. A query that names any information-schema object must name only
    /// such objects. It is then wrapped so that the overload below builds an information-schema
    /// operation.
    /// </summary>
    public ISqlOperation CreateSqlOperation(string sql, IParameters parameters, bool bypassCache = false)
    {
      if (Client == null)
        throw new InvalidOperationException("Statement cannot be executed. Connector is not logged in.");

      SqlNode statement = GetStatement(sql);

      statement = SqlTreeNormalizer.Normalize(statement, parameters, UtcDates);

      var objectsContext = ObjectCollector.Perform(statement, false);
      if (objectsContext != null && objectsContext.Any(o => !string.IsNullOrEmpty(o) && InformationSchemaMetadata.ObjectExists(o)))
      {
        if (!objectsContext.All(o => InformationSchemaMetadata.ObjectExists(o)))
          throw new InvalidOperationException("Statement cannot be executed. Information schema objects must not be used in the same query with other source objects.");

        statement = new SqlInformationSchemaStatement(statement);
      }

      return CreateSqlOperation(statement, bypassCache);
    }

    /// <summary>
    /// Two case-insensitive prefixes are handled before parsing. LOCAL: skips the parser and yields
    /// a custom statement tagged local that holds the rest of the text. PREVIEW: is stripped, and
    /// after parsing it sets Preview on an update or delete; on other statements the prefix is
    /// simply dropped. For example, PREVIEW:DELETE FROM t parses DELETE FROM t and sets Preview to
    /// true.
    /// </summary>
    private SqlNode GetStatement(string sql)
    {
      Sql92Lexer lexer = new Sql92Lexer();
      Sql92Parser parser = new Sql92Parser(lexer);
      bool preview = false;
      string text = sql;
      if (!string.IsNullOrEmpty(text))
      {
        if (text.Length >= 6 && text.StartsWith("LOCAL:", StringComparison.InvariantCultureIgnoreCase))
        {
          SqlCustomStatement localStatement = new SqlCustomStatement(text.Substring(6), "local");
          return localStatement;
        }
        if (text.Length >= 8 && text.StartsWith("PREVIEW:", StringComparison.InvariantCultureIgnoreCase))
        {
          text = text.Substring(8);
          preview = true;
        }
      }
      lexer.Text = text;

      object result = null;
      // A failed parse throws, and the message quotes the text as given, prefix included.
      if (parser.Parse(false))
        result = parser.GetCommandTree();
      else
        throw new InvalidOperationException($"You have an error in your SQL syntax: '{sql}'.");

      SqlNode stm = result as SqlNode;
      if (stm.Type == SqlNodeType.Update)
        ((SqlUpdate)stm).Preview = preview;
      else if (stm.Type == SqlNodeType.Delete)
        ((SqlDelete)stm).Preview = preview;

      return stm;
    }

    /// <summary>
    /// Only information-schema and custom statements are handled here; any other statement type
    /// throws NotSupportedException.
    /// </summary>
    public virtual ISqlOperation CreateSqlOperation(SqlNode statement, bool bypassCache = false)
    {
      switch (statement.Type)
      {
        case SqlNodeType.InformationSchema:
          SqlInformationSchemaStatement infoSchemaStmt = (SqlInformationSchemaStatement)statement;

          // The wrapped statement is either a union or a select and is cast to match.
          if (infoSchemaStmt.Statement.Type == SqlNodeType.Union)
            return new InformationSchemaOperation<ISqlConnectorService>(this, (SqlUnion)infoSchemaStmt.Statement);
          else
            return new InformationSchemaOperation<ISqlConnectorService>(this, (SqlSelect)infoSchemaStmt.Statement);

        case SqlNodeType.Custom:
          SqlCustomStatement customStmt = (SqlCustomStatement)statement;
          // The tag is passed on as the custom type, so a LOCAL: statement arrives with type
          // local.
          string type = customStmt.Tag as string;

          return CreateCustomOperation(customStmt, type);

        default:
          throw new NotSupportedException(string.Format("Statement type '{0}' is not supported.", statement.Type));
      }
    }

    /// <summary>
    /// Local statements go to the cache created at login; any other type throws.
    /// </summary>
    protected virtual ISqlOperation CreateCustomOperation(SqlCustomStatement statement, string type)
    {
      if (type == "local")
        return Cache.CreateOperation(statement, null);
      else
        throw new NotSupportedException(string.Format("Unknown type of custom operation: '{0}'.", type));
    }

    /// <summary>
    /// Scans the raw text one character at a time, tracking whether it is inside a line comment, a
    /// block comment, a quoted string or a quoted identifier. It records parameter markers found
    /// outside all four. Every name maps to DbType.String and appears once, and null or empty text
    /// gives an empty dictionary.
    /// </summary>
    public virtual Dictionary<string, DbType> DeriveParameters(string sql)
    {
      Dictionary<string, DbType> result = new Dictionary<string, DbType>();
      StringBuilder comm = new StringBuilder(sql);
      bool inLineComment = false;
      bool inBlockComment = false;
      bool inString = false;
      bool inIdentifier = false;
      int endIndex = 0;
      int i = 0;
      int len = sql != null ? sql.Length : 0;
      char c;
      int parameterCounter = 0;
      string name = "";

      while (i < len)
      {
        c = comm[i];
        switch (c)
        {
          // Only a newline ends a line comment.
          case '\n':
            inLineComment = false;
            break;

          // Identifiers should be skipped
          case '\"':
          // Double quotes and backticks toggle identifier mode outside comments and strings.
          case '`':
            if (!(inLineComment || inBlockComment || inString))
              inIdentifier = !inIdentifier;
            break;

          // Test for comment mode
          case '-': // "--"
            if (!(inLineComment || inBlockComment || inString || inIdentifier) && comm.Length > i + 1 && comm[i + 1] == '-')
              inLineComment = true;
            break;
          case '/': // "/*"
            if (!(inLineComment || inString || inIdentifier) && comm.Length > i + 1 && comm[i + 1] == '*')
              inBlockComment = true;
            break;
          case '\'':
            if (!(inLineComment || inBlockComment || inIdentifier))
              inString = !inString;
            break;
          case '*': // "*/"
            if (!(inLineComment || inString || inIdentifier) && inBlockComment && comm.Length > i + 1 && comm[i + 1] == '/')
              inBlockComment = false;
            break;

          case '?':
          case ':':
          case '@':
            if (!(inLineComment || inBlockComment || inString || inIdentifier))
            {
              // i moves to the first character after the marker, and the name runs on through
              // letters, digits and underscores.
              i = endIndex = i + 1;
              while (endIndex < len)
              {
                char c1 = comm[endIndex];
                if ((c1 >= '0' && c1 <= '9') || (c1 >= 'A' && c1 <= 'Z') || (c1 >= 'a' && c1 <= 'z') || (c1 == '_'))
                {
                  endIndex++;
                  continue;
                }
                break;
              }
              // A colon or at sign with no name after it is ignored, but a bare question mark
              // still counts as a positional parameter.
              if (endIndex > i || c == '?')
              {
                // All three markers share the counter, so in @a = ? the question mark becomes ?2.
                parameterCounter++;
                switch (c)
                {
                  case '?':
                    {
                      // A question mark followed by text that Utils.IsNumber accepts keeps that
                      // text, as in ?3; otherwise the counter supplies the number.
                      name = comm.ToString(i, endIndex - i);
                      if (!Utils.IsNumber(name))
                        name = "?" + parameterCounter.ToString();
                      else
                        name = "?" + name;
                      break;
                    }
                  case '@':
                    {
                      // Names from @ keep the at sign, while names from : drop the colon, so @id
                      // stays @id and :id becomes id.
                      name = comm.ToString(i - 1, endIndex - i + 1);
                      break;
                    }
                  case ':':
                    {
                      name = comm.ToString(i, endIndex - i);
                      break;
                    }
                  default:
                    throw new InvalidOperationException();
                }

                if (!result.ContainsKey(name))
                  result.Add(name, DbType.String);
              }
              i = endIndex - 1;
            }
            break;
        }
        i++;
      }

      return result;
    }

    #endregion
  }
}
