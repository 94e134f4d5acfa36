/*
 * Recognises table hint lists, WHERE, GROUP BY, HAVING, LIMIT and COMPUTE clauses by reading
 * numeric token types from input with LA look-ahead and Match. Each rule method brackets every
 * sub-rule call with PushFollow and a decrement of followingStackPointer_, and returns at once
 * when the shared failed flag is set, so a failure in a nested rule unwinds through its callers.
 * Only WHERE, GROUP BY items, HAVING and LIMIT reach the statement, through Do actions that run
 * only when backtracking is zero, so trial parses never create clause items. The hint,
 * context-expression and COMPUTE rules only check the syntax and keep nothing. Every rule catches
 * RecognitionException with ReportError and Recover, and its finally block clears synpredHelper
 * when it is not backtracking and recoveryMode is AntlRecover.
 */
using Antlr.Runtime;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Antlr.Runtime.Tree;
using ParserAction = Devart.Connectivity.Sql.Internal.Parser.ParserAction;

using StmtClauseType = Devart.Connectivity.Sql.Internal.Parser.StmtClauseType;

using Devart.Connectivity.Sql.Internal.Parser;
public partial class Sql92Parser : SqlParser {
	/// <summary>
	/// Matches a parenthesized, comma-separated list of table hints.
	/// </summary>
	public void tableHintList() 
	// $ANTLR start "tableHintList"
	{
	    // A RecognitionException thrown by any step below is reported and recovered from in the
	    // catch, so the method returns normally and its caller carries on after whatever Recover
	    // skipped.
	    try
	    {
	        {
	        	// Token 68 must come first; if Match sets failed the method returns before any
	        	// hint is read, leaving failed set for the caller to test.
	        	Match(input,68,FOLLOW_68_in_tableHintList5877); if (failed) return ;
	        	// PushFollow records where tableHint was called from; the decrement of
	        	// followingStackPointer_ after the call drops that entry again, so the push and
	        	// the decrement must stay paired.
	        	PushFollow(FOLLOW_tableHint_in_tableHintList5879);
	        	tableHint();
	        	EmanateFollowTokens(-1, FOLLOW_tableHint_in_tableHintList5879);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	// The list holds at least one hint; each later hint must be preceded by token 95,
	        	// and the loop ends at the first look-ahead that is not 95.
	        	bool loop276 = true;
	        	do 
	        	{
	        	    int alt276 = 2;
	        	    int LA276_0 = input.LA(1);
	        	    // The array lists exactly the token types the next decision tests; when
	        	    // suppressEmanateTokens is true null is passed instead of building the array.
	        	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {95}, true);
	        	    
	        	    // When the look-ahead is not 95 the loop will exit, and in AntlRecover mode
	        	    // ConfirmLookAheadTokens is called with true because stopping here is a valid
	        	    // choice, not an error.
	        	    if ( (LA276_0 == 95) )
	        	    {
	        	        alt276 = 1;
	        	    }
	        	    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	    

	        	    switch (alt276) 
	        		{
	        			case 1 :
	        			    {
	        			    	Match(input,95,FOLLOW_95_in_tableHintList5882); if (failed) return ;
	        			    	PushFollow(FOLLOW_tableHint_in_tableHintList5884);
	        			    	tableHint();
	        			    	EmanateFollowTokens(-1, FOLLOW_tableHint_in_tableHintList5884);
	        			    	followingStackPointer_--;
	        			    	if (failed) return ;

	        			    }
	        			    break;

	        			default:
	        			    loop276 = false;
	        			    break;
	        	    }
	        	} while (loop276);

	        	// Token 69 must close the list; if the loop stopped on any other token, this Match
	        	// is where the error surfaces.
	        	Match(input,69,FOLLOW_69_in_tableHintList5888); if (failed) return ;

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        // ReportError records the error first, then Recover moves the input on so parsing
		        // can continue after the bad token.
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	// The helper is cleared only at the outermost level (backtracking zero), so trial
		  	// parses nested inside one another keep their cached state until the real parse runs.
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "tableHintList"

	/// <summary>
	/// Matches one table hint: an optional leading keyword, then an index hint given either
	/// as a parenthesized expression list or as an assigned expression, one of three
	/// single-keyword hints, or a limited table hint.
	/// </summary>
	public void tableHint() 
	// $ANTLR start "tableHint"
	{
	    try
	    {
	        // Token 176 is an optional prefix; alt277 stays 2 when it is absent, which makes the
	        // switch below match nothing.
	        int alt277 = 2;
	        int LA277_0 = input.LA(1);
	        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {176}, true);
	        
	        if ( (LA277_0 == 176) )
	        {
	            alt277 = 1;
	        }
	        else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        switch (alt277) 
	        {
	            case 1 :
	                {
	                	Match(input,176,FOLLOW_176_in_tableHint5899); if (failed) return ;

	                }
	                break;

	        }

	        // The initial 6 is only a placeholder; every path of the switch below either assigns
	        // alt279 or returns after reporting a syntax error.
	        int alt279 = 6;
	        // These are the token types that can start one of the six alternatives; 176 is left
	        // out because the optional prefix has already been consumed.
	        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {175, 177, 178, 179, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197}, true);
	        switch (input.LA(1)) 
	        {
	            // Token 177 begins two alternatives, so one token is not enough to choose and the
	            // second look-ahead token decides.
	            case 177 :
	                {
	                	// The first argument 1 pairs this report with LA(2), while -1 is used with
	                	// LA(1) elsewhere.
	                	int LA279_1 = input.LA(2);
	                	EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[] {45, 68}, true);
	                	
	                	// For input 177 45 the assigned-expression form (alternative 2) is chosen;
	                	// for 177 68 the enclosed-list form (alternative 1); for 177 followed by
	                	// anything else no alternative fits.
	                	if ( (LA279_1 == 45) )
	                	{
	                	    alt279 = 2;
	                	}
	                	else if ( (LA279_1 == 68) )
	                	{
	                	    alt279 = 1;
	                	}
	                	else 
	                	{
	                	    // The message names the grammar decision; ConfirmLookAheadTokens(1,
	                	    // false) marks the second-token look-ahead as a failure before
	                	    // ProcessSyntaxError handles the exception and the method returns
	                	    // without consuming anything.
	                	    NoViableAltException nvae_d279s1 =
	                	        new NoViableAltException("256:11: tableHint : ( WITH_NP = SPECIFIC_LIST[tableHintsSpecificList] enclosedExpressionList | WITH_NP = index | WITH_NP = NOLOCK | WITH_NP = PAGLOCK | WITH_NP = tableHintLimited );", 157, 1, input);
	                	    ConfirmLookAheadTokens(1, false);
	                	
	                	    ProcessSyntaxError(nvae_d279s1);
	                		return ;
	                	}
	                }
	                break;
	            // Tokens 178, 175 and 179 each form a complete single-token hint, so one
	            // look-ahead token decides.
	            case 178 :
	                alt279 = 3;
	                break;
	            case 175 :
	                alt279 = 4;
	                break;
	            case 179 :
	                alt279 = 5;
	                break;
	            // The whole range 180 to 197 is routed to tableHintLimited, which accepts the same
	            // range, so the two checks must be kept in step.
	            case 180 :
	            case 181 :
	            case 182 :
	            case 183 :
	            case 184 :
	            case 185 :
	            case 186 :
	            case 187 :
	            case 188 :
	            case 189 :
	            case 190 :
	            case 191 :
	            case 192 :
	            case 193 :
	            case 194 :
	            case 195 :
	            case 196 :
	            case 197 :
	                alt279 = 6;
	                break;
	            // Any other token, including one of the single-token hints after a 176 prefix that
	            // cannot be followed by it, ends the rule with a syntax error and nothing consumed
	            // past the prefix.
	            default:
	                {
	                    NoViableAltException nvae_d279s0 =
	                        new NoViableAltException("256:11: tableHint : ( WITH_NP = SPECIFIC_LIST[tableHintsSpecificList] enclosedExpressionList | WITH_NP = index | WITH_NP = NOLOCK | WITH_NP = PAGLOCK | WITH_NP = tableHintLimited );", 157, 0, input);
	                    ConfirmLookAheadTokens(-1, false);
	                
	                    ProcessSyntaxError(nvae_d279s0);
	                	return ;
	                }
	        }
	        switch (alt279) 
	        {
	            case 1 :
	                {
	                	// Alternative 1 consumes 177 and then hands the parenthesized list to
	                	// enclosedExpressionList; the resulting expressions are not kept.
	                	Match(input,177,FOLLOW_177_in_tableHint5907); if (failed) return ;
	                	PushFollow(FOLLOW_enclosedExpressionList_in_tableHint5909);
	                	enclosedExpressionList();
	                	EmanateFollowTokens(-1, FOLLOW_enclosedExpressionList_in_tableHint5909);
	                	followingStackPointer_--;
	                	if (failed) return ;

	                }
	                break;
	            case 2 :
	                {
	                	// Alternative 2 consumes 177 and 45 and then one expression, whose value
	                	// is also discarded.
	                	Match(input,177,FOLLOW_177_in_tableHint5916); if (failed) return ;
	                	Match(input,45,FOLLOW_45_in_tableHint5918); if (failed) return ;
	                	PushFollow(FOLLOW_expression_in_tableHint5920);
	                	expression();
	                	EmanateFollowTokens(-1, FOLLOW_expression_in_tableHint5920);
	                	followingStackPointer_--;
	                	if (failed) return ;

	                }
	                break;
	            case 3 :
	                {
	                	Match(input,178,FOLLOW_178_in_tableHint5930); if (failed) return ;

	                }
	                break;
	            case 4 :
	                {
	                	Match(input,175,FOLLOW_175_in_tableHint5937); if (failed) return ;

	                }
	                break;
	            case 5 :
	                {
	                	Match(input,179,FOLLOW_179_in_tableHint5944); if (failed) return ;

	                }
	                break;
	            case 6 :
	                {
	                	// For input 176 185 the prefix is consumed first, then 185 falls in 180 to
	                	// 197 and this branch matches it as a limited hint.
	                	PushFollow(FOLLOW_tableHintLimited_in_tableHint5951);
	                	tableHintLimited();
	                	EmanateFollowTokens(-1, FOLLOW_tableHintLimited_in_tableHint5951);
	                	followingStackPointer_--;
	                	if (failed) return ;

	                }
	                break;

	        }
	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "tableHint"

	/// <summary>
	/// Matches one or more limited table hints, separated by optional commas.
	/// </summary>
	public void tableHintLimitedList() 
	// $ANTLR start "tableHintLimitedList"
	{
	    try
	    {
	        {
	        	PushFollow(FOLLOW_tableHintLimited_in_tableHintLimitedList5966);
	        	tableHintLimited();
	        	EmanateFollowTokens(-1, FOLLOW_tableHintLimited_in_tableHintLimitedList5966);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	// The first limited hint is mandatory; later hints may come with or without a
	        	// preceding 95.
	        	bool loop281 = true;
	        	do 
	        	{
	        	    int alt281 = 2;
	        	    int LA281_0 = input.LA(1);
	        	    // The listed types are those that let the loop go on: the separator or any
	        	    // limited hint.
	        	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {95, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197}, true);
	        	    
	        	    if ( (LA281_0 == 95) )
	        	    {
	        	        // A 95 alone is not enough to continue; the token after it must also be a
	        	        // limited hint. For input 181 95 190 the loop consumes 95 and 190, but for
	        	        // 181 95 followed by another kind of token it stops and leaves the 95 for
	        	        // the caller.
	        	        int LA281_1 = input.LA(2);
	        	        EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[] {180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197}, true);
	        	        
	        	        // ConfirmLookAheadTokens(1, true) in the else case marks the second-token
	        	        // check as a valid exit, because a 95 followed by something else belongs
	        	        // to an enclosing list.
	        	        if ( (LA281_1 >= 180 && LA281_1 <= 197) )
	        	        {
	        	            alt281 = 1;
	        	        }
	        	        else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(1, true);
	        	        
	        	    }
	        	    else if ( (LA281_0 >= 180 && LA281_0 <= 197) )
	        	    {
	        	        alt281 = 1;
	        	    }
	        	    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	    

	        	    switch (alt281) 
	        		{
	        			case 1 :
	        			    {
	        			    	// This inner decision repeats the 95 test so the optional
	        			    	// separator is consumed only when present; the outer check already
	        			    	// guaranteed a limited hint follows it.
	        			    	int alt280 = 2;
	        			    	int LA280_0 = input.LA(1);
	        			    	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {95}, true);
	        			    	
	        			    	if ( (LA280_0 == 95) )
	        			    	{
	        			    	    alt280 = 1;
	        			    	}
	        			    	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        			    	
	        			    	switch (alt280) 
	        			    	{
	        			    	    case 1 :
	        			    	        {
	        			    	        	Match(input,95,FOLLOW_95_in_tableHintLimitedList5969); if (failed) return ;

	        			    	        }
	        			    	        break;

	        			    	}

	        			    	// After an optional separator the next hint is parsed through the
	        			    	// same rule as the first, so every item is checked against the
	        			    	// range 180 to 197.
	        			    	PushFollow(FOLLOW_tableHintLimited_in_tableHintLimitedList5972);
	        			    	tableHintLimited();
	        			    	EmanateFollowTokens(-1, FOLLOW_tableHintLimited_in_tableHintLimitedList5972);
	        			    	followingStackPointer_--;
	        			    	if (failed) return ;

	        			    }
	        			    break;

	        			default:
	        			    loop281 = false;
	        			    break;
	        	    }
	        	} while (loop281);

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "tableHintLimitedList"

	/// <summary>
	/// Matches a single keyword from the range of limited table hints.
	/// </summary>
	public void tableHintLimited() 
	// $ANTLR start "tableHintLimited"
	{
	    try
	    {
	        {
	        	// The set match accepts any single token from 180 to 197; the rule does not tell
	        	// the hints apart.
	        	if ( (input.LA(1) >= 180 && input.LA(1) <= 197) ) 
	        	{
	        	    // An empty BitSet is passed with position 1 before the token is consumed by
	        	    // NextToken.
	        	    EmanateFollowTokens(1, new BitSet(new ulong[0]));
	        	    NextToken();
	        	    // After a successful set match errorRecovery and failed are both reset, so a
	        	    // failure left over from an earlier step does not stop the caller.
	        	    errorRecovery = false;failed = false;
	        	}
	        	else 
	        	{
	        	    // Outside the range a MismatchedSetException is built and passed to
	        	    // ProcessSyntaxError instead of being thrown, so the catch below is not
	        	    // involved and the method returns with nothing consumed.
	        	    MismatchedSetException mse = new MismatchedSetException(null,input);
	        	    ProcessSyntaxError(mse);
	        	    return ;
	        	}

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "tableHintLimited"

	/// <summary>
	/// Matches the WHERE keyword and a search condition, and sets it as the WHERE clause.
	/// </summary>
	public void whereClause() 
	// $ANTLR start "whereClause"
	{
	    // Holds the condition node; it stays null when the expression fails, and in that case the
	    // method returns before it is used.
	    SqlNode searchCondition1 = null;


	    try
	    {
	        {
	        	// Token 198 opens the clause; the search condition is parsed by the general
	        	// expression rule, so any expression is accepted here.
	        	Match(input,198,FOLLOW_198_in_whereClause6091); if (failed) return ;
	        	PushFollow(FOLLOW_expression_in_whereClause6095);
	        	searchCondition1 = expression();
	        	EmanateFollowTokens(-1, FOLLOW_expression_in_whereClause6095);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	// The clause actions run only outside trial parses, so speculative matching never
	        	// changes the statement.
	        	if ( backtracking == 0 ) 
	        	{
	        	   // The condition is first wrapped by CreateClauseItem for the WHERE clause type,
	        	   // and that wrapper, not the raw expression, is passed to SetClauseExpression.
	        	   SqlNode clauseItem = Do<SqlNode>(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateClauseItem,   StmtClauseType.@WhereClause, searchCondition1); Do(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.SetClauseExpression,   StmtClauseType.@WhereClause, clauseItem); 
	        	}

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "whereClause"

	/// <summary>
	/// Matches GROUP BY with an optional modifier keyword, the grouping list and optional grouping options.
	/// </summary>
	public void groupByClause() 
	// $ANTLR start "groupByClause"
	{
	    try
	    {
	        {
	        	// Tokens 199 and 94 must appear in this order before any grouping item is read.
	        	Match(input,199,FOLLOW_199_in_groupByClause6106); if (failed) return ;
	        	Match(input,94,FOLLOW_94_in_groupByClause6108); if (failed) return ;
	        	int alt283 = 2;
	        	int LA283_0 = input.LA(1);
	        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {57}, true);
	        	
	        	// Token 57 is an optional modifier between the opening tokens and the list; it is
	        	// matched and then dropped without any action.
	        	if ( (LA283_0 == 57) )
	        	{
	        	    alt283 = 1;
	        	}
	        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	switch (alt283) 
	        	{
	        	    case 1 :
	        	        {
	        	        	Match(input,57,FOLLOW_57_in_groupByClause6110); if (failed) return ;

	        	        }
	        	        break;

	        	}

	        	// groupByList records each item itself, so this method has nothing to store.
	        	PushFollow(FOLLOW_groupByList_in_groupByClause6113);
	        	groupByList();
	        	EmanateFollowTokens(-1, FOLLOW_groupByList_in_groupByClause6113);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	int alt284 = 2;
	        	int LA284_0 = input.LA(1);
	        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {174}, true);
	        	
	        	// Grouping options are tried only when the next token is 174, which is also the
	        	// first token groupByOptions requires.
	        	if ( (LA284_0 == 174) )
	        	{
	        	    alt284 = 1;
	        	}
	        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	switch (alt284) 
	        	{
	        	    case 1 :
	        	        {
	        	        	PushFollow(FOLLOW_groupByOptions_in_groupByClause6115);
	        	        	groupByOptions();
	        	        	EmanateFollowTokens(-1, FOLLOW_groupByOptions_in_groupByClause6115);
	        	        	followingStackPointer_--;
	        	        	if (failed) return ;

	        	        }
	        	        break;

	        	}


	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "groupByClause"

	/// <summary>
	/// Matches the grouping options: a leading keyword followed by one of two option keywords.
	/// </summary>
	public void groupByOptions() 
	// $ANTLR start "groupByOptions"
	{
	    try
	    {
	        {
	        	// groupByOptions is entered only after 174 was seen, but Match checks it again so
	        	// the rule also works if called from elsewhere.
	        	Match(input,174,FOLLOW_174_in_groupByOptions6128); if (failed) return ;
	        	// Exactly one of the two tokens 200 or 201 must follow; which one was given is not
	        	// recorded.
	        	if ( (input.LA(1) >= 200 && input.LA(1) <= 201) ) 
	        	{
	        	    EmanateFollowTokens(1, new BitSet(new ulong[] {2UL}));
	        	    NextToken();
	        	    // As in tableHintLimited, a successful set match clears errorRecovery and
	        	    // failed before returning.
	        	    errorRecovery = false;failed = false;
	        	}
	        	else 
	        	{
	        	    // Any other token after 174 is reported through ProcessSyntaxError, and the
	        	    // rule returns with 174 already consumed.
	        	    MismatchedSetException mse = new MismatchedSetException(null,input);
	        	    ProcessSyntaxError(mse);
	        	    return ;
	        	}

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "groupByOptions"

	/// <summary>
	/// Matches comma-separated grouping items and adds each one to the GROUP BY clause.
	/// </summary>
	public void groupByList() 
	// $ANTLR start "groupByList"
	{
	    // Reused for every item; it holds the node returned by groupByItem, which is null when
	    // that rule's action did not run.
	    SqlNode clauseItem = null;


	    try
	    {
	        {
	        	PushFollow(FOLLOW_groupByItem_in_groupByList6151);
	        	// The first item is mandatory and is recorded before the loop looks for more.
	        	clauseItem = groupByItem();
	        	EmanateFollowTokens(-1, FOLLOW_groupByItem_in_groupByList6151);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	if ( backtracking == 0 ) 
	        	{
	        	   // SetClauseExpression is called once per grouping item in source order, so a
	        	   // list of three items makes three calls with the GROUP BY clause type.
	        	   Do(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.SetClauseExpression,   StmtClauseType.@GroupByClause, clauseItem); 
	        	}
	        	// Each further item must be preceded by 95; the loop ends at the first look-ahead
	        	// that is not 95.
	        	bool loop287 = true;
	        	do 
	        	{
	        	    int alt286 = 2;
	        	    int LA286_0 = input.LA(1);
	        	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {95}, true);
	        	    
	        	    if ( (LA286_0 == 95) )
	        	    {
	        	        alt286 = 1;
	        	    }
	        	    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	    

	        	    switch (alt286) 
	        		{
	        			case 1 :
	        			    {
	        			    	Match(input,95,FOLLOW_95_in_groupByList6165); if (failed) return ;
	        			    	PushFollow(FOLLOW_groupByItem_in_groupByList6171);
	        			    	// After a 95 another grouping item is required; if it fails the
	        			    	// method returns and later items are not read.
	        			    	clauseItem = groupByItem();
	        			    	EmanateFollowTokens(-1, FOLLOW_groupByItem_in_groupByList6171);
	        			    	followingStackPointer_--;
	        			    	if (failed) return ;
	        			    	if ( backtracking == 0 ) 
	        			    	{
	        			    	   // Same call as for the first item, guarded by backtracking so
	        			    	   // trial parses record nothing.
	        			    	   Do(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.SetClauseExpression,   StmtClauseType.@GroupByClause, clauseItem); 
	        			    	}

	        			    }
	        			    break;

	        			default:
	        			    loop287 = false;
	        			    break;
	        	    }
	        	} while (loop287);


	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "groupByList"

	/// <summary>
	/// Matches a grouping expression and returns it as a GROUP BY clause item.
	/// </summary>
	public SqlNode groupByItem() 
	// $ANTLR start "groupByItem"
	{
	    // Starts as null and is returned as is when the expression fails or the parser is
	    // backtracking.
	    SqlNode node = null;

	    SqlNode clauseItem = null;


	    try
	    {
	        {
	        	PushFollow(FOLLOW_expressionBase_in_groupByItem6207);
	        	// Grouping items are parsed with expressionBase rather than the expression rule
	        	// used by WHERE and HAVING.
	        	clauseItem = expressionBase();
	        	EmanateFollowTokens(-1, FOLLOW_expressionBase_in_groupByItem6207);
	        	followingStackPointer_--;
	        	if (failed) return node;
	        	if ( backtracking == 0 ) 
	        	{
	        	   // The expression is wrapped as a GROUP BY clause item here; storing it in the
	        	   // statement is left to groupByList.
	        	   node = Do<SqlNode>(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateClauseItem,   StmtClauseType.@GroupByClause, clauseItem); 
	        	}

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    // The single return point serves the success, failure and recovery paths alike; callers
	    // must not assume a non-null node.
	    return node;
	}
	// $ANTLR end "groupByItem"

	/// <summary>
	/// Matches a parenthesized list of context expressions.
	/// </summary>
	public void enclosedContextExpressionList() 
	// $ANTLR start "enclosedContextExpressionList"
	{
	    try
	    {
	        {
	        	// The list must be enclosed between tokens 68 and 69; the expressions inside are
	        	// checked only and nothing is recorded.
	        	Match(input,68,FOLLOW_68_in_enclosedContextExpressionList6218); if (failed) return ;
	        	PushFollow(FOLLOW_contextExpressionList_in_enclosedContextExpressionList6220);
	        	contextExpressionList();
	        	EmanateFollowTokens(-1, FOLLOW_contextExpressionList_in_enclosedContextExpressionList6220);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	// A missing 69 is reported by this Match after the list has been fully parsed.
	        	Match(input,69,FOLLOW_69_in_enclosedContextExpressionList6222); if (failed) return ;

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "enclosedContextExpressionList"

	/// <summary>
	/// Matches comma-separated context expressions.
	/// </summary>
	public void contextExpressionList() 
	// $ANTLR start "contextExpressionList"
	{
	    try
	    {
	        {
	        	PushFollow(FOLLOW_contextExpression_in_contextExpressionList6233);
	        	contextExpression();
	        	EmanateFollowTokens(-1, FOLLOW_contextExpression_in_contextExpressionList6233);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	// At least one context expression is required, and each further one must be
	        	// preceded by 95.
	        	bool loop288 = true;
	        	do 
	        	{
	        	    int alt288 = 2;
	        	    int LA288_0 = input.LA(1);
	        	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {95}, true);
	        	    
	        	    if ( (LA288_0 == 95) )
	        	    {
	        	        alt288 = 1;
	        	    }
	        	    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	    

	        	    switch (alt288) 
	        		{
	        			case 1 :
	        			    {
	        			    	Match(input,95,FOLLOW_95_in_contextExpressionList6237); if (failed) return ;
	        			    	PushFollow(FOLLOW_contextExpression_in_contextExpressionList6239);
	        			    	contextExpression();
	        			    	EmanateFollowTokens(-1, FOLLOW_contextExpression_in_contextExpressionList6239);
	        			    	followingStackPointer_--;
	        			    	if (failed) return ;

	        			    }
	        			    break;

	        			default:
	        			    loop288 = false;
	        			    break;
	        	    }
	        	} while (loop288);


	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "contextExpressionList"

	/// <summary>
	/// Matches a single context expression.
	/// </summary>
	public void contextExpression() 
	// $ANTLR start "contextExpression"
	{
	    try
	    {
	        {
	        	PushFollow(FOLLOW_expression_in_contextExpression6253);
	        	// The parsed expression's value is discarded; this rule only checks that an
	        	// expression is present.
	        	expression();
	        	EmanateFollowTokens(-1, FOLLOW_expression_in_contextExpression6253);
	        	followingStackPointer_--;
	        	if (failed) return ;

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "contextExpression"

	/// <summary>
	/// Matches the HAVING keyword and a search condition, and sets it as the HAVING clause.
	/// </summary>
	public void havingClause() 
	// $ANTLR start "havingClause"
	{
	    SqlNode searchCondition2 = null;


	    try
	    {
	        {
	        	// Token 202 opens the clause, after which any expression is accepted as the
	        	// condition.
	        	Match(input,202,FOLLOW_202_in_havingClause6276); if (failed) return ;
	        	PushFollow(FOLLOW_expression_in_havingClause6282);
	        	searchCondition2 = expression();
	        	EmanateFollowTokens(-1, FOLLOW_expression_in_havingClause6282);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	if ( backtracking == 0 ) 
	        	{
	        	   // Like WHERE, the condition is wrapped by CreateClauseItem with the HAVING
	        	   // clause type and the wrapper is set with SetClauseExpression.
	        	   SqlNode clauseItem = Do<SqlNode>(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateClauseItem,   StmtClauseType.@HavingClause, searchCondition2); Do(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.SetClauseExpression,   StmtClauseType.@HavingClause, clauseItem); 
	        	}

	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "havingClause"

	/// <summary>
	/// Matches a LIMIT clause with an optional second value, introduced either by a keyword
	/// or by a comma. After the keyword, or without a second value, the values are passed
	/// to the clause item in written order; after a comma they are passed in reverse order.
	/// </summary>
	public void limitOffsetClause() 
	// $ANTLR start "limitOffsetClause"
	{
	    // The first value after token 203; it is always required.
	    SqlNode first = null;

	    // The optional second value; it stays null when neither 95 nor 204 follows the first
	    // expression.
	    SqlNode second = null;




		// Records whether the second value was introduced by 204; it decides the argument order
		// passed to CreateClauseItem.
		bool keepOrder = false;

	    try
	    {
	        {
	        	Match(input,203,FOLLOW_203_in_limitOffsetClause6322); if (failed) return ;
	        	PushFollow(FOLLOW_expression_in_limitOffsetClause6328);
	        	first = expression();
	        	EmanateFollowTokens(-1, FOLLOW_expression_in_limitOffsetClause6328);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	int alt290 = 2;
	        	int LA290_0 = input.LA(1);
	        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {95, 204}, true);
	        	
	        	// The optional part is entered only when the next token is one of the two possible
	        	// introducers.
	        	if ( (LA290_0 == 95 || LA290_0 == 204) )
	        	{
	        	    alt290 = 1;
	        	}
	        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	switch (alt290) 
	        	{
	        	    case 1 :
	        	        {
	        	        	int alt289 = 2;
	        	        	int LA289_0 = input.LA(1);
	        	        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {95, 204}, true);
	        	        	
	        	        	// Token 204 selects the first branch and 95 the second, so both
	        	        	// spellings lead to the same second expression.
	        	        	if ( (LA289_0 == 204) )
	        	        	{
	        	        	    alt289 = 1;
	        	        	}
	        	        	else if ( (LA289_0 == 95) )
	        	        	{
	        	        	    alt289 = 2;
	        	        	}
	        	        	else 
	        	        	{
	        	        	    NoViableAltException nvae_d289s0 =
	        	        	        new NoViableAltException("", 164, 0, input);
	        	        	    ConfirmLookAheadTokens(-1, false);
	        	        	
	        	        	    ProcessSyntaxError(nvae_d289s0);
	        	        		return ;
	        	        	}
	        	        	switch (alt289) 
	        	        	{
	        	        	    case 1 :
	        	        	        {
	        	        	        	Match(input,204,FOLLOW_204_in_limitOffsetClause6335); if (failed) return ;
	        	        	        	if ( backtracking == 0 ) 
	        	        	        	{
	        	        	        	   // Set only when not backtracking, which is also the
	        	        	        	   // only time the final action reads it.
	        	        	        	   keepOrder = true; 
	        	        	        	}

	        	        	        }
	        	        	        break;
	        	        	    case 2 :
	        	        	        {
	        	        	        	// With 95 keepOrder stays false, so the two values will be
	        	        	        	// swapped when the clause item is built.
	        	        	        	Match(input,95,FOLLOW_95_in_limitOffsetClause6341); if (failed) return ;

	        	        	        }
	        	        	        break;

	        	        	}

	        	        	PushFollow(FOLLOW_expression_in_limitOffsetClause6348);
	        	        	// The second value is a full expression in both branches; if it fails
	        	        	// the method returns and no clause item is made.
	        	        	second = expression();
	        	        	EmanateFollowTokens(-1, FOLLOW_expression_in_limitOffsetClause6348);
	        	        	followingStackPointer_--;
	        	        	if (failed) return ;

	        	        }
	        	        break;

	        	}

	        	// The clause item is built once, after both values are known, and only outside
	        	// trial parses.
	        	if ( backtracking == 0 ) 
	        	{
	        	   // For 203 10 204 5 the item gets (10, 5); for 203 5 95 10 it gets (10, 5) as
	        	   // well, because the comma form is swapped; for 203 10 alone it gets (10, null).
	        	   SqlNode clauseItem = null; if(keepOrder || second == null) clauseItem = Do<SqlNode>(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateClauseItem,   StmtClauseType.@LimitOffset, first, second); else clauseItem = Do<SqlNode>(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateClauseItem,   StmtClauseType.@LimitOffset, second, first); Do(global::Devart.Connectivity.Sql.Internal.Parser.ParserAction.SetClauseExpression,   StmtClauseType.@LimitOffset, clauseItem); 
	        	}

	        }


	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "limitOffsetClause"

	/// <summary>
	/// Matches a COMPUTE clause with its parameter list and an optional BY expression list.
	/// </summary>
	public void computeByOption() 
	// $ANTLR start "computeByOption"
	{
	    try
	    {
	        {
	        	// Token 205 must come first, followed by at least one compute parameter.
	        	Match(input,205,FOLLOW_205_in_computeByOption6367); if (failed) return ;
	        	PushFollow(FOLLOW_computeParameterList_in_computeByOption6369);
	        	computeParameterList();
	        	EmanateFollowTokens(-1, FOLLOW_computeParameterList_in_computeByOption6369);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	int alt291 = 2;
	        	int LA291_0 = input.LA(1);
	        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {94}, true);
	        	
	        	// The optional part is entered only when token 94 follows the parameter list; its
	        	// expressions are parsed and not kept.
	        	if ( (LA291_0 == 94) )
	        	{
	        	    alt291 = 1;
	        	}
	        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	switch (alt291) 
	        	{
	        	    case 1 :
	        	        {
	        	        	Match(input,94,FOLLOW_94_in_computeByOption6372); if (failed) return ;
	        	        	PushFollow(FOLLOW_expressionList_in_computeByOption6374);
	        	        	// expressionList parses the expressions after 94; the result is not
	        	        	// stored in the statement.
	        	        	expressionList();
	        	        	EmanateFollowTokens(-1, FOLLOW_expressionList_in_computeByOption6374);
	        	        	followingStackPointer_--;
	        	        	if (failed) return ;

	        	        }
	        	        break;

	        	}


	        }

	    }
	           catch (RecognitionException re) 
		    {
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "computeByOption"

	/// <summary>
	/// Matches comma-separated compute parameters.
	/// </summary>
	public void computeParameterList() 
	// $ANTLR start "computeParameterList"
	{
	    try
	    {
	        {
	        	// The first parameter is mandatory; the loop below adds more only after a 95.
	        	PushFollow(FOLLOW_computeParameter_in_computeParameterList6387);
	        	computeParameter();
	        	EmanateFollowTokens(-1, FOLLOW_computeParameter_in_computeParameterList6387);
	        	followingStackPointer_--;
	        	if (failed) return ;
	        	// The loop runs until the look-ahead is not 95, so a parameter list ends at the
	        	// first other token.
	        	bool loop292 = true;
	        	do 
	        	{
	        	    int alt292 = 2;
	        	    int LA292_0 = input.LA(1);
	        	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] {95}, true);
	        	    
	        	    if ( (LA292_0 == 95) )
	        	    {
	        	        alt292 = 1;
	        	    }
	        	    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
	        	    

	        	    switch (alt292) 
	        		{
	        			case 1 :
	        			    {
	        			    	// A 95 commits the loop to another parameter; a trailing separator
	        			    	// leaves computeParameter to report the error.
	        			    	Match(input,95,FOLLOW_95_in_computeParameterList6390); if (failed) return ;
	        			    	PushFollow(FOLLOW_computeParameter_in_computeParameterList6392);
	        			    	computeParameter();
	        			    	EmanateFollowTokens(-1, FOLLOW_computeParameter_in_computeParameterList6392);
	        			    	followingStackPointer_--;
	        			    	if (failed) return ;

	        			    }
	        			    break;

	        			default:
	        			    loop292 = false;
	        			    break;
	        	    }
	        	} while (loop292);


	        }

	    }
	           catch (RecognitionException re) 
		    {
		        // As in the other rules, the error is reported first and then recovered from, so
		        // computeByOption continues after this call.
		        ReportError(re);
		        Recover(input,re);
		    }
		finally 
		{
		  	// Cleared only at the outermost level in AntlRecover mode, matching every other rule
		  	// in this class.
		  	if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);

		}
	    return ;
	}
	// $ANTLR end "computeParameterList"
}
