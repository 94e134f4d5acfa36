/*
 * Recognizes one SQL statement from a token stream, checks its operators and builds expression
 * nodes, handing errors to the base parser's error handling. PerformParse drives parseScript,
 * which dispatches through scriptStatement and dmlStatements to the statement rules. The operator
 * rules each consume one or two tokens and return their text, and expressionBase closes an operand
 * chain into a SqlNode. Every rule pairs PushFollow with a decrement of followingStackPointer_ and
 * checks the failed flag after each sub-rule. Values and the statement count are set only when
 * backtracking is 0, and in AntlRecover mode each rule clears synpredHelper on exit at top level.
 */
using Devart.Connectivity.Sql;
	using System;
	using System.Collections;
	using Antlr.Runtime;
	using Devart.Connectivity.Sql.Expressions;
	using Devart.Connectivity.Sql.Internal.Parser;

	public partial class Sql92Parser : Devart.Connectivity.Sql.Internal.Parser.SqlParser
	{
		/// <summary>
		/// Token type numbers used in lookahead tests. Their values matter: binaryOperator tests
		/// IntegerDecimalNumber through NationalString as one range, 14 to 17, which also covers
		/// HexadecimalNumber and MonetaryValue, so renumbering them would change that test. The
		/// bare numbers in the rules below (41 to 56, 68, 240 and so on) are token types with no
		/// named constant here.
		/// </summary>
		public const int Operator = 22;
		public const int CharsetIntroducer = 37;
		public const int RegionEnd = 26;
		public const int ControlCommentBegin = 8;
		public const int String = 6;
		public const int UserVariable = 30;
		public const int ServerVariable = 33;
		public const int Whitespace = 5;
		public const int Function = 20;
		public const int DecimalNumber = 12;
		public const int Identifier = 34;
		public const int LabelBegin = 28;
		public const int DataType = 21;
		public const int UserVariableId = 31;
		public const int EOF = -1;
		public const int StatementDelimiter = 10;
		public const int Incomplete = 11;
		public const int Comment = 7;
		public const int EOL = 39;
		public const int Keyword = 19;
		public const int Delimiter = 24;
		public const int ControlCommentEnd = 9;
		public const int BinaryNumber = 13;
		public const int MonetaryValue = 16;
		public const int Text = 4;
		public const int HexadecimalNumber = 15;
		public const int ProgramLabel = 18;
		public const int MemoryCapacity = 38;
		public const int QuotedIdentifier = 35;
		public const int NationalString = 17;
		public const int UserVariableLiteral = 32;
		public const int IntegerDecimalNumber = 14;
		public const int Delta = 40;
		public const int LabelEnd = 29;
		public const int Wrapped = 25;
		public const int Region = 23;
		public const int Parameter = 27;


        protected Sql92Parser.DFA36 dfa36;

        public Sql92Parser(ITokenStream input)
    		: base(input)
        {
            InitializeCyclicDFAs();
            // The memo table is created after the base constructor and DFA setup have run; ANTLR
            // indexes it by rule number for backtracking memoization.
            this.ruleMemo = new IDictionary[708];
        }
        
        
        public override string[] TokenNames {
    		get { return tokenNames; }
        }

        public override string GrammarFileName {
    		get { return "Sql92.g";} 
        }

        /// <summary>
        /// Binds the parser to the SQL-92 syntax schema singleton, so every instance shares one
        /// schema object.
        /// </summary>
        protected override void Initialize()
        {
            syntaxSchema = Sql92SyntaxSchema.Instance;
        }

        /// <summary>
        /// The whole script is parsed before actionHelper.ProcessError runs, so errors collected
        /// while parsing are handled once at the end. The return value is always null. The
        /// multiple-statement exception from parseScript is not caught there, so it leaves this
        /// method before ProcessError is reached.
        /// </summary>
        protected override object PerformParse()
        {
            parseScript();
            actionHelper.ProcessError();
            return null;

        }

    // $ANTLR start "parseScript"
    public void parseScript()
    {   
        // Counts statements accepted on real passes; the second one ends the parse.
        int selectCounter = 0;


        try 
    	{
            do 
            {
                int alt1 = 2;
                int LA1_0 = input.LA(1);
                // Reports the tokens that may start a statement (68, 101, 146, 240, 247, 248) as
                // expected here unless suppressEmanateTokens is set; the same list drives the
                // switch below.
                EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 68, 101, 146, 240, 247, 248 }, true);

                switch (LA1_0) 
                {
                    case 68:
                    case 101:
                    case 146:
                    case 240:
                    case 247:
                    case 248:
                        {
                        alt1 = 1;
                        }
                        break;
                    default:
                        // Any other token ends the loop, after the lookahead is confirmed in
                        // AntlRecover mode. Empty input therefore goes straight to the EOF match
                        // and is accepted with no statement parsed.
                        if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
                        break;
                }

                if (alt1 != 1)
                    break;

                // The count moves only when backtracking is 0, so speculative passes never reach
                // the limit. For 'A; B', A makes the count 1 and its delimiter is consumed. B's
                // start token makes it 2, and a plain Exception is thrown. That is not a
                // RecognitionException, so the catch below lets it pass and it leaves the method
                // after the finally block.
                if (backtracking == 0)
                {
                  selectCounter++;
                  if (selectCounter > 1)
                    throw new System.Exception("Multiple statements are not allowed.");
                }
                PushFollow(FOLLOW_scriptStatement_in_parseScript258);
                scriptStatement();
                EmanateFollowTokens(-1, FOLLOW_scriptStatement_in_parseScript258);
                // Pops the follow set pushed before the call. Every PushFollow in this class is
                // paired with this decrement before the failed check, so the stack stays balanced
                // even when the sub-rule failed.
                followingStackPointer_--;
                if (failed) return ;
                // Each statement must be followed by end of input or a statement delimiter, and
                // that token is consumed here. For 'A;', the delimiter is consumed and the next
                // pass sees EOF, so the loop ends.
                if ( (input.LA(1) == EOF || input.LA(1) == StatementDelimiter) )
                {
                    EmanateFollowTokens(1, new BitSet(new ulong[] { 0UL, 137438953488UL, 262144UL, 108367866033602560UL }));
                    NextToken();
                    errorRecovery = false;failed = false;
                }
                else 
                {
                    // Any other token after a statement is a syntax error, and the rule returns
                    // without matching EOF.
                    MismatchedSetException mse = new MismatchedSetException(null, input);
                    ProcessSyntaxError(mse);
                    return ;
                }
            } while (true);

            // The stream must end after the last statement. When the script starts with a token no
            // statement can begin with, this match is where the error appears.
            Match(input,EOF,FOLLOW_EOF_in_parseScript270); if (failed) return ;

        }

    	catch (RecognitionException e) 
    	{
    	    // Recognition errors are reported and recovered here rather than thrown; every rule
    	    // below ends the same way.
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		// At top level in AntlRecover mode, synpredHelper is cleared whenever the rule exits:
    		// on a normal return, after an error, or while the multiple-statement exception passes
    		// through.
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return ;
    }
    // $ANTLR end parseScript

    // $ANTLR start "scriptStatement"
    public void scriptStatement()
    {   
        try 
    	{
            int alt2 = 3;
            EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 68, 101, 146, 240, 247, 248 }, true);

            // Picks the statement kind from one token: 240, 247 and 248 go to dmlStatements, 68
            // and 146 to selectStatement, and 101 to callStatement. These are the same six tokens
            // parseScript accepts as a statement start.
            switch (input.LA(1)) 
            {
            case 240:
            case 247:
            case 248:
            	{
                alt2 = 1;
                }
                break;
            case 68:
            case 146:
            	{
                alt2 = 2;
                }
                break;
            case 101:
            	{
                alt2 = 3;
                }
                break;
            	// parseScript calls in only on those six tokens, so it never reaches this branch.
            	// Any other caller gets a no-viable-alternative error, and no statement is parsed.
            	default:
            	    NoViableAltException nvae_d2s0 =
            	        new NoViableAltException("", 2, 0, input);

            	    ConfirmLookAheadTokens(-1, false);
                	ProcessSyntaxError(nvae_d2s0);
            	    return ;

            }

            // Each branch runs the chosen rule between a follow-set push and pop, and stops as
            // soon as the failed flag is set.
            switch (alt2) 
            {
                case 1 :
                    {
                    	PushFollow(FOLLOW_dmlStatements_in_scriptStatement288);
                    	dmlStatements();
                    	EmanateFollowTokens(-1, FOLLOW_dmlStatements_in_scriptStatement288);
                    	followingStackPointer_--;

                    	if (failed) return ;

                    }
                    break;
                case 2 :
                    {
                    	PushFollow(FOLLOW_selectStatement_in_scriptStatement293);
                    	selectStatement();
                    	EmanateFollowTokens(-1, FOLLOW_selectStatement_in_scriptStatement293);
                    	followingStackPointer_--;

                    	if (failed) return ;

                    }
                    break;
                case 3 :
                    {
                    	PushFollow(FOLLOW_callStatement_in_scriptStatement304);
                    	callStatement();
                    	EmanateFollowTokens(-1, FOLLOW_callStatement_in_scriptStatement304);
                    	followingStackPointer_--;

                    	if (failed) return ;

                    }
                    break;

            }
        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return ;
    }
    // $ANTLR end scriptStatement

    // $ANTLR start "dmlStatements"
    public void dmlStatements()
    {   
        try 
    	{
            int alt3 = 3;
            EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 240, 247, 248 }, true);

            // Splits the three tokens passed on by scriptStatement: 247 leads to deleteStatement,
            // 240 to insertStatement and 248 to updateStatement.
            switch (input.LA(1)) 
            {
            case 247:
            	{
                alt3 = 1;
                }
                break;
            case 240:
            	{
                alt3 = 2;
                }
                break;
            case 248:
            	{
                alt3 = 3;
                }
                break;
            	// Any other token is reported as no viable alternative, and the rule returns with
            	// nothing parsed.
            	default:
            	    NoViableAltException nvae_d3s0 =
            	        new NoViableAltException("", 3, 0, input);

            	    ConfirmLookAheadTokens(-1, false);
                	ProcessSyntaxError(nvae_d3s0);
            	    return ;

            }

            switch (alt3) 
            {
                case 1 :
                    {
                    	PushFollow(FOLLOW_deleteStatement_in_dmlStatements315);
                    	deleteStatement();
                    	EmanateFollowTokens(-1, FOLLOW_deleteStatement_in_dmlStatements315);
                    	followingStackPointer_--;

                    	if (failed) return ;

                    }
                    break;
                case 2 :
                    {
                    	PushFollow(FOLLOW_insertStatement_in_dmlStatements320);
                    	insertStatement();
                    	EmanateFollowTokens(-1, FOLLOW_insertStatement_in_dmlStatements320);
                    	followingStackPointer_--;

                    	if (failed) return ;

                    }
                    break;
                case 3 :
                    {
                    	PushFollow(FOLLOW_updateStatement_in_dmlStatements325);
                    	updateStatement();
                    	EmanateFollowTokens(-1, FOLLOW_updateStatement_in_dmlStatements325);
                    	followingStackPointer_--;

                    	if (failed) return ;

                    }
                    break;

            }
        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return ;
    }
    // $ANTLR end dmlStatements

    // $ANTLR start "unaryOperatorBase"
    public string unaryOperatorBase()
    {   
        string value = null;

        try 
    	{
            {
            	// Accepts one token of type 41, 42 or 43 and consumes it. Any other token is a
            	// mismatched-set error, and the result stays null.
            	if ( input.LA(1) >= 41 && input.LA(1) <= 43 ) 
            	{
            	    EmanateFollowTokens(1, new BitSet(new ulong[0]));
            	    NextToken();
            	    errorRecovery = false;failed = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null, input);
            	    ProcessSyntaxError(mse);
            	    return value;
            	}


             	// The value comes from TT(-1), whose offset points back at the token just consumed
             	// rather than at the lookahead. During backtracking it stays null.
             	if (backtracking == 0) {
             	  value = TT(-1);
             	}
            }

        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return value;
    }
    // $ANTLR end unaryOperatorBase

    // $ANTLR start "unaryOperator"
    public string unaryOperator()
    {   
        string value = null;

        try 
    	{
            int alt4 = 2;
            int LA4_0 = input.LA(1);
            EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 41, 42, 43, 44 }, true);

            // Types 41 to 43 go through unaryOperatorBase, and 44 is matched directly. Either way
            // exactly one token is consumed.
            if (LA4_0 >= 41 && LA4_0 <= 43)
            {
                alt4 = 1;
            }
            else if (LA4_0 == 44)
            {
                alt4 = 2;
            }
            else
            {
                NoViableAltException nvae_d4s0 =
                    new NoViableAltException("", 4, 0, input);

                ConfirmLookAheadTokens(-1, false);
                ProcessSyntaxError(nvae_d4s0);
                return value;
            }

            switch (alt4) 
            {
                case 1 :
                    {
                    	PushFollow(FOLLOW_unaryOperatorBase_in_unaryOperator379);
                    	// The base rule's result is not kept. The value is read after the switch
                    	// from the consumed token, so both branches produce it the same way.
                    	unaryOperatorBase();
                    	EmanateFollowTokens(-1, FOLLOW_unaryOperatorBase_in_unaryOperator379);
                    	followingStackPointer_--;

                    	if (failed) return value;

                    }
                    break;
                case 2 :
                    {
                    	// Token 44 has no base rule and is matched here; a failed match returns
                    	// null.
                    	Match(input,44,FOLLOW_44_in_unaryOperator384); if (failed) return value;

                    }
                    break;

            }
            	if (backtracking == 0) {
            	  value = TT(-1);
            	}
        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return value;
    }
    // $ANTLR end unaryOperator

    // $ANTLR start "assignmentOperator"
    public string assignmentOperator()
    {   
        string value = null;

        string o1 = null;

        try 
    	{
            {
            	int alt5 = 2;
            	int LA5_0 = input.LA(1);
            	EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 42, 43, 46, 47, 48, 49, 50, 51 }, true);

            	// The prefix is optional. Tokens 42, 43 and 46 to 51 start one, the same set
            	// binaryOperatorBase accepts. Without a prefix, o1 stays null and only token 45 is
            	// needed.
            	if ( (LA5_0 >= 42 && LA5_0 <= 43) || (LA5_0 >= 46 && LA5_0 <= 51) )
            	{
            	    alt5 = 1;
            	}
            	else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

            	switch (alt5) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(FOLLOW_binaryOperatorBase_in_assignmentOperator410);
            	        	o1 = binaryOperatorBase();
            	        	EmanateFollowTokens(-1, FOLLOW_binaryOperatorBase_in_assignmentOperator410);
            	        	followingStackPointer_--;

            	        	if (failed) return value;

            	        }
            	        break;

            	}

            	// Token 45 must follow with or without a prefix. A prefix without it fails here,
            	// and the rule returns null.
            	Match(input,45,FOLLOW_45_in_assignmentOperator414); if (failed) return value;


             	if (backtracking == 0)
             	{				  
             	  // The prefix text is joined with a literal '=' and an empty separator; the
             	  // matched token's own text is not used. A prefix token with text '+' gives the
             	  // pieces '+' and '='.
             	  value = Join("", o1, "=");
             	}
            }

        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return value;
    }
    // $ANTLR end assignmentOperator

    // $ANTLR start "binaryOperatorBase"
    public string binaryOperatorBase()
    {   	
        string value = null;

        try 
    	{
            {
            	// Consumes one token from 42, 43 or 46 to 51. Token 50 is in this set, which is
            	// why binaryOperator must look one token further when it sees 50.
            	if ( (input.LA(1) >= 42 && input.LA(1) <= 43) || (input.LA(1) >= 46 && input.LA(1) <= 51) ) 
            	{
            	    EmanateFollowTokens(1, new BitSet(new ulong[0]));
            	    NextToken();
            	    errorRecovery = false;failed = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null, input);
            	    ProcessSyntaxError(mse);
            	    return value;
            	}


             	if (backtracking == 0) {
             	  value = TT(-1);
             	}
            }

        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return value;
    }
    // $ANTLR end binaryOperatorBase

    // $ANTLR start "binaryOperator"
    public string binaryOperator()
    {   
        string value = null;

        string o1 = null;


        try 
    	{
            int alt6 = 3;
            EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 42, 43, 46, 47, 48, 49, 50, 51, 52, 53 }, true);

            // Chooses among concatenation (50 followed by 50), a plain operator (42, 43, 46 to 51)
            // and a logical operator (52, 53).
            switch (input.LA(1)) 
            {
            case 50:
            	{
                // Token 50 alone is ambiguous, so the second token decides.
                int LA6_2 = input.LA(2);
                EmanateFollowTokens(1, this.suppressEmanateTokens ? null : new int[] { String, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 50, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, true);
                // A second 50 makes the pair a concatenation, which concatenationOperator consumes
                // as two tokens.
                if (LA6_2 == 50)
                {
                    alt6 = 1;
                }
                else
                {
                    // Otherwise the single 50 is a plain binary operator only when the next token
                    // can begin an operand. That means a literal, a parameter, a variable, one of
                    // the listed operator or keyword tokens, or the type MetaIdentifier returns
                    // for position 2. For example, 50 followed by DecimalNumber takes the base
                    // rule and consumes just the 50.
                    bool isOperand = LA6_2 == String
                        || LA6_2 == DecimalNumber
                        || (LA6_2 >= IntegerDecimalNumber && LA6_2 <= NationalString)
                        || LA6_2 == Parameter
                        || LA6_2 == UserVariable
                        || LA6_2 == ServerVariable
                        || LA6_2 == MetaIdentifier(2, new int[] { String, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 50, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 })
                        || (LA6_2 >= 41 && LA6_2 <= 44)
                        || LA6_2 == 62
                        || (LA6_2 >= 66 && LA6_2 <= 68)
                        || LA6_2 == 70
                        || LA6_2 == 75
                        || (LA6_2 >= 80 && LA6_2 <= 92)
                        || LA6_2 == 171;

                    if (isOperand)
                    {
                        alt6 = 2;
                    }
                    else
                    {
                        // Neither case applies, so a no-viable-alternative error is reported, and
                        // the rule returns null without consuming anything.
                        NoViableAltException nvae_d6s1 =
                            new NoViableAltException("", 6, 1, input);

                        ConfirmLookAheadTokens(1, false);
                        ProcessSyntaxError(nvae_d6s1);
                        return value;
                    }
                }

                }
                break;
            case 42:
            case 43:
            case 46:
            case 47:
            case 48:
            case 49:
            case 51:
            	{
                alt6 = 2;
                }
                break;
            // 52 and 53 are the two tokens logicalOperator accepts.
            case 52:
            case 53:
            	{
                alt6 = 3;
                }
                break;
            	default:
            	    NoViableAltException nvae_d6s0 =
            	        new NoViableAltException("", 6, 0, input);

            	    ConfirmLookAheadTokens(-1, false);
                	ProcessSyntaxError(nvae_d6s0);
            	    return value;

            }

            switch (alt6) 
            {
                case 1 :
                    {
                    	PushFollow(FOLLOW_concatenationOperator_in_binaryOperator488);
                    	o1 = concatenationOperator();
                    	EmanateFollowTokens(-1, FOLLOW_concatenationOperator_in_binaryOperator488);
                    	followingStackPointer_--;

                    	if (failed) return value;

                    }
                    break;
                case 2 :
                    {
                    	PushFollow(FOLLOW_binaryOperatorBase_in_binaryOperator503);
                    	o1 = binaryOperatorBase();
                    	EmanateFollowTokens(-1, FOLLOW_binaryOperatorBase_in_binaryOperator503);
                    	followingStackPointer_--;

                    	if (failed) return value;

                    }
                    break;
                case 3 :
                    {
                    	PushFollow(FOLLOW_logicalOperator_in_binaryOperator512);
                    	o1 = logicalOperator();
                    	EmanateFollowTokens(-1, FOLLOW_logicalOperator_in_binaryOperator512);
                    	followingStackPointer_--;

                    	if (failed) return value;

                    }
                    break;

            }
            	// Every branch yields the text its sub-rule returned; for concatenation that is
            	// the two joined tokens.
            	if (backtracking == 0) {
            	  value = o1;
            	}
        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return value;
    }
    // $ANTLR end binaryOperator

    // $ANTLR start "logicalOperator"
    public string logicalOperator()
    {   
        string value = null;

        try 
    	{
            {
            	// Consumes a single 52 or 53 and returns its text through TT(-1), like the other
            	// one-token operator rules.
            	if ( input.LA(1) >= 52 && input.LA(1) <= 53 ) 
            	{
            	    EmanateFollowTokens(1, new BitSet(new ulong[0]));
            	    NextToken();
            	    errorRecovery = false;failed = false;
            	}
            	else 
            	{
            	    MismatchedSetException mse = new MismatchedSetException(null, input);
            	    ProcessSyntaxError(mse);
            	    return value;
            	}


             	if (backtracking == 0) {
             	  value = TT(-1);
             	}
            }

        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return value;
    }
    // $ANTLR end logicalOperator

    // $ANTLR start "comparisonOperator"
    public string comparisonOperator()
    {   
        string value = null;

        IToken f1 = null;
        IToken f2 = null;
        IToken s1 = null;

        try 
    	{
            int alt7 = 4;
            EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 45, 54, 55, 56 }, true);

            // Accepted forms are: 45 alone; 54 with an optional 45; 55 with an optional 45 or 54;
            // and 56 followed by a required 45, 54 or 55. f1 is set only for the lone 45. f2 holds
            // the first token of the other forms, and s1 holds the second token when there is one.
            switch (input.LA(1)) 
            {
            case 45:
            	{
                alt7 = 1;
                }
                break;
            case 54:
            	{
                alt7 = 2;
                }
                break;
            case 55:
            	{
                alt7 = 3;
                }
                break;
            case 56:
            	{
                alt7 = 4;
                }
                break;
            	default:
            	    NoViableAltException nvae_d7s0 =
            	        new NoViableAltException("", 9, 0, input);

            	    ConfirmLookAheadTokens(-1, false);
                	ProcessSyntaxError(nvae_d7s0);
            	    return value;

            }

            switch (alt7) 
            {
                case 1 :
                    {
                    	f1 = (IToken)input.LT(1);
                    	Match(input,45,FOLLOW_45_in_comparisonOperator563); if (failed) return value;

                    }
                    break;
                case 2 :
                    {
                    	f2 = (IToken)input.LT(1);
                    	Match(input,54,FOLLOW_54_in_comparisonOperator572); if (failed) return value;
                    	int alt8 = 2;
                    	int LA8_0 = input.LA(1);
                    	EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 45 }, true);

                    	// The second token is optional here. Without it, s1 stays null and the
                    	// value is built from f2 alone.
                    	if ( (LA8_0 == 45) )
                    	{
                    	    alt8 = 1;
                    	}
                    	else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
                    	switch (alt8) 
                    	{
                    	    case 1 :
                    	        {
                    	        	s1 = (IToken)input.LT(1);
                    	        	Match(input,45,FOLLOW_45_in_comparisonOperator579); if (failed) return value;

                    	        }
                    	        break;

                    	}


                    }
                    break;
                case 3 :
                    {
                    	f2 = (IToken)input.LT(1);
                    	Match(input,55,FOLLOW_55_in_comparisonOperator590); if (failed) return value;
                    	int alt9 = 2;
                    	int LA9_0 = input.LA(1);
                    	EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 45, 54 }, true);

                    	// Either 45 or 54 may follow 55, or nothing at all.
                    	if ( (LA9_0 == 45 || LA9_0 == 54) )
                    	{
                    	    alt9 = 1;
                    	}
                    	else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
                    	switch (alt9) 
                    	{
                    	    case 1 :
                    	        {
                    	        	s1 = (IToken)input.LT(1);
                    	        	if ( input.LA(1) == 45 || input.LA(1) == 54 ) 
                    	        	{
                    	        	    EmanateFollowTokens(1, new BitSet(new ulong[]{2UL}));
                    	        	    NextToken();
                    	        	    errorRecovery = false;failed = false;
                    	        	}
                    	        	else 
                    	        	{
                    	        	    MismatchedSetException mse = new MismatchedSetException(null, input);
                    	        	    ProcessSyntaxError(mse);
                    	        	    return value;
                    	        	}


                    	        }
                    	        break;

                    	}


                    }
                    break;
                case 4 :
                    {
                    	f2 = (IToken)input.LT(1);
                    	Match(input,56,FOLLOW_56_in_comparisonOperator614); if (failed) return value;
                    	// Unlike 54 and 55, token 56 needs a second token. s1 is captured before
                    	// the check, but on a mismatch the rule returns before any value is built.
                    	s1 = (IToken)input.LT(1);
                    	if ( input.LA(1) == 45 || (input.LA(1) >= 54 && input.LA(1) <= 55) ) 
                    	{
                    	    EmanateFollowTokens(1, new BitSet(new ulong[]{2UL}));
                    	    NextToken();
                    	    errorRecovery = false;failed = false;
                    	}
                    	else 
                    	{
                    	    MismatchedSetException mse = new MismatchedSetException(null, input);
                    	    ProcessSyntaxError(mse);
                    	    return value;
                    	}


                    }
                    break;

            }

            	if (backtracking == 0)
            	{
            	  // A lone 45 returns its own text. The other forms pass f2 and s1 to Join with an
            	  // empty separator: 55 followed by 45 gives both token texts run together, and 54
            	  // alone passes s1 as null.
            	  value = f1 != null ? f1.Text : Join("", f2, s1);
             	}
        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return value;
    }
    // $ANTLR end comparisonOperator

    // $ANTLR start "concatenationOperator"
    public string concatenationOperator()
    {   
        string value = null;

        IToken p1 = null;
        IToken p2 = null;

        try 
    	{
            {
            	// Needs two 50 tokens in a row; binaryOperator calls this rule only after seeing
            	// both.
            	p1 = (IToken)input.LT(1);
            	Match(input,50,FOLLOW_50_in_concatenationOperator657); if (failed) return value;
            	p2 = (IToken)input.LT(1);
            	Match(input,50,FOLLOW_50_in_concatenationOperator663); if (failed) return value;


             	if (backtracking == 0)
             	{
             				  // Both token objects go to Join with an empty separator, so the
             				  // operator's value is the two tokens run together.
             				  value = Join("", p1, p2);
             	}
            }

        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
        }
        return value;
    }
    // $ANTLR end concatenationOperator

    // $ANTLR start "expressionBase"
    public SqlNode expressionBase()
    {   
        SqlNode value = null;

        // Records the backtracking level on entry. The finally block pops it, so the stack stays
        // balanced on every exit, including the early returns after a failed sub-rule.
        this.expressionBacktracking.Push(backtracking);
        try 
    	{
            {
            	PushFollow(FOLLOW_operandBase_in_expressionBase689);
            	// The first operand is required. If it fails, the rule returns null and no
            	// expression is closed.
            	operandBase();
            	EmanateFollowTokens(-1, FOLLOW_operandBase_in_expressionBase689);
            	followingStackPointer_--;

            	if (failed) return value;
            	int alt10 = 2;
            	int LA10_0 = input.LA(1);
            	EmanateFollowTokens(-1, this.suppressEmanateTokens ? null : new int[] { 42, 43, 46, 47, 48, 49, 50, 51, 102 }, true);

            	// A second operand part is parsed only when the next token is a plain binary
            	// operator (42, 43, 46 to 51) or 102. Otherwise the expression is the single
            	// operand.
            	if ( (LA10_0 >= 42 && LA10_0 <= 43) || (LA10_0 >= 46 && LA10_0 <= 51) || LA10_0 == 102 )
            	{
            	    alt10 = 1;
            	}
            	else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

            	switch (alt10) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(FOLLOW_secondOperandBase_in_expressionBase691);
            	        	secondOperandBase();
            	        	EmanateFollowTokens(-1, FOLLOW_secondOperandBase_in_expressionBase691);
            	        	followingStackPointer_--;

            	        	if (failed) return value;

            	        }
            	        break;

            	}


             	if (backtracking == 0)
             	{
             				  			// On real passes the expression is closed through Do with
             				  			// CloseExpression and TT(1). Offset 1 points at the
             				  			// lookahead after the expression, not at the consumed
             				  			// token that the operator rules read. During backtracking
             				  			// the result is null.
             				  			value = Do<SqlNode>(ParserAction.CloseExpression, TT(1));
             	}
            }

        }

    	catch (RecognitionException e) 
    	{
    	    ReportError(e);
    		Recover(input,e);
    	}
        finally 
    	{
    		if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
    			synpredHelper.Clear(backtracking);
                    // expressionDepth is lowered on every exit but never below zero; nothing in
                    // this rule raises it.
                    if (expressionDepth > 0) expressionDepth--;
            expressionBacktracking.Pop();
        }
        return value;
    }
    // $ANTLR end expressionBase
}
