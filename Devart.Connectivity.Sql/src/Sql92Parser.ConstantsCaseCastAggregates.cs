/*
 * Reads one lookahead token to pick a grammar alternative, then either consumes a single token
 * directly or calls a sub-rule. Simple values are delegated to stringLiteral and decimalNumber.
 * CASE, CAST and aggregate rules build SqlNode results by bracketing each sub-expression between a
 * StartExpression and a CloseExpression call to Do, then making one CreateExpression call at the
 * end. All rules share parser state: the follow stack, the failed and backtracking flags,
 * errorRecovery and recoveryMode. Semantic actions run only when backtracking is 0, so speculative
 * parses leave results at null or false. Syntax errors either go to ProcessSyntaxError, after
 * which the rule returns at once, or are thrown as RecognitionException and caught, reported and
 * recovered from in each rule.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Devart.Connectivity.Sql.Expressions;

public partial class Sql92Parser : Devart.Connectivity.Sql.Internal.Parser.SqlParser
{
    // $ANTLR start constantValues
    // public constantValues returns [string text] : ( stringLiteral | decimalNumber | booleanValue |m= MonetaryValue | 'null' );
    public string constantValues()
    {   
        // Stays null unless a token is consumed while backtracking is 0, so callers get null on
        // every error path and during speculative parsing.
        string text = null;
    
        try 
    	{
            try
            {
                // The default of 5 is always replaced by the prediction below, or the method
                // returns before the switch is reached.
                int alt5 = 5;
                // The list names exactly the token types the prediction below accepts. When
                // suppressEmanateTokens is set, null is passed instead of the list.
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, 62, 66, 67 }, true);
                // One token of lookahead decides the alternative. For example, a DecimalNumber
                // token selects alternative 2, and token type 66 or 67 selects alternative 3.
                int LA5_1 = input.LA(1);
                
                if ( ( LA5_1 == 6 || LA5_1 == HexadecimalNumber || LA5_1 == NationalString ) )
                {
                    alt5 = 1;
                }
                else if ( ( LA5_1 == DecimalNumber || LA5_1 == IntegerDecimalNumber ) )
                {
                    alt5 = 2;
                }
                else if ( ( LA5_1 == 66 || LA5_1 == 67 ) )
                {
                    alt5 = 3;
                }
                else if ( ( LA5_1 == MonetaryValue ) )
                {
                    alt5 = 4;
                }
                else if ( ( LA5_1 == 62 ) )
                {
                    alt5 = 5;
                }
                else 
                {
                    // No alternative starts with this token. After ConfirmLookAheadTokens(-1,
                    // false), the exception is handed to ProcessSyntaxError rather than thrown,
                    // and the method returns null without consuming input.
                    NoViableAltException nvae_d5s1 =
                        new NoViableAltException("", 40, 0, input);
                    ConfirmLookAheadTokens(-1, false);
                    ProcessSyntaxError(nvae_d5s1);
                    return text;
                }
                switch (alt5) 
                {
                    case 1 :
                        // stringLiteral
                        {
                        	// PushFollow here and the decrement after the call keep the follow
                        	// stack balanced. The decrement comes before the failed check, so it
                        	// also happens when the sub-rule fails.
                        	PushFollow(FOLLOW_stringLiteral_in_constantValues1982);
                        	stringLiteral();
                        	EmanateFollowTokens(-1, FOLLOW_stringLiteral_in_constantValues1982);

                        	followingStackPointer_--;
                        	if (failed) return text; 

                        }
                        break;
                    case 2 :
                        // decimalNumber
                        {
                        	PushFollow(FOLLOW_decimalNumber_in_constantValues1987);
                        	decimalNumber();
                        	EmanateFollowTokens(-1, FOLLOW_decimalNumber_in_constantValues1987);

                        	followingStackPointer_--;
                        	if (failed) return text; 

                        }
                        break;
                    case 3 :
                        // booleanValue
                        {
                        	PushFollow(FOLLOW_booleanValue_in_constantValues1992);
                        	booleanValue();
                        	EmanateFollowTokens(-1, FOLLOW_booleanValue_in_constantValues1992);

                        	followingStackPointer_--;
                        	if (failed) return text; 

                        }
                        break;
                    case 4 :
                        // m= MonetaryValue
                        {
                        	// The token is consumed directly, with no sub-rule. If the match sets
                        	// failed, the method returns with text still null.
                        	Match(input, MonetaryValue, FOLLOW_MonetaryValue_in_constantValues1997); if (failed) return text;

                        }
                        break;
                    case 5 :
                        // 'null'
                        {
                        	Match(input,62,FOLLOW_62_in_constantValues2002); if (failed) return text;

                        }
                        break;
                
                }
                // Runs after the switch, so the same statement serves all five alternatives. It
                // only runs once the chosen alternative has consumed its token.
                if ( backtracking == 0 )
                {
                  			// The value of TT(-1) becomes the result, whichever alternative
                  			// matched.
                  			string tokenText = TT(-1);
                  			text = tokenText;
                }
            }
            catch (RecognitionException re)
        	{
        	  // A RecognitionException from any match lands here, is reported and recovered from,
        	  // and the method still returns normally with text as it was.
        	  this.ReportError(re);
              Recover(input, re);
        	}
        }
        finally 
    	{
        	// The finally block runs on every exit, including the early returns. synpredHelper is
        	// cleared only at backtracking level 0 and only in AntlRecover mode.
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
        return text;
    }
    // $ANTLR end constantValues
    // $ANTLR start stringLiteral
    // public stringLiteral : ( Text | HexadecimalNumber | NationalString ) ;
    public void stringLiteral()
    {   
        try 
    	{
            try
            {
            	// Tests the same three token types that constantValues and variableString check
            	// before calling here. When reached through those rules, the else branch is never
            	// taken.
            	if ( input.LA(1) == 6 || input.LA(1) == HexadecimalNumber || input.LA(1) == NationalString ) 
            	{
            	    // An empty bit set is passed before the token is consumed.
            	    EmanateFollowTokens(1, new BitSet( new ulong[0]));

            	    // Consumes the single accepted token. Clearing errorRecovery and failed marks
            	    // the match as successful even if an earlier error had set them.
            	    NextToken();
            	    errorRecovery = false;failed = false;
            	}
            	else 
            	{
            	    // A token outside the set is handed to ProcessSyntaxError. The method then
            	    // returns without consuming anything.
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    ProcessSyntaxError(mse);
            	    return ;
            	}
            }
            catch (RecognitionException re)
        	{
        	  this.ReportError(re);
              Recover(input, re);
        	}
        }
        finally 
    	{
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
    }
    // $ANTLR end stringLiteral
    // $ANTLR start variableString
    // public variableString : ( stringLiteral | UserVariable ) ;
    public void variableString()
    {   
        try 
    	{
            try
            {
            	// Same prediction scheme as constantValues: string-literal token types go to
            	// stringLiteral, UserVariable is matched in place, and anything else is a syntax
            	// error.
            	int alt6 = 2;
            	int LA6_1 = input.LA(1);
            	// The list holds the four token types accepted by the two tests below.
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 6, HexadecimalNumber, NationalString, UserVariable }, true);
            	
            	if ( ( LA6_1 == 6 || LA6_1 == HexadecimalNumber || LA6_1 == NationalString ) )
            	{
            	    alt6 = 1;
            	}
            	else if ( ( LA6_1 == UserVariable ) )
            	{
            	    alt6 = 2;
            	}
            	else 
            	{
            	    NoViableAltException nvae_d6s1 =
            	        new NoViableAltException("", 41, 0, input);
            	    ConfirmLookAheadTokens(-1, false);
            	    ProcessSyntaxError(nvae_d6s1);
            	    return ;
            	}
            	switch (alt6) 
            	{
            	    case 1 :
            	        // stringLiteral
            	        {
            	        	// The follow entry is pushed before the call and popped after it,
            	        	// before failed is checked, so the stack stays balanced on failure.
            	        	PushFollow(FOLLOW_stringLiteral_in_variableString2037);
            	        	stringLiteral();
            	        	EmanateFollowTokens(-1, FOLLOW_stringLiteral_in_variableString2037);

            	        	followingStackPointer_--;
            	        	if (failed) return ; 

            	        }
            	        break;
            	    case 2 :
            	        // UserVariable
            	        {
            	        	// The variable token is consumed, but the rule keeps no value from it,
            	        	// just as it keeps none from stringLiteral.
            	        	Match(input, UserVariable, FOLLOW_UserVariable_in_variableString2042); if (failed) return ;

            	        }
            	        break;
            	
            	}
            }
            catch (RecognitionException re)
        	{
        	  this.ReportError(re);
              // A thrown recognition error is reported and recovered from here instead of
              // propagating to the caller.
              Recover(input, re);
        	}
        }
        finally 
    	{
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
    }
    // $ANTLR end variableString
    // $ANTLR start decimalNumber
    // public decimalNumber : ( DecimalNumber | IntegerDecimalNumber ) ;
    public void decimalNumber()
    {   
        try 
    	{
            try
            {
            	// Accepts either numeric token type as one set match, so callers need not know
            	// which of the two forms was written.
            	if ( input.LA(1) == DecimalNumber || input.LA(1) == IntegerDecimalNumber ) 
            	{
            	    // An empty bit set is passed before the numeric token is consumed.
            	    EmanateFollowTokens(1, new BitSet( new ulong[0]));

            	    NextToken();
            	    // Resetting both flags after a successful consume lets a caller's failed check
            	    // pass even after an earlier recovered error.
            	    errorRecovery = false;failed = false;
            	}
            	else 
            	{
            	    // Reached only when this rule is called without the caller having already
            	    // tested for the two numeric types.
            	    MismatchedSetException mse = new MismatchedSetException(null,input);
            	    ProcessSyntaxError(mse);
            	    return ;
            	}
            }
            catch (RecognitionException re)
        	{
        	  this.ReportError(re);
              Recover(input, re);
        	}
        }
        finally 
    	{
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
    }
    // $ANTLR end decimalNumber
    // $ANTLR start variableDecimal
    // public variableDecimal : ( decimalNumber | UserVariable ) ;
    public void variableDecimal()
    {   
        try 
    	{
            try
            {
            	// Mirrors variableString with numeric tokens: DecimalNumber or
            	// IntegerDecimalNumber go to decimalNumber, UserVariable is matched directly, and
            	// anything else is a syntax error.
            	int alt7 = 2;
            	int LA7_1 = input.LA(1);
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { DecimalNumber, IntegerDecimalNumber, UserVariable }, true);
            	
            	if ( ( LA7_1 == DecimalNumber || LA7_1 == IntegerDecimalNumber ) )
            	{
            	    alt7 = 1;
            	}
            	else if ( ( LA7_1 == UserVariable ) )
            	{
            	    alt7 = 2;
            	}
            	else 
            	{
            	    NoViableAltException nvae_d7s1 =
            	        new NoViableAltException("", 42, 0, input);
            	    ConfirmLookAheadTokens(-1, false);
            	    ProcessSyntaxError(nvae_d7s1);
            	    return ;
            	}
            	switch (alt7) 
            	{
            	    case 1 :
            	        // decimalNumber
            	        {
            	        	// Delegates to decimalNumber, which consumes exactly one token on
            	        	// success.
            	        	PushFollow(FOLLOW_decimalNumber_in_variableDecimal2069);
            	        	decimalNumber();
            	        	EmanateFollowTokens(-1, FOLLOW_decimalNumber_in_variableDecimal2069);

            	        	followingStackPointer_--;
            	        	if (failed) return ; 

            	        }
            	        break;
            	    case 2 :
            	        // UserVariable
            	        {
            	        	// A variable in place of a number is consumed directly; no value is
            	        	// produced on either path.
            	        	Match(input, UserVariable, FOLLOW_UserVariable_in_variableDecimal2074); if (failed) return ;

            	        }
            	        break;
            	
            	}
            }
            catch (RecognitionException re)
        	{
        	  this.ReportError(re);
              Recover(input, re);
        	}
        }
        finally 
    	{
        	// Same cleanup as the other rules, run even after the early return on a syntax error.
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
    }
    // $ANTLR end variableDecimal
    // $ANTLR start switchState
    // public switchState returns [bool isOn = false] : ( xon= 'on' | 'off' );
    public bool switchState()
    {   
        // Returned unchanged, and so false, on every error path and while backtracking.
        bool isOn = false;

        // Assigned only in alternative 1, so a non-null xon records that the first alternative's
        // token was matched.
        IToken xon=null;

        try 
    	{
            try
            {
                int alt8 = 2;
                int LA8_1 = input.LA(1);
                // Only token types 73 and 74 can start this rule.
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 73, 74 }, true);
                
                if ( ( LA8_1 == 73 ) )
                {
                    alt8 = 1;
                }
                else if ( ( LA8_1 == 74 ) )
                {
                    alt8 = 2;
                }
                else 
                {
                    // Any other token is reported through ProcessSyntaxError, and the method
                    // returns false without consuming input.
                    NoViableAltException nvae_d8s1 =
                        new NoViableAltException("", 43, 0, input);
                    ConfirmLookAheadTokens(-1, false);
                    ProcessSyntaxError(nvae_d8s1);
                    return isOn;
                }
                switch (alt8) 
                {
                    case 1 :
                        // xon= 'on'
                        {
                        	// The token is captured with LT(1) before Match consumes it, so xon
                        	// refers to the matched token.
                        	xon = input.LT(1);
                        	Match(input,73,FOLLOW_73_in_switchState2099); if (failed) return isOn;

                        }
                        break;
                    case 2 :
                        // 'off'
                        {
                        	Match(input,74,FOLLOW_74_in_switchState2104); if (failed) return isOn;

                        }
                        break;
                
                }
                if ( backtracking == 0 )
                {
                  			// For token 74, xon stays null and isOn is false. For token 73, xon
                  			// holds the token and isOn becomes true.
                  			isOn = ((object)xon != null);
                }
            }
            catch (RecognitionException re)
        	{
        	  this.ReportError(re);
              Recover(input, re);
        	}
        }
        finally 
    	{
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
        return isOn;
    }
    // $ANTLR end switchState
    // $ANTLR start caseOperation
    // public caseOperation returns [SqlNode value] : 'case' ( expressionBase )? ( 'when' ce= expression 'then' t= expressionBase )+ ( 'else' e= expressionBase )? 'end' ;
    public SqlNode caseOperation()
    {   
        // Stays null until the closing token is matched, so any early return yields null.
        SqlNode value = null;

        // Holds the optional leading operand. It stays null when no operand token follows the
        // first token.
        SqlNode u = null;

        SqlNode t = null;

        // Holds the optional trailing expression. It stays null when token 78 is absent.
        SqlNode e = null;

        SqlNode ce = null;

        	// Both lists are filled in the same loop round, so index i in ses and index i in ves
        	// belong to the same pair. For example, two pairs give two entries in each list.
        	List<SqlNode> ses = new List<SqlNode>();
        	List<SqlNode> ves = new List<SqlNode>();
        
        try 
    	{
            try
            {
            	// Token 75 must come first; otherwise the method returns null.
            	Match(input,75,FOLLOW_75_in_caseOperation2147); if (failed) return value;
            	// ( expressionBase )?
            	int alt10 = 2;
            	int LA10_1 = input.LA(1);
            	// The list names the same token types the condition below accepts. Identifier is
            	// handled there through MetaIdentifier.
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 62, 66, 67, 68, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, true);
            	
            	// The range tests accept every token type numbered from IntegerDecimalNumber to
            	// NationalString, 41 to 43, 66 to 68 and 80 to 92. MetaIdentifier is given the
            	// list above without Identifier.
            	if ( ( LA10_1 == 6 || LA10_1 == DecimalNumber || ( LA10_1 >= IntegerDecimalNumber && LA10_1 <= NationalString ) || LA10_1 == Parameter || LA10_1 == UserVariable || LA10_1 == ServerVariable || LA10_1 == MetaIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 62, 66, 67, 68, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }) || ( LA10_1 >= 41 && LA10_1 <= 43 ) || LA10_1 == 62 || ( LA10_1 >= 66 && LA10_1 <= 68 ) || LA10_1 == 75 || ( LA10_1 >= 80 && LA10_1 <= 92 ) || LA10_1 == 171 ) )
            	{
            	    alt10 = 1;
            	}
            	else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) { ConfirmLookAheadTokens(-1, true); }

            	// When no operand token is present, AntlRecover mode calls
            	// ConfirmLookAheadTokens(-1, true) and the operand is skipped, leaving u null.
            	if ( alt10 == 1 )
            	{
            	    // expressionBase
            	    if ( backtracking == 0 )
            	    {
            	      // The StartExpression and CloseExpression calls bracket the operand parse,
            	      // both with the argument "nested". The result of the CloseExpression call
            	      // becomes u.
            	      Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.StartExpression, new object[]{@"nested"});
            	    }
            	    PushFollow(FOLLOW_expressionBase_in_caseOperation2184);
            	    expressionBase();
            	    EmanateFollowTokens(-1, FOLLOW_expressionBase_in_caseOperation2184);

            	    followingStackPointer_--;
            	    if (failed) return value; 
            	    if ( backtracking == 0 )
            	    {
            	       u = this.Do<SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CloseExpression, new  object[]{@"nested"}); 
            	    }
            	}

            	// ( 'when' ce= expression 'then' t= expressionBase )+
            	int cnt9 = 0;
            	// Each round parses one pair and tests token 76 at its top.
            	while (true)
            	{
            	    int alt9 = 2;
            	    int LA9_1 = input.LA(1);
            	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 76 }, true);
            	    
            	    if ( ( LA9_1 == 76 ) )
            	    {
            	        alt9 = 1;
            	    }
            	    else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) { ConfirmLookAheadTokens(-1, true); }

            	    // Leaving the loop after at least one pair is normal. With zero pairs, a
            	    // speculative parse only sets failed and returns null, while a real parse
            	    // reports an EarlyExitException through ProcessSyntaxError.
            	    if ( alt9 != 1 )
            	    {
            	        if ( cnt9 >= 1 ) break;
            	        if (backtracking > 0) {failed = true; return value;}
            	        EarlyExitException eee =
            	            new EarlyExitException(45, input);
            	        ProcessSyntaxError(eee);
            	        return value;
            	    }

            	    Match(input,76,FOLLOW_76_in_caseOperation2226); if (failed) return value;
            	    if ( backtracking == 0 )
            	    {
            	      // The condition is parsed with expression, not expressionBase, and is
            	      // bracketed like the operand.
            	      Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.StartExpression, new object[]{@"nested"});
            	    }
            	    PushFollow(FOLLOW_expression_in_caseOperation2238);
            	    expression();
            	    EmanateFollowTokens(-1, FOLLOW_expression_in_caseOperation2238);

            	    followingStackPointer_--;
            	    if (failed) return value; 
            	    if ( backtracking == 0 )
            	    {
            	       ce = this.Do<SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CloseExpression, new  object[]{@"nested"}); 
            	                			// ce is collected only when not backtracking, which is
            	                			// also the only time ses is passed on.
            	                			ses.Add(ce);
            	    }
            	    if ( backtracking == 0 )
            	    {
            	      // The result expression is started before its leading token 77 is matched.
            	      Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.StartExpression, new object[]{@"nested"});
            	    }
            	    Match(input,77,FOLLOW_77_in_caseOperation2256); if (failed) return value;
            	    PushFollow(FOLLOW_expressionBase_in_caseOperation2258);
            	    expressionBase();
            	    EmanateFollowTokens(-1, FOLLOW_expressionBase_in_caseOperation2258);

            	    followingStackPointer_--;
            	    if (failed) return value; 
            	    if ( backtracking == 0 )
            	    {
            	       t = this.Do<SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CloseExpression, new  object[]{@"nested"}); 
            	                			// ves grows in step with ses, so a completed round
            	                			// always adds one entry to each list.
            	                			ves.Add(t);
            	    }
            	    // Counts completed pairs. A pair that fails returns before this increment.
            	    cnt9++;
            	}

            	// ( 'else' e= expressionBase )?
            	int alt12 = 2;
            	int LA12_1 = input.LA(1);
            	// Only token 78 can start the optional trailing part.
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 78 }, true);
            	
            	if ( ( LA12_1 == 78 ) )
            	{
            	    alt12 = 1;
            	}
            	else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) { ConfirmLookAheadTokens(-1, true); }

            	if ( alt12 == 1 )
            	{
            	    // Token 78 is consumed before the trailing expression is bracketed and parsed.
            	    Match(input,78,FOLLOW_78_in_caseOperation2275); if (failed) return value;
            	    if ( backtracking == 0 )
            	    {
            	      Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.StartExpression, new object[]{@"nested"});
            	    }
            	    PushFollow(FOLLOW_expressionBase_in_caseOperation2285);
            	    expressionBase();
            	    EmanateFollowTokens(-1, FOLLOW_expressionBase_in_caseOperation2285);

            	    followingStackPointer_--;
            	    if (failed) return value; 
            	    if ( backtracking == 0 )
            	    {
            	       e = this.Do<SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CloseExpression, new  object[]{@"nested"}); 
            	    }
            	}

            	// The closing token 79 must follow; the node is built only after it has matched.
            	Match(input,79,FOLLOW_79_in_caseOperation2299); if (failed) return value;
            	if ( backtracking == 0 )
            	{
            	   // CreateExpression receives the node type Case, then u, the two lists and e, in
            	   // that order. With no operand, two pairs and no trailing part, it gets null,
            	   // two conditions, two results and null.
            	   value = this.Do<SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateExpression, new  object[]{Devart.Connectivity.Sql.Expressions.SqlNodeType.Case, u, ses, ves, e}); 
            	}
            }
            catch (RecognitionException re)
        	{
        	  this.ReportError(re);
              Recover(input, re);
        	}
        }
        finally 
    	{
        	// The finally block runs on every return path above, including the early exits after a
        	// failed match.
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
        return value;
    }
    // $ANTLR end caseOperation
    // $ANTLR start castOperation
    // public castOperation returns [SqlNode value] : 'cast' '(' e= expression 'as' type= Identifier ')' ;
    public SqlNode castOperation()
    {   
        // Set only after the whole fixed sequence has matched, so any mismatch returns null.
        SqlNode value = null;

    	// Captured from lookahead before its match, so its Text is the raw type token text.
    	IToken type = null;
        SqlNode e = null;

        try 
    	{
            try
            {
            	// The sequence is fixed: 171, 68, an expression, 100, an Identifier and 69. Any
            	// mismatch returns null.
            	Match(input,171,FOLLOW_171_in_castOperation2335); if (failed) return value;
            	Match(input,68,FOLLOW_68_in_castOperation2337); if (failed) return value;
            	if ( backtracking == 0 )
            	{
            	  // Brackets the operand so the CloseExpression call below yields it as e.
            	  Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.StartExpression, new object[]{@"nested"});
            	}
            	PushFollow(FOLLOW_expression_in_castOperation2387);
            	expression();
            	EmanateFollowTokens(-1, FOLLOW_expression_in_castOperation2387);

            	followingStackPointer_--;
            	if (failed) return value; 
            	if ( backtracking == 0 )
            	{
            	   // e is only set when not backtracking, which is also the only time it is used.
            	   e = this.Do<SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CloseExpression, new  object[]{@"nested"}); 
            	}
            	Match(input,100,FOLLOW_100_in_castOperation2438); if (failed) return value;
            	// Capturing before Match keeps a reference to the Identifier token. If the match
            	// fails, the method returns before type.Text is read.
            	type = input.LT(1);
            	Match(input,Identifier,FOLLOW_Identifier_in_castOperation2442); if (failed) return value;
            	// The target type must be exactly one Identifier token followed by token 69. For
            	// example, any extra token after the identifier fails this match.
            	Match(input,69,FOLLOW_69_in_castOperation2466); if (failed) return value;
            	if ( backtracking == 0 )
            	{
            	   // CreateExpression receives Cast, the operand node and the type token's text.
            	   value = this.Do<SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateExpression, new  object[]{Devart.Connectivity.Sql.Expressions.SqlNodeType.Cast, e, type.Text}); 
            	}
            }
            catch (RecognitionException re)
        	{
        	  this.ReportError(re);
              Recover(input, re);
        	}
        }
        finally 
    	{
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
        return value;
    }
    // $ANTLR end castOperation
    // $ANTLR start aggregateFunctions
    // public aggregateFunctions returns [SqlNode value] : ( ( 'min' | 'max' ) '(' (acArg= allColumnArg | contextExpressionList ) ')' | afwo= aggregateFunctionsWithOver ( aggregateOverClause )? );
    public SqlNode aggregateFunctions()
    {   
        // Set from node only at the end and only when not backtracking.
        SqlNode value = null;

    	// Assigned only from allColumnArg or aggregateFunctionsWithOver; no other path sets it.
    	SqlNode node = null;

        		// This call runs before the try block and before prediction. It therefore happens
        		// even when the next token starts no alternative, and an exception from it is not
        		// caught below.
        		if (backtracking == 0)
        			Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateExpression, new object[] { Devart.Connectivity.Sql.Expressions.SqlNodeType.AggregateFunction, TT(1) });
        	
        try 
    	{
            try
            {
                // Token types 80 and 81 select alternative 1, and 82 through 92 select alternative
                // 2. For example, token 85 goes to aggregateFunctionsWithOver.
                int alt16 = 2;
                int LA16_1 = input.LA(1);
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92 }, true);
                
                if ( ( LA16_1 >= 80 && LA16_1 <= 81 ) )
                {
                    alt16 = 1;
                }
                else if ( ( LA16_1 >= 82 && LA16_1 <= 92 ) )
                {
                    alt16 = 2;
                }
                else 
                {
                    // Any token outside 80 to 92 is reported through ProcessSyntaxError, and the
                    // method returns null.
                    NoViableAltException nvae_d16s1 =
                        new NoViableAltException("", 49, 0, input);
                    ConfirmLookAheadTokens(-1, false);
                    ProcessSyntaxError(nvae_d16s1);
                    return value;
                }
                switch (alt16) 
                {
                    case 1 :
                        // ( 'min' | 'max' ) '(' (acArg= allColumnArg | contextExpressionList ) ')'
                        {
                        	// Repeats the 80 to 81 test from the prediction, so on this path the
                        	// mismatch branch is not taken.
                        	if ( (input.LA(1) >= 80 && input.LA(1) <= 81) ) 
                        	{
                        	    EmanateFollowTokens(1, new BitSet( new ulong[]{0x0UL, 16UL}));

                        	    // Consumes the name token, then clears the error flags as a
                        	    // successful match.
                        	    NextToken();
                        	    errorRecovery = false;failed = false;
                        	}
                        	else 
                        	{
                        	    MismatchedSetException mse = new MismatchedSetException(null,input);
                        	    ProcessSyntaxError(mse);
                        	    return value;
                        	}

                        	// Token 68 must follow the name token.
                        	Match(input,68,FOLLOW_68_in_aggregateFunctions2501); if (failed) return value;
                        	int alt13 = 2;
                        	int LA13_1 = input.LA(1);
                        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 48, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, true);
                        	
                        	// Token 48 is tested first, so it always selects allColumnArg, even
                        	// though it also appears in the list given to MetaIdentifier below.
                        	if ( ( LA13_1 == 48 ) )
                        	{
                        	    alt13 = 1;
                        	}
                        	else if ( ( LA13_1 == 6 || LA13_1 == DecimalNumber || ( LA13_1 >= IntegerDecimalNumber && LA13_1 <= NationalString ) || LA13_1 == Parameter || LA13_1 == UserVariable || LA13_1 == ServerVariable || LA13_1 == MetaIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 48, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }) || ( LA13_1 >= 41 && LA13_1 <= 44 ) || LA13_1 == 62 || ( LA13_1 >= 66 && LA13_1 <= 68 ) || LA13_1 == 70 || LA13_1 == 75 || ( LA13_1 >= 80 && LA13_1 <= 92 ) || LA13_1 == 171 ) )
                        	{
                        	    alt13 = 2;
                        	}
                        	else 
                        	{
                        	    NoViableAltException nvae_d13s1 =
                        	        new NoViableAltException("", 47, 0, input);
                        	    ConfirmLookAheadTokens(-1, false);
                        	    ProcessSyntaxError(nvae_d13s1);
                        	    return value;
                        	}
                        	switch (alt13) 
                        	{
                        	    case 1 :
                        	        // acArg= allColumnArg
                        	        {
                        	        	PushFollow(FOLLOW_allColumnArg_in_aggregateFunctions2508);
                        	        	// The only place in alternative 1 where node is assigned.
                        	        	node = allColumnArg();
                        	        	EmanateFollowTokens(-1, FOLLOW_allColumnArg_in_aggregateFunctions2508);

                        	        	followingStackPointer_--;
                        	        	if (failed) return value; 

                        	        }
                        	        break;
                        	    case 2 :
                        	        // contextExpressionList
                        	        {
                        	        	PushFollow(FOLLOW_contextExpressionList_in_aggregateFunctions2512);
                        	        	contextExpressionList();
                        	        	EmanateFollowTokens(-1, FOLLOW_contextExpressionList_in_aggregateFunctions2512);

                        	        	followingStackPointer_--;
                        	        	if (failed) return value; 

                        	        }
                        	        break;
                        	
                        	}

                        	// Token 69 closes the argument list in alternative 1.
                        	Match(input,69,FOLLOW_69_in_aggregateFunctions2515); if (failed) return value;

                        }
                        break;
                    case 2 :
                        // afwo= aggregateFunctionsWithOver ( aggregateOverClause )?
                        {
                        	PushFollow(FOLLOW_aggregateFunctionsWithOver_in_aggregateFunctions2524);
                        	// In alternative 2, node comes from aggregateFunctionsWithOver before
                        	// the optional clause is considered.
                        	node = aggregateFunctionsWithOver();
                        	EmanateFollowTokens(-1, FOLLOW_aggregateFunctionsWithOver_in_aggregateFunctions2524);

                        	followingStackPointer_--;
                        	if (failed) return value; 
                        	int alt14 = 2;
                        	int LA14_1 = input.LA(1);
                        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 98 }, true);
                        	
                        	// Only token 98 starts the optional clause. Without it, AntlRecover
                        	// mode confirms lookahead and the clause is skipped.
                        	if ( ( LA14_1 == 98 ) )
                        	{
                        	    alt14 = 1;
                        	}
                        	else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) { ConfirmLookAheadTokens(-1, true); }

                        	if ( alt14 == 1 )
                        	{
                        	    PushFollow(FOLLOW_aggregateOverClause_in_aggregateFunctions2526);
                        	    // The clause is parsed for its effect on input only; node keeps
                        	    // the aggregateFunctionsWithOver result either way.
                        	    aggregateOverClause();
                        	    EmanateFollowTokens(-1, FOLLOW_aggregateOverClause_in_aggregateFunctions2526);

                        	    followingStackPointer_--;
                        	    if (failed) return value; 
                        	}

                        }
                        break;
                
                }
                if ( backtracking == 0 )
                {
                   // Shared by both alternatives; skipped while backtracking, so a speculative
                   // parse returns null.
                   value = node; 
                }
            }
            catch (RecognitionException re)
        	{
        	  // Recognition errors thrown from the sub-rules are reported and recovered from here,
        	  // and value is returned as it was.
        	  this.ReportError(re);
              Recover(input, re);
        	}
        }
        finally 
    	{
        	// Same cleanup as the other rules, run after both normal and early returns.
        	if ( backtracking == 0 ) {if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);}
        }
        return value;
    }
    // $ANTLR end aggregateFunctions
}
