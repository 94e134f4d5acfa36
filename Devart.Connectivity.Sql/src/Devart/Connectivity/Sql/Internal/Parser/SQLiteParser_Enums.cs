/*
 * Supporting types for the SQL lexer and parser. LexerState lists the modes a lexer can be in,
 * such as inside a comment, a quoted identifier or a string, and NumLexInfo lists how a numeric
 * literal is classified. ParserAction names the steps used to build statements and clauses.
 * StmtClauseType and StmtType classify the statement and clause being parsed and carry no access
 * modifier, so they are internal. TokenSignifier holds integer constants in place of an enum.
 */
using System;

namespace Devart.Connectivity.Sql.Internal.Parser
{
	/// <summary>
	/// Takes no arguments and returns an int, so any lexer state must be held by the object the
	/// delegate is bound to.
	/// </summary>
	public delegate int LexerProc();

	public enum LexerState
	{
		Code,
		Comment,
		Identifier,
		AnsiIdentifier,
		Label,
		LabelEnd,
		LineComment,
		PlainText,
		Region,
		Remark,
		String,
		CustomQuotedString,
		UserVariableIQuote,
		UserVariableSDQuote,
		UserVariableSQuote,
		HexadecimalNumber,
		Wrapped
	}

	public enum NumLexInfo
	{
		NumStandardHexadecimal,
		NumHexadecimal,
		NumBinary,
		NumDecimal,
		NumUnknown
	}

	public enum ParserAction
	{
		BeginStatement,
		EndStatement,
		CreateExpression,
		CreateClauseItem,
		StartExpression,
		CloseExpression,
		SetOperand,
		SetClauseExpression,
		StartTableReferences,
		StopTableReferences,
		AddClauseOption,
		SetAlias,
		SetScoped
	}

	public enum SpecialTokens
	{
		DataTypeTokens,
		ProgramTokens,
		RoutineTokens
	}

	enum StmtClauseType
	{
		None,
		SelectClause,
		FromClause,
		WhereClause,
		HavingClause,
		GroupByClause,
		OrderByClause,
		JoinClause,
		LimitOffset,
		DmlTargetClause,
		SetFieldClause,
		SetValueClause,
		Returning,
		ProcArgsClause,
		UnionClause
	}

	enum StmtType
	{
		None,
		Select,
		Insert,
		Update,
		Delete,
		Create,
		Alter,
		Drop,
		Call
	}

	/// <summary>
	/// Only one recovery mode is defined.
	/// </summary>
	public enum SyntaxErrorRecoveryMode
	{
		AntlRecover
	}

	/// <summary>
	/// The constants run from 0 to 27 with no gaps, so they can be used directly as array indexes.
	/// </summary>
	static class TokenSignifier
	{
		public const int BlockCommentEnd = 0;
		public const int BlockCommentStart = 1;
		public const int ControlCommentBegin = 2;
		public const int ControlCommentEnd = 3;
		public const int DbLinkPrefix = 4;
		public const int ExecuteScriptCommand = 5;
		public const int ExecuteScriptCommandEx = 6;
		public const int IdentifierQuote = 7;
		public const int LineComment = 8;
		public const int LineCommentEx = 9;
		public const int LineCommentPrefix = 10;
		public const int MemberAccess = 11;
		public const int MemoryCapacity = 12;
		public const int MonetaryValue = 13;
		public const int NationalStringPrefix = 14;
		public const int Number = 15;
		public const int Parameter = 16;
		public const int ProgramDelimiter = 17;
		public const int ProgramLabelEnd = 18;
		public const int ProgramLabelStart = 19;
		public const int RegionEnd = 20;
		public const int RegionStart = 21;
		public const int StatementDelimiter = 22;
		public const int StringEscape = 23;
		public const int StringQuote = 24;
		public const int UnnamedParameter = 25;
		public const int ValidIdChar = 26;
		public const int ValidIdStartChar = 27;

		/// <summary>
		/// ValidIdStartChar is 27, so Count is 29, one more than the 28 constants defined above.
		/// </summary>
		public const int Count = ValidIdStartChar + 2;
	}
}
