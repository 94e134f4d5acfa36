/*
 * Recognizes the parameters of an INSERT statement and the select lists used by DML output
 * clauses, with one method per grammar rule and all of them reading from the shared input stream.
 * insertParameters looks one or two tokens ahead to decide whether a column list is present. It
 * then hands off to outputClause and to exactly one of valuesClause, selectStatement or
 * dmlTableSource, and dmlTableSource nests a whole insert, update or delete statement inside the
 * source. Every rule shares the failed flag, the backtracking depth, the follow stack and the
 * suggestion state, and brackets each sub-rule call with a push and a pop of its follow set.
 * Syntax errors either go to ProcessSyntaxError followed by an early return, or are thrown and
 * caught per rule for ReportError and Recover.
 */
using Devart.Connectivity.Sql.Internal.Parser;
using Devart.Connectivity.Sql.Expressions;
using Antlr.Runtime;

public partial class Sql92Parser : SqlParser
{
    /// <summary>
    /// Chooses between two shapes that differ only in a leading insertColumnList. Alt 1 parses the
    /// column list and then the shared tail; alt 2 parses the tail alone. The tail is an optional
    /// outputClause followed by exactly one of valuesClause, selectStatement or dmlTableSource.
    /// </summary>
    public void insertParameters()
    {

        try
        {
            // Starts at the branch without a column list; only the second-token test under token
            // 68 can switch it to 1.
            int alt198 = 2;
            int LA198_0 = input.LA(1);
            // Offers the four tokens that can start the parameters as suggestions before deciding.
            // When suppressEmanateTokens is set, null is passed instead of the array, here and at
            // every later call of the same form.
            EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68, 146, 153, 243}, true);
            switch ( LA198_0 )
            {
            // Token 68 alone is ambiguous, so the second token decides. Example: 68 then 146, or
            // 68 then 68, gives alt 2, and the first token is left for the source rules. 68
            // followed by a token equal to MetaIdentifier(2, ...) gives alt 1, the column list.
            // Any other second token is a syntax error.
            case 68:
                {
                int LA198_1 = input.LA(2);
                // Uses position 1 here, in step with the LA(2) peek. It offers an identifier as
                // well as the two tokens that select alt 2.
                EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{Identifier, 68, 146}, true);
                if ( (LA198_1 == 68 || LA198_1 == 146) )
                {
                    alt198 = 2;
                }
                else if ( (LA198_1 == MetaIdentifier(2, new int[]{68, 146})) )
                {
                    alt198 = 1;
                }
                else 
                {
                    // This error path does not throw. It calls ConfirmLookAheadTokens with false
                    // for position 1, reports through ProcessSyntaxError and leaves the rule, so
                    // the catch block below is never reached for this case.
                    NoViableAltException nvae_d198s1 = new NoViableAltException("", 203, 1, input);

                    ConfirmLookAheadTokens(1, false);
                    ProcessSyntaxError(nvae_d198s1);
                    return ;
                }

                }
                break;
            // These tokens can only begin the tail, so no column list is present.
            case 146:
            case 153:
            case 243:
                {
                alt198 = 2;
                }
                break;
            // No other first token can begin insert parameters. The rule reports the error and
            // returns before this method consumes anything.
            default:
                NoViableAltException nvae_d198s0 = new NoViableAltException("", 203, 0, input);

                ConfirmLookAheadTokens(-1, false);
                ProcessSyntaxError(nvae_d198s0);
                return ;
            }

            switch (alt198) 
            {
            case 1 :
                {
            	// Each sub-rule call is bracketed the same way: push its follow set, call it,
            	// offer that same follow set as suggestions, pop the follow stack, then stop if
            	// the sub-rule set failed. Popping before the failed check keeps the follow stack
            	// balanced on both paths.
            	PushFollow(FOLLOW_insertColumnList_in_insertParameters7218);
            	insertColumnList();
            	EmanateFollowTokens(-1, FOLLOW_insertColumnList_in_insertParameters7218);
            	followingStackPointer_--;
            	if (failed) return ;
                int alt196 = 2;
                int LA196_0 = input.LA(1);
                // The optional clause is entered only on token 243, which outputClause matches as
                // its first token. When the clause is absent and recovery mode is AntlRecover,
                // ConfirmLookAheadTokens is called with true, whereas the error paths pass false.
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{243}, true);

                if ( (LA196_0 == 243) )
                {
                    alt196 = 1;
                }
                else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
                switch (alt196) 
                {
                    case 1 :
                        {
                    	PushFollow(FOLLOW_outputClause_in_insertParameters7220);
                    	outputClause();
                    	EmanateFollowTokens(-1, FOLLOW_outputClause_in_insertParameters7220);
                    	followingStackPointer_--;
                    	if (failed) return ;

                        }
                        break;

                }

                // Picks the row source. Token 153 goes to valuesClause and token 68 to
                // selectStatement. Token 146 can start either selectStatement or dmlTableSource,
                // so it is settled by trial parses.
                int alt197 = 3;
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68, 146, 153}, true);
                switch ( input.LA(1) )
                {
                case 153:
                    {
                    alt197 = 1;
                    }
                    break;
                case 146:
                    {
                    int LA197_2 = input.LA(2);

                    // synpred448 is tried first, so when both predicates would succeed the input
                    // is parsed as selectStatement. When suppressEmanateTokens is set, synpred449
                    // is skipped and dmlTableSource is chosen outright, and that rule then reports
                    // any mismatch itself.
                    if ( (synpred448()) )
                    {
                        alt197 = 2;
                    }
                    else if ( (suppressEmanateTokens || synpred449()) )
                    {
                        alt197 = 3;
                    }
                    else {
                        // Neither predicate matched. In AntlRecover mode, the actions of the
                        // predicates that got furthest at the next backtracking level are run
                        // before the error is reported and the rule returns.
                        NoViableAltException nvae_d197s2 = new NoViableAltException("", 200, 2, input);

                        if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ExecuteSynpredActions(synpredHelper.GetMostSuccessfulPredicates(backtracking + 1));

                        ProcessSyntaxError(nvae_d197s2);
                        return ;
                    }
                    }
                    break;
                case 68:
                    {
                    alt197 = 2;
                    }
                    break;
                // Ends the rule early when the token after the optional clause cannot start any
                // row source.
                default:
                    NoViableAltException nvae_d197s0 = new NoViableAltException("", 200, 0, input);

                    ConfirmLookAheadTokens(-1, false);
                    ProcessSyntaxError(nvae_d197s0);
                    return ;
                }

                // Exactly one source is parsed. A failure inside it returns at once, so nothing
                // after the source is examined here.
                switch (alt197) 
                {
                    case 1 :
                        {
                    	PushFollow(FOLLOW_valuesClause_in_insertParameters7224);
                    	valuesClause();
                    	EmanateFollowTokens(-1, FOLLOW_valuesClause_in_insertParameters7224);
                    	followingStackPointer_--;
                    	if (failed) return ;

                        }
                        break;
                    case 2 :
                        {
                    	PushFollow(FOLLOW_selectStatement_in_insertParameters7228);
                    	selectStatement();
                    	EmanateFollowTokens(-1, FOLLOW_selectStatement_in_insertParameters7228);
                    	followingStackPointer_--;
                    	if (failed) return ;

                        }
                        break;
                    case 3 :
                        {
                    	PushFollow(FOLLOW_dmlTableSource_in_insertParameters7232);
                    	dmlTableSource();
                    	EmanateFollowTokens(-1, FOLLOW_dmlTableSource_in_insertParameters7232);
                    	followingStackPointer_--;
                    	if (failed) return ;

                        }
                        break;

                }


                }
                break;
            // Repeats the alt 1 tail without the column list. It uses its own follow sets and the
            // predicate pair synpred453 and synpred454 in place of synpred448 and synpred449.
            case 2 :
                {
                int alt200 = 2;
                int LA200_0 = input.LA(1);
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{243}, true);

                if ( (LA200_0 == 243) )
                {
                    alt200 = 1;
                }
                else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
                switch (alt200) 
                {
                    case 1 :
                        {
                    	PushFollow(FOLLOW_outputClause_in_insertParameters7238);
                    	outputClause();
                    	EmanateFollowTokens(-1, FOLLOW_outputClause_in_insertParameters7238);
                    	followingStackPointer_--;
                    	if (failed) return ;

                        }
                        break;

                }

                int alt201 = 3;
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68, 146, 153}, true);
                switch ( input.LA(1) )
                {
                case 153:
                    {
                    alt201 = 1;
                    }
                    break;
                case 146:
                    {
                    int LA201_2 = input.LA(2);

                    // As in alt 1, the selectStatement predicate is tried first, and
                    // suppressEmanateTokens forces dmlTableSource.
                    if ( (synpred453()) )
                    {
                        alt201 = 2;
                    }
                    else if ( (suppressEmanateTokens || synpred454()) )
                    {
                        alt201 = 3;
                    }
                    else {
                        // The failure is reported with the same recovery step as in alt 1, but
                        // under decision number 202.
                        NoViableAltException nvae_d201s2 = new NoViableAltException("", 202, 2, input);

                        if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ExecuteSynpredActions(synpredHelper.GetMostSuccessfulPredicates(backtracking + 1));

                        ProcessSyntaxError(nvae_d201s2);
                        return ;
                    }
                    }
                    break;
                case 68:
                    {
                    alt201 = 2;
                    }
                    break;
                default:
                    NoViableAltException nvae_d201s0 = new NoViableAltException("", 202, 0, input);

                    ConfirmLookAheadTokens(-1, false);
                    ProcessSyntaxError(nvae_d201s0);
                    return ;
                }

                switch (alt201) 
                {
                    case 1 :
                        {
                    	PushFollow(FOLLOW_valuesClause_in_insertParameters7242);
                    	valuesClause();
                    	EmanateFollowTokens(-1, FOLLOW_valuesClause_in_insertParameters7242);
                    	followingStackPointer_--;
                    	if (failed) return ;

                        }
                        break;
                    case 2 :
                        {
                    	PushFollow(FOLLOW_selectStatement_in_insertParameters7246);
                    	selectStatement();
                    	EmanateFollowTokens(-1, FOLLOW_selectStatement_in_insertParameters7246);
                    	followingStackPointer_--;
                    	if (failed) return ;

                        }
                        break;
                    case 3 :
                        {
                    	PushFollow(FOLLOW_dmlTableSource_in_insertParameters7250);
                    	dmlTableSource();
                    	EmanateFollowTokens(-1, FOLLOW_dmlTableSource_in_insertParameters7250);
                    	followingStackPointer_--;
                    	if (failed) return ;

                        }
                        break;

                }


                }
                break;

            }
        }

        catch (RecognitionException re)
        {
            // A RecognitionException thrown by Match or by a sub-rule is reported first. Recover
            // then resynchronizes the input, after which the rule returns normally to its caller.
            ReportError(re);
            Recover(input, re);
        }
        finally 
        {
            // Runs on every exit, including the early returns. Only a non-speculative call in
            // AntlRecover mode clears the predicate records that synpredHelper keeps for the
            // current level.
            if ( backtracking == 0 && (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) synpredHelper.Clear(backtracking);
        }
        return ;
    }

    /// <summary>
    /// Parses token 68, one or more objectName items separated by token 95, and then token 69. Each
    /// name becomes a column node registered as a SetFieldClause item.
    /// </summary>
    public void insertColumnList()
    {
        // Holds only the latest name. The same variable is reused for every item in the list.
        string objectName739 = default(string);

        try
        {
            {
            	Match(input,68,FOLLOW_68_in_insertColumnList7262); if (failed) return ;
            	PushFollow(FOLLOW_objectName_in_insertColumnList7266);
            	objectName739 = objectName();
            	EmanateFollowTokens(-1, FOLLOW_objectName_in_insertColumnList7266);
            	followingStackPointer_--;
            	if (failed) return ;
            	// Nodes are built only when backtracking is 0, so trial parses run by the
            	// predicates leave no column nodes behind. Each name becomes a Column expression,
            	// is wrapped as a SetFieldClause item, and that item is passed to
            	// SetClauseExpression. Example: names a, b and c give three such calls, in that
            	// order.
            	if ( backtracking == 0 ) 
            	  {
            	  	SqlNode col = Do<SqlNode>(ParserAction.CreateExpression, SqlNodeType.Column, objectName739);
            	  					SqlNode item = Do<SqlNode>(ParserAction.CreateClauseItem, StmtClauseType.SetFieldClause, col);
            	  					Do<SqlNode>(ParserAction.SetClauseExpression, StmtClauseType.SetFieldClause, item);
            	  	
            	  }
            	// Loops while the next token is 95. Any other token leaves the loop through
            	// loop199, and token 69 must then follow or Match fails.
            	do 
            	{
            	    int alt199 = 2;
            	    int LA199_0 = input.LA(1);
            	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);

            	    if ( (LA199_0 == 95) )
            	    {
            	        alt199 = 1;
            	    }
            	    else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);


            	    switch (alt199) 
            		{
            			case 1 :
            			    {
            			    	// After the separator, the next name gets the same three actions
            			    	// as the first, under the same backtracking check.
            			    	Match(input,95,FOLLOW_95_in_insertColumnList7281); if (failed) return ;
            			    	PushFollow(FOLLOW_objectName_in_insertColumnList7285);
            			    	objectName739 = objectName();
            			    	EmanateFollowTokens(-1, FOLLOW_objectName_in_insertColumnList7285);
            			    	followingStackPointer_--;
            			    	if (failed) return ;
            			    	if ( backtracking == 0 ) 
            			    	  {
            			    	  	SqlNode col = Do<SqlNode>(ParserAction.CreateExpression, SqlNodeType.Column, objectName739);
            			    	  						SqlNode item = Do<SqlNode>(ParserAction.CreateClauseItem, StmtClauseType.SetFieldClause, col);
            			    	  						Do<SqlNode>(ParserAction.SetClauseExpression, StmtClauseType.SetFieldClause, item);
            			    	  	
            			    	  }

            			    }
            			    break;

            			default:
            			    goto loop199;
            	    }
            	} while (true);

            	loop199:
            		;	// Stops C# compiler whinging that label 'loop199' has no statements

            	// Closing token. Two names followed by anything other than token 69 fail here,
            	// after both column nodes have already been registered.
            	Match(input,69,FOLLOW_69_in_insertColumnList7305); if (failed) return ;

            }

        }

        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        finally 
        {
            if ( backtracking == 0 && (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) synpredHelper.Clear(backtracking);
        }
        return ;
    }

    /// <summary>
    /// Parses token 243 with a dmlSelectList, then an optional target introduced by token 151, then
    /// an optional second token 243 with its own dmlSelectList. No nodes are built here, and the
    /// name returned by objectName is discarded.
    /// </summary>
    public void outputClause()
    {

        try
        {
            {
            	Match(input,243,FOLLOW_243_in_outputClause7316); if (failed) return ;
            	PushFollow(FOLLOW_dmlSelectList_in_outputClause7318);
            	dmlSelectList();
            	EmanateFollowTokens(-1, FOLLOW_dmlSelectList_in_outputClause7318);
            	followingStackPointer_--;
            	if (failed) return ;
            	int alt205 = 2;
            	int LA205_0 = input.LA(1);
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{151}, true);

            	// The target block is entered only on token 151. Without it, the rule moves
            	// straight to the optional second list.
            	if ( (LA205_0 == 151) )
            	{
            	    alt205 = 1;
            	}
            	else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
            	switch (alt205) 
            	{
            	    case 1 :
            	        {
            	        	Match(input,151,FOLLOW_151_in_outputClause7324); if (failed) return ;
            	        	int alt202 = 2;
            	        	int LA202_0 = input.LA(1);
            	        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{UserVariable, Identifier}, true);

            	        	// The target is either an objectName or a UserVariable token. The
            	        	// MetaIdentifier comparison is tested first, so a token that satisfies
            	        	// both tests is parsed as objectName. Any other token is a syntax
            	        	// error that ends the rule.
            	        	if ( (LA202_0 == MetaIdentifier(1, new int[]{UserVariable})) )
            	        	{
            	        	    alt202 = 1;
            	        	}
            	        	else if ( (LA202_0 == UserVariable) )
            	        	{
            	        	    alt202 = 2;
            	        	}
            	        	else 
            	        	{
            	        	    NoViableAltException nvae_d202s0 = new NoViableAltException("", 205, 0, input);

            	        	    ConfirmLookAheadTokens(-1, false);
            	        	    ProcessSyntaxError(nvae_d202s0);
            	        	    return ;
            	        	}
            	        	switch (alt202) 
            	        	{
            	        	    case 1 :
            	        	        {
            	        	        	PushFollow(FOLLOW_objectName_in_outputClause7327);
            	        	        	objectName();
            	        	        	EmanateFollowTokens(-1, FOLLOW_objectName_in_outputClause7327);
            	        	        	followingStackPointer_--;
            	        	        	if (failed) return ;

            	        	        }
            	        	        break;
            	        	    case 2 :
            	        	        {
            	        	        	Match(input,UserVariable,FOLLOW_UserVariable_in_outputClause7331); if (failed) return ;

            	        	        }
            	        	        break;

            	        	}

            	        	int alt203 = 2;
            	        	int LA203_0 = input.LA(1);
            	        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);

            	        	// An identifier list after the target needs two tokens of proof: token
            	        	// 68, then a token equal to MetaIdentifier(2, ...) called with an
            	        	// empty set. If token 68 is followed by anything else, the list is
            	        	// skipped and the token stays unconsumed; in AntlRecover mode,
            	        	// ConfirmLookAheadTokens(1, true) is called.
            	        	if ( (LA203_0 == 68) )
            	        	{
            	        	    int LA203_1 = input.LA(2);
            	        	    EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{Identifier}, true);

            	        	    if ( (LA203_1 == MetaIdentifier(2, new int[0])) )
            	        	    {
            	        	        alt203 = 1;
            	        	    }
            	        	    else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(1, true);
            	        	}
            	        	else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
            	        	switch (alt203) 
            	        	{
            	        	    case 1 :
            	        	        {
            	        	        	PushFollow(FOLLOW_enclosedIdentifierList_in_outputClause7334);
            	        	        	enclosedIdentifierList();
            	        	        	EmanateFollowTokens(-1, FOLLOW_enclosedIdentifierList_in_outputClause7334);
            	        	        	followingStackPointer_--;
            	        	        	if (failed) return ;

            	        	        }
            	        	        break;

            	        	}

            	        }
            	        break;

            	}

            	int alt204 = 2;
            	int LA204_0 = input.LA(1);
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{243}, true);

            	// A second token 243 starts one more dmlSelectList. This check runs once, so the
            	// rule parses at most two lists.
            	if ( (LA204_0 == 243) )
            	{
            	    alt204 = 1;
            	}
            	else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
            	switch (alt204) 
            	{
            	    case 1 :
            	        {
            	        	Match(input,243,FOLLOW_243_in_outputClause7340); if (failed) return ;
            	        	PushFollow(FOLLOW_dmlSelectList_in_outputClause7342);
            	        	dmlSelectList();
            	        	EmanateFollowTokens(-1, FOLLOW_dmlSelectList_in_outputClause7342);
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
            Recover(input, re);
        }
        finally 
        {
            if ( backtracking == 0 && (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) synpredHelper.Clear(backtracking);
        }
        return ;
    }

    /// <summary>
    /// Parses token 146, a selectList and the dmlTableSourceFromClause. It then parses an optional
    /// whereClause on token 198 and an optional optionClause on token 219, in that fixed order.
    /// </summary>
    public void dmlTableSource()
    {

        try
        {
            {
            	Match(input,146,FOLLOW_146_in_dmlTableSource7355); if (failed) return ;
            	PushFollow(FOLLOW_selectList_in_dmlTableSource7357);
            	selectList();
            	EmanateFollowTokens(-1, FOLLOW_selectList_in_dmlTableSource7357);
            	followingStackPointer_--;
            	if (failed) return ;
            	PushFollow(FOLLOW_dmlTableSourceFromClause_in_dmlTableSource7359);
            	dmlTableSourceFromClause();
            	EmanateFollowTokens(-1, FOLLOW_dmlTableSourceFromClause_in_dmlTableSource7359);
            	followingStackPointer_--;
            	if (failed) return ;
            	int alt206 = 2;
            	int LA206_0 = input.LA(1);
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{198}, true);

            	// whereClause is checked before optionClause, so a token 198 that appears after
            	// the optionClause is left for the caller.
            	if ( (LA206_0 == 198) )
            	{
            	    alt206 = 1;
            	}
            	else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
            	switch (alt206) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(FOLLOW_whereClause_in_dmlTableSource7361);
            	        	whereClause();
            	        	EmanateFollowTokens(-1, FOLLOW_whereClause_in_dmlTableSource7361);
            	        	followingStackPointer_--;
            	        	if (failed) return ;

            	        }
            	        break;

            	}

            	int alt207 = 2;
            	int LA207_0 = input.LA(1);
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{219}, true);

            	if ( (LA207_0 == 219) )
            	{
            	    alt207 = 1;
            	}
            	else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
            	switch (alt207) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(FOLLOW_optionClause_in_dmlTableSource7364);
            	        	optionClause();
            	        	EmanateFollowTokens(-1, FOLLOW_optionClause_in_dmlTableSource7364);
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
            Recover(input, re);
        }
        finally 
        {
            if ( backtracking == 0 && (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) synpredHelper.Clear(backtracking);
        }
        return ;
    }

    public void dmlTableSourceFromClause()
    {

        try
        {
            {
            	// Both leading tokens are required. A mismatch on either ends the rule before any
            	// nested statement is tried.
            	Match(input,152,FOLLOW_152_in_dmlTableSourceFromClause7376); if (failed) return ;
            	Match(input,68,FOLLOW_68_in_dmlTableSourceFromClause7378); if (failed) return ;
            	// Token 240 selects insertStatement, 248 updateStatement and 247 deleteStatement.
            	// The three candidates are offered as suggestions first, and any other token ends
            	// the rule with a syntax error.
            	int alt208 = 3;
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{240, 247, 248}, true);
            	switch ( input.LA(1) )
            	{
            	case 240:
            		{
            	    alt208 = 1;
            	    }
            	    break;
            	case 248:
            		{
            	    alt208 = 2;
            	    }
            	    break;
            	case 247:
            		{
            	    alt208 = 3;
            	    }
            	    break;
            	default:
            	    NoViableAltException nvae_d208s0 = new NoViableAltException("", 211, 0, input);

            	    ConfirmLookAheadTokens(-1, false);
            	    ProcessSyntaxError(nvae_d208s0);
            	    return ;
            	}

            	// The chosen statement rule parses a complete nested statement, which must be
            	// followed directly by token 69.
            	switch (alt208) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(FOLLOW_insertStatement_in_dmlTableSourceFromClause7381);
            	        	insertStatement();
            	        	EmanateFollowTokens(-1, FOLLOW_insertStatement_in_dmlTableSourceFromClause7381);
            	        	followingStackPointer_--;
            	        	if (failed) return ;

            	        }
            	        break;
            	    case 2 :
            	        {
            	        	PushFollow(FOLLOW_updateStatement_in_dmlTableSourceFromClause7385);
            	        	updateStatement();
            	        	EmanateFollowTokens(-1, FOLLOW_updateStatement_in_dmlTableSourceFromClause7385);
            	        	followingStackPointer_--;
            	        	if (failed) return ;

            	        }
            	        break;
            	    case 3 :
            	        {
            	        	PushFollow(FOLLOW_deleteStatement_in_dmlTableSourceFromClause7389);
            	        	deleteStatement();
            	        	EmanateFollowTokens(-1, FOLLOW_deleteStatement_in_dmlTableSourceFromClause7389);
            	        	followingStackPointer_--;
            	        	if (failed) return ;

            	        }
            	        break;

            	}

            	Match(input,69,FOLLOW_69_in_dmlTableSourceFromClause7392); if (failed) return ;
            	// The alias is required: once token 69 matches, dmlAlias is always called, and
            	// only its own matching decides whether it fails.
            	PushFollow(FOLLOW_dmlAlias_in_dmlTableSourceFromClause7394);
            	dmlAlias();
            	EmanateFollowTokens(-1, FOLLOW_dmlAlias_in_dmlTableSourceFromClause7394);
            	followingStackPointer_--;
            	if (failed) return ;
            	int alt209 = 2;
            	int LA209_0 = input.LA(1);
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);

            	// A columnAliasList is tried whenever token 68 follows the alias. Unlike
            	// outputClause, no second-token check is made.
            	if ( (LA209_0 == 68) )
            	{
            	    alt209 = 1;
            	}
            	else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
            	switch (alt209) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(FOLLOW_columnAliasList_in_dmlTableSourceFromClause7396);
            	        	columnAliasList();
            	        	EmanateFollowTokens(-1, FOLLOW_columnAliasList_in_dmlTableSourceFromClause7396);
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
            Recover(input, re);
        }
        finally 
        {
            if ( backtracking == 0 && (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) synpredHelper.Clear(backtracking);
        }
        return ;
    }

    /// <summary>
    /// Parses one or more dmlSelect items separated by token 95. Example: item, 95, item, then some
    /// other token gives two items, and that last token is left for the caller.
    /// </summary>
    public void dmlSelectList()
    {

        try
        {
            {
            	PushFollow(FOLLOW_dmlSelect_in_dmlSelectList7408);
            	dmlSelect();
            	EmanateFollowTokens(-1, FOLLOW_dmlSelect_in_dmlSelectList7408);
            	followingStackPointer_--;
            	if (failed) return ;
            	// Each pass looks at one token. A failure inside an item returns at once, without
            	// reaching the loop exit.
            	do 
            	{
            	    int alt210 = 2;
            	    int LA210_0 = input.LA(1);
            	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);

            	    if ( (LA210_0 == 95) )
            	    {
            	        alt210 = 1;
            	    }
            	    else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);


            	    switch (alt210) 
            		{
            			case 1 :
            			    {
            			    	Match(input,95,FOLLOW_95_in_dmlSelectList7412); if (failed) return ;
            			    	PushFollow(FOLLOW_dmlSelect_in_dmlSelectList7414);
            			    	dmlSelect();
            			    	EmanateFollowTokens(-1, FOLLOW_dmlSelect_in_dmlSelectList7414);
            			    	followingStackPointer_--;
            			    	if (failed) return ;

            			    }
            			    break;

            			default:
            			    goto loop210;
            	    }
            	} while (true);

            	loop210:
            		;	// Stops C# compiler whinging that label 'loop210' has no statements


            }

        }

        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        finally 
        {
            if ( backtracking == 0 && (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) synpredHelper.Clear(backtracking);
        }
        return ;
    }

    /// <summary>
    /// Parses a column name followed by an optional dmlAlias. The alias is tried when the next
    /// token is 100 or equals MetaIdentifier(1, ...) called with token 100. The suggestions offered
    /// at this point are an identifier and token 100.
    /// </summary>
    public void dmlSelect()
    {

        try
        {
            {
            	PushFollow(FOLLOW_dmlSelectColumnName_in_dmlSelect7428);
            	dmlSelectColumnName();
            	EmanateFollowTokens(-1, FOLLOW_dmlSelectColumnName_in_dmlSelect7428);
            	followingStackPointer_--;
            	if (failed) return ;
            	int alt211 = 2;
            	int LA211_0 = input.LA(1);
            	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{Identifier, 100}, true);

            	if ( (LA211_0 == MetaIdentifier(1, new int[]{100}) || LA211_0 == 100) )
            	{
            	    alt211 = 1;
            	}
            	else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);
            	// Without a matching token the alias is skipped and no token is consumed, so the
            	// caller sees the next token, for example the separator 95 checked by
            	// dmlSelectList.
            	switch (alt211) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(FOLLOW_dmlAlias_in_dmlSelect7430);
            	        	dmlAlias();
            	        	EmanateFollowTokens(-1, FOLLOW_dmlAlias_in_dmlSelect7430);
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
            Recover(input, re);
        }
        finally 
        {
            if ( backtracking == 0 && (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) synpredHelper.Clear(backtracking);
        }
        return ;
    }

}
