/*
 * Recognises the UPDATE body, CALL statements with a parenthesised argument list, a few fixed
 * token shapes, and the lookahead fragments that decisions elsewhere use. Every rule repeats one
 * step: push a follow set, call the sub-rule, report follow tokens, pop the follow stack, and
 * return at once if failed is set. Tree-building goes through Do and runs only when backtracking
 * is zero, so a trial parse leaves no nodes behind. Each synpredN method raises backtracking,
 * marks the input, runs its fragment, rewinds, and returns whether the fragment matched. Each rule
 * reports and recovers from its own recognition errors, and its finally block clears synpredHelper
 * state at top level in AntlRecover mode.
 */
using System;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

public partial class Sql92Parser : SqlParser
{
    /// <summary>
    /// Parses the UPDATE body in a fixed order: an optional enclosedTopClause, then dmlTarget, then
    /// setClause, then an optional whereClause. Only the target is turned into a clause here,
    /// because the sub-rules build their own parts. For input shaped as target, 249 assignments,
    /// 198 condition, the first branch is skipped because the first token is not 242, and the last
    /// branch runs because 198 follows the assignments.
    /// </summary>
    public void dmlUpdateStatement()
    {
        // Holds the name that dmlTarget returns. It is read only after failed has been checked, so
        // a failed target never reaches the clause actions.
        string targetName = null;
        try
        {
            {
                // alt52 starts at 2, the skip choice. The switch below has no case 2, so
                // enclosedTopClause is entered only when token 242 is first in the lookahead.
                int alt52 = 2;
                {
                    int LA52_0 = input.LA(1);
                    {
                        // Announces 242 as an acceptable next token before the decision. When
                        // suppressEmanateTokens is set, null is passed instead and no array is
                        // built.
                        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 242 }, true);
                        // When the token is not 242 and recovery mode is AntlRecover,
                        // ConfirmLookAheadTokens is told that the optional branch was passed over.
                        if ((LA52_0 == 242))
                        {
                            alt52 = 1;
                        }
                        else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
                    }
                }
                switch (alt52)
                {
                    case 1:
                        {
                            {
                                // The follow set is pushed before the sub-rule call and popped by
                                // decrementing followingStackPointer_ after it, so the stack is
                                // back at its earlier depth on every path that continues.
                                PushFollow(FOLLOW_enclosedTopClause_in_dmlUpdateStatement7771);
                                enclosedTopClause();
                                EmanateFollowTokens(-1, FOLLOW_enclosedTopClause_in_dmlUpdateStatement7771);
                                followingStackPointer_--;
                                // A failed sub-rule sets failed. Returning here stops the
                                // statement at that point, so none of the later clauses are parsed
                                // or built.
                                if (failed)
                                    return;
                            }
                            break;
                        }
                }
                PushFollow(FOLLOW_dmlTarget_in_dmlUpdateStatement7788);
                targetName = dmlTarget();
                EmanateFollowTokens(-1, FOLLOW_dmlTarget_in_dmlUpdateStatement7788);
                followingStackPointer_--;
                if (failed)
                    return;
                // The backtracking == 0 guard means a trial pass through this rule creates no
                // clause. At depth zero, the target name becomes a DmlTargetClause item, and that
                // item is then set as the clause's expression.
                if (backtracking == 0)
                {
                    SqlNode targetItemExpr = Do<SqlNode>(ParserAction.CreateClauseItem, new object[] { StmtClauseType.DmlTargetClause, targetName });
                    // Both actions are keyed by the same StmtClauseType, so the item is attached
                    // to the clause it was created for.
                    Do(ParserAction.SetClauseExpression, new object[] { StmtClauseType.DmlTargetClause, targetItemExpr
        });
                }
                // The set clause is required. It is parsed only after the target clause has been
                // recorded.
                PushFollow(FOLLOW_setClause_in_dmlUpdateStatement7821);
                setClause();
                EmanateFollowTokens(-1, FOLLOW_setClause_in_dmlUpdateStatement7821);
                followingStackPointer_--;
                if (failed)
                    return;
                // This uses the same optional-branch pattern as the top clause. Only token 198
                // right after the assignments enters whereClause, and any other token leaves the
                // statement without one.
                int alt53 = 2;
                {
                    int LA53_0 = input.LA(1);
                    {
                        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 198 }, true);
                        if ((LA53_0 == 198))
                        {
                            alt53 = 1;
                        }
                        else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
                    }
                }
                switch (alt53)
                {
                    case 1:
                        {
                            {
                                PushFollow(FOLLOW_whereClause_in_dmlUpdateStatement7823);
                                whereClause();
                                EmanateFollowTokens(-1, FOLLOW_whereClause_in_dmlUpdateStatement7823);
                                followingStackPointer_--;
                                if (failed)
                                    return;
                            }
                            break;
                        }
                }
            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            // Outside backtracking, a recognition error from any step lands here. It is reported,
            // then Recover moves the input on so that parsing can continue after this rule.
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            // Runs on every exit, including the early returns. At top level in AntlRecover mode,
            // it clears the predicate state that synpredHelper keeps for depth zero.
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }

    // $ANTLR end "dmlUpdateStatement"

    // $ANTLR start "setClause"
    public void setClause()
    {
        // Parses token 249, one setExpression, and then any number of further setExpression calls,
        // each preceded by token 95. For 249 a 45 1 95 b 45 2, the loop body runs once and stops
        // when the next token is not 95, which gives two assignments.
        try
        {
            {
                Match(input, 249, FOLLOW_249_in_setClause7835);
                if (failed)
                    return;
                PushFollow(FOLLOW_setExpression_in_setClause7837);
                setExpression();
                EmanateFollowTokens(-1, FOLLOW_setExpression_in_setClause7837);
                followingStackPointer_--;
                if (failed)
                    return;
                // loop54 is cleared only in the default case, that is, when the next token is not
                // 95.
                bool loop54 = true;
                while (loop54)
                {
                    int alt54 = 2;
                    {
                        int LA54_0 = input.LA(1);
                        {
                            // Token 95 is the only token that continues the list. It is announced
                            // as a possible next token before each check.
                            EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 95 }, true);
                            if ((LA54_0 == 95))
                            {
                                alt54 = 1;
                            }
                            else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
                        }
                    }
                    switch (alt54)
                    {
                        case 1:
                            {
                                {
                                    // The separator is matched before the next assignment, and a
                                    // failure in either step ends the whole clause.
                                    Match(input, 95, FOLLOW_95_in_setClause7840);
                                    if (failed)
                                        return;
                                    PushFollow(FOLLOW_setExpression_in_setClause7842);
                                    setExpression();
                                    EmanateFollowTokens(-1, FOLLOW_setExpression_in_setClause7842);
                                    followingStackPointer_--;
                                    if (failed)
                                        return;
                                }
                                break;
                            }
                        default:
                            loop54 = false;
                            break;
                    }

                }

            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }

    // $ANTLR end "setClause"

    // $ANTLR start "setExpression"
    public void setExpression()
    {
        // Delegates to setColumnValue under its own follow set and adds no tokens or actions of
        // its own.
        try
        {
            {
                PushFollow(FOLLOW_setColumnValue_in_setExpression7855);
                setColumnValue();
                EmanateFollowTokens(-1, FOLLOW_setColumnValue_in_setExpression7855);
                followingStackPointer_--;
                if (failed)
                    return;
            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }

    // $ANTLR end "setExpression"

    // $ANTLR start "expressionAssignment"
    public void expressionAssignment()
    {
        // Parses an assignmentOperator followed by an expressionBase. Both results are discarded
        // and no Do action runs, so this rule builds no nodes itself.
        try
        {
            {
                PushFollow(FOLLOW_assignmentOperator_in_expressionAssignment7873);
                assignmentOperator();
                EmanateFollowTokens(-1, FOLLOW_assignmentOperator_in_expressionAssignment7873);
                followingStackPointer_--;
                if (failed)
                    return;
                PushFollow(FOLLOW_expressionBase_in_expressionAssignment7875);
                expressionBase();
                EmanateFollowTokens(-1, FOLLOW_expressionBase_in_expressionAssignment7875);
                followingStackPointer_--;
                if (failed)
                    return;
            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }
    // $ANTLR end "expressionAssignment"

    // $ANTLR start "setColumnValue"
    public void setColumnValue()
    {
        // columnName and valueExpr carry the results of objectName and expression into the
        // actions. Each is read only after failed has been checked.
        string columnName = null;
        SqlNode valueExpr = null;
        try
        {
            {
                PushFollow(FOLLOW_objectName_in_setColumnValue7892);
                columnName = objectName();
                EmanateFollowTokens(-1, FOLLOW_objectName_in_setColumnValue7892);
                followingStackPointer_--;
                if (failed)
                    return;
                // The column name is wrapped in three steps: a Column expression, then a
                // SetFieldClause item, then that item set as the clause's expression. This happens
                // before token 45 and the value are parsed, so the field item is already recorded
                // when the value is read.
                if (backtracking == 0)
                {
                    SqlNode columnNode = Do<SqlNode>(ParserAction.CreateExpression, new object[] { SqlNodeType.Column, columnName });
                    SqlNode columnItemExpr = Do<SqlNode>(ParserAction.CreateClauseItem, new object[] { StmtClauseType.SetFieldClause, columnNode });
                    Do<SqlNode>(ParserAction.SetClauseExpression, new object[] { StmtClauseType.SetFieldClause, columnItemExpr
                    });
                }
                // Token 45 must sit between the column and the value. In the setClause example a
                // 45 1, it is the token between a and 1.
                Match(input, 45, FOLLOW_45_in_setColumnValue7915);
                if (failed)
                    return;
                PushFollow(FOLLOW_expression_in_setColumnValue7930);
                valueExpr = expression();
                EmanateFollowTokens(-1, FOLLOW_expression_in_setColumnValue7930);
                followingStackPointer_--;
                if (failed)
                    return;
                // The value expression becomes a SetValueClause item through the same two steps as
                // the field. Each assignment therefore adds one field item followed by one value
                // item.
                if (backtracking == 0)
                {
                    SqlNode valueItemExpr = Do<SqlNode>(ParserAction.CreateClauseItem, new object[] { StmtClauseType.SetValueClause, valueExpr });
                    Do<SqlNode>(ParserAction.SetClauseExpression, new object[] { StmtClauseType.SetValueClause, valueItemExpr
                    });
                }
            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }

    // $ANTLR end "setColumnValue"

    // $ANTLR start "columnWriting"
    public void columnWriting()
    {
        // Matches a fixed shape: 250, 68, expression, 95, expressionBase, 95, expressionBase, 69.
        // All three operand results are discarded and no actions run.
        try
        {
            {
                Match(input, 250, FOLLOW_250_in_columnWriting7953);
                if (failed)
                    return;
                Match(input, 68, FOLLOW_68_in_columnWriting7955);
                if (failed)
                    return;
                PushFollow(FOLLOW_expression_in_columnWriting7957);
                expression();
                EmanateFollowTokens(-1, FOLLOW_expression_in_columnWriting7957);
                followingStackPointer_--;
                if (failed)
                    return;
                // Exactly two more operands follow, each after token 95. A missing operand fails
                // at its separator or operand, and an extra one fails at the closing Match on 69.
                Match(input, 95, FOLLOW_95_in_columnWriting7959);
                if (failed)
                    return;
                PushFollow(FOLLOW_expressionBase_in_columnWriting7961);
                expressionBase();
                EmanateFollowTokens(-1, FOLLOW_expressionBase_in_columnWriting7961);
                followingStackPointer_--;
                if (failed)
                    return;
                Match(input, 95, FOLLOW_95_in_columnWriting7963);
                if (failed)
                    return;
                PushFollow(FOLLOW_expressionBase_in_columnWriting7965);
                expressionBase();
                EmanateFollowTokens(-1, FOLLOW_expressionBase_in_columnWriting7965);
                followingStackPointer_--;
                if (failed)
                    return;
                Match(input, 69, FOLLOW_69_in_columnWriting7967);
                if (failed)
                    return;
            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }

    // $ANTLR end "columnWriting"

    // $ANTLR start "unusedTokens"
    public void unusedTokens()
    {
        // Accepts one token whose type lies in the range 251 to 254 inclusive and builds nothing
        // from it. For token 253 the range test passes and the token is consumed. For token 250
        // the else branch reports a mismatched-set error.
        try
        {
            {
                if (input.LA(1) >= 251 && input.LA(1) <= 254)
                {
                    // An empty BitSet is reported as the follow set for position 1 before the
                    // token is consumed.
                    EmanateFollowTokens(1, new Antlr.Runtime.BitSet(new ulong[0]));
                    // After the token is consumed, errorRecovery and failed are both reset, so a
                    // successful match clears any earlier error state.
                    NextToken();
                    errorRecovery = false;
                    failed = false;
                }
                else
                {
                    // The mismatch is passed to ProcessSyntaxError rather than thrown, so the
                    // catch below does not see it, and the rule returns without consuming a token.
                    Antlr.Runtime.MismatchedSetException mse = new Antlr.Runtime.MismatchedSetException(null, input);
                    ProcessSyntaxError(mse);
                    return;
                }
            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }

    // $ANTLR end "unusedTokens"

    // $ANTLR start "callStatement"
    public void callStatement()
    {
        // Holds the procedure name returned by objectName. It is used only after failed has been
        // checked.
        string targetName = null;
        // BeginStatement for StmtType.Call runs before the try block, so it is issued even when
        // token 101 does not match. EndStatement is issued only after procArgsClause succeeds.
        if (backtracking == 0) Do(ParserAction.BeginStatement, new object[] { StmtType.Call
    });
        try
        {
            {
                // Token 101 must open the call. The name that follows is recorded as a
                // DmlTargetClause, the same clause type that the update target uses.
                Match(input, 101, FOLLOW_101_in_callStatement8023);
                if (failed)
                    return;
                {
                    PushFollow(FOLLOW_objectName_in_callStatement8036);
                    targetName = objectName();
                    EmanateFollowTokens(-1, FOLLOW_objectName_in_callStatement8036);
                    followingStackPointer_--;
                    if (failed)
                        return;
                    if (backtracking == 0)
                    {
                        SqlNode targetItemExpr = Do<SqlNode>(ParserAction.CreateClauseItem, new object[] { StmtClauseType.DmlTargetClause, targetName });
                        Do(ParserAction.SetClauseExpression, new object[] { StmtClauseType.DmlTargetClause, targetItemExpr
            });
                    }
                }
                PushFollow(FOLLOW_procArgsClause_in_callStatement8052);
                procArgsClause();
                EmanateFollowTokens(-1, FOLLOW_procArgsClause_in_callStatement8052);
                followingStackPointer_--;
                if (failed)
                    return;
                // Reached only when every step has matched. A return on failed, or a recognition
                // error, skips EndStatement.
                if (backtracking == 0)
                {
                    Do(ParserAction.EndStatement);
                }
            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }

    // $ANTLR end "callStatement"

    // $ANTLR start "procArgsClause"
    public void procArgsClause()
    {
        // Parses token 68, an optional first argument, zero or more further arguments each
        // preceded by 95, and finally token 69. For 68 69, both the first branch and the loop are
        // skipped and no ProcArgsClause item is created. For 68 x 95 y 69, two items are added in
        // text order.
        SqlNode argumentExpr = null;
        try
        {
            {
                Match(input, 68, FOLLOW_68_in_procArgsClause8065);
                if (failed)
                    return;
                int alt56 = 2;
                {
                    int LA56_0 = input.LA(1);
                    {
                        // The announced tokens are the ones that can start an argument expression.
                        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, true);
                        // Identifier is not compared directly. Instead, the lookahead is compared
                        // with what MetaIdentifier returns for position 1 when given the same
                        // start list without Identifier. The range ServerVariable..ServerVariable
                        // matches that single type.
                        if ((LA56_0 == 6 || LA56_0 == 12 || (LA56_0 >= IntegerDecimalNumber && LA56_0 <= NationalString) || LA56_0 == 27 || LA56_0 == 30 || (LA56_0 >= ServerVariable && LA56_0 <= ServerVariable) || LA56_0 == MetaIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }) || (LA56_0 >= 41 && LA56_0 <= 44) || LA56_0 == 62 || (LA56_0 >= 66 && LA56_0 <= 68) || LA56_0 == 70 || LA56_0 == 75 || (LA56_0 >= 80 && LA56_0 <= 92) || LA56_0 == 171))
                        {
                            alt56 = 1;
                        }
                        else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
                    }
                }
                switch (alt56)
                {
                    case 1:
                        {
                            {
                                PushFollow(FOLLOW_expression_in_procArgsClause8074);
                                argumentExpr = expression();
                                EmanateFollowTokens(-1, FOLLOW_expression_in_procArgsClause8074);
                                followingStackPointer_--;
                                if (failed)
                                    return;
                                if (backtracking == 0)
                                {
                                    // Each argument becomes its own ProcArgsClause item, so the
                                    // SetClauseExpression calls follow the order of the arguments
                                    // in the text.
                                    SqlNode argumentItemExpr = Do<SqlNode>(ParserAction.CreateClauseItem, new object[] { StmtClauseType.ProcArgsClause, argumentExpr });
                                    Do<SqlNode>(ParserAction.SetClauseExpression, new object[] { StmtClauseType.ProcArgsClause, argumentItemExpr
                });
                                }
                            }
                            break;
                        }
                }
                // The loop tests only for token 95. It runs the same way whether or not a first
                // argument was parsed above.
                bool loop55 = true;
                while (loop55)
                {
                    int alt55 = 2;
                    {
                        int LA55_0 = input.LA(1);
                        {
                            EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 95 }, true);
                            if ((LA55_0 == 95))
                            {
                                alt55 = 1;
                            }
                            else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
                        }
                    }
                    switch (alt55)
                    {
                        case 1:
                            {
                                {
                                    Match(input, 95, FOLLOW_95_in_procArgsClause8086);
                                    if (failed)
                                        return;
                                    PushFollow(FOLLOW_expression_in_procArgsClause8094);
                                    argumentExpr = expression();
                                    EmanateFollowTokens(-1, FOLLOW_expression_in_procArgsClause8094);
                                    followingStackPointer_--;
                                    if (failed)
                                        return;
                                    if (backtracking == 0)
                                    {
                                        SqlNode argumentItemExpr = Do<SqlNode>(ParserAction.CreateClauseItem, new object[] { StmtClauseType.ProcArgsClause, argumentExpr });
                                        Do<SqlNode>(ParserAction.SetClauseExpression, new object[] { StmtClauseType.ProcArgsClause, argumentItemExpr
                                        });
                                    }
                                }
                                break;
                            }
                        default:
                            loop55 = false;
                            break;
                    }

                }
                // Token 69 closes the list, and any other token after the last argument fails
                // here.
                Match(input, 69, FOLLOW_69_in_procArgsClause8104);
                if (failed)
                    return;
            }
        }
        catch (Antlr.Runtime.RecognitionException ex)
        {
            this.ReportError(ex);
            this.Recover(input, ex);
        }
        finally
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
        }
    }

    // $ANTLR end "procArgsClause"

    // $ANTLR start "synpred63_fragment"
    public void synpred63_fragment()
    {
        {
            // Matches selectStatement under the synpred63 follow set. The StartExpression action
            // before it uses the same depth-zero guard as every other action.
            if (backtracking == 0)
            {
                Do(ParserAction.StartExpression, new object[] { "nested"
        });
            }
            PushFollow(FOLLOW_selectStatement_in_synpred631043);
            selectStatement();
            EmanateFollowTokens(-1, FOLLOW_selectStatement_in_synpred631043);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred63_fragment"

    // $ANTLR start "synpred64_fragment"
    public void synpred64_fragment()
    {
        {
            // Succeeds when an expressionList can be matched at the current position.
            PushFollow(FOLLOW_expressionList_in_synpred641054);
            expressionList();
            EmanateFollowTokens(-1, FOLLOW_expressionList_in_synpred641054);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred64_fragment"

    // $ANTLR start "synpred71_fragment"
    public void synpred71_fragment()
    {
        {
            // Succeeds when a functionCall can be matched at the current position.
            PushFollow(FOLLOW_functionCall_in_synpred711408);
            functionCall();
            EmanateFollowTokens(-1, FOLLOW_functionCall_in_synpred711408);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred71_fragment"

    // $ANTLR start "synpred72_fragment"
    public void synpred72_fragment()
    {
        {
            // Succeeds when an expressionAtom can be matched at the current position.
            PushFollow(FOLLOW_expressionAtom_in_synpred721415);
            expressionAtom();
            EmanateFollowTokens(-1, FOLLOW_expressionAtom_in_synpred721415);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred72_fragment"

    // $ANTLR start "synpred93_fragment"
    public void synpred93_fragment()
    {
        {
            // Succeeds when an enclosedArgumentList can be matched at the current position.
            PushFollow(FOLLOW_enclosedArgumentList_in_synpred931914);
            enclosedArgumentList();
            EmanateFollowTokens(-1, FOLLOW_enclosedArgumentList_in_synpred931914);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred93_fragment"

    // $ANTLR start "synpred149_fragment"
    public void synpred149_fragment()
    {
        {
            // Succeeds when one objectNamePart can be matched at the current position.
            PushFollow(FOLLOW_objectNamePart_in_synpred1493011);
            objectNamePart();
            EmanateFollowTokens(-1, FOLLOW_objectNamePart_in_synpred1493011);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred149_fragment"

    // $ANTLR start "synpred211_fragment"
    public void synpred211_fragment()
    {
        {
            // Matches exactStringTypeNames, followed by an approximateStringTypeParameter only
            // when token 68 comes next. Without a 68, the fragment succeeds on the type names
            // alone.
            PushFollow(FOLLOW_exactStringTypeNames_in_synpred2114062);
            exactStringTypeNames();
            EmanateFollowTokens(-1, FOLLOW_exactStringTypeNames_in_synpred2114062);
            followingStackPointer_--;
            if (failed)
                return;
            // alt72 starts at 2, so a missing parameter is not an error. Only token 68 enters the
            // parameter branch.
            int alt72 = 2;
            {
                int LA72_0 = input.LA(1);
                {
                    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 68 }, true);
                    if ((LA72_0 == 68))
                    {
                        alt72 = 1;
                    }
                    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
                }
            }
            switch (alt72)
            {
                case 1:
                    {
                        {
                            PushFollow(FOLLOW_approximateStringTypeParameter_in_synpred2114068);
                            approximateStringTypeParameter();
                            EmanateFollowTokens(-1, FOLLOW_approximateStringTypeParameter_in_synpred2114068);
                            followingStackPointer_--;
                            if (failed)
                                return;
                        }
                        break;
                    }
            }
        }
    }

    // $ANTLR end "synpred211_fragment"

    // $ANTLR start "synpred212_fragment"
    public void synpred212_fragment()
    {
        {
            // Succeeds when approximateStringTypeNames can be matched at the current position.
            PushFollow(FOLLOW_approximateStringTypeNames_in_synpred2124078);
            approximateStringTypeNames();
            EmanateFollowTokens(-1, FOLLOW_approximateStringTypeNames_in_synpred2124078);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred212_fragment"

    // $ANTLR start "synpred448_fragment"
    public void synpred448_fragment()
    {
        {
            // Succeeds when a selectStatement can be matched at the current position.
            PushFollow(FOLLOW_selectStatement_in_synpred4487228);
            selectStatement();
            EmanateFollowTokens(-1, FOLLOW_selectStatement_in_synpred4487228);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred448_fragment"

    // $ANTLR start "synpred449_fragment"
    public void synpred449_fragment()
    {
        {
            // Succeeds when a dmlTableSource can be matched at the current position.
            PushFollow(FOLLOW_dmlTableSource_in_synpred4497232);
            dmlTableSource();
            EmanateFollowTokens(-1, FOLLOW_dmlTableSource_in_synpred4497232);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred449_fragment"

    // $ANTLR start "synpred453_fragment"
    public void synpred453_fragment()
    {
        {
            // Uses the same rule as synpred448_fragment but its own follow set.
            PushFollow(FOLLOW_selectStatement_in_synpred4537246);
            selectStatement();
            EmanateFollowTokens(-1, FOLLOW_selectStatement_in_synpred4537246);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred453_fragment"

    // $ANTLR start "synpred454_fragment"
    public void synpred454_fragment()
    {
        {
            // Uses the same rule as synpred449_fragment but its own follow set.
            PushFollow(FOLLOW_dmlTableSource_in_synpred4547250);
            dmlTableSource();
            EmanateFollowTokens(-1, FOLLOW_dmlTableSource_in_synpred4547250);
            followingStackPointer_--;
            if (failed)
                return;
        }
    }

    // $ANTLR end "synpred454_fragment"

    // $ANTLR start "synpred449"
    public bool synpred449()
    {
        // Runs synpred449_fragment as a trial. backtracking is raised first so the fragment's
        // actions are skipped, and the input position is marked so the input can be rewound
        // afterwards. If the fragment matches three tokens, the rewind still leaves LA(1) at the
        // first of them, so the check consumes nothing.
        backtracking++;
        int start = input.Mark();
// StartPredicate records the predicate name, the start mark and the depth. It is paired with
// EndPredicate below at the same depth.
synpredHelper.StartPredicate("synpred449", start, backtracking);
        try
        {
            synpred449_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            // The catch only writes the exception to the error stream, and failed keeps whatever
            // value the fragment left.
            Console.Error.WriteLine("impossible: " + re);
        }
        // success must be read before failed is reset. EndPredicate also receives failed before
        // the reset.
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        // The rewind and the backtracking decrement restore the state from before the call.
        // Clearing failed keeps the trial's failure out of the caller's own parse.
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred449"

    // $ANTLR start "synpred63"
    public bool synpred63()
    {
        // Same wrapper as synpred449, for the nested-select fragment. A true result means
        // selectStatement matches at this position.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred63", start, backtracking);
        try
        {
            synpred63_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        // The result comes from failed as the fragment left it, before the reset below.
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred63"

    // $ANTLR start "synpred448"
    public bool synpred448()
    {
        // Same wrapper, for synpred448_fragment. The mark taken here is the one the rewind returns
        // to.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred448", start, backtracking);
        try
        {
            synpred448_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred448"

    // $ANTLR start "synpred64"
    public bool synpred64()
    {
        // Same wrapper, for synpred64_fragment. True means an expressionList matches here.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred64", start, backtracking);
        try
        {
            synpred64_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred64"

    // $ANTLR start "synpred72"
    public bool synpred72()
    {
        // Same wrapper, for synpred72_fragment. True means an expressionAtom matches here.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred72", start, backtracking);
        try
        {
            synpred72_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred72"

    // $ANTLR start "synpred149"
    public bool synpred149()
    {
        // Same wrapper, for synpred149_fragment. True means an objectNamePart matches here.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred149", start, backtracking);
        try
        {
            synpred149_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred149"

    // $ANTLR start "synpred71"
    public bool synpred71()
    {
        // Same wrapper, for synpred71_fragment. True means a functionCall matches here.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred71", start, backtracking);
        try
        {
            synpred71_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred71"

    // $ANTLR start "synpred93"
    public bool synpred93()
    {
        // Same wrapper, for synpred93_fragment. True means an enclosedArgumentList matches here.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred93", start, backtracking);
        try
        {
            synpred93_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred93"

    // $ANTLR start "synpred212"
    public bool synpred212()
    {
        // Same wrapper, for synpred212_fragment. True means approximateStringTypeNames match here.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred212", start, backtracking);
        try
        {
            synpred212_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred212"

    // $ANTLR start "synpred454"
    public bool synpred454()
    {
        // Same wrapper, for synpred454_fragment. True means a dmlTableSource matches here, and the
        // input is left where it was.
        backtracking++;
        int start = input.Mark();
synpredHelper.StartPredicate("synpred454", start, backtracking);
        try
        {
            synpred454_fragment(); // can never throw exception
        }
        catch (Antlr.Runtime.RecognitionException re)
        {
            Console.Error.WriteLine("impossible: " + re);
        }
        bool success = !failed;
        synpredHelper.EndPredicate(failed, backtracking);
        input.Rewind(start);
        backtracking--;
        failed = false;
        return success;
    }
    // $ANTLR end "synpred454"
}
