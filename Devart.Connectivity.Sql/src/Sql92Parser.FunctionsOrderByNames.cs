/*
 * Turns tokens for function calls, ordering lists, OVER clauses, column parameters and qualified
 * names into SqlNode expressions or name strings, using one recursive-descent rule method per
 * construct. Each rule picks its branch by peeking at token types through input.LA. It calls other
 * rules between PushFollow and a decrement of followingStackPointer_, and returns early whenever
 * the shared failed flag is set. Nodes are built and clause items registered through Do only when
 * backtracking is zero, so speculative parses leave the tree untouched. coreFunctions relies on
 * coreFuncArgs, orderByClause on orderByItem, and nameWithDatabase on nameWithSchema.
 */
using System.Collections.Generic;
using Antlr.Runtime;

using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

#pragma warning disable 183,219


public partial class Sql92Parser : SqlParser {
    // $ANTLR start "aggregateFunctionsWithOver"
    public SqlNode aggregateFunctionsWithOver()
    {   
        // The result is only the parsed argument node. The leading function token is consumed but
        // never recorded, so every function token in the range 82 to 92 yields the same node
        // shape.
        SqlNode result = null;

        SqlNode exp = null;

        try 
    	{
            // The first token alone picks the branch. Types 82–83 take branch 1, which also allows
            // the token-48 argument form. Types 84–92 take branch 2, which accepts only
            // aggregateArgs.
            int alt51 = 2;
            int LA51_0 = input.LA(1);
            EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92 }, true);

            if ( ((LA51_0 >= 82 && LA51_0 <= 83)) )
            {
                alt51 = 1;
            }
            else if ( ((LA51_0 >= 84 && LA51_0 <= 92)) )
            {
                alt51 = 2;
            }
            else 
            {
                // Any other first token is reported through ProcessSyntaxError, and the method
                // then returns result, which is still null here, instead of reaching the catch
                // block.
                NoViableAltException nvae_d51s0 =
                    new NoViableAltException("", 51, 0, input);

                ConfirmLookAheadTokens( -1, false );
                ProcessSyntaxError(nvae_d51s0);
                return result;
            }
            switch (alt51) 
            {
                case 1 :
                    {
                        if ( (input.LA(1) >= 82 && input.LA(1) <= 83) ) 
                        {
                            // The set match consumes the function token directly. Clearing
                            // errorRecovery and failed afterwards marks the match as successful.
                            EmanateFollowTokens( 1, new BitSet(new ulong[]{ 0x0000000000000000UL, 0x0000000000000010UL }));
                            NextToken();
                            errorRecovery = false;failed = false;
                        }
                        else 
                        {
                            MismatchedSetException mse = new MismatchedSetException(null,input);
                            ProcessSyntaxError(mse);
                            return result;
                        }

                        // Token 68 must follow the function token. A mismatch sets failed and the
                        // method returns null.
                        Match(input,68,FOLLOW_68_in_aggregateFunctionsWithOver2566); if (failed) return result;
                        int alt50 = 2;
                        int LA50_0 = input.LA(1);
                        EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 48, 57, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 147, 171 }, true);

                        // Token 48 alone selects allColumnArg, and any token that can start an
                        // expression selects aggregateArgs. Example: 82 then 68 then 48 yields the
                        // aggregate node closed by allColumnArg.
                        if ( (LA50_0 == 48) )
                        {
                            alt50 = 1;
                        }
                        else if ( (LA50_0 == 6 || LA50_0 == 12 || (LA50_0 >= IntegerDecimalNumber && LA50_0 <= NationalString) || LA50_0 == 27 || LA50_0 == 30 || LA50_0 == ServerVariable || LA50_0 == MetaIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 48, 57, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 147, 171 }) || (LA50_0 >= 41 && LA50_0 <= 44) || LA50_0 == 57 || LA50_0 == 62 || (LA50_0 >= 66 && LA50_0 <= 68) || LA50_0 == 70 || LA50_0 == 75 || (LA50_0 >= 80 && LA50_0 <= 92) || LA50_0 == 147 || LA50_0 == 171) )
                        {
                            alt50 = 2;
                        }
                        else 
                        {
                            // This error path mirrors the one for alt51: report the error and
                            // return null.
                            NoViableAltException nvae_d50s0 =
                                new NoViableAltException("", 50, 0, input);

                            ConfirmLookAheadTokens( -1, false );
                            ProcessSyntaxError(nvae_d50s0);
                            return result;
                        }
                        switch (alt50) 
                        {
                            case 1 :
                                {
                                    // PushFollow and the decrement after the call must stay
                                    // paired. The decrement runs before the failed check, so an
                                    // early return still leaves the follow stack balanced.
                                    PushFollow(FOLLOW_allColumnArg_in_aggregateFunctionsWithOver2572);
                                    exp = allColumnArg();
                                    EmanateFollowTokens( -1, FOLLOW_allColumnArg_in_aggregateFunctionsWithOver2572);

                                    followingStackPointer_--;
                                    if (failed) return result;

                                }
                                break;
                            case 2 :
                                {
                                    PushFollow(FOLLOW_aggregateArgs_in_aggregateFunctionsWithOver2580);
                                    exp = aggregateArgs();
                                    EmanateFollowTokens( -1, FOLLOW_aggregateArgs_in_aggregateFunctionsWithOver2580);

                                    followingStackPointer_--;
                                    if (failed) return result;

                                }
                                break;

                        }


                        // Token 69 closes the argument list for both argument forms of branch 1.
                        Match(input,69,FOLLOW_69_in_aggregateFunctionsWithOver2583); if (failed) return result;

                    }
                    break;
                case 2 :
                    {
                        // Branch 2 has no allColumnArg alternative, so after token 68 the argument
                        // always goes to aggregateArgs.
                        if ( (input.LA(1) >= 84 && input.LA(1) <= 92) ) 
                        {
                            EmanateFollowTokens( 1, new BitSet(new ulong[]{ 0x0000000000000000UL, 0x0000000000000010UL }));
                            NextToken();
                            errorRecovery = false;failed = false;
                        }
                        else 
                        {
                            MismatchedSetException mse = new MismatchedSetException(null,input);
                            ProcessSyntaxError(mse);
                            return result;
                        }

                        Match(input,68,FOLLOW_68_in_aggregateFunctionsWithOver2626); if (failed) return result;
                        PushFollow(FOLLOW_aggregateArgs_in_aggregateFunctionsWithOver2632);
                        exp = aggregateArgs();
                        EmanateFollowTokens( -1, FOLLOW_aggregateArgs_in_aggregateFunctionsWithOver2632);

                        followingStackPointer_--;
                        if (failed) return result;
                        Match(input,69,FOLLOW_69_in_aggregateFunctionsWithOver2634); if (failed) return result;

                    }
                    break;
            }

            // Only a parse at backtracking depth zero publishes exp. During backtracking the
            // method returns null even when the input matched.
            if (backtracking == 0)
            {
                result = exp;
            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            // After recovery, result is still null, because it is assigned only after every match
            // has succeeded.
            Recover(input,e);
        }
        finally
        {
            // This cleanup runs on every exit path, early returns included, but only at depth zero
            // in AntlRecover mode.
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return result;
    }
    // $ANTLR end "aggregateFunctionsWithOver"

    // $ANTLR start "allColumnArg"
    public SqlNode allColumnArg()
    {   
        // Accepts exactly one token, 48, and turns it into a Column expression named "*", the
        // argument of the aggregate it closes. Any other token sets failed and gives null.
        SqlNode result = null;

        try 
    	{
            {
                Match(input,48,FOLLOW_48_in_allColumnArg2656); if (failed) return result;
                if ( backtracking == 0 )
                {
                    // The node is created only outside backtracking, so a speculative parse of
                    // this rule returns null.
                    result = Do<SqlNode>(ParserAction.CreateExpression, SqlNodeType.Column, "*");
                    Do(ParserAction.SetOperand, result); result = Do<SqlNode>(ParserAction.CloseExpression);
                }

            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return result;
    }
    // $ANTLR end "allColumnArg"

    // $ANTLR start "aggregateArgs"
    public SqlNode aggregateArgs()
    {   
        // Parses an optional duplication option followed by one expression, and returns that
        // expression's node.
        SqlNode result = null;

        // exp keeps its default of false when no duplication option is present.
        bool exp = default(bool);

        SqlNode exp2 = default(SqlNode);

        try 
    	{
            {
                int alt52 = 2;
                int LA52_0 = input.LA(1);
                EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { 57, 147 }, true);

                // Tokens 57 and 147 are the only starts of duplicationOption. Any other token
                // skips straight to the expression.
                if ( (LA52_0 == 57 || LA52_0 == 147) )
                {
                    alt52 = 1;
                }
                else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                    ConfirmLookAheadTokens( -1, true );

                switch (alt52) 
                {
                    case 1 :
                        {
                            PushFollow(FOLLOW_duplicationOption_in_aggregateArgs2680);
                            // The option's bool is held until the expression is parsed, because
                            // the flag can only be set on the node the expression rule returns.
                            exp = duplicationOption();
                            EmanateFollowTokens( -1, FOLLOW_duplicationOption_in_aggregateArgs2680);

                            followingStackPointer_--;
                            if (failed) return result;

                        }
                        break;

                }


                PushFollow(FOLLOW_expression_in_aggregateArgs2690);
                exp2 = expression();
                EmanateFollowTokens( -1, FOLLOW_expression_in_aggregateArgs2690);

                followingStackPointer_--;
                if (failed) return result;
                if ( backtracking == 0 )
                {
                    // IsDistinct is written for every SqlAggregateFunction result, so an absent
                    // option sets it to false. Other node types drop the option entirely. Example:
                    // an option returning true followed by an aggregate sets IsDistinct to true,
                    // but followed by a column it is ignored.
                    if (exp2 is SqlAggregateFunction)
                       ((SqlAggregateFunction)exp2).IsDistinct = exp;
                    result = exp2;
                }

            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return result;
    }
    // $ANTLR end "aggregateArgs"

    // $ANTLR start "coreFunctions"
    public SqlNode coreFunctions()
    {   
        // Reads a name through objectName, token 68, an argument list through coreFuncArgs and
        // token 69, in that order. It then builds a CoreFunction node from the name and the list.
        SqlNode result = null;

        string objectName11 = default(string);

        System.Collections.Generic.List<SqlNode> coreFuncArgs12 = default(System.Collections.Generic.List<SqlNode>);

        try 
    	{
            {
                PushFollow(FOLLOW_objectName_in_coreFunctions2723);
                objectName11 = objectName();
                EmanateFollowTokens( -1, FOLLOW_objectName_in_coreFunctions2723);

                followingStackPointer_--;
                if (failed) return result;
                Match(input,68,FOLLOW_68_in_coreFunctions2725); if (failed) return result;
                PushFollow(FOLLOW_coreFuncArgs_in_coreFunctions2731);
                coreFuncArgs12 = coreFuncArgs();
                EmanateFollowTokens( -1, FOLLOW_coreFuncArgs_in_coreFunctions2731);

                followingStackPointer_--;
                if (failed) return result;
                Match(input,69,FOLLOW_69_in_coreFunctions2733); if (failed) return result;
                if ( backtracking == 0 )
                {
                    // The name and list are passed on as returned. For a call with no arguments
                    // the list is empty, not null.
                    result = Do<SqlNode>(ParserAction.CreateExpression, SqlNodeType.CoreFunction, objectName11, coreFuncArgs12);
                }

            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return result;
    }
    // $ANTLR end "coreFunctions"

    // $ANTLR start "coreFuncArgs"
    public System.Collections.Generic.List<SqlNode> coreFuncArgs()
    {   
        // Collects zero or more argument expressions, separated by token 95, into a list created
        // by this call.
        System.Collections.Generic.List<SqlNode> result = null;

        SqlNode exp = default(SqlNode);


        // args exists before parsing starts, so an argument-free call still returns an empty list
        // at depth zero.
        var args = new System.Collections.Generic.List<SqlNode>();

        try 
    	{
            {
                int alt53 = 2;
                int LA53_0 = input.LA(1);
                EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, true);

                // The first expression is optional. It is parsed only when the next token can
                // start an expression; otherwise control goes straight to the separator loop.
                if ( (LA53_0 == 6 || LA53_0 == 12 || (LA53_0 >= IntegerDecimalNumber && LA53_0 <= NationalString) || LA53_0 == 27 || LA53_0 == 30 || LA53_0 == ServerVariable || LA53_0 == MetaIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }) || (LA53_0 >= 41 && LA53_0 <= 44) || LA53_0 == 62 || (LA53_0 >= 66 && LA53_0 <= 68) || LA53_0 == 70 || LA53_0 == 75 || (LA53_0 >= 80 && LA53_0 <= 92) || LA53_0 == 171) )
                {
                    alt53 = 1;
                }
                else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                    ConfirmLookAheadTokens( -1, true );

                switch (alt53) 
                {
                    case 1 :
                        {
                            if ( backtracking == 0 )
                            {
                                // Each argument is bracketed by StartExpression and
                                // CloseExpression calls tagged "nested", both made only at depth
                                // zero. The close call follows the Add, so the node is in the list
                                // before its scope ends.
                                Do(ParserAction.StartExpression, "nested");
                            }
                            PushFollow(FOLLOW_expression_in_coreFuncArgs2792);
                            exp = expression();
                            EmanateFollowTokens( -1, FOLLOW_expression_in_coreFuncArgs2792);

                            followingStackPointer_--;
                            if (failed) return result;
                            if ( backtracking == 0 )
                            {
                                args.Add(exp); Do(ParserAction.CloseExpression, "nested");
                            }

                        }
                        break;

                }

                // Loops while token 95 follows, parsing one more argument per separator. Example:
                // a 95 b 95 c gives a list of three nodes in source order.
                while (true) 
                {
                    int alt54 = 2;
                    int LA54_0 = input.LA(1);
                    EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { 95 }, true);

                    if ( (LA54_0 == 95) )
                    {
                        alt54 = 1;
                    }
                    else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                        ConfirmLookAheadTokens( -1, true );

                    if (alt54 != 1)
                        break;

                    Match(input,95,FOLLOW_95_in_coreFuncArgs2809); if (failed) return result;
                    if ( backtracking == 0 )
                    {
                        Do(ParserAction.StartExpression, "nested");
                    }
                    PushFollow(FOLLOW_expression_in_coreFuncArgs2817);
                    exp = expression();
                    EmanateFollowTokens( -1, FOLLOW_expression_in_coreFuncArgs2817);

                    followingStackPointer_--;
                    // A failure in a later argument returns null, so arguments already collected
                    // are discarded along with the list.
                    if (failed) return result;
                    if ( backtracking == 0 )
                    {
                        args.Add(exp); Do(ParserAction.CloseExpression, "nested");
                    }
                }

                if ( backtracking == 0 )
                {
                    // The list is published only at depth zero. Speculative parses return null
                    // even on success.
                    result = args;
                }

            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return result;
    }
    // $ANTLR end "coreFuncArgs"

    // $ANTLR start "orderByClause"
    public void orderByClause()
    {   
        // Requires token 93 then token 94, then one or more items separated by token 95. Each item
        // is registered through SetClauseExpression as soon as it parses, so items arrive in
        // source order. If a later item fails, earlier ones stay registered.
        SqlNode orderByItem13 = default(SqlNode);

        try 
    	{
            {
                Match(input,93,FOLLOW_93_in_orderByClause2834); if (failed) return ;
                Match(input,94,FOLLOW_94_in_orderByClause2836); if (failed) return ;
                PushFollow(FOLLOW_orderByItem_in_orderByClause2842);
                orderByItem13 = orderByItem();
                EmanateFollowTokens( -1, FOLLOW_orderByItem_in_orderByClause2842);

                followingStackPointer_--;
                if (failed) return ;
                if ( backtracking == 0 )
                {
                    Do(ParserAction.SetClauseExpression, StmtClauseType.OrderByClause, orderByItem13);
                }
                // orderByItem13 is reused for each item, so only the registration calls keep
                // earlier values.
                while (true) 
                {
                    int alt55 = 2;
                    int LA55_0 = input.LA(1);
                    EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { 95 }, true);

                    if ( (LA55_0 == 95) )
                    {
                        alt55 = 1;
                    }
                    else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                        ConfirmLookAheadTokens( -1, true );

                    if (alt55 != 1)
                        break;

                    // Each token 95 must be followed by another item. A trailing separator fails
                    // inside orderByItem.
                    Match(input,95,FOLLOW_95_in_orderByClause2856); if (failed) return ;
                    PushFollow(FOLLOW_orderByItem_in_orderByClause2862);
                    orderByItem13 = orderByItem();
                    EmanateFollowTokens( -1, FOLLOW_orderByItem_in_orderByClause2862);

                    followingStackPointer_--;
                    if (failed) return ;
                    if ( backtracking == 0 )
                    {
                        Do(ParserAction.SetClauseExpression, StmtClauseType.OrderByClause, orderByItem13);
                    }
                }


            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return ;
    }
    // $ANTLR end "orderByClause"

    // $ANTLR start "orderByItem"
    public SqlNode orderByItem()
    {   
        SqlNode result = null;

        // desc is set only when token 97 is matched. Only its presence matters, not its text.
        IToken desc = null;
        SqlNode exp = default(SqlNode);

        try 
    	{
            {
                // The sort key is parsed by expressionBase, not by expression.
                PushFollow(FOLLOW_expressionBase_in_orderByItem2897);
                exp = expressionBase();
                EmanateFollowTokens( -1, FOLLOW_expressionBase_in_orderByItem2897);

                followingStackPointer_--;
                if (failed) return result;
                // alt56 starts at 3, meaning no direction token. Tokens 96 and 97 select the
                // explicit alternatives.
                int alt56 = 3;
                int LA56_0 = input.LA(1);
                EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { 96, 97 }, true);

                if ( (LA56_0 == 96) )
                {
                    alt56 = 1;
                }
                else if ( (LA56_0 == 97) )
                {
                    alt56 = 2;
                }
                else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                    ConfirmLookAheadTokens( -1, true );

                switch (alt56) 
                {
                    case 1 :
                        {
                            // Token 96 is consumed but leaves desc null, giving the same item as
                            // having no direction token.
                            Match(input,96,FOLLOW_96_in_orderByItem2900); if (failed) return result;

                        }
                        break;
                    case 2 :
                        {
                            // LT(1) captures the token before Match consumes it. desc is later
                            // only tested for null.
                            desc = input.LT(1);
                            Match(input,97,FOLLOW_97_in_orderByItem2907); if (failed) return result;

                        }
                        break;

                }

                if ( backtracking == 0 )
                {
                    // Example: an expression followed by 97 passes "desc", while one followed by
                    // 96 or by nothing passes null.
                    result = Do<SqlNode>(ParserAction.CreateClauseItem, StmtClauseType.OrderByClause, exp, desc != null ? "desc" : null);
                }

            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return result;
    }
    // $ANTLR end "orderByItem"

    // $ANTLR start "aggregateOverClause"
    public void aggregateOverClause()
    {   
        // Checks the sequence 98, 68, an optional 99 94 expression list, then 69. It builds no
        // node and discards the expression list's result.
        try 
    	{
            {
                Match(input,98,FOLLOW_98_in_aggregateOverClause2920); if (failed) return ;
                Match(input,68,FOLLOW_68_in_aggregateOverClause2922); if (failed) return ;
                int alt57 = 2;
                int LA57_0 = input.LA(1);
                EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { 99 }, true);

                // Token 99 alone decides whether the optional list part is present.
                if ( (LA57_0 == 99) )
                {
                    alt57 = 1;
                }
                else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                    ConfirmLookAheadTokens( -1, true );

                switch (alt57) 
                {
                    case 1 :
                        {
                            // Tokens 99 and 94 must appear together. 99 without 94 sets failed and
                            // returns.
                            Match(input,99,FOLLOW_99_in_aggregateOverClause2925); if (failed) return ;
                            Match(input,94,FOLLOW_94_in_aggregateOverClause2927); if (failed) return ;
                            PushFollow(FOLLOW_expressionList_in_aggregateOverClause2929);
                            expressionList();
                            EmanateFollowTokens( -1, FOLLOW_expressionList_in_aggregateOverClause2929);

                            followingStackPointer_--;
                            if (failed) return ;

                        }
                        break;

                }

                // Token 69 is required in both cases, so 98 68 69 is the shortest accepted form.
                Match(input,69,FOLLOW_69_in_aggregateOverClause2933); if (failed) return ;

            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return ;
    }
    // $ANTLR end "aggregateOverClause"

    // $ANTLR start "columnParameter"
    public void columnParameter()
    {   
        // Chooses among objectName, enclosedObjectNameList and allColumnsItem by looking up to
        // three tokens ahead. Whatever the chosen rule returns is discarded.
        try 
    	{
            // alt58 defaults to 3, but every path below either sets it or returns.
            int alt58 = 3;
            EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { Identifier, 48, 68 }, true);
            // CheckIdentifier classifies the first token. Return values 34, 68 and 48 select the
            // cases below, and any other value is a syntax error.
            switch ( CheckIdentifier(1, new[]{ 48, 68 }, new[]{ Identifier }) ) 
            {
                case 34:
                {
                    // For case 34 the second token decides. Token 71 needs a third token, end of
                    // input (-1) means a bare name for objectName, and anything else is rejected.
                    int LA58_1 = input.LA(2);

                    EmanateFollowTokens( 1, suppressEmanateTokens ? null : new int[] { 71 }, true);
                    if ( (LA58_1 == 71) )
                    {
                        int LA58_4 = input.LA(3);

                        EmanateFollowTokens( 2, suppressEmanateTokens ? null : new int[] { Identifier, 48 }, true);
                        // After the 71, token 48 selects allColumnsItem and a token matching
                        // MetaIdentifier selects objectName. Example: a first token classed 34,
                        // then 71, then 48 goes to allColumnsItem.
                        if ( (LA58_4 == 48) )
                        {
                            alt58 = 3;
                        }
                        else if ( (LA58_4 == MetaIdentifier(3, new int[] { 48 })) )
                        {
                            alt58 = 1;
                        }
                        else 
                        {
                            NoViableAltException nvae_d58s4 =
                                new NoViableAltException("", 58, 4, input);

                            ConfirmLookAheadTokens( 2, false );
                            ProcessSyntaxError(nvae_d58s4);
                            return ;
                        }
                    }
                    else if ( (LA58_1 == -1) )
                    {
                        // A lone first token at end of input is treated as a complete object name.
                        alt58 = 1;
                    }
                    else 
                    {
                        NoViableAltException nvae_d58s1 =
                            new NoViableAltException("", 58, 1, input);

                        ConfirmLookAheadTokens( 1, false );
                        ProcessSyntaxError(nvae_d58s1);
                        return ;
                    }
                    break;
                }

                case 68:
                {
                    // Token 68 leads to enclosedObjectNameList without further lookahead.
                    alt58 = 2;
                    break;
                }

                case 48:
                {
                    alt58 = 3;
                    break;
                }
                default:
                {
                    NoViableAltException nvae_d58s0 =
                        new NoViableAltException("", 58, 0, input);

                    ConfirmLookAheadTokens( -1, false );
                    ProcessSyntaxError(nvae_d58s0);
                    return ;
                }
            }
            switch (alt58) 
            {
                case 1 :
                    {
                        PushFollow(FOLLOW_objectName_in_columnParameter2944);
                        objectName();
                        EmanateFollowTokens( -1, FOLLOW_objectName_in_columnParameter2944);

                        followingStackPointer_--;
                        if (failed) return ;

                    }
                    break;
                case 2 :
                    {
                        PushFollow(FOLLOW_enclosedObjectNameList_in_columnParameter2949);
                        enclosedObjectNameList();
                        EmanateFollowTokens( -1, FOLLOW_enclosedObjectNameList_in_columnParameter2949);

                        followingStackPointer_--;
                        if (failed) return ;

                    }
                    break;
                case 3 :
                    {
                        PushFollow(FOLLOW_allColumnsItem_in_columnParameter2954);
                        allColumnsItem();
                        EmanateFollowTokens( -1, FOLLOW_allColumnsItem_in_columnParameter2954);

                        followingStackPointer_--;
                        if (failed) return ;

                    }
                    break;

            }
        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return ;
    }
    // $ANTLR end "columnParameter"

    // $ANTLR start "nameWithSchema"
    public string nameWithSchema()
    {   
        // Returns an optional qualifier from objectNamePart followed by a required Identifier,
        // joined into one string.
        string result = null;

        string exp = default(string);

        try 
    	{
            {
                int alt59 = 2;
                int LA59_0 = input.LA(1);
                EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { Identifier }, true);

                // The qualifier is parsed only when the first token matches MetaIdentifier and the
                // second is 71. Otherwise alt59 stays 2 and the Identifier is matched directly.
                if ( (LA59_0 == MetaIdentifier(1, new int[0])) )
                {
                    int LA59_1 = input.LA(2);

                    EmanateFollowTokens( 1, suppressEmanateTokens ? null : new int[] { 71 }, true);
                    if ( (LA59_1 == 71) )
                    {
                        alt59 = 1;
                    }
                    else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                        ConfirmLookAheadTokens( 1, true );
                }
                else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                    ConfirmLookAheadTokens( -1, true );

                switch (alt59) 
                {
                    case 1 :
                        {
                            PushFollow(FOLLOW_objectNamePart_in_nameWithSchema2983);
                            exp = objectNamePart();
                            EmanateFollowTokens( -1, FOLLOW_objectNamePart_in_nameWithSchema2983);

                            followingStackPointer_--;
                            if (failed) return result;

                        }
                        break;

                }

                // The Identifier is mandatory. A qualifier with no following Identifier sets
                // failed and returns null.
                Match(input,Identifier,FOLLOW_Identifier_in_nameWithSchema2986); if (failed) return result;
                if ( backtracking == 0 )
                {
                    // exp is null when no qualifier was parsed, and C# string concatenation treats
                    // null as empty, so the result is then just TT(-1).
                    result = exp + TT(-1);
                }

            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return result;
    }
    // $ANTLR end "nameWithSchema"

    // $ANTLR start "nameWithDatabase"
    public string nameWithDatabase()
    {   
        // Returns an optional leading objectNamePart followed by the string from nameWithSchema,
        // concatenated.
        string result = null;

        string exp = default(string);

        string tmp = default(string);

        try 
    	{
            {
                int alt60 = 2;
                int LA60_0 = input.LA(1);
                EmanateFollowTokens( -1, suppressEmanateTokens ? null : new int[] { Identifier }, true);

                // Two tokens of lookahead, a MetaIdentifier match followed by 71, only qualify the
                // input for the extra leading part. The speculative predicate synpred149 makes the
                // final choice.
                if ( (LA60_0 == MetaIdentifier(1, new int[0])) )
                {
                    int LA60_1 = input.LA(2);

                    EmanateFollowTokens( 1, suppressEmanateTokens ? null : new int[] { 71 }, true);
                    if ( (LA60_1 == 71) )
                    {
                        int LA60_3 = input.LA(3);

                        // If synpred149 fails in AntlRecover mode, the most successful predicates
                        // recorded at the next backtracking depth go to ExecuteSynpredActions. In
                        // other modes alt60 simply stays 2.
                        if ( (synpred149()) )
                        {
                            alt60 = 1;
                        }
                        else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) )
                            ExecuteSynpredActions( synpredHelper.GetMostSuccessfulPredicates( backtracking + 1 ) );
                    }
                    else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                        ConfirmLookAheadTokens( 1, true );
                }
                else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover )
                    ConfirmLookAheadTokens( -1, true );

                switch (alt60) 
                {
                    case 1 :
                        {
                            PushFollow(FOLLOW_objectNamePart_in_nameWithDatabase3011);
                            exp = objectNamePart();
                            EmanateFollowTokens( -1, FOLLOW_objectNamePart_in_nameWithDatabase3011);

                            followingStackPointer_--;
                            if (failed) return result;

                        }
                        break;

                }

                // nameWithSchema is always called and may take its own qualifier. So one leading
                // part can come from here and one from inside nameWithSchema, before the final
                // Identifier.
                PushFollow(FOLLOW_nameWithSchema_in_nameWithDatabase3018);
                tmp = nameWithSchema();
                EmanateFollowTokens( -1, FOLLOW_nameWithSchema_in_nameWithDatabase3018);

                followingStackPointer_--;
                if (failed) return result;
                if ( backtracking == 0 )
                {
                    // Example: with no leading part exp is null, so the result equals tmp. With
                    // one, the leading part's string is prefixed to tmp.
                    result = exp + tmp; 
                }

            }

        }
        catch (RecognitionException e)
        {
            // report error, recover and bail out
            ReportError(e);
            Recover(input,e);
        }
        finally
        {
            if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) {synpredHelper.Clear(backtracking);}
        }
        return result;
    }
    // $ANTLR end "nameWithDatabase"
}
