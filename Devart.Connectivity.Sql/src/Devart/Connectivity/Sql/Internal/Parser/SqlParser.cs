using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Antlr.Runtime;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// Base of the generated SQL parsers. The generated rules recognise the tokens and call Do with a
  /// ParserAction at each point where the statement tree grows; Do hands the action to a statement
  /// builder (one per statement, nested for subqueries) and to expression builders (one per nested
  /// expression context). Parse runs the rules over the lexer's tokens and reports whether they
  /// formed one statement with no syntax error; GetCommandTree returns that statement.
  ///
  /// The rules were generated for an older runtime: failed, backtracking, followingStackPointer_ and
  /// errorRecovery stand for the runtime's shared state here. Keywords that are not reserved are
  /// accepted where an identifier is expected (MetaIdentifier, CheckIdentifier, Match).
  /// The rules also report the tokens they expect (EmanateFollowTokens, ConfirmLookAheadTokens,
  /// ExecuteSynpredActions) for code completion; this parser only builds statements, so these gather nothing.
  /// </summary>
  public abstract class SqlParser : Antlr.Runtime.Parser
  {
    private static readonly int[] NoTokens = new int[0];

    protected SqlSyntaxSchema syntaxSchema;
    protected SyntaxErrorRecoveryMode recoveryMode = SyntaxErrorRecoveryMode.AntlRecover;
    protected bool suppressEmanateTokens = true;
    protected IDictionary[] ruleMemo;
    protected int expressionDepth;
    protected Stack<int> expressionBacktracking = new Stack<int>();
    internal readonly ParserActionHelper actionHelper = new ParserActionHelper();
    internal readonly SynpredHelper synpredHelper;

    private readonly Stack<StatementFrame> statements = new Stack<StatementFrame>();
    private readonly Stack<TrackedTokens> trackedTokens = new Stack<TrackedTokens>();
    private TrackedTokens lastTracked;
    private SqlNode commandTree;

    protected SqlParser(ITokenStream input)
      : base(input)
    {
      synpredHelper = new SynpredHelper(() => this.input.Index);
      Initialize();
    }

    #region Runtime state under the names the generated rules use

    protected bool failed
    {
      get { return state.failed; }
      set { state.failed = value; }
    }

    protected int backtracking
    {
      get { return state.backtracking; }
      set { state.backtracking = value; }
    }

    protected int followingStackPointer_
    {
      get { return state._fsp; }
      set { state._fsp = value; }
    }

    protected bool errorRecovery
    {
      get { return state.errorRecovery; }
      set { state.errorRecovery = value; }
    }

    #endregion

    protected virtual void Initialize()
    {
    }

    protected abstract object PerformParse();

    /// <summary>
    /// Parses the lexer's text. True when it holds one statement and no syntax error;
    /// reuseTokens parses the tokens already read again.
    /// </summary>
    public bool Parse(bool reuseTokens)
    {
      SqlLexer lexer = input as SqlLexer;
      if (lexer != null)
        lexer.Reset(reuseTokens);
      Reset();
      actionHelper.Clear();
      synpredHelper.Clear(0);
      statements.Clear();
      trackedTokens.Clear();
      expressionBacktracking.Clear();
      expressionDepth = 0;
      lastTracked = null;
      commandTree = null;

      PerformParse();

      return !actionHelper.HasErrors && commandTree != null;
    }

    public SqlNode GetCommandTree()
    {
      return commandTree;
    }

    #region Actions

    protected object Do(ParserAction action, params object[] args)
    {
      switch (action)
      {
        case ParserAction.BeginStatement:
          statements.Push(new StatementFrame(CreateStatementBuilder(ParserUtils.GetParameter<StmtType>(args, 0))));
          return null;

        case ParserAction.EndStatement:
          {
            StatementFrame frame = statements.Pop();
            SqlNode statement = frame.Builder.Stop();
            if (frame.Builder.ErrorMsg != null)
              actionHelper.AddError(frame.Builder.ErrorMsg);
            if (statements.Count == 0)
              commandTree = statement;
            return statement;
          }

        case ParserAction.CreateExpression:
          return CurrentFrame.Expression.CreateExpression(args);

        case ParserAction.StartExpression:
          if (IsNested(args))
            CurrentFrame.Expressions.Push(new DbExpressionBuilder());
          else
            CurrentFrame.Expression.StartExpression();
          return null;

        case ParserAction.CloseExpression:
          {
            StatementFrame frame = CurrentFrame;
            SqlNode expression = frame.Expression.CloseExpression();
            if (IsNested(args) && frame.Expressions.Count > 1)
              frame.Expressions.Pop();
            return expression;
          }

        case ParserAction.SetOperand:
          CurrentFrame.Expression.SetOperand(ParserUtils.GetParameter<SqlNode>(args, 0));
          return args[0];

        case ParserAction.CreateClauseItem:
          return CurrentBuilder.CreateItem(args);

        case ParserAction.SetClauseExpression:
          {
            SqlNode item = ParserUtils.GetParameter<SqlNode>(args, 1);
            CurrentBuilder.SetClauseExpression(ParserUtils.GetParameter<StmtClauseType>(args, 0), item);
            return item;
          }

        case ParserAction.AddClauseOption:
          {
            SelectStatementBuilder select = CurrentBuilder as SelectStatementBuilder;
            if (select != null)
              select.CreateSelectOption(ParserUtils.GetParameter<string>(args, 0));
            return null;
          }

        case ParserAction.SetAlias:
          {
            SqlInput input = ParserUtils.GetParameter<SqlNode>(args, 0) as SqlInput;
            if (input != null)
              input.Alias = ParserUtils.UnQuoteName(ParserUtils.GetParameter<string>(args, 1));
            return args[0];
          }

        case ParserAction.SetScoped:
          {
            SqlInput input = ParserUtils.GetParameter<SqlNode>(args, 0) as SqlInput;
            if (input != null)
              input.Scoped = true;
            return args[0];
          }

        case ParserAction.StartTableReferences:
        case ParserAction.StopTableReferences:
          return null;

        default:
          throw new NotSupportedException("Parser action " + action + " is not supported.");
      }
    }

    protected T Do<T>(ParserAction action, params object[] args)
    {
      object result = Do(action, args);
      return result is T ? (T)result : default(T);
    }

    private static bool IsNested(object[] args)
    {
      return args != null && args.Length > 0 && "nested".Equals(args[0]);
    }

    private StatementBuilder CreateStatementBuilder(StmtType type)
    {
      switch (type)
      {
        case StmtType.Select:
          return new SelectStatementBuilder();
        case StmtType.Insert:
          return new InsertStatementBuilder();
        case StmtType.Update:
          return new UpdateStatementBuilder();
        case StmtType.Delete:
          return new DeleteStatementBuilder();
        case StmtType.Call:
          return new ProcedureBuilder();
        default:
          throw new NotSupportedException("Statement type " + type + " is not supported.");
      }
    }

    private StatementFrame CurrentFrame
    {
      get
      {
        if (statements.Count == 0)
          statements.Push(new StatementFrame(null));
        return statements.Peek();
      }
    }

    private StatementBuilder CurrentBuilder
    {
      get
      {
        StatementBuilder builder = CurrentFrame.Builder;
        if (builder == null)
          throw new InvalidOperationException("A clause stands outside a statement.");
        return builder;
      }
    }

    private sealed class StatementFrame
    {
      public StatementFrame(StatementBuilder builder)
      {
        Builder = builder;
        Expressions.Push(new DbExpressionBuilder());
      }

      public readonly StatementBuilder Builder;
      public readonly Stack<DbExpressionBuilder> Expressions = new Stack<DbExpressionBuilder>();

      public DbExpressionBuilder Expression
      {
        get { return Expressions.Peek(); }
      }
    }

    #endregion

    #region Tokens

    /// <summary>
    /// The text of the k-th token ahead (k = -1: the last token read).
    /// </summary>
    protected string TT(int k)
    {
      IToken token = input.LT(k);
      return token != null && token.Type != TokenTypes.EndOfFile ? token.Text : null;
    }

    protected string TT(IToken token)
    {
      return token != null ? token.Text : null;
    }

    /// <summary>
    /// Joins the texts of the parts (strings or tokens), skipping the missing ones.
    /// </summary>
    public static string Join(string separator, params object[] parts)
    {
      StringBuilder builder = new StringBuilder();
      if (parts != null)
      {
        foreach (object part in parts)
        {
          string text = part is IToken ? ((IToken)part).Text : part as string;
          if (part != null && !(part is IToken) && !(part is string))
            text = part.ToString();
          if (string.IsNullOrEmpty(text))
            continue;
          if (builder.Length > 0)
            builder.Append(separator);
          builder.Append(text);
        }
      }
      return builder.ToString();
    }

    protected void NextToken()
    {
      input.Consume();
    }

    /// <summary>
    /// The lexer the parser reads from.
    /// </summary>
    protected SqlLexer lexer
    {
      get { return input as SqlLexer; }
    }

    private int IdentifierType
    {
      get { return syntaxSchema.GetTokenType(1); }
    }

    /// <summary>
    /// For a token k ahead that may stand as an identifier (a quoted identifier, or a keyword that
    /// is neither reserved nor one of expectedTokens) its own type, so that comparing it with LA(k)
    /// succeeds; else the identifier type.
    /// </summary>
    protected int MetaIdentifier(int k)
    {
      return MetaIdentifier(k, NoTokens);
    }

    protected int MetaIdentifier(int k, int[] expectedTokens)
    {
      int type = input.LA(k);
      if (type != IdentifierType && syntaxSchema.CheckIdentifier(type, expectedTokens ?? NoTokens))
        return type;
      return IdentifierType;
    }

    /// <summary>
    /// The type of the token k ahead, or identifierTokens[0] when that token may stand as an
    /// identifier and is not one of expectedTokens.
    /// </summary>
    protected int CheckIdentifier(int k, int[] expectedTokens, int[] identifierTokens)
    {
      int type = input.LA(k);
      if (Array.IndexOf(expectedTokens, type) < 0 && syntaxSchema.CheckIdentifier(type, expectedTokens))
        return identifierTokens != null && identifierTokens.Length > 0 ? identifierTokens[0] : IdentifierType;
      return type;
    }

    protected int CheckIdentifier(int k, int[] expectedTokens)
    {
      return CheckIdentifier(k, expectedTokens, new int[] { IdentifierType });
    }

    /// <summary>
    /// Matches an identifier also with a token that may stand as one.
    /// </summary>
    public override object Match(IIntStream input, int ttype, BitSet follow)
    {
      int type = input.LA(1);
      if (type != ttype && ttype == IdentifierType && syntaxSchema.CheckIdentifier(type, NoTokens))
      {
        object matched = ((ITokenStream)input).LT(1);
        input.Consume();
        state.errorRecovery = false;
        state.failed = false;
        return matched;
      }
      return base.Match(input, ttype, follow);
    }

    protected void StartTrackTokens()
    {
      StartTrackTokens(false);
    }

    protected void StartTrackTokens(bool nested)
    {
      trackedTokens.Push(new TrackedTokens(input.Index));
    }

    protected void EndTrackTokens(bool close)
    {
      if (trackedTokens.Count == 0)
        return;
      TrackedTokens tracked = trackedTokens.Pop();
      tracked.End = input.Index;
      lastTracked = tracked;
    }

    /// <summary>
    /// The text of the tokens read between the last StartTrackTokens and EndTrackTokens, one space
    /// between them when separate is set.
    /// </summary>
    protected string GetTrackedText(bool trim, bool separate)
    {
      SqlLexer lexer = input as SqlLexer;
      if (lastTracked == null || lexer == null)
        return null;
      StringBuilder builder = new StringBuilder();
      for (int i = lastTracked.Start; i < lastTracked.End && i < lexer.PassedTokens.Count; i++)
      {
        IToken token = lexer.PassedTokens[i];
        if (token.Type == TokenTypes.EndOfFile)
          break;
        if (separate && builder.Length > 0)
          builder.Append(' ');
        builder.Append(token.Text);
      }
      string text = builder.ToString();
      return trim ? text.Trim() : text;
    }

    private sealed class TrackedTokens
    {
      public TrackedTokens(int start)
      {
        Start = start;
        End = start;
      }

      public readonly int Start;
      public int End;
    }

    #endregion

    #region Errors and prediction

    /// <summary>
    /// A syntax error found by a rule: while predicting it only fails the trial, else it is recorded.
    /// Either way the rule stops (failed).
    /// </summary>
    protected void ProcessSyntaxError(RecognitionException e)
    {
      if (backtracking == 0)
        ReportError(e);
      failed = true;
    }

    public override void ReportError(RecognitionException e)
    {
      if (state.errorRecovery)
        return;
      state.syntaxErrors++;
      state.errorRecovery = true;
      actionHelper.AddError(GetErrorHeader(e) + " " + GetErrorMessage(e, TokenNames));
    }

    public override void EmitErrorMessage(string msg)
    {
      actionHelper.AddError(msg);
    }

    /// <summary>
    /// Whether an expression being tried may be taken as matched without reading it through; never,
    /// so every trial reads its expression.
    /// </summary>
    protected bool CanOptimizeExpressionParsing(int[] tokens)
    {
      return false;
    }

    protected void EmanateFollowTokens(int depth, int[] tokens, bool lookAhead)
    {
    }

    protected void EmanateFollowTokens(int depth, BitSet follow)
    {
    }

    protected void ConfirmLookAheadTokens(int depth, bool success)
    {
    }

    internal void ExecuteSynpredActions(IList<string> predicates)
    {
    }

    #endregion
  }

  /// <summary>
  /// Collects the errors of one parse; ProcessError closes the collection at its end.
  /// </summary>
  internal sealed class ParserActionHelper
  {
    private readonly List<string> errors = new List<string>();

    public bool HasErrors { get; private set; }

    public void AddError(string message)
    {
      errors.Add(message);
    }

    public void ProcessError()
    {
      HasErrors = errors.Count > 0;
    }

    public void Clear()
    {
      errors.Clear();
      HasErrors = false;
    }
  }

  /// <summary>
  /// Records the syntactic predicates tried while parsing: where each started, how far it read and
  /// whether it matched, by backtracking level.
  /// </summary>
  internal sealed class SynpredHelper
  {
    private readonly Func<int> position;
    private readonly List<Predicate> predicates = new List<Predicate>();
    private readonly Stack<Predicate> open = new Stack<Predicate>();

    public SynpredHelper(Func<int> position)
    {
      this.position = position;
    }

    public void StartPredicate(string name, int start, int level)
    {
      Predicate predicate = new Predicate { Name = name, Start = start, Level = level };
      open.Push(predicate);
      predicates.Add(predicate);
    }

    public void EndPredicate(bool failed, int level)
    {
      if (open.Count == 0)
        return;
      Predicate predicate = open.Pop();
      predicate.Failed = failed;
      predicate.Progress = position() - predicate.Start;
    }

    /// <summary>
    /// The predicates of a level that read furthest.
    /// </summary>
    public IList<string> GetMostSuccessfulPredicates(int level)
    {
      int best = -1;
      foreach (Predicate p in predicates)
        if (p.Level == level && p.Progress > best)
          best = p.Progress;
      List<string> result = new List<string>();
      foreach (Predicate p in predicates)
        if (p.Level == level && p.Progress == best)
          result.Add(p.Name);
      return result;
    }

    public void Clear(int level)
    {
      predicates.RemoveAll(p => p.Level > level);
      if (level == 0)
      {
        predicates.Clear();
        open.Clear();
      }
    }

    private sealed class Predicate
    {
      public string Name;
      public int Start;
      public int Level;
      public int Progress;
      public bool Failed;
    }
  }
}
