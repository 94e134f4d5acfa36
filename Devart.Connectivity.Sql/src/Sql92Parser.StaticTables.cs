/*
 * Holds the static tables that Sql92Parser consults while it parses a token stream: display names
 * for token types, the packed state tables of one lookahead decision (DFA36), and one follow set
 * for each grammar element. Each FOLLOW_ name gives the element, the rule it sits in and a grammar
 * position. In the ANTLR 3 scheme, a rule method pushes the matching set before it matches or
 * calls that element, so error recovery knows which token types may come next. In each set, bit n
 * of word n/64 stands for token type n, so 0x0000000000000400UL alone means type 10. Bit 1 means
 * the rule may end at that point, and recovery then joins the caller's set to this one. All fields
 * are static readonly and are filled once when the type initializes, so every parser instance
 * shares them.
 */
using System;
using Devart.Connectivity.Sql.Internal.Parser;
using Antlr.Runtime;

public partial class Sql92Parser : SqlParser
{
    /// <summary>
    /// Display names indexed by token type, which the ANTLR runtime uses in its error messages.
    /// Entries 0 to 3 are the runtime's reserved types, and "&lt;EOR&gt;" at index 1 is the
    /// end-of-rule type that bit 1 of every follow set below stands for. Lexer token kinds come
    /// next, and the quoted entries are literal keywords and punctuation. A token type past the
    /// last index has no display name here.
    /// </summary>
    public static readonly string[] tokenNames = new string[] 
	{
        "<invalid>", 
        "<EOR>", 
        "<DOWN>", 
        "<UP>", 
        "Text", 
        "Whitespace", 
        "String", 
        "Comment", 
        "ControlCommentBegin", 
        "ControlCommentEnd", 
        "StatementDelimiter", 
        "Incomplete", 
        "DecimalNumber", 
        "BinaryNumber", 
        "IntegerDecimalNumber", 
        "HexadecimalNumber", 
        "MonetaryValue", 
        "NationalString", 
        "ProgramLabel", 
        "Keyword", 
        "Function", 
        "DataType", 
        "Operator", 
        "Region", 
        "Delimiter", 
        "Wrapped", 
        "RegionEnd", 
        "Parameter", 
        "LabelBegin", 
        "LabelEnd", 
        "UserVariable", 
        "UserVariableId", 
        "UserVariableLiteral", 
        "ServerVariable", 
        "Identifier", 
        "QuotedIdentifier", 
        "CharsetIntroducer", 
        "MemoryCapacity", 
        "EOL", 
        "Delta", 
        "<unnamed>", 
        "'~'", 
        "'-'", 
        "'+'", 
        "'not'", 
        "'='", 
        "'/'", 
        "'%'", 
        "'*'", 
        "'&'", 
        "'|'", 
        "'^'", 
        "'and'", 
        "'or'", 
        "'>'", 
        "'<'", 
        "'!'", 
        "'all'", 
        "'any'", 
        "'some'", 
        "'in'", 
        "'is'", 
        "'null'", 
        "'between'", 
        "'like'", 
        "'escape'", 
        "'false'", 
        "'true'", 
        "'('", 
        "')'", 
        "'exists'", 
        "'.'", 
        "'default'", 
        "'on'", 
        "'off'", 
        "'case'", 
        "'when'", 
        "'then'", 
        "'else'", 
        "'end'", 
        "'binary_checksum'", 
        "'checksum'", 
        "'count'", 
        "'count_big'", 
        "'avg'", 
        "'checksum_agg'", 
        "'max'", 
        "'min'", 
        "'sum'", 
        "'stdev'", 
        "'stdevp'", 
        "'var'", 
        "'varp'", 
        "'order'", 
        "'by'", 
        "','", 
        "'asc'", 
        "'desc'", 
        "'over'", 
        "'partition'", 
        "'as'", 
        "'call'", 
        "'collate'", 
        "'real'", 
        "'float'", 
        "'double'", 
        "'precision'", 
        "'bigint'", 
        "'int'", 
        "'integer'", 
        "'smallint'", 
        "'tinyint'", 
        "'bit'", 
        "'money'", 
        "'smallmoney'", 
        "'decimal'", 
        "'numeric'", 
        "'date'", 
        "'datetime'", 
        "'smalldatetime'", 
        "'time'", 
        "'datetime2'", 
        "'datetimeoffset'", 
        "'national'", 
        "'text'", 
        "'ntext'", 
        "'image'", 
        "'nchar'", 
        "'char'", 
        "'character'", 
        "'varying'", 
        "'varchar'", 
        "'nvarchar'", 
        "'varbinary'", 
        "'binary'", 
        "'hierarchyid'", 
        "'sql_variant'", 
        "'rowversion'", 
        "'timestamp'", 
        "'sysname'", 
        "'uniqueidentifier'", 
        "'geography'", 
        "'geometry'", 
        "'xml'", 
        "'content'", 
        "'document'", 
        "'select'", 
        "'distinct'", 
        "'union'", 
        "'except'", 
        "'intersect'", 
        "'into'", 
        "'from'", 
        "'values'", 
        "'pivot'", 
        "'unpivot'", 
        "'cross'", 
        "'join'", 
        "'outer'", 
        "'apply'", 
        "'inner'", 
        "'left'", 
        "'right'", 
        "'full'", 
        "'loop'", 
        "'hash'", 
        "'merge'", 
        "'remote'", 
        "'for'", 
        "'tablesample'", 
        "'system'", 
        "'cast'", 
        "'rows'", 
        "'repeatable'", 
        "'with'", 
        "'nolock'", 
        "'noexpand'", 
        "'index'", 
        "'forceseek'", 
        "'readuncommitted'", 
        "'keepidentity'", 
        "'keepdefaults'", 
        "'fastfirstrow'", 
        "'holdlock'", 
        "'ignore_constraints'", 
        "'ignore_triggers'", 
        "'nowait'", 
        "'paglock'", 
        "'readcommitted'", 
        "'readcommittedlock'", 
        "'readpast'", 
        "'repeatableread'", 
        "'rowlock'", 
        "'serializable'", 
        "'tablock'", 
        "'tablockx'", 
        "'updlock'", 
        "'xlock'", 
        "'where'", 
        "'group'", 
        "'cube'", 
        "'rollup'", 
        "'having'", 
        "'limit'", 
        "'offset'", 
        "'compute'", 
        "'browse'", 
        "'raw'", 
        "'auto'", 
        "'xmldata'", 
        "'xmlschema'", 
        "'explicit'", 
        "'path'", 
        "'base64'", 
        "'type'", 
        "'root'", 
        "'elements'", 
        "'xsinil'", 
        "'absent'", 
        "'option'", 
        "'concat'", 
        "'fast'", 
        "'force'", 
        "'maxdop'", 
        "'optimize'", 
        "'unknown'", 
        "'parameterization'", 
        "'simple'", 
        "'forced'", 
        "'recompile'", 
        "'robust'", 
        "'plan'", 
        "'keep'", 
        "'keepfixed'", 
        "'expand'", 
        "'views'", 
        "'maxrecursion'", 
        "'use'", 
        "'table'", 
        "'hint'", 
        "'insert'", 
        "'ties'", 
        "'top'", 
        "'output'", 
        "'$action'", 
        "'deleted'", 
        "'inserted'", 
        "'delete'", 
        "'update'", 
        "'set'", 
        "'write'", 
        "'::'", 
        "'$identity'", 
        "'$partition'", 
        "'$rowguid'", 
        "'returning'"
	};

    /// <summary>
    /// End-of-token moves for the eight DFA states, 0 to 7. All are -1, so no state of this
    /// decision moves without reading a token, and only the token tables and DFA36_eof drive it.
    /// </summary>
    private static readonly short[] DFA36_eot = new short[] {-1, -1, -1, -1, -1, -1, -1, -1};
    /// <summary>
    /// State to enter on end of input. Only state 0 has one, 2: if the input ends where this
    /// decision starts, the DFA goes to state 2, which DFA36_accept marks as predicting alternative
    /// 2. In every other non-accepting state, end of input has no move, and the runtime reports no
    /// viable alternative.
    /// </summary>
    private static readonly short[] DFA36_eof = new short[] {2, -1, -1, -1, -1, -1, -1, -1};
    /// <summary>
    /// Lowest token type each state reads. Together with DFA36_max it sets the index into that
    /// state's transition row as type minus min. Example: state 1 has min 6, so a type-34 token
    /// reads index 28 of dfa36_transition3, which holds 3, and the DFA moves to state 3. States 2,
    /// 4 and 6 have 0 because they read nothing from a row.
    /// </summary>
    private static readonly int[] DFA36_min = new int[] {34, 6, 0, 42, 0, 6, 0, 42};
    /// <summary>
    /// Highest token type each state reads. A type outside min..max has no move from that state.
    /// States 3 and 7 share the range 42..95 and also share the same row, so from either one the
    /// next token leads to the same place.
    /// </summary>
    private static readonly int[] DFA36_max = new int[] {100, 171, 0, 95, 0, 171, 0, 95};
    /// <summary>
    /// Only states 2 and 4 accept. Reaching state 4 predicts alternative 1, and reaching state 2
    /// predicts alternative 2. Every other state must read more tokens before the decision is made.
    /// </summary>
    private static readonly short[] DFA36_accept = new short[] {-1, -1, 2, -1, 1, -1, -1, -1};
    /// <summary>
    /// State 6 alone is special, with number 0. The runtime resolves it through the DFA's
    /// special-state case 0 instead of the table, and that case picks the next state. All other
    /// states (-1) use the tables only.
    /// </summary>
    private static readonly short[] DFA36_special = new short[] {-1, -1, -1, -1, -1, -1, 0, -1};
    /// <summary>
    /// Row for the accepting states 2 and 4. An accepting state needs no outgoing moves, so a null
    /// row is enough.
    /// </summary>
    private static readonly short[] dfa36_transition_null = null;
    /// <summary>
    /// One-entry row for special state 6. Its single -1 leads nowhere, so that state depends
    /// entirely on its special-state case.
    /// </summary>
    private static readonly short[] dfa36_transition0 = new short[] {-1};
    /// <summary>
    /// Row shared by states 3 and 7, indexed by type minus 42. Entries of 4 end the decision with
    /// alternative 1, the single 6 sends it to special state 6, and the final 5 moves to state 5.
    /// State 5 then reads a type-34 token into state 7, which uses this row again. The loop 3, 5,
    /// 7, 5 … lets the DFA scan a run of any length before it decides.
    /// </summary>
    private static readonly short[] dfa36_transition1 = new short[] {4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, -1, -1, -1, 4, 4, -1, 4, 4, -1, -1, -1, 4, 6, -1, 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 5};
    /// <summary>
    /// Row for start state 0, indexed by type minus 34. Its first entry sends type 34 to state 2,
    /// so alternative 2 is chosen at once, and the other entries of 2 do the same for their types.
    /// The single entry of 1 moves to state 1 to look further, and -1 means no viable alternative.
    /// </summary>
    private static readonly short[] dfa36_transition2 = new short[] {2, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 1, -1, -1, 2, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 2};
    /// <summary>
    /// Row for state 1, covering types 6..171. Almost every listed type goes to state 4 and so
    /// predicts alternative 1. The entry at index 28, which is type 34, goes to state 3 instead;
    /// that is the one case where the DFA must keep reading. The last entry, type 171, also
    /// predicts alternative 1.
    /// </summary>
    private static readonly short[] dfa36_transition3 = new short[] {4, -1, -1, -1, -1, -1, 4, -1, 4, 4, 4, 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, 4, -1, -1, 4, -1, -1, 4, 3, -1, -1, -1, -1, -1, -1, 4, 4, 4, 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 4, -1, -1, -1, 4, 4, 4, 4, 4, -1, -1, -1, -1, 4, -1, -1, -1, -1, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 4};
    /// <summary>
    /// Row for state 5. It matches dfa36_transition3 except in two places: type 34 at index 28
    /// leads to state 7, which continues the scan, and one type that state 1 accepts as alternative
    /// 1 has no move here, so from state 5 it yields no viable alternative.
    /// </summary>
    private static readonly short[] dfa36_transition4 = new short[] {4, -1, -1, -1, -1, -1, 4, -1, 4, 4, 4, 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, 4, -1, -1, 4, -1, -1, 4, 7, -1, -1, -1, -1, -1, -1, 4, 4, 4, 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 4, -1, -1, -1, 4, 4, 4, -1, 4, -1, -1, -1, -1, 4, -1, -1, -1, -1, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 4};
    /// <summary>
    /// Rows in state order: state 0 uses transition2, state 1 uses transition3, states 3 and 7
    /// share transition1, state 5 uses transition4, state 6 uses transition0, and the accepting
    /// states 2 and 4 have null. The runtime indexes this array by the current state number, so the
    /// order must match the other DFA36 arrays.
    /// </summary>
    private static readonly short[][] DFA36_transition = new short[][] 
	{
    	dfa36_transition2, 
    	dfa36_transition3, 
    	dfa36_transition_null, 
    	dfa36_transition1, 
    	dfa36_transition_null, 
    	dfa36_transition4, 
    	dfa36_transition0, 
    	dfa36_transition1
	};
	
	/// <summary>
	/// After each script statement, only bit 10 (0x400) is set, so the statement must be followed
	/// by a token of type 10. Bit 1 is clear, so recovery at this point does not fall back on
	/// parseScript's caller.
	/// </summary>
	public static readonly BitSet FOLLOW_scriptStatement_in_parseScript258 = new BitSet(new ulong[]{0x0000000000000400UL});
	/// <summary>
	/// After the token set matched at position 260, the next token must start a statement. Word 1
	/// bits 4 and 37 give types 68 and 101, word 2 bit 18 gives 146, and word 3 bits 48, 55 and 56
	/// give 240, 247 and 248. These are the first tokens that queryExpression, callStatement,
	/// queryAtom, insertStatement, deleteStatement and updateStatement match in their own entries
	/// below.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_parseScript260 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000002000000010UL,0x0000000000040000UL,0x0181000000000000UL});
	/// <summary>
	/// Matching end of input finishes parseScript, so only the end-of-rule bit (0x2) remains.
	/// </summary>
	public static readonly BitSet FOLLOW_EOF_in_parseScript270 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// scriptStatement and dmlStatements only choose between alternatives: dmlStatements,
	/// selectStatement or callStatement, and then delete, insert or update. Each alternative ends
	/// the rule, so each set holds only bit 1, and recovery takes the caller's set.
	/// </summary>
	public static readonly BitSet FOLLOW_dmlStatements_in_scriptStatement288 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_selectStatement_in_scriptStatement293 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_callStatement_in_scriptStatement304 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_deleteStatement_in_dmlStatements315 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_insertStatement_in_dmlStatements320 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_updateStatement_in_dmlStatements325 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// Sets named set_in_…0 belong to rules that match one token out of a set. Once that token is
	/// matched the rule is over, so only bit 1 is present.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_unaryOperatorBase0 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_unaryOperatorBase_in_unaryOperator379 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// unaryOperator is either unaryOperatorBase or a lone type-44 token. Both alternatives finish
	/// the rule.
	/// </summary>
	public static readonly BitSet FOLLOW_44_in_unaryOperator384 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In assignmentOperator, the operator from binaryOperatorBase must be followed by type 45
	/// (0x0000200000000000 is bit 45), which the next entry matches. Bit 1 is missing, so a
	/// compound operator cannot end the rule without the 45.
	/// </summary>
	public static readonly BitSet FOLLOW_binaryOperatorBase_in_assignmentOperator410 = new BitSet(new ulong[]{0x0000200000000000UL});
	public static readonly BitSet FOLLOW_45_in_assignmentOperator414 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_binaryOperatorBase0 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_concatenationOperator_in_binaryOperator488 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_binaryOperatorBase_in_binaryOperator503 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_logicalOperator_in_binaryOperator512 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_logicalOperator0 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_45_in_comparisonOperator563 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// Type 54 may stand alone or be followed by 45. The set is bit 45 plus bit 1, so both the
	/// one-token and the two-token operator parse.
	/// </summary>
	public static readonly BitSet FOLLOW_54_in_comparisonOperator572 = new BitSet(new ulong[]{0x0000200000000002UL});
	public static readonly BitSet FOLLOW_45_in_comparisonOperator579 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// Type 55 may be followed by 45, by 54 (0x0040… is bit 54), or by nothing, which gives three
	/// operator forms that begin with 55.
	/// </summary>
	public static readonly BitSet FOLLOW_55_in_comparisonOperator590 = new BitSet(new ulong[]{0x0040200000000002UL});
	public static readonly BitSet FOLLOW_set_in_comparisonOperator597 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// Type 56 can never end the operator. Its set is bits 45, 54 and 55 (0x00C02…) without bit 1,
	/// so the set matched at position 620 must follow.
	/// </summary>
	public static readonly BitSet FOLLOW_56_in_comparisonOperator614 = new BitSet(new ulong[]{0x00C0200000000000UL});
	public static readonly BitSet FOLLOW_set_in_comparisonOperator620 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// concatenationOperator is two type-50 tokens in a row: after the first one, bit 50
	/// (0x0004000000000000) is the only choice.
	/// </summary>
	public static readonly BitSet FOLLOW_50_in_concatenationOperator657 = new BitSet(new ulong[]{0x0004000000000000UL});
	public static readonly BitSet FOLLOW_50_in_concatenationOperator663 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After operandBase, the set holds whatever may start the optional secondOperandBase, plus bit
	/// 1 because that part may be absent. Word 0 (0x000FCC…) holds types 42, 43 and 46 to 51 for
	/// the operators, and word 1 bit 38 is type 102, which collateName matches first.
	/// </summary>
	public static readonly BitSet FOLLOW_operandBase_in_expressionBase689 = new BitSet(new ulong[]{0x000FCC0000000002UL,0x0000004000000000UL});
	public static readonly BitSet FOLLOW_secondOperandBase_in_expressionBase691 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// This three-word set recurs wherever an expressionBase must come next. Word 1 (0x1FFF081C)
	/// holds types 66 to 68, 75 and 80 to 92, word 2 bit 43 is type 171, and word 0 holds literal,
	/// variable and operator types. 171 is castOperation's first token, 75 is caseOperation's, and
	/// 68 opens the enclosed forms.
	/// </summary>
	public static readonly BitSet FOLLOW_binaryOperatorBase_in_secondOperandBase713 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	/// <summary>
	/// Same set as after binaryOperatorBase: either kind of operator must lead into a second
	/// expressionBase.
	/// </summary>
	public static readonly BitSet FOLLOW_concatenationOperator_in_secondOperandBase721 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_secondOperandBase730 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After a collateName, secondOperandBase may go on with another operator or collate clause, so
	/// the set repeats operandBase's follow set. The self-call at position 743 lets collate clauses
	/// and operators chain to any length.
	/// </summary>
	public static readonly BitSet FOLLOW_collateName_in_secondOperandBase735 = new BitSet(new ulong[]{0x000FCC0000000002UL,0x0000004000000000UL});
	public static readonly BitSet FOLLOW_secondOperandBase_in_secondOperandBase743 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After operand in expression, the set lists each token that can start secondOperand, plus bit
	/// 1. Word 0 (0xB1FFFC…) gives types 42 to 56, 60, 61 and 63, and word 1 bit 0 adds 64. Types
	/// 60, 61, 63 and 64 are the tokens that inOperation, isOperation, betweenOperation and
	/// likeOperation match, and 44 is the prefix those rules take before 60, 63 and 64.
	/// </summary>
	public static readonly BitSet FOLLOW_operand_in_expression771 = new BitSet(new ulong[]{0xB1FFFC0000000002UL,0x0000000000000001UL});
	public static readonly BitSet FOLLOW_secondOperand_in_expression773 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_comparisonOperation_in_secondOperand790 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After binaryOperator, an expression is required. Its set differs from the expressionBase set
	/// by bit 44 in word 0 (0x40001E… against 0x40000E…) and bit 6 in word 1 (0x5C against 0x1C).
	/// These are types 44 and 70, the tokens unaryOperation can begin with.
	/// </summary>
	public static readonly BitSet FOLLOW_binaryOperator_in_secondOperand798 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_secondOperand804 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After comparisonOperator, either subQueryOperand or expression may come. The set is
	/// therefore the expression set widened by types 57, 58 and 59 (0x4E00… in word 0), which
	/// subQueryOperand matches as a set before its enclosed query.
	/// </summary>
	public static readonly BitSet FOLLOW_comparisonOperator_in_comparisonOperation822 = new BitSet(new ulong[]{0x4E001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_subQueryOperand_in_comparisonOperation827 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_expression_in_comparisonOperation831 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// An in, like, between or is test may be followed by a logicalOperation. Bits 52 and 53
	/// (0x0030…) are the types logicalOperator matches, and bit 1 lets the test end the rule
	/// instead.
	/// </summary>
	public static readonly BitSet FOLLOW_specificComparisonOperation_in_comparisonOperation837 = new BitSet(new ulong[]{0x0030000000000002UL});
	public static readonly BitSet FOLLOW_logicalOperation_in_comparisonOperation839 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_betweenOperation_in_specificComparisonOperation857 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_likeOperation_in_specificComparisonOperation862 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_inOperation_in_specificComparisonOperation867 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_isOperation_in_specificComparisonOperation872 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_logicalOperator_in_logicalOperation887 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_logicalOperation900 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// The quantifier must be followed by type 68 (word 1 bit 4), which enclosedQuery matches
	/// first.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_subQueryOperand911 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	/// <summary>
	/// After the enclosed query, an optional logicalOperation may continue the condition; this is
	/// the same choice of 52, 53 or end as above.
	/// </summary>
	public static readonly BitSet FOLLOW_enclosedQuery_in_subQueryOperand923 = new BitSet(new ulong[]{0x0030000000000002UL});
	public static readonly BitSet FOLLOW_logicalOperation_in_subQueryOperand925 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In inOperation, the optional type-44 prefix must be followed by 60 (0x1000… is bit 60), and
	/// 60 must be followed by 68.
	/// </summary>
	public static readonly BitSet FOLLOW_44_in_inOperation962 = new BitSet(new ulong[]{0x1000000000000000UL});
	public static readonly BitSet FOLLOW_60_in_inOperation978 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	/// <summary>
	/// Inside inOperation's brackets, the set is the expression set plus word 2 bit 18, type 146,
	/// because inOperationArgs may be a selectStatement or an expressionList. Both can begin with
	/// 68, so the trial parses whose sets appear as synpred63 and synpred64 below settle the
	/// choice.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_inOperation988 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000040000UL});
	public static readonly BitSet FOLLOW_inOperationArgs_in_inOperation995 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	/// <summary>
	/// The closing type 69 ends inOperation, so only bit 1 remains.
	/// </summary>
	public static readonly BitSet FOLLOW_69_in_inOperation997 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_selectStatement_in_inOperationArgs1043 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_expressionList_in_inOperationArgs1054 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After 61 in isOperation comes 44 or 62 (bits 44 and 62 in 0x4000100…), so the negation is
	/// optional. After 44, type 62 is required, and isOperand matches that same 62.
	/// </summary>
	public static readonly BitSet FOLLOW_61_in_isOperation1081 = new BitSet(new ulong[]{0x4000100000000000UL});
	public static readonly BitSet FOLLOW_44_in_isOperation1087 = new BitSet(new ulong[]{0x4000000000000000UL});
	public static readonly BitSet FOLLOW_isOperand_in_isOperation1092 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_62_in_isOperand1103 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// betweenOperation: an optional 44 must lead to 63, then comes an expressionBase, a type-52
	/// token and a second expressionBase.
	/// </summary>
	public static readonly BitSet FOLLOW_44_in_betweenOperation1139 = new BitSet(new ulong[]{0x8000000000000000UL});
	public static readonly BitSet FOLLOW_63_in_betweenOperation1156 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	/// <summary>
	/// The set after the first bound is bit 52 alone (0x0010…), so the separator between the two
	/// bounds is mandatory.
	/// </summary>
	public static readonly BitSet FOLLOW_expressionBase_in_betweenOperation1174 = new BitSet(new ulong[]{0x0010000000000000UL});
	public static readonly BitSet FOLLOW_52_in_betweenOperation1181 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_betweenOperation1192 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In likeOperation, a 44 prefix must lead to 64 (word 1 bit 0), and after 64 a pattern
	/// expressionBase is required.
	/// </summary>
	public static readonly BitSet FOLLOW_44_in_likeOperation1231 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000001UL});
	public static readonly BitSet FOLLOW_64_in_likeOperation1247 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	/// <summary>
	/// After the pattern, word 1 bit 1 (0x2) admits type 65 and bit 1 of word 0 lets the rule end,
	/// so the escape part is optional. Once 65 appears, a second expressionBase must follow.
	/// </summary>
	public static readonly BitSet FOLLOW_expressionBase_in_likeOperation1271 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000002UL});
	public static readonly BitSet FOLLOW_65_in_likeOperation1298 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_likeOperation1336 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// booleanValue is a one-token set rule, so it ends as soon as the token matches.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_booleanValue0 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// operandCommon chooses between functionCall and expressionAtom. synpred71 and synpred72 reuse
	/// positions 1408 and 1415 for the trial parses that resolve that choice.
	/// </summary>
	public static readonly BitSet FOLLOW_functionCall_in_operandCommon1408 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_expressionAtom_in_operandCommon1415 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_unaryOperationBase_in_operandBase1438 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_operandCommon_in_operandBase1445 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_enclosedExpressionBase_in_operandBase1452 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_unaryOperation_in_operand1469 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_operandCommon_in_operand1476 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_enclosedExpression_in_operand1483 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// enclosedString: after 68 only types 6, 15 and 17 are allowed (0x28040). These are the same
	/// string types that postColumnAlias admits besides type 34. A closing 69 is then required.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedString1494 = new BitSet(new ulong[]{0x0000000000028040UL});
	public static readonly BitSet FOLLOW_stringLiteral_in_enclosedString1496 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedString1498 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// enclosedQuery: after 68 a selectStatement must start, which here means another 68 or type
	/// 146. The statement must be closed by 69.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedQuery1524 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000000000040000UL});
	public static readonly BitSet FOLLOW_selectStatement_in_enclosedQuery1530 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedQuery1532 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// enclosedExpressionBase and enclosedExpression differ only in the inner set: the second also
	/// admits 44 and 70, as expression does.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedExpressionBase1580 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_enclosedExpressionBase1582 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedExpressionBase1584 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_68_in_enclosedExpression1632 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_enclosedExpression1634 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedExpression1636 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// functionCall's alternatives are aggregateFunctions, caseOperation, castOperation and
	/// coreFunctions, and each one ends the rule.
	/// </summary>
	public static readonly BitSet FOLLOW_aggregateFunctions_in_functionCall1667 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_caseOperation_in_functionCall1676 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_castOperation_in_functionCall1692 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_coreFunctions_in_functionCall1714 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// unaryOperationBase is an operator and then an operandBase, so the operator's set is the
	/// expressionBase set. In unaryOperation the operand may itself be a unary operation, which is
	/// why that set includes 44 and 70.
	/// </summary>
	public static readonly BitSet FOLLOW_unaryOperatorBase_in_unaryOperationBase1727 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_operandBase_in_unaryOperationBase1731 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_unaryOperator_in_unaryOperation1744 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_operand_in_unaryOperation1748 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// The type-70 form of unaryOperation takes only an enclosed query: after 70 the sole choice is
	/// 68.
	/// </summary>
	public static readonly BitSet FOLLOW_70_in_unaryOperation1753 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_enclosedQuery_in_unaryOperation1755 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// expressionAtom is a constant, an object reference or call, or a ServerVariable token, and
	/// each alternative ends the rule.
	/// </summary>
	public static readonly BitSet FOLLOW_constantValues_in_expressionAtom1784 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_objectRefOrFunCall_in_expressionAtom1793 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_ServerVariable_in_expressionAtom1798 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// objectRefOrFunCall accepts a UserVariable token, a Parameter token or an objectRef.
	/// </summary>
	public static readonly BitSet FOLLOW_UserVariable_in_objectRefOrFunCall1828 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_Parameter_in_objectRefOrFunCall1836 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_objectRef_in_objectRefOrFunCall1849 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// objectRef is a type-34 token, optionally followed by 71 and a second type-34 token. The
	/// first set is bit 1 plus word 1 bit 7 (0x80, type 71), and after 71 only bit 34 (0x400000000)
	/// remains.
	/// </summary>
	public static readonly BitSet FOLLOW_Identifier_in_objectRef1879 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_71_in_objectRef1882 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_objectRef1886 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// member and tableSourceMember begin with 71 followed by 34. They recurse through simpleMember
	/// or tableSourceMember, so a chain such as 71 34 71 34 goes on as long as another 71 follows.
	/// </summary>
	public static readonly BitSet FOLLOW_71_in_member1899 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_simpleMember_in_member1901 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After the type-34 token in simpleMemberBase, type 68 (word 1 bit 4) may open an argument
	/// list, or the rule ends. synpred93 reuses this position to test whether an
	/// enclosedArgumentList really follows.
	/// </summary>
	public static readonly BitSet FOLLOW_Identifier_in_simpleMemberBase1912 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_enclosedArgumentList_in_simpleMemberBase1914 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_simpleMemberBase_in_simpleMember1926 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_member_in_simpleMember1928 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_71_in_tableSourceMember1940 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_simpleMemberBase_in_tableSourceMember1942 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_tableSourceMember_in_tableSourceMember1944 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// enclosedArgumentList allows an empty list: besides the expression set, word 1 bit 5 (0x7C
	/// against 0x5C) admits 69 straight after 68.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedArgumentList1956 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF087CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionList_in_enclosedArgumentList1958 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedArgumentList1961 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// constantValues is a string, a number, a boolean, a MonetaryValue token or type 62, and each
	/// alternative ends the rule.
	/// </summary>
	public static readonly BitSet FOLLOW_stringLiteral_in_constantValues1982 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_decimalNumber_in_constantValues1987 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_booleanValue_in_constantValues1992 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_MonetaryValue_in_constantValues1997 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_62_in_constantValues2002 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_stringLiteral0 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// variableString and variableDecimal each accept either a literal or a UserVariable token.
	/// </summary>
	public static readonly BitSet FOLLOW_stringLiteral_in_variableString2037 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_UserVariable_in_variableString2042 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_decimalNumber0 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_decimalNumber_in_variableDecimal2069 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_UserVariable_in_variableDecimal2074 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// switchState is a single 73 or a single 74.
	/// </summary>
	public static readonly BitSet FOLLOW_73_in_switchState2099 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_74_in_switchState2104 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After 75 in caseOperation, the set is the expressionBase set plus word 1 bit 12 (0x1FFF181C
	/// against 0x1FFF081C), which is type 76. So both a case with an input value and a case that
	/// starts directly with 76 parse.
	/// </summary>
	public static readonly BitSet FOLLOW_75_in_caseOperation2147 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF181CUL,0x0000080000000000UL});
	/// <summary>
	/// After the input value only 76 may follow. After 76, an expression and then 77 (word 1 bit
	/// 13, 0x2000) are required.
	/// </summary>
	public static readonly BitSet FOLLOW_expressionBase_in_caseOperation2184 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL});
	public static readonly BitSet FOLLOW_76_in_caseOperation2226 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_caseOperation2238 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000002000UL});
	public static readonly BitSet FOLLOW_77_in_caseOperation2256 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	/// <summary>
	/// After each branch result that follows 77, the set is word 1 bits 12, 14 and 15 (0xD000),
	/// types 76, 78 and 79: another branch, the 78 part, or 79 to close. So at least one 76 branch
	/// always comes before 78 or 79.
	/// </summary>
	public static readonly BitSet FOLLOW_expressionBase_in_caseOperation2258 = new BitSet(new ulong[]{0x0000000000000000UL,0x000000000000D000UL});
	public static readonly BitSet FOLLOW_78_in_caseOperation2275 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	/// <summary>
	/// After the 78 result only 79 (0x8000) is allowed, so 78 appears at most once and is always
	/// last.
	/// </summary>
	public static readonly BitSet FOLLOW_expressionBase_in_caseOperation2285 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000008000UL});
	public static readonly BitSet FOLLOW_79_in_caseOperation2299 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// castOperation: 171, 68, an expression, type 100 (word 1 bit 36), a type-34 token and 69. The
	/// set after the expression is bit 36 alone, so the type-100 token is mandatory.
	/// </summary>
	public static readonly BitSet FOLLOW_171_in_castOperation2335 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_castOperation2337 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_castOperation2387 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000001000000000UL});
	public static readonly BitSet FOLLOW_100_in_castOperation2438 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_castOperation2442 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_castOperation2466 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// aggregateFunctions: after the token from the aggregate-name set, 68 is required.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_aggregateFunctions2493 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	/// <summary>
	/// Inside the brackets, the expression set is widened by bit 48 (0x40011E…), the type
	/// allColumnArg matches. So the bracket holds either that one token or a contextExpressionList.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_aggregateFunctions2501 = new BitSet(new ulong[]{0x40011E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_allColumnArg_in_aggregateFunctions2508 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_contextExpressionList_in_aggregateFunctions2512 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_aggregateFunctions2515 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After aggregateFunctionsWithOver, word 1 bit 34 (0x400000000), type 98, may start an
	/// aggregateOverClause. Bit 1 makes that clause optional.
	/// </summary>
	public static readonly BitSet FOLLOW_aggregateFunctionsWithOver_in_aggregateFunctions2524 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000400000000UL});
	public static readonly BitSet FOLLOW_aggregateOverClause_in_aggregateFunctions2526 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_aggregateFunctionsWithOver2554 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	/// <summary>
	/// In the first group of aggregateFunctionsWithOver, the set inside 68 adds types 48 and 57
	/// (0x4201…) and 147 (word 2 bit 19, 0x80000). So the argument is either allColumnArg or
	/// aggregateArgs with an optional duplicationOption.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_aggregateFunctionsWithOver2566 = new BitSet(new ulong[]{0x42011E006483D040UL,0x000000001FFF085CUL,0x0000080000080000UL});
	public static readonly BitSet FOLLOW_allColumnArg_in_aggregateFunctionsWithOver2572 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_aggregateArgs_in_aggregateFunctionsWithOver2580 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_aggregateFunctionsWithOver2583 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_aggregateFunctionsWithOver2588 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	/// <summary>
	/// The second group's set lacks bit 48 (0x42001E…), so allColumnArg is not accepted for those
	/// names.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_aggregateFunctionsWithOver2626 = new BitSet(new ulong[]{0x42001E006483D040UL,0x000000001FFF085CUL,0x0000080000080000UL});
	public static readonly BitSet FOLLOW_aggregateArgs_in_aggregateFunctionsWithOver2632 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_aggregateFunctionsWithOver2634 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_48_in_allColumnArg2656 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After duplicationOption, an expression is required.
	/// </summary>
	public static readonly BitSet FOLLOW_duplicationOption_in_aggregateArgs2680 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_aggregateArgs2690 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_objectName_in_coreFunctions2723 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	/// <summary>
	/// coreFunctions: after the name and 68, the set adds word 1 bits 5 and 31 (0x9FFF087C), types
	/// 69 and 95. So the call may close at once, and coreFuncArgs may open with 95 because its
	/// first expression at position 2792 is optional.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_coreFunctions2725 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000009FFF087CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_coreFuncArgs_in_coreFunctions2731 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_coreFunctions2733 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// Within coreFuncArgs, each expression may be followed by 95 (word 1 bit 31) or end the rule.
	/// After each 95 only the plain expression set is allowed, so an argument must follow every
	/// separator.
	/// </summary>
	public static readonly BitSet FOLLOW_expression_in_coreFuncArgs2792 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_coreFuncArgs2809 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_coreFuncArgs2817 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	/// <summary>
	/// orderByClause: 93 must be followed by 94 (word 1 bit 30), and then at least one orderByItem.
	/// Each item may be followed by 95 and another item, or end the clause.
	/// </summary>
	public static readonly BitSet FOLLOW_93_in_orderByClause2834 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000040000000UL});
	public static readonly BitSet FOLLOW_94_in_orderByClause2836 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_orderByItem_in_orderByClause2842 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_orderByClause2856 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_orderByItem_in_orderByClause2862 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	/// <summary>
	/// In orderByItem, word 1 bits 32 and 33 (0x300000000), types 96 and 97, after the
	/// expressionBase are an optional direction.
	/// </summary>
	public static readonly BitSet FOLLOW_expressionBase_in_orderByItem2897 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000300000000UL});
	public static readonly BitSet FOLLOW_96_in_orderByItem2900 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_97_in_orderByItem2907 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// aggregateOverClause: 98, then 68. After 68, either 99 (word 1 bit 35) starts a partition
	/// list or 69 (bit 5) closes an empty clause. 99 needs 94, an expressionList and 69.
	/// </summary>
	public static readonly BitSet FOLLOW_98_in_aggregateOverClause2920 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_aggregateOverClause2922 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000800000020UL});
	public static readonly BitSet FOLLOW_99_in_aggregateOverClause2925 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000040000000UL});
	public static readonly BitSet FOLLOW_94_in_aggregateOverClause2927 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionList_in_aggregateOverClause2929 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_aggregateOverClause2933 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// columnParameter is an objectName, an enclosedObjectNameList or an allColumnsItem.
	/// </summary>
	public static readonly BitSet FOLLOW_objectName_in_columnParameter2944 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_enclosedObjectNameList_in_columnParameter2949 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_allColumnsItem_in_columnParameter2954 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// nameWithSchema is an objectNamePart plus a type-34 token. nameWithDatabase puts another
	/// objectNamePart in front of it, and synpred149 reuses position 3011 to test for that extra
	/// part.
	/// </summary>
	public static readonly BitSet FOLLOW_objectNamePart_in_nameWithSchema2983 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_nameWithSchema2986 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_objectNamePart_in_nameWithDatabase3011 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_nameWithSchema_in_nameWithDatabase3018 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// objectName has three alternatives: two objectNameParts and a final 34 (positions 3045 to
	/// 3049), one part and 34 (3054 to 3056), or a lone 34 (3061). Each objectNamePart must be
	/// followed by type 34 (bit 34), so every name ends with that token.
	/// </summary>
	public static readonly BitSet FOLLOW_objectNamePart_in_objectName3045 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectNamePart_in_objectName3047 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_objectName3049 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_objectNamePart_in_objectName3054 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_objectName3056 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_Identifier_in_objectName3061 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// objectNamePart is type 34 followed by 71. Its first set holds only word 1 bit 7 and no bit
	/// 1, so the 71 is mandatory. Example: a three-part name reads 34 71 34 71 34.
	/// </summary>
	public static readonly BitSet FOLLOW_Identifier_in_objectNamePart3081 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_71_in_objectNamePart3085 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In objectNameList and nameWithDatabaseList, each element may be followed by 95 and another
	/// element. After 95 a type-34 token is required, since every name begins with one.
	/// </summary>
	public static readonly BitSet FOLLOW_objectName_in_objectNameList3096 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_objectNameList3099 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_objectNameList3101 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_nameWithDatabase_in_nameWithDatabaseList3118 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_nameWithDatabaseList3121 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_nameWithDatabase_in_nameWithDatabaseList3127 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	/// <summary>
	/// enclosedExpressionList is 68, an expressionList and 69. expressionList loops on 95 and
	/// requires an expression after each 95.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedExpressionList3150 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionList_in_enclosedExpressionList3156 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedExpressionList3158 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_expression_in_expressionList3207 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_expressionList3221 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_expressionList3229 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	/// <summary>
	/// identifierList is type-34 tokens separated by 95.
	/// </summary>
	public static readonly BitSet FOLLOW_Identifier_in_identifierList3245 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_identifierList3249 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_identifierList3251 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	/// <summary>
	/// enclosedDecimalNumberList: after 68 and after each 95, only types 12 and 14 (0x5000) may
	/// come, the decimalNumber set. Each number is followed by 95 or 69 (0x80000020).
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedDecimalNumberList3265 = new BitSet(new ulong[]{0x0000000000005000UL});
	public static readonly BitSet FOLLOW_decimalNumber_in_enclosedDecimalNumberList3267 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_enclosedDecimalNumberList3270 = new BitSet(new ulong[]{0x0000000000005000UL});
	public static readonly BitSet FOLLOW_decimalNumber_in_enclosedDecimalNumberList3272 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedDecimalNumberList3276 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// enclosedIdentifierList and enclosedObjectNameList have the same shape, with a 34 or an
	/// objectName between 68, 95 and 69. Neither admits an empty list, because only type 34 may
	/// follow 68.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedIdentifierList3287 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_enclosedIdentifierList3289 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_enclosedIdentifierList3292 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_enclosedIdentifierList3294 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedIdentifierList3298 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_68_in_enclosedObjectNameList3309 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_enclosedObjectNameList3315 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_enclosedObjectNameList3318 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_enclosedObjectNameList3324 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedObjectNameList3328 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// preColumnAlias: a type-34 token or a stringLiteral, and then 45 is required (bit 45).
	/// </summary>
	public static readonly BitSet FOLLOW_Identifier_in_preColumnAlias3346 = new BitSet(new ulong[]{0x0000200000000000UL});
	public static readonly BitSet FOLLOW_stringLiteral_in_preColumnAlias3350 = new BitSet(new ulong[]{0x0000200000000000UL});
	public static readonly BitSet FOLLOW_45_in_preColumnAlias3355 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// postColumnAlias: after 100 comes either a type-34 token or a stringLiteral; bits 6, 15, 17
	/// and 34 in 0x0000000400028040 cover both.
	/// </summary>
	public static readonly BitSet FOLLOW_100_in_postColumnAlias3376 = new BitSet(new ulong[]{0x0000000400028040UL});
	public static readonly BitSet FOLLOW_Identifier_in_postColumnAlias3380 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_stringLiteral_in_postColumnAlias3384 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// dmlAlias is stricter: after 100 only type 34 may come, so it takes no string alias. Sets
	/// that list both 34 and 100 in front of a dmlAlias show that the 100 itself may be left out.
	/// </summary>
	public static readonly BitSet FOLLOW_100_in_dmlAlias3406 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_dmlAlias3413 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// unsignedNumber is a decimalNumber or a HexadecimalNumber token; the sets that expect it hold
	/// types 12, 14 and 15 (0xD000).
	/// </summary>
	public static readonly BitSet FOLLOW_decimalNumber_in_unsignedNumber3434 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_HexadecimalNumber_in_unsignedNumber3438 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// collateName: 102 followed by a type-34 name.
	/// </summary>
	public static readonly BitSet FOLLOW_102_in_collateName3449 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_collateName3451 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// sqltype's alternatives are the numeric, date-time, string, other and spatial types, or
	/// userType. Only userType may be followed by 68 (word 1 bit 4) and an
	/// exactTypeParameterWithMax.
	/// </summary>
	public static readonly BitSet FOLLOW_numericSqlTypes_in_sqltype3476 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_dateTimeSqlTypes_in_sqltype3485 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_stringSqlTypes_in_sqltype3494 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_otherSqlTypes_in_sqltype3503 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_spatialSqlTypes_in_sqltype3512 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_userType_in_sqltype3521 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_exactTypeParameterWithMax_in_sqltype3527 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// approximateTypeParameter: 68, one unsignedNumber (types 12, 14 or 15), and 69.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_approximateTypeParameter3549 = new BitSet(new ulong[]{0x000000000000D000UL});
	public static readonly BitSet FOLLOW_unsignedNumber_in_approximateTypeParameter3555 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_approximateTypeParameter3557 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// exactTypeParameterWithMax: after 68 comes an unsignedNumber or type 86 (word 1 bit 22,
	/// 0x400000). A number may be followed by 95 and a second number, but 86 must be followed
	/// directly by 69.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_exactTypeParameterWithMax3578 = new BitSet(new ulong[]{0x000000000000D000UL,0x0000000000400000UL});
	public static readonly BitSet FOLLOW_unsignedNumber_in_exactTypeParameterWithMax3585 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_exactTypeParameterWithMax3588 = new BitSet(new ulong[]{0x000000000000D000UL});
	public static readonly BitSet FOLLOW_unsignedNumber_in_exactTypeParameterWithMax3594 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_86_in_exactTypeParameterWithMax3600 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_exactTypeParameterWithMax3605 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// approximateStringTypeParameter and its WithMax form mirror the two rules above with a single
	/// value: a number, or 86 in the WithMax form, then 69.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_approximateStringTypeParameter3626 = new BitSet(new ulong[]{0x000000000000D000UL});
	public static readonly BitSet FOLLOW_unsignedNumber_in_approximateStringTypeParameter3632 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_approximateStringTypeParameter3634 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_68_in_approximateStringTypeParameterWithMax3655 = new BitSet(new ulong[]{0x000000000000D000UL,0x0000000000400000UL});
	public static readonly BitSet FOLLOW_unsignedNumber_in_approximateStringTypeParameterWithMax3662 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_86_in_approximateStringTypeParameterWithMax3666 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_approximateStringTypeParameterWithMax3671 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In approximateNumericTypes, the name from approximateNumericTypesWithParameter may be
	/// followed by a bracketed parameter (68) or not; type 103 stands alone.
	/// </summary>
	public static readonly BitSet FOLLOW_approximateNumericTypesWithParameter_in_approximateNumericTypes3696 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_approximateTypeParameter_in_approximateNumericTypes3702 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_103_in_approximateNumericTypes3708 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// approximateNumericTypesWithParameter is 104 alone, or 105 followed by 106 (word 1 bit 42,
	/// 0x40000000000), a two-token type name.
	/// </summary>
	public static readonly BitSet FOLLOW_104_in_approximateNumericTypesWithParameter3726 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_105_in_approximateNumericTypesWithParameter3733 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000040000000000UL});
	public static readonly BitSet FOLLOW_106_in_approximateNumericTypesWithParameter3735 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// numericSqlTypes and exactNumericTypes split into types with and without parameters. Only
	/// exactNumericWithArgs may be followed by 68 for an exactTypeParameter.
	/// </summary>
	public static readonly BitSet FOLLOW_exactNumericTypes_in_numericSqlTypes3762 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_approximateNumericTypes_in_numericSqlTypes3771 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_exactNumericNoArgs_in_exactNumericTypes3796 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_exactNumericWithArgs_in_exactNumericTypes3805 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_exactTypeParameter_in_exactNumericTypes3811 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// exactTypeParameter: 68, a number, optionally 95 and a second number, and 69.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_exactTypeParameter3833 = new BitSet(new ulong[]{0x000000000000D000UL});
	public static readonly BitSet FOLLOW_unsignedNumber_in_exactTypeParameter3839 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_exactTypeParameter3842 = new BitSet(new ulong[]{0x000000000000D000UL});
	public static readonly BitSet FOLLOW_unsignedNumber_in_exactTypeParameter3848 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_exactTypeParameter3852 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_exactNumericNoArgs0 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_exactNumericWithArgs0 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In dateTimeSqlTypes, dateTimeWithArgs may take an approximateTypeParameter, while
	/// dateTimeNoArgs ends the rule.
	/// </summary>
	public static readonly BitSet FOLLOW_dateTimeNoArgs_in_dateTimeSqlTypes3959 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_dateTimeWithArgs_in_dateTimeSqlTypes3968 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_approximateTypeParameter_in_dateTimeSqlTypes3974 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_dateTimeNoArgs0 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_dateTimeWithArgs0 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// stringSqlTypes is exactStringTypeNames with an optional one-value parameter,
	/// approximateStringTypeNames, the pair 123 124, 125, or 126. synpred211 and synpred212 reuse
	/// positions 4062, 4068 and 4078 to choose between the first two.
	/// </summary>
	public static readonly BitSet FOLLOW_exactStringTypeNames_in_stringSqlTypes4062 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_approximateStringTypeParameter_in_stringSqlTypes4068 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_approximateStringTypeNames_in_stringSqlTypes4078 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// Here 123 must be followed by 124 (word 1 bit 60, 0x1000000000000000).
	/// </summary>
	public static readonly BitSet FOLLOW_123_in_stringSqlTypes4089 = new BitSet(new ulong[]{0x0000000000000000UL,0x1000000000000000UL});
	public static readonly BitSet FOLLOW_124_in_stringSqlTypes4092 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_125_in_stringSqlTypes4096 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_126_in_stringSqlTypes4106 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_nationalStringTypeNames_in_exactStringTypeNames4135 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_127_in_exactStringTypeNames4140 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// nationalStringTypeNames: after 123 only types 128 and 129 (word 2 bits 0 and 1) may come.
	/// That token may be followed by 130 (word 2 bit 2) or end the rule, so 130 is optional.
	/// </summary>
	public static readonly BitSet FOLLOW_123_in_nationalStringTypeNames4166 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000003UL});
	public static readonly BitSet FOLLOW_set_in_nationalStringTypeNames4170 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000004UL});
	public static readonly BitSet FOLLOW_130_in_nationalStringTypeNames4183 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In approximateStringTypeNames, a name from the set takes an optional
	/// approximateStringTypeParameterWithMax, while approximateStringTypesLimited takes the plain
	/// approximateStringTypeParameter.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_approximateStringTypeNames4206 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_approximateStringTypeParameterWithMax_in_approximateStringTypeNames4228 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_approximateStringTypesLimited_in_approximateStringTypeNames4238 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_approximateStringTypeParameter_in_approximateStringTypeNames4244 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// approximateStringTypesLimited is 134 with an optional 130, or a nationalStringTypeNames.
	/// </summary>
	public static readonly BitSet FOLLOW_134_in_approximateStringTypesLimited4266 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000004UL});
	public static readonly BitSet FOLLOW_130_in_approximateStringTypesLimited4271 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_nationalStringTypeNames_in_approximateStringTypesLimited4284 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// otherSqlTypes is a name from otherSqlTypesNames or an xmlType; spatialSqlTypes is a
	/// one-token set rule.
	/// </summary>
	public static readonly BitSet FOLLOW_otherSqlTypesNames_in_otherSqlTypes4305 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_xmlType_in_otherSqlTypes4318 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_otherSqlTypesNames0 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_spatialSqlTypes0 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// xmlType is 143 alone or with a bracket. After 68 comes a type-34 name or one of types 144
	/// and 145 (word 2 bits 16 and 17), which must then be followed by 34, and the objectName is
	/// closed by 69.
	/// </summary>
	public static readonly BitSet FOLLOW_143_in_xmlType4405 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_xmlType4410 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000000UL,0x0000000000030000UL});
	public static readonly BitSet FOLLOW_set_in_xmlType4416 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_xmlType4429 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_xmlType4431 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// userType is an objectNamePart followed by a type-34 token, which makes a two-part name.
	/// </summary>
	public static readonly BitSet FOLLOW_objectNamePart_in_userType4458 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_userType4461 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// queryAtom: after 146, the select-list set is widened by 57 and 147 (word 0 0x4201…, word 2
	/// 0x80000), so a duplicationOption may come first. After duplicationOption those two bits are
	/// gone (0x4001…), so only one such option is allowed.
	/// </summary>
	public static readonly BitSet FOLLOW_146_in_queryAtom4478 = new BitSet(new ulong[]{0x42010E006483D040UL,0x000000001FFF081CUL,0x0000080000080000UL});
	public static readonly BitSet FOLLOW_duplicationOption_in_queryAtom4484 = new BitSet(new ulong[]{0x40010E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	/// <summary>
	/// selectList ends queryAtom. Each selectListItem may be followed by 95 and another item.
	/// </summary>
	public static readonly BitSet FOLLOW_selectList_in_queryAtom4496 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_57_in_duplicationOption4511 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_147_in_duplicationOption4516 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In queryAtomOptions each clause is optional, and the set after each one lists only the
	/// clauses still allowed. After fromClause, word 3 holds 198, 199 and 202 (0x4C0); after
	/// whereClause, 199 and 202 (0x480); after groupByClause, 202 (0x400). So the order fromClause,
	/// whereClause, groupByClause, havingClause is fixed.
	/// </summary>
	public static readonly BitSet FOLLOW_fromClause_in_queryAtomOptions4529 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x00000000000004C0UL});
	public static readonly BitSet FOLLOW_whereClause_in_queryAtomOptions4534 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000480UL});
	public static readonly BitSet FOLLOW_groupByClause_in_queryAtomOptions4539 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000400UL});
	public static readonly BitSet FOLLOW_havingClause_in_queryAtomOptions4544 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After subQueryExpression, the set holds the first tokens of selectStatementOptions: word 1
	/// bit 29 (93, orderByClause), word 2 bit 40 (168, forClause), and word 3 bits 11, 13 and 27
	/// (203, 205 and 219, for limitOffsetClause, computeByOption and optionClause).
	/// </summary>
	public static readonly BitSet FOLLOW_subQueryExpression_in_subQuery4572 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000020000000UL,0x0000010000000000UL,0x0000000008002800UL});
	public static readonly BitSet FOLLOW_selectStatementOptions_in_subQuery4574 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In subQueryExpression, queryAtom may be followed by 148, 149 or 150 (word 2 0x700000, the
	/// unionType starts), by 152 for fromClause, or by 198, 199 or 202. After queryAtomOptions only
	/// the unionType starts remain.
	/// </summary>
	public static readonly BitSet FOLLOW_queryAtom_in_subQueryExpression4586 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000001700000UL,0x00000000000004C0UL});
	public static readonly BitSet FOLLOW_queryAtomOptions_in_subQueryExpression4588 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000700000UL});
	public static readonly BitSet FOLLOW_subQueryUnion_in_subQueryExpression4590 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In subQueryUnion, only 146 (word 2 bit 18) may follow unionType, while unionClause at
	/// position 4902 also admits 68, so a bracketed query can follow a union only at the statement
	/// level.
	/// </summary>
	public static readonly BitSet FOLLOW_unionType_in_subQueryUnion4607 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000040000UL});
	public static readonly BitSet FOLLOW_subQueryExpression_in_subQueryUnion4629 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// selectStatement is a queryExpression followed by optional options, with the same first-token
	/// set as subQuery above.
	/// </summary>
	public static readonly BitSet FOLLOW_queryExpression_in_selectStatement4661 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000020000000UL,0x0000010000000000UL,0x0000000008002800UL});
	public static readonly BitSet FOLLOW_selectStatementOptions_in_selectStatement4663 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// selectStatementOptions keeps a fixed order too: after orderByClause the set drops 93; after
	/// limitOffsetClause and after computeByOption it holds 168, 205 and 219, so compute clauses
	/// may repeat; after forClause only 219 (0x8000000) remains; optionClause ends the rule.
	/// </summary>
	public static readonly BitSet FOLLOW_orderByClause_in_selectStatementOptions4675 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000010000000000UL,0x0000000008002800UL});
	public static readonly BitSet FOLLOW_limitOffsetClause_in_selectStatementOptions4678 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000010000000000UL,0x0000000008002000UL});
	public static readonly BitSet FOLLOW_computeByOption_in_selectStatementOptions4681 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000010000000000UL,0x0000000008002000UL});
	public static readonly BitSet FOLLOW_forClause_in_selectStatementOptions4684 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000008000000UL});
	public static readonly BitSet FOLLOW_optionClause_in_selectStatementOptions4687 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// queryExpression is a querySpecification or a bracketed queryExpression, and either may be
	/// followed by a unionClause (148, 149 or 150) or end. After 68 the inner query must start with
	/// 68 or 146, so brackets may nest.
	/// </summary>
	public static readonly BitSet FOLLOW_querySpecification_in_queryExpression4700 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000700000UL});
	public static readonly BitSet FOLLOW_68_in_queryExpression4704 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000000000040000UL});
	public static readonly BitSet FOLLOW_queryExpression_in_queryExpression4706 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_queryExpression4708 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000700000UL});
	public static readonly BitSet FOLLOW_unionClause_in_queryExpression4711 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// In querySpecification, word 2 adds 151 and 152 (0x1800000) after queryAtom besides 198, 199
	/// and 202, so an intoClause may sit between the select list and fromClause. After intoClause,
	/// 151 is gone.
	/// </summary>
	public static readonly BitSet FOLLOW_queryAtom_in_querySpecification4723 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000001800000UL,0x00000000000004C0UL});
	public static readonly BitSet FOLLOW_intoClause_in_querySpecification4727 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000001000000UL,0x00000000000004C0UL});
	public static readonly BitSet FOLLOW_queryAtomOptions_in_querySpecification4732 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// selectList: items separated by 95. After 95 the item set includes bit 48 (0x40010E…).
	/// </summary>
	public static readonly BitSet FOLLOW_selectListItem_in_selectList4747 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_selectList4761 = new BitSet(new ulong[]{0x40010E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_selectListItem_in_selectList4767 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_allColumnsItem_in_selectListItem4812 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After an expressionBase in selectListItem, the set holds bit 1, the string types 6, 15 and
	/// 17, type 34, and word 1 bit 36 (type 100). So an alias may follow with or without its
	/// leading 100.
	/// </summary>
	public static readonly BitSet FOLLOW_expressionBase_in_selectListItem4826 = new BitSet(new ulong[]{0x0000000400028042UL,0x0000001000000000UL});
	public static readonly BitSet FOLLOW_postColumnAlias_in_selectListItem4832 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// selectListExpression: after a UserVariable an assignment operator is required. That is 45 or
	/// a compound operator from binaryOperatorBase; 0x000FEC… holds types 42, 43 and 45 to 51, and
	/// expressionAssignment takes it from there.
	/// </summary>
	public static readonly BitSet FOLLOW_UserVariable_in_selectListExpression4845 = new BitSet(new ulong[]{0x000FEC0000000000UL});
	public static readonly BitSet FOLLOW_expressionAssignment_in_selectListExpression4847 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// allColumnsItem is a type-34 token, 71 and 48, and all three are mandatory.
	/// </summary>
	public static readonly BitSet FOLLOW_Identifier_in_allColumnsItem4879 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_71_in_allColumnsItem4881 = new BitSet(new ulong[]{0x0001000000000000UL});
	public static readonly BitSet FOLLOW_48_in_allColumnsItem4885 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// unionClause: after unionType, the next query may be bracketed (68) or start with 146.
	/// </summary>
	public static readonly BitSet FOLLOW_unionType_in_unionClause4902 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000000000040000UL});
	public static readonly BitSet FOLLOW_queryExpression_in_unionClause4924 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// unionType: 148 may be followed by 57 (0x0200… is bit 57) or stand alone, while 149 and 150
	/// stand alone.
	/// </summary>
	public static readonly BitSet FOLLOW_148_in_unionType4963 = new BitSet(new ulong[]{0x0200000000000002UL});
	public static readonly BitSet FOLLOW_57_in_unionType4966 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_149_in_unionType4980 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_150_in_unionType4988 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// intoClause: after 151 comes an objectName, which starts with 34, or a UserVariable, type 30;
	/// 0x440000000 holds both bits.
	/// </summary>
	public static readonly BitSet FOLLOW_151_in_intoClause5001 = new BitSet(new ulong[]{0x0000000440000000UL});
	public static readonly BitSet FOLLOW_objectName_in_intoClause5004 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_UserVariable_in_intoClause5008 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// fromClause: after 152, a table reference starts with 34 or 68.
	/// </summary>
	public static readonly BitSet FOLLOW_152_in_fromClause5022 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_tableReferences_in_fromClause5024 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// tableReferences is a single tableReference; joins and commas are handled inside
	/// tableReference and joinTable.
	/// </summary>
	public static readonly BitSet FOLLOW_tableReference_in_tableReferences5050 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// columnAliasList: 68, type-34 tokens separated by 95, and 69. At least one name is required.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_columnAliasList5064 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_columnAliasList5066 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_columnAliasList5069 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_columnAliasList5071 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_columnAliasList5076 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// tableSource is an enclosedTableSource or a simpleTableSource.
	/// </summary>
	public static readonly BitSet FOLLOW_enclosedTableSource_in_tableSource5109 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_simpleTableSource_in_tableSource5120 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// userTableFunction: an objectName, 68, an expressionList that may be empty (bit 69 in
	/// 0x…087C), and 69.
	/// </summary>
	public static readonly BitSet FOLLOW_objectName_in_userTableFunction5131 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_userTableFunction5133 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF087CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionList_in_userTableFunction5135 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_userTableFunction5138 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// After objectName in simpleTableSource, the set holds everything that may follow a table
	/// name, plus bit 1. Type 34 and word 1 bit 36 (100) start dmlAlias, 68 and word 2 bit 46 (174)
	/// start withTableHint, and word 2 bit 41 (169) starts tableSampleClause. Types 180 to 197
	/// (word 2 bits 52 to 63, word 3 bits 0 to 5) are the hints tableHintLimited accepts without a
	/// prefix.
	/// </summary>
	public static readonly BitSet FOLLOW_objectName_in_simpleTableSource5169 = new BitSet(new ulong[]{0x0000000400000002UL,0x0000001000000010UL,0xFFF0420000000000UL,0x000000000000003FUL});
	/// <summary>
	/// Each later set drops what already lies behind it: after dmlAlias, 34 and 100 are gone, and
	/// after tableSampleClause so is 169. So alias, sample and hints must appear in that order.
	/// </summary>
	public static readonly BitSet FOLLOW_dmlAlias_in_simpleTableSource5175 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL,0xFFF0420000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_tableSampleClause_in_simpleTableSource5178 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL,0xFFF0400000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_withTableHint_in_simpleTableSource5181 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// enclosedTableSource: after 68 comes a type-34 name, another 68, or 146 for a
	/// subQueryTableSource. A bracketed tableReference must be closed by 69.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedTableSource5208 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000010UL,0x0000000000040000UL});
	public static readonly BitSet FOLLOW_subQueryTableSource_in_enclosedTableSource5217 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_tableReference_in_enclosedTableSource5225 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedTableSource5227 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// valuesTableExpression: 153 and 68 are required, then tableRows and 69. After 69 a dmlAlias
	/// must follow (34 or 100, no bit 1), and after that a columnAliasList (68) is required.
	/// </summary>
	public static readonly BitSet FOLLOW_153_in_valuesTableExpression5239 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_tableRows_in_valuesTableExpression5241 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_valuesTableExpression5243 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000001000000000UL});
	public static readonly BitSet FOLLOW_dmlAlias_in_valuesTableExpression5245 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_columnAliasList_in_valuesTableExpression5247 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_tableRow_in_tableRows5258 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_tableRows5261 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_tableRow_in_tableRows5263 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_68_in_tableRow5275 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_tableRow5277 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_tableRow5280 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_tableRow5282 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_tableRow5285 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// subQueryTableSource: the subQuery must be closed by 69, after which the alias is optional
	/// (bit 1 with 34 and 100).
	/// </summary>
	public static readonly BitSet FOLLOW_subQuery_in_subQueryTableSource5315 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_subQueryTableSource5317 = new BitSet(new ulong[]{0x0000000400000002UL,0x0000001000000000UL});
	public static readonly BitSet FOLLOW_dmlAlias_in_subQueryTableSource5325 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// variableTableSource: after the set token may come a member chain (71), an alias (34 or 100),
	/// an enclosedIdentifierList (68) or the end. The set shrinks after each of these parts, so
	/// they keep that order.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_variableTableSource5339 = new BitSet(new ulong[]{0x0000000400000002UL,0x0000001000000090UL});
	public static readonly BitSet FOLLOW_tableSourceMember_in_variableTableSource5347 = new BitSet(new ulong[]{0x0000000400000002UL,0x0000001000000010UL});
	public static readonly BitSet FOLLOW_dmlAlias_in_variableTableSource5350 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_enclosedIdentifierList_in_variableTableSource5353 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// pivotTable: after the tableSource, word 2 bits 26 and 27 (types 154 and 155) may start a
	/// pivot or unpivot part. Either part must be followed by an alias, because the sets after
	/// pivotClause and unpivotClause hold 34 and 100 but no bit 1.
	/// </summary>
	public static readonly BitSet FOLLOW_tableSource_in_pivotTable5385 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x000000000C000000UL});
	public static readonly BitSet FOLLOW_154_in_pivotTable5392 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_pivotClause_in_pivotTable5394 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000001000000000UL});
	public static readonly BitSet FOLLOW_155_in_pivotTable5398 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_unpivotClause_in_pivotTable5400 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000001000000000UL});
	public static readonly BitSet FOLLOW_dmlAlias_in_pivotTable5403 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// joinTable's qualified form: joinType, a tableReference that starts with 34 or 68, and then a
	/// required 73 (word 1 bit 9) before the join condition.
	/// </summary>
	public static readonly BitSet FOLLOW_joinType_in_joinTable5448 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_tableReference_in_joinTable5473 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000200UL});
	public static readonly BitSet FOLLOW_73_in_joinTable5484 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	/// <summary>
	/// After the join condition may come 95, or types 154 to 157 and 160 to 163 (word 2
	/// 0xF3C000000), or the end. The recursive joinTable at position 5530 picks up the joins.
	/// </summary>
	public static readonly BitSet FOLLOW_expression_in_joinTable5500 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL,0x0000000F3C000000UL});
	public static readonly BitSet FOLLOW_154_in_joinTable5503 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	/// <summary>
	/// After a pivotClause or unpivotClause inside joinTable, bits 26 and 27 are gone
	/// (0xF30000000), so at most one pivot or unpivot part follows each join condition.
	/// </summary>
	public static readonly BitSet FOLLOW_pivotClause_in_joinTable5505 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL,0x0000000F30000000UL});
	public static readonly BitSet FOLLOW_155_in_joinTable5509 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_unpivotClause_in_joinTable5511 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL,0x0000000F30000000UL});
	public static readonly BitSet FOLLOW_joinTable_in_joinTable5530 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_crossJoinType_in_joinTable5538 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_tableReference_in_joinTable5542 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// tableReference: a pivotTable may be followed by 95, by 156 or 157, or by 160 to 163 (word 2
	/// 0xF30000000), which start joinTable, or it may end.
	/// </summary>
	public static readonly BitSet FOLLOW_pivotTable_in_tableReference5578 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL,0x0000000F30000000UL});
	public static readonly BitSet FOLLOW_joinTable_in_tableReference5603 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// crossJoinType: 156 must be followed by 157 (word 2 bit 29); a lone 95 is the other form.
	/// </summary>
	public static readonly BitSet FOLLOW_156_in_crossJoinType5618 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000020000000UL});
	public static readonly BitSet FOLLOW_157_in_crossJoinType5620 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_95_in_crossJoinType5624 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// applyType: a token from the set must be followed by 159 (word 2 bit 31).
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_applyType5636 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_159_in_applyType5644 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// joinType: 160 may be followed by 157 or by a joinHint (types 164 to 167, word 2 bits 36 to
	/// 39). 161, 162 and 163 also allow 158 (bit 30) in front of those. After 158 or a hint, a
	/// closing 157 is required.
	/// </summary>
	public static readonly BitSet FOLLOW_160_in_joinType5676 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x000000F020000000UL});
	public static readonly BitSet FOLLOW_161_in_joinType5683 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x000000F060000000UL});
	public static readonly BitSet FOLLOW_162_in_joinType5689 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x000000F060000000UL});
	public static readonly BitSet FOLLOW_163_in_joinType5695 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x000000F060000000UL});
	public static readonly BitSet FOLLOW_158_in_joinType5698 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x000000F020000000UL});
	public static readonly BitSet FOLLOW_joinHint_in_joinType5702 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000020000000UL});
	public static readonly BitSet FOLLOW_157_in_joinType5708 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_joinHint0 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// pivotClause: 68, a type-34 token, 168 (word 2 bit 40), another 34, 60, a bracketed list of
	/// type-34 tokens separated by 95, and two closing 69 tokens. unpivotClause has the same
	/// outline with identifierList inside.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_pivotClause5745 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_pivotClause5747 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000010000000000UL});
	public static readonly BitSet FOLLOW_168_in_pivotClause5749 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_pivotClause5751 = new BitSet(new ulong[]{0x1000000000000000UL});
	public static readonly BitSet FOLLOW_60_in_pivotClause5753 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_pivotClause5755 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_pivotClause5757 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_pivotClause5760 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_pivotClause5762 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_pivotClause5766 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_pivotClause5768 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_68_in_unpivotClause5779 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_unpivotClause5781 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000010000000000UL});
	public static readonly BitSet FOLLOW_168_in_unpivotClause5783 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_unpivotClause5785 = new BitSet(new ulong[]{0x1000000000000000UL});
	public static readonly BitSet FOLLOW_60_in_unpivotClause5787 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_unpivotClause5789 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_identifierList_in_unpivotClause5791 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_unpivotClause5793 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_unpivotClause5795 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// tableSampleClause: 169, an optional 170 (word 2 bit 42), then 68, an expressionBase, an
	/// optional 172 (bit 44) and 69. After 69, an optional 173 part (bit 45) carries its own
	/// bracketed expressionBase.
	/// </summary>
	public static readonly BitSet FOLLOW_169_in_tableSampleClause5806 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000040000000000UL});
	public static readonly BitSet FOLLOW_170_in_tableSampleClause5808 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_tableSampleClause5813 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_tableSampleClause5815 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL,0x0000100000000000UL});
	public static readonly BitSet FOLLOW_172_in_tableSampleClause5818 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_tableSampleClause5822 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000200000000000UL});
	public static readonly BitSet FOLLOW_173_in_tableSampleClause5825 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_tableSampleClause5827 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_tableSampleClause5829 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_tableSampleClause5831 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// withTableHint has three forms: 174 with a tableHintList; 68 with a tableHintLimitedList or
	/// 175 (word 2 bit 47) and then 69; or a bare tableHintLimitedList.
	/// </summary>
	public static readonly BitSet FOLLOW_174_in_withTableHint5844 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_tableHintList_in_withTableHint5846 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_68_in_withTableHint5851 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0xFFF0800000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_tableHintLimitedList_in_withTableHint5854 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_175_in_withTableHint5858 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_withTableHint5861 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_tableHintLimitedList_in_withTableHint5866 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// tableHintList: after 68 and after each 95, the set is word 2 bits 47 to 63 and word 3 bits 0
	/// to 5, types 175 to 197. Each hint is followed by 95 or 69.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_tableHintList5877 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0xFFFF800000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_tableHint_in_tableHintList5879 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_tableHintList5882 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0xFFFF800000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_tableHint_in_tableHintList5884 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_tableHintList5888 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// tableHint: 176 must be followed by another hint from the same range minus 176 itself
	/// (0xFFFE8…). 177 takes either an enclosedExpressionList (68) or 45 and an expression. 178,
	/// 175 and 179 stand alone, and any other hint is a tableHintLimited.
	/// </summary>
	public static readonly BitSet FOLLOW_176_in_tableHint5899 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0xFFFE800000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_177_in_tableHint5907 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_enclosedExpressionList_in_tableHint5909 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_177_in_tableHint5916 = new BitSet(new ulong[]{0x0000200000000000UL});
	public static readonly BitSet FOLLOW_45_in_tableHint5918 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_tableHint5920 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_178_in_tableHint5930 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_175_in_tableHint5937 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_179_in_tableHint5944 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_tableHintLimited_in_tableHint5951 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// tableHintLimitedList: after each hint may come another hint (180 to 197), a 95 and a hint,
	/// or the end, so hints may be listed with or without separators.
	/// </summary>
	public static readonly BitSet FOLLOW_tableHintLimited_in_tableHintLimitedList5966 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL,0xFFF0000000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_95_in_tableHintLimitedList5969 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0xFFF0000000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_tableHintLimited_in_tableHintLimitedList5972 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL,0xFFF0000000000000UL,0x000000000000003FUL});
	/// <summary>
	/// tableHintLimited is a one-token set rule.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_tableHintLimited0 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// whereClause: 198 followed by a required expression.
	/// </summary>
	public static readonly BitSet FOLLOW_198_in_whereClause6091 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_whereClause6095 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// groupByClause: 199, then 94, then an optional 57 (0x4200… adds bit 57) before the
	/// groupByList. The list may end the clause or be followed by groupByOptions (174, word 2 bit
	/// 46).
	/// </summary>
	public static readonly BitSet FOLLOW_199_in_groupByClause6106 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000040000000UL});
	public static readonly BitSet FOLLOW_94_in_groupByClause6108 = new BitSet(new ulong[]{0x42000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_57_in_groupByClause6110 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_groupByList_in_groupByClause6113 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000400000000000UL});
	public static readonly BitSet FOLLOW_groupByOptions_in_groupByClause6115 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// groupByOptions: 174 followed by one of types 200 and 201 (word 3 bits 8 and 9, 0x300).
	/// </summary>
	public static readonly BitSet FOLLOW_174_in_groupByOptions6128 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000300UL});
	public static readonly BitSet FOLLOW_set_in_groupByOptions6130 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// groupByList: groupByItem entries, each an expressionBase, separated by 95.
	/// </summary>
	public static readonly BitSet FOLLOW_groupByItem_in_groupByList6151 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_groupByList6165 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_groupByItem_in_groupByList6171 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_groupByItem6207 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// enclosedContextExpressionList and contextExpressionList: expressions separated by 95, inside
	/// 68 and 69 for the enclosed form.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_enclosedContextExpressionList6218 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_contextExpressionList_in_enclosedContextExpressionList6220 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedContextExpressionList6222 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_contextExpression_in_contextExpressionList6233 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_contextExpressionList6237 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_contextExpression_in_contextExpressionList6239 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_expression_in_contextExpression6253 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// havingClause: 202 followed by a required expression.
	/// </summary>
	public static readonly BitSet FOLLOW_202_in_havingClause6276 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_havingClause6282 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// limitOffsetClause: 203 and an expression, then optionally 204 (word 3 bit 12) or 95 and a
	/// second expression.
	/// </summary>
	public static readonly BitSet FOLLOW_203_in_limitOffsetClause6322 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_limitOffsetClause6328 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL,0x0000000000000000UL,0x0000000000001000UL});
	public static readonly BitSet FOLLOW_204_in_limitOffsetClause6335 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_95_in_limitOffsetClause6341 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_limitOffsetClause6348 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// computeByOption: after 205 the set is word 1 0x1FD40000, types 82, 84, 86, 87 and 88 to 92,
	/// the names computeParameter accepts. The list may end the clause or be followed by 94 and an
	/// expressionList.
	/// </summary>
	public static readonly BitSet FOLLOW_205_in_computeByOption6367 = new BitSet(new ulong[]{0x0000000000000000UL,0x000000001FD40000UL});
	public static readonly BitSet FOLLOW_computeParameterList_in_computeByOption6369 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000040000000UL});
	public static readonly BitSet FOLLOW_94_in_computeByOption6372 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionList_in_computeByOption6374 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// computeParameterList: parameters separated by 95. Each parameter is a name from the set
	/// followed by a required enclosedArgumentList (68).
	/// </summary>
	public static readonly BitSet FOLLOW_computeParameter_in_computeParameterList6387 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_computeParameterList6390 = new BitSet(new ulong[]{0x0000000000000000UL,0x000000001FD40000UL});
	public static readonly BitSet FOLLOW_computeParameter_in_computeParameterList6392 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_set_in_computeParameter6405 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_enclosedArgumentList_in_computeParameter6441 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// forClause: 168, then either 206 (word 3 bit 14) alone or 143 (word 2 bit 15) and an
	/// xmlClause. After 143 the set is 207, 208, 211 and 212 (word 3 0x198000).
	/// </summary>
	public static readonly BitSet FOLLOW_168_in_forClause6456 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000008000UL,0x0000000000004000UL});
	public static readonly BitSet FOLLOW_206_in_forClause6459 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_143_in_forClause6463 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000198000UL});
	public static readonly BitSet FOLLOW_xmlClause_in_forClause6465 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// xmlClause picks rowAutoClause, explicitClause or pathClause.
	/// </summary>
	public static readonly BitSet FOLLOW_rowAutoClause_in_xmlClause6477 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_explicitClause_in_xmlClause6482 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_pathClause_in_xmlClause6487 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// rowAutoClause starts with 207 or 208. After 207 may come 68 for an enclosedString, 95 for
	/// arguments, or the end. The set after rowArgumentList repeats 95, so argument items can
	/// chain.
	/// </summary>
	public static readonly BitSet FOLLOW_207_in_rowAutoClause6499 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000010UL});
	public static readonly BitSet FOLLOW_enclosedString_in_rowAutoClause6501 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_208_in_rowAutoClause6506 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_rowArgumentList_in_rowAutoClause6509 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	/// <summary>
	/// After each 95, a rowAutoArgument starts with 134 (word 2 bit 6) or with 209, 210, 214, 215
	/// or 216 (word 3 0x1C60000). Explicit and path arguments allow narrower sets (0xC20000 and
	/// 0x1C00000).
	/// </summary>
	public static readonly BitSet FOLLOW_95_in_rowArgumentList6521 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000040UL,0x0000000001C60000UL});
	public static readonly BitSet FOLLOW_rowAutoArgument_in_rowArgumentList6523 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_commonDirectives_in_rowAutoArgument6534 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_elementsClause_in_rowAutoArgument6539 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_209_in_rowAutoArgument6544 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_210_in_rowAutoArgument6549 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_enclosedString_in_rowAutoArgument6551 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_211_in_explicitClause6563 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_explicitArgumentList_in_explicitClause6565 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_explicitArgumentList6577 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000040UL,0x0000000000C20000UL});
	public static readonly BitSet FOLLOW_explicitArgument_in_explicitArgumentList6579 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_commonDirectives_in_explicitArgument6590 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_209_in_explicitArgument6595 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_212_in_pathClause6606 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000010UL});
	public static readonly BitSet FOLLOW_enclosedString_in_pathClause6608 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_pathArgumentList_in_pathClause6611 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_pathArgumentList6623 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000040UL,0x0000000001C00000UL});
	public static readonly BitSet FOLLOW_pathArgument_in_pathArgumentList6625 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_commonDirectives_in_pathArgument6636 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_elementsClause_in_pathArgument6641 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// commonDirectives: 134 must be followed by 213 (word 3 bit 21); 214 stands alone; 215 may
	/// take an enclosedString (68).
	/// </summary>
	public static readonly BitSet FOLLOW_134_in_commonDirectives6652 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000200000UL});
	public static readonly BitSet FOLLOW_213_in_commonDirectives6654 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_214_in_commonDirectives6659 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_215_in_commonDirectives6664 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_enclosedString_in_commonDirectives6666 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// elementsClause: 216, optionally followed by 217 or 218 (word 3 bits 25 and 26).
	/// </summary>
	public static readonly BitSet FOLLOW_216_in_elementsClause6678 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000006000000UL});
	public static readonly BitSet FOLLOW_set_in_elementsClause6680 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// optionClause: 219, 68, queryHint items separated by 95, and a closing 69. After 68 and after
	/// each 95, the set is 93, 164 to 166, 220 to 224, 226, 229, 230, 232 to 234 and 236 to 238,
	/// each the first token of one queryHint alternative below.
	/// </summary>
	public static readonly BitSet FOLLOW_219_in_optionClause6702 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_optionClause6704 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000020000000UL,0x0000007000000000UL,0x00007765F0000000UL});
	public static readonly BitSet FOLLOW_queryHint_in_optionClause6706 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_optionClause6709 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000020000000UL,0x0000007000000000UL,0x00007765F0000000UL});
	public static readonly BitSet FOLLOW_queryHint_in_optionClause6711 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_optionClause6715 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// queryHint alternatives: 165 takes one of 148, 157 or 199; 93 needs 199; 220 needs 148; 166
	/// takes 148 or 157; 164 needs 157; 221 and 223 take an IntegerDecimalNumber (bit 14); 222
	/// needs 93.
	/// </summary>
	public static readonly BitSet FOLLOW_165_in_queryHint6726 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000020100000UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_set_in_queryHint6728 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_93_in_queryHint6743 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_199_in_queryHint6745 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_220_in_queryHint6750 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000100000UL});
	public static readonly BitSet FOLLOW_148_in_queryHint6752 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_166_in_queryHint6757 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000020100000UL});
	public static readonly BitSet FOLLOW_set_in_queryHint6759 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_164_in_queryHint6770 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000020000000UL});
	public static readonly BitSet FOLLOW_157_in_queryHint6772 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_221_in_queryHint6777 = new BitSet(new ulong[]{0x0000000000004000UL});
	public static readonly BitSet FOLLOW_IntegerDecimalNumber_in_queryHint6779 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_222_in_queryHint6784 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000020000000UL});
	public static readonly BitSet FOLLOW_93_in_queryHint6786 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_223_in_queryHint6791 = new BitSet(new ulong[]{0x0000000000004000UL});
	public static readonly BitSet FOLLOW_IntegerDecimalNumber_in_queryHint6793 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// 224 needs 168, then either 225 (word 3 bit 33) alone, or 68, an optimizeForVariableList that
	/// starts with a UserVariable (bit 30), and 69.
	/// </summary>
	public static readonly BitSet FOLLOW_224_in_queryHint6798 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000010000000000UL});
	public static readonly BitSet FOLLOW_168_in_queryHint6800 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000000000000000UL,0x0000000200000000UL});
	public static readonly BitSet FOLLOW_225_in_queryHint6803 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_68_in_queryHint6807 = new BitSet(new ulong[]{0x0000000040000000UL});
	public static readonly BitSet FOLLOW_optimizeForVariableList_in_queryHint6809 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_queryHint6811 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// 226 takes 227 or 228 (word 3 bits 35 and 36); 229 stands alone; 230, 232 and 233 each need
	/// 231 (word 3 bit 39); 234 needs 235; 236 takes a decimalNumber (12 or 14); 237 needs 231 and
	/// then an expression.
	/// </summary>
	public static readonly BitSet FOLLOW_226_in_queryHint6817 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000001800000000UL});
	public static readonly BitSet FOLLOW_set_in_queryHint6819 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_229_in_queryHint6830 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_230_in_queryHint6835 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000008000000000UL});
	public static readonly BitSet FOLLOW_231_in_queryHint6837 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_232_in_queryHint6842 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000008000000000UL});
	public static readonly BitSet FOLLOW_231_in_queryHint6844 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_233_in_queryHint6849 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000008000000000UL});
	public static readonly BitSet FOLLOW_231_in_queryHint6851 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_234_in_queryHint6856 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_235_in_queryHint6858 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_236_in_queryHint6863 = new BitSet(new ulong[]{0x0000000000005000UL});
	public static readonly BitSet FOLLOW_decimalNumber_in_queryHint6865 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_237_in_queryHint6870 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000008000000000UL});
	public static readonly BitSet FOLLOW_231_in_queryHint6872 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_queryHint6874 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// 238 needs 239 (word 3 bit 47), 68 and an objectName. A 95 must come before the first
	/// tableHint, after which hints may follow with or without 95 until 69.
	/// </summary>
	public static readonly BitSet FOLLOW_238_in_queryHint6879 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000800000000000UL});
	public static readonly BitSet FOLLOW_239_in_queryHint6881 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_queryHint6883 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_queryHint6885 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_queryHint6889 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0xFFFF800000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_tableHint_in_queryHint6891 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL,0xFFFF800000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_95_in_queryHint6895 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0xFFFF800000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_tableHint_in_queryHint6898 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL,0xFFFF800000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_69_in_queryHint6906 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// optimizeForVariableList: each UserVariable takes either 225 (word 3 bit 33) or 45 and an
	/// expression. After either one, 95 and the next UserVariable (bit 30) may follow.
	/// </summary>
	public static readonly BitSet FOLLOW_UserVariable_in_optimizeForVariableList6917 = new BitSet(new ulong[]{0x0000200000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000200000000UL});
	public static readonly BitSet FOLLOW_225_in_optimizeForVariableList6921 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_45_in_optimizeForVariableList6925 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_optimizeForVariableList6927 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_optimizeForVariableList6933 = new BitSet(new ulong[]{0x0000000040000000UL});
	public static readonly BitSet FOLLOW_UserVariable_in_optimizeForVariableList6935 = new BitSet(new ulong[]{0x0000200000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000200000000UL});
	public static readonly BitSet FOLLOW_225_in_optimizeForVariableList6939 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_45_in_optimizeForVariableList6943 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_optimizeForVariableList6945 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	/// <summary>
	/// insertStatement: after 240 the set is 30, 34 and 151 (word 2 bit 23), so insertIntoClause's
	/// 151 is optional in front of the target, which starts with a UserVariable or a name.
	/// </summary>
	public static readonly BitSet FOLLOW_240_in_insertStatement6987 = new BitSet(new ulong[]{0x0000000440000000UL,0x0000000000000000UL,0x0000000000800000UL});
	/// <summary>
	/// After the target, insertParameters starts with 68 for a column list or bracketed query, 146
	/// or 153 (word 2 bits 18 and 25), or 243 (word 3 bit 51) for outputClause. After the
	/// parameters, an optional 255 (word 3 bit 63) begins insertReturningClause.
	/// </summary>
	public static readonly BitSet FOLLOW_insertIntoClause_in_insertStatement6991 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000000002040000UL,0x0008000000000000UL});
	public static readonly BitSet FOLLOW_insertParameters_in_insertStatement6993 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x8000000000000000UL});
	public static readonly BitSet FOLLOW_insertReturningClause_in_insertStatement6995 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// topClause is a simpleTopClause, or an enclosedTopClause optionally followed by 174 and 241
	/// (word 3 bit 49).
	/// </summary>
	public static readonly BitSet FOLLOW_simpleTopClause_in_topClause7023 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_enclosedTopClause_in_topClause7032 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000400000000000UL});
	public static readonly BitSet FOLLOW_174_in_topClause7036 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0002000000000000UL});
	public static readonly BitSet FOLLOW_241_in_topClause7038 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// simpleTopClause: 242 followed by an IntegerDecimalNumber (bit 14), with the same optional
	/// 174 241 tail.
	/// </summary>
	public static readonly BitSet FOLLOW_242_in_simpleTopClause7065 = new BitSet(new ulong[]{0x0000000000004000UL});
	public static readonly BitSet FOLLOW_IntegerDecimalNumber_in_simpleTopClause7067 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000400000000000UL});
	public static readonly BitSet FOLLOW_174_in_simpleTopClause7071 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0002000000000000UL});
	public static readonly BitSet FOLLOW_241_in_simpleTopClause7073 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// enclosedTopClause: 242, 68, an expressionBase, and 69.
	/// </summary>
	public static readonly BitSet FOLLOW_242_in_enclosedTopClause7099 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_enclosedTopClause7103 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_enclosedTopClause7105 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_enclosedTopClause7107 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// insertIntoClause: 151 followed by a dmlTarget, which starts with 30 or 34.
	/// </summary>
	public static readonly BitSet FOLLOW_151_in_insertIntoClause7132 = new BitSet(new ulong[]{0x0000000440000000UL});
	public static readonly BitSet FOLLOW_dmlTarget_in_insertIntoClause7139 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// dmlTarget is an objectName with an optional withTableHintLimited (174), or a UserVariable.
	/// </summary>
	public static readonly BitSet FOLLOW_objectName_in_dmlTarget7172 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000400000000000UL});
	public static readonly BitSet FOLLOW_withTableHintLimited_in_dmlTarget7174 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_UserVariable_in_dmlTarget7180 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// withTableHintLimited: 174, 68, hints from 180 to 197, and 69.
	/// </summary>
	public static readonly BitSet FOLLOW_174_in_withTableHintLimited7193 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_withTableHintLimited7195 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0xFFF0000000000000UL,0x000000000000003FUL});
	public static readonly BitSet FOLLOW_tableHintLimitedList_in_withTableHintLimited7197 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_withTableHintLimited7199 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// insertParameters: an optional insertColumnList, an optional outputClause, and then a
	/// valuesClause, a selectStatement or a dmlTableSource. selectStatement and dmlTableSource may
	/// both start with 146, so synpred448/449 and synpred453/454 reuse positions 7228, 7232, 7246
	/// and 7250 for the trial parses.
	/// </summary>
	public static readonly BitSet FOLLOW_insertColumnList_in_insertParameters7218 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000000002040000UL,0x0008000000000000UL});
	public static readonly BitSet FOLLOW_outputClause_in_insertParameters7220 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000000002040000UL});
	public static readonly BitSet FOLLOW_valuesClause_in_insertParameters7224 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_selectStatement_in_insertParameters7228 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_dmlTableSource_in_insertParameters7232 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_outputClause_in_insertParameters7238 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL,0x0000000002040000UL});
	public static readonly BitSet FOLLOW_valuesClause_in_insertParameters7242 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_selectStatement_in_insertParameters7246 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_dmlTableSource_in_insertParameters7250 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// insertColumnList: 68, objectNames separated by 95, and 69. At least one column is required.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_insertColumnList7262 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_insertColumnList7266 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_insertColumnList7281 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_insertColumnList7285 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_insertColumnList7305 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// outputClause: after 243, the select-list set adds 48 and word 3 bits 52 to 54 (244, 245,
	/// 246), the starts of dmlSelectColumnName. Then comes an optional 151 with an objectName or
	/// UserVariable target, an optional enclosedIdentifierList, and another optional 243 clause.
	/// </summary>
	public static readonly BitSet FOLLOW_243_in_outputClause7316 = new BitSet(new ulong[]{0x40011E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL,0x0070000000000000UL});
	public static readonly BitSet FOLLOW_dmlSelectList_in_outputClause7318 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000800000UL,0x0008000000000000UL});
	public static readonly BitSet FOLLOW_151_in_outputClause7324 = new BitSet(new ulong[]{0x0000000440000000UL});
	public static readonly BitSet FOLLOW_objectName_in_outputClause7327 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL,0x0000000000000000UL,0x0008000000000000UL});
	public static readonly BitSet FOLLOW_UserVariable_in_outputClause7331 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL,0x0000000000000000UL,0x0008000000000000UL});
	public static readonly BitSet FOLLOW_enclosedIdentifierList_in_outputClause7334 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0008000000000000UL});
	public static readonly BitSet FOLLOW_243_in_outputClause7340 = new BitSet(new ulong[]{0x40011E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL,0x0070000000000000UL});
	public static readonly BitSet FOLLOW_dmlSelectList_in_outputClause7342 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// dmlTableSource: 146 and a selectList, and then a dmlTableSourceFromClause is required, since
	/// only 152 may follow the list. After it come an optional whereClause (198) and an optional
	/// optionClause (219).
	/// </summary>
	public static readonly BitSet FOLLOW_146_in_dmlTableSource7355 = new BitSet(new ulong[]{0x40010E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_selectList_in_dmlTableSource7357 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000001000000UL});
	public static readonly BitSet FOLLOW_dmlTableSourceFromClause_in_dmlTableSource7359 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000008000040UL});
	public static readonly BitSet FOLLOW_whereClause_in_dmlTableSource7361 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000008000000UL});
	public static readonly BitSet FOLLOW_optionClause_in_dmlTableSource7364 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// dmlTableSourceFromClause: 152 and 68, then an insert, update or delete statement (240, 248
	/// or 247 in word 3 0x0181…), then 69, a required dmlAlias and an optional columnAliasList.
	/// </summary>
	public static readonly BitSet FOLLOW_152_in_dmlTableSourceFromClause7376 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_dmlTableSourceFromClause7378 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0181000000000000UL});
	public static readonly BitSet FOLLOW_insertStatement_in_dmlTableSourceFromClause7381 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_updateStatement_in_dmlTableSourceFromClause7385 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_deleteStatement_in_dmlTableSourceFromClause7389 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_dmlTableSourceFromClause7392 = new BitSet(new ulong[]{0x0000000400000000UL,0x0000001000000000UL});
	public static readonly BitSet FOLLOW_dmlAlias_in_dmlTableSourceFromClause7394 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_columnAliasList_in_dmlTableSourceFromClause7396 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// dmlSelectList: dmlSelect items separated by 95. Each item may take a dmlAlias, which starts
	/// with 34 or 100.
	/// </summary>
	public static readonly BitSet FOLLOW_dmlSelect_in_dmlSelectList7408 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_dmlSelectList7412 = new BitSet(new ulong[]{0x40011E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL,0x0070000000000000UL});
	public static readonly BitSet FOLLOW_dmlSelect_in_dmlSelectList7414 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_dmlSelectColumnName_in_dmlSelect7428 = new BitSet(new ulong[]{0x0000000400000002UL,0x0000001000000000UL});
	public static readonly BitSet FOLLOW_dmlAlias_in_dmlSelect7430 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// dmlSelectColumnName is a lone 244, an allColumnsItem, a token from the set followed by 71
	/// and 48, or a dmlSelectExpression.
	/// </summary>
	public static readonly BitSet FOLLOW_244_in_dmlSelectColumnName7442 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_allColumnsItem_in_dmlSelectColumnName7447 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_set_in_dmlSelectColumnName7452 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_71_in_dmlSelectColumnName7460 = new BitSet(new ulong[]{0x0001000000000000UL});
	public static readonly BitSet FOLLOW_48_in_dmlSelectColumnName7462 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_dmlSelectExpression_in_dmlSelectColumnName7469 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// dmlSelectExpression: a set token, 71 and a type-34 token, then the same optional operand and
	/// secondOperand tail as expression. That is why its sets equal the one after operand at
	/// position 771.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_dmlSelectExpression7481 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000080UL});
	public static readonly BitSet FOLLOW_71_in_dmlSelectExpression7489 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_Identifier_in_dmlSelectExpression7491 = new BitSet(new ulong[]{0xB1FFFC0000000002UL,0x0000000000000001UL});
	public static readonly BitSet FOLLOW_operand_in_dmlSelectExpression7495 = new BitSet(new ulong[]{0xB1FFFC0000000002UL,0x0000000000000001UL});
	public static readonly BitSet FOLLOW_secondOperand_in_dmlSelectExpression7498 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// valuesClause: 153, then one or more valuesItem entries separated by 95. Each item is 68,
	/// expressions separated by 95, and 69, and it cannot be empty because only the expression set
	/// may follow 68.
	/// </summary>
	public static readonly BitSet FOLLOW_153_in_valuesClause7510 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_valuesItem_in_valuesClause7513 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_valuesClause7516 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_valuesItem_in_valuesClause7518 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_68_in_valuesItem7534 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_valuesItem7542 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_valuesItem7553 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_valuesItem7561 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_valuesItem7571 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// insertReturningClause: 255, then objectNames separated by 95. After 255 a type-34 token is
	/// required.
	/// </summary>
	public static readonly BitSet FOLLOW_255_in_insertReturningClause7586 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_insertReturningClause7606 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_insertReturningClause7615 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_insertReturningClause7619 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	/// <summary>
	/// deleteStatement: after 247 comes either enclosedTopClause (242, word 3 bit 50) or
	/// deleteFromSource (152). Each optional part after that narrows the set: outputClause (243),
	/// fromClause (152), whereClause (198) and optionClause (219), in that order.
	/// </summary>
	public static readonly BitSet FOLLOW_247_in_deleteStatement7666 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000001000000UL,0x0004000000000000UL});
	public static readonly BitSet FOLLOW_enclosedTopClause_in_deleteStatement7668 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000001000000UL});
	public static readonly BitSet FOLLOW_deleteFromSource_in_deleteStatement7671 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000001000000UL,0x0008000008000040UL});
	public static readonly BitSet FOLLOW_outputClause_in_deleteStatement7673 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000001000000UL,0x0000000008000040UL});
	public static readonly BitSet FOLLOW_fromClause_in_deleteStatement7676 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000008000040UL});
	public static readonly BitSet FOLLOW_whereClause_in_deleteStatement7679 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000008000000UL});
	public static readonly BitSet FOLLOW_optionClause_in_deleteStatement7682 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// deleteFromSource: 152 followed by an objectName.
	/// </summary>
	public static readonly BitSet FOLLOW_152_in_deleteFromSource7700 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_deleteFromSource7706 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// whereCondition: 198 and a required expression, the same shape as whereClause.
	/// </summary>
	public static readonly BitSet FOLLOW_198_in_whereCondition7719 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_whereCondition7721 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// updateStatement: after 248 comes 30, 34 or 242. The optional enclosedTopClause is followed
	/// by a dmlTarget, which must be followed by 249 (word 3 bit 57) and the setClause. The
	/// statement may end with a whereClause (198) and an insertReturningClause (255).
	/// </summary>
	public static readonly BitSet FOLLOW_248_in_updateStatement7755 = new BitSet(new ulong[]{0x0000000440000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0004000000000000UL});
	public static readonly BitSet FOLLOW_dmlUpdateStatement_in_updateStatement7757 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x8000000000000000UL});
	public static readonly BitSet FOLLOW_insertReturningClause_in_updateStatement7759 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_enclosedTopClause_in_dmlUpdateStatement7771 = new BitSet(new ulong[]{0x0000000440000000UL});
	public static readonly BitSet FOLLOW_dmlTarget_in_dmlUpdateStatement7788 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0200000000000000UL});
	public static readonly BitSet FOLLOW_setClause_in_dmlUpdateStatement7821 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000040UL});
	public static readonly BitSet FOLLOW_whereClause_in_dmlUpdateStatement7823 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// setClause: 249, then setExpressions separated by 95. Each setColumnValue is an objectName,
	/// 45 and an expression.
	/// </summary>
	public static readonly BitSet FOLLOW_249_in_setClause7835 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_setExpression_in_setClause7837 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_setClause7840 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_setExpression_in_setClause7842 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_setColumnValue_in_setExpression7855 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// expressionAssignment: an assignmentOperator followed by an expressionBase.
	/// </summary>
	public static readonly BitSet FOLLOW_assignmentOperator_in_expressionAssignment7873 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_expressionAssignment7875 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_objectName_in_setColumnValue7892 = new BitSet(new ulong[]{0x0000200000000000UL});
	public static readonly BitSet FOLLOW_45_in_setColumnValue7915 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_setColumnValue7930 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// columnWriting: 250, 68, an expression, 95, an expressionBase, 95, an expressionBase, and 69.
	/// Every separator is required, so the bracket always holds exactly three values.
	/// </summary>
	public static readonly BitSet FOLLOW_250_in_columnWriting7953 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_68_in_columnWriting7955 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_columnWriting7957 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_columnWriting7959 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_columnWriting7961 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000000UL});
	public static readonly BitSet FOLLOW_95_in_columnWriting7963 = new BitSet(new ulong[]{0x40000E006483D040UL,0x000000001FFF081CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expressionBase_in_columnWriting7965 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000020UL});
	public static readonly BitSet FOLLOW_69_in_columnWriting7967 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// set_in_unusedTokens0 belongs to a one-token set rule; once its token matches, the rule ends.
	/// </summary>
	public static readonly BitSet FOLLOW_set_in_unusedTokens0 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// callStatement: 101, an objectName that starts with 34, and a required procArgsClause that
	/// starts with 68.
	/// </summary>
	public static readonly BitSet FOLLOW_101_in_callStatement8023 = new BitSet(new ulong[]{0x0000000400000000UL});
	public static readonly BitSet FOLLOW_objectName_in_callStatement8036 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_procArgsClause_in_callStatement8052 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// procArgsClause: as in coreFunctions, the set after 68 adds 69 and 95 (0x9FFF087C), so the
	/// arguments may be empty or open with 95. After each later 95 an expression is required.
	/// </summary>
	public static readonly BitSet FOLLOW_68_in_procArgsClause8065 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000009FFF087CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_procArgsClause8074 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_95_in_procArgsClause8086 = new BitSet(new ulong[]{0x40001E006483D040UL,0x000000001FFF085CUL,0x0000080000000000UL});
	public static readonly BitSet FOLLOW_expression_in_procArgsClause8094 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000080000020UL});
	public static readonly BitSet FOLLOW_69_in_procArgsClause8104 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// Each synpred set copies the element its syntactic predicate tests and keeps that element's
	/// grammar position in its name. synpred63 (1043) and synpred64 (1054) mirror the two
	/// alternatives of inOperationArgs. Their sets hold only bit 1, so the trial parse ends right
	/// after the element.
	/// </summary>
	public static readonly BitSet FOLLOW_selectStatement_in_synpred631043 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_expressionList_in_synpred641054 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// synpred71 and synpred72 mirror functionCall and expressionAtom in operandCommon; synpred93
	/// mirrors the optional enclosedArgumentList of simpleMemberBase; synpred149 mirrors the
	/// leading objectNamePart of nameWithDatabase.
	/// </summary>
	public static readonly BitSet FOLLOW_functionCall_in_synpred711408 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_expressionAtom_in_synpred721415 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_enclosedArgumentList_in_synpred931914 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_objectNamePart_in_synpred1493011 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// synpred211 copies both steps of the first alternative of stringSqlTypes, so its first set
	/// keeps that alternative's optional 68 (word 1 bit 4). synpred212 mirrors the second
	/// alternative.
	/// </summary>
	public static readonly BitSet FOLLOW_exactStringTypeNames_in_synpred2114062 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000010UL});
	public static readonly BitSet FOLLOW_approximateStringTypeParameter_in_synpred2114068 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_approximateStringTypeNames_in_synpred2124078 = new BitSet(new ulong[]{0x0000000000000002UL});
	/// <summary>
	/// synpred448 and synpred449 mirror the selectStatement and dmlTableSource alternatives that
	/// follow an insertColumnList in insertParameters, and synpred453 and synpred454 mirror the
	/// same pair in the branch without a column list.
	/// </summary>
	public static readonly BitSet FOLLOW_selectStatement_in_synpred4487228 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_dmlTableSource_in_synpred4497232 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_selectStatement_in_synpred4537246 = new BitSet(new ulong[]{0x0000000000000002UL});
	public static readonly BitSet FOLLOW_dmlTableSource_in_synpred4547250 = new BitSet(new ulong[]{0x0000000000000002UL});
}
