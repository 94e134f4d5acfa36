/*
 * Recursive-descent rules of the partial Sql92Parser turn the tokens after a first operand into
 * expression structure. expression parses an operand and an optional secondOperand, which either
 * dispatches to comparisonOperation or reads an operator and calls expression again, so operator
 * chains nest to the right. Tree building goes through Do actions: CreateExpression is issued as
 * soon as an operator is read, before its right side is parsed, and
 * StartExpression/CloseExpression bracket each expression and each nested IN subquery. Every
 * action is guarded by backtracking == 0, so speculative runs through syntactic predicates only
 * move the token position and the failed flag. Each rule catches RecognitionException, reports it
 * and recovers, then clears synpredHelper at backtracking 0 in AntlRecover mode.
 */
using Devart.Connectivity.Sql.Internal.Parser;
using System.Collections.Generic;
using Antlr.Runtime;
using Devart.Connectivity.Sql.Expressions;


public partial class Sql92Parser : SqlParser
{
	// $ANTLR start "secondOperandBase"
	public void secondOperandBase()
	{
		// Parses what follows an operand in one of two ways. The first is one of the operator
		// tokens 42–43 or 46–51 followed by expressionBase. The second is a collateName clause,
		// chosen when token 102 is next, followed by an optional further tail. op holds the
		// operator text returned by binaryOperatorBase or concatenationOperator.
		string op = default (string);

		try 
		{
		    int alt75 = 2;
		    int LA75_0 = input.LA(1);
		    // The candidate tokens of this decision are handed to EmanateFollowTokens before
		    // branching, unless suppressEmanateTokens is set, in which case null is passed instead
		    // of the set.
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 42, 43, 46, 47, 48, 49, 50, 51, 102 }, true);

		    if ( ((LA75_0 >= 42 && LA75_0 <= 43) || (LA75_0 >= 46 && LA75_0 <= 51)) )
		    {
		        alt75 = 1;
		    }
		    else if ( (LA75_0 == 102) )
		    {
		        alt75 = 2;
		    }
		    else 
		    {
		        // Any other token ends the rule. The lookahead is confirmed with false, the error
		        // goes to ProcessSyntaxError, and the rule returns without consuming anything,
		        // leaving op null.
		        NoViableAltException nvae_d75s0 =
		            new NoViableAltException("", BinaryNumber, 0, input);

		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae_d75s0);
		        return ;
		    }
		    switch (alt75) 
		    {
		        case 1:{
		                {
		                    int alt72 = 2;
		                    int LA72_0 = input.LA(1);
		                    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 42, 43, 46, 47, 48, 49, 50, 51 }, true);

		                    // Token 50 needs a second token of lookahead. When 50 is followed by
		                    // another 50, concatenationOperator reads it; when it is followed by a
		                    // token that can start an operand, binaryOperatorBase reads it. For
		                    // example, tokens 50 50 set alt72 = 2, while 50 then 42 set alt72 = 1.
		                    if ( (LA72_0 == 50) )
		                    {
		                        int LA72_1 = input.LA(2);
		                        EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 50, 62, 66, 67, 68, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, true);

		                        if ( (LA72_1 == 50) )
		                        {
		                            alt72 = 2;
		                        }
		                        else if ( (LA72_1 == 6 || LA72_1 == 12 || (LA72_1 >= IntegerDecimalNumber && LA72_1 <= NationalString) || LA72_1 == 27 || LA72_1 == 30 || LA72_1 == ServerVariable ||
		                                   LA72_1 == MetaIdentifier(2, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 50, 62, 66, 67, 68, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }) ||
		                                   (LA72_1 >= 41 && LA72_1 <= 43) || LA72_1 == 62 || (LA72_1 >= 66 && LA72_1 <= 68) || LA72_1 == 75 || (LA72_1 >= 80 && LA72_1 <= 92) || LA72_1 == 171) )
		                        {
		                            // This branch is also reached when the second token equals the
		                            // value MetaIdentifier returns for position 2, so that value
		                            // counts as an operand start here.
		                            alt72 = 1;
		                        }
		                        else 
		                        {
		                            // A 50 followed by a token that neither repeats 50 nor starts
		                            // an operand is a syntax error at the second token. In this
		                            // path ConfirmLookAheadTokens receives 1, not the -1 used in
		                            // the first-token error paths.
		                            NoViableAltException nvae_d72s1 =
		                                new NoViableAltException("", Incomplete, 1, input);

		                            ConfirmLookAheadTokens(1, false);
		                            ProcessSyntaxError(nvae_d72s1);
		                            return ;
		                        }
		                    }
		                    else if ( ((LA72_0 >= 42 && LA72_0 <= 43) || (LA72_0 >= 46 && LA72_0 <= 49) || LA72_0 == 51) )
		                    {
		                        alt72 = 1;
		                    }
		                    else 
		                    {
		                        NoViableAltException nvae_d72s0 =
		                            new NoViableAltException("", Incomplete, 0, input);

		                        ConfirmLookAheadTokens(-1, false);
		                        ProcessSyntaxError(nvae_d72s0);
		                        return ;
		                    }
		                    switch (alt72) 
		                    {
		                        case 1:{
		                                // PushFollow records the follow set before the sub-rule,
		                                // and followingStackPointer_-- pops it afterwards. The
		                                // failed check returns at once, so a failed speculative
		                                // attempt unwinds without running any later actions.
		                                PushFollow(FOLLOW_binaryOperatorBase_in_secondOperandBase713);
		                                op = binaryOperatorBase();
		                                EmanateFollowTokens(-1, FOLLOW_binaryOperatorBase_in_secondOperandBase713);
		                                followingStackPointer_--;
		                                if (failed) return ;

		                                }
		                            break;
		                        case 2:{
		                                PushFollow(FOLLOW_concatenationOperator_in_secondOperandBase721);
		                                op = concatenationOperator();
		                                EmanateFollowTokens(-1, FOLLOW_concatenationOperator_in_secondOperandBase721);
		                                followingStackPointer_--;
		                                if (failed) return ;

		                                }
		                            break;

		                    }

		                    // The Binary node is requested before the right operand is parsed, so
		                    // the action layer has op while the right side is being built. No node
		                    // is created during backtracking.
		                    if ( backtracking == 0 ) 
		                    {
		                        Do(ParserAction.CreateExpression, SqlNodeType.Binary, op);
		                    }
		                    PushFollow(FOLLOW_expressionBase_in_secondOperandBase730);
		                    expressionBase();
		                    EmanateFollowTokens(-1, FOLLOW_expressionBase_in_secondOperandBase730);
		                    followingStackPointer_--;
		                    if (failed) return ;
		                }

		                }
		            break;
		        case 2:{
		                {
		                    // In the collation branch, another operator or collation may follow
		                    // collateName, handled by calling secondOperandBase recursively. This
		                    // lets several collations and operators follow a single operand.
		                    PushFollow(FOLLOW_collateName_in_secondOperandBase735);
		                    collateName();
		                    EmanateFollowTokens(-1, FOLLOW_collateName_in_secondOperandBase735);
		                    followingStackPointer_--;
		                    if (failed) return ;

		                    // While speculating, and when CanOptimizeExpressionParsing allows it,
		                    // the rule stops right after the collation without looking at any
		                    // trailing operator. Only the real parse at backtracking 0 reads the
		                    // rest.
		                    if ( backtracking > 0 && CanOptimizeExpressionParsing(new int[0]) ) { return ; }

		                    int alt73 = 2;
		                    int LA73_0 = input.LA(1);
		                    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 42, 43, 46, 47, 48, 49, 50, 51, 102 }, true);

		                    // The optional tail is taken only on the same tokens that start
		                    // secondOperandBase, so the recursive call always finds a viable
		                    // alternative in its first decision.
		                    if ( ((LA73_0 >= 42 && LA73_0 <= 43) || (LA73_0 >= 46 && LA73_0 <= 51) || LA73_0 == 102) )
		                    {
		                        alt73 = 1;
		                    }
		                    else 
		                    {
		                        // When there is no tail, AntlRecover mode confirms the lookahead
		                        // with true before the optional part is skipped, unlike the false
		                        // passed where a syntax error is raised.
		                        if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

		                    }
		                    switch (alt73) 
		                    {
		                        case 1:{
		                                PushFollow(FOLLOW_secondOperandBase_in_secondOperandBase743);
		                                secondOperandBase();
		                                EmanateFollowTokens(-1, FOLLOW_secondOperandBase_in_secondOperandBase743);
		                                followingStackPointer_--;
		                                if (failed) return ;

		                                }
		                            break;

		                    }

		                }

		                }
		            break;

		    }
		}
		catch (RecognitionException ex)
		{
		    // A RecognitionException thrown inside the rule is reported, Recover resynchronises
		    // the input, and the method then returns normally to its caller.
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    // Results kept by synpredHelper are dropped whenever a rule exits while not
		    // backtracking and in AntlRecover mode. Results recorded during speculation therefore
		    // last only until the enclosing real rule call finishes.
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "secondOperandBase"

	// $ANTLR start "expression"
	public Devart.Connectivity.Sql.Expressions.SqlNode expression()
	{
		// Parses an operand plus an optional secondOperand and returns the node built by
		// CloseExpression. The result stays null during backtracking or when a sub-rule fails
		// before CloseExpression is reached.
		Devart.Connectivity.Sql.Expressions.SqlNode node = default (Devart.Connectivity.Sql.Expressions.SqlNode);

		// The current backtracking level is pushed on expressionBacktracking for this call. The
		// matching Pop is in finally, so every exit keeps that stack balanced, including the early
		// failed returns inside try.
		expressionBacktracking.Push(backtracking);
		// StartExpression opens the expression that CloseExpression closes below, both only
		// outside backtracking. A failed sub-rule returns before the closing call is made.
		if (backtracking == 0) Do(ParserAction.StartExpression);
		try 
		{
		    {
		        PushFollow(FOLLOW_operand_in_expression771);
		        operand();
		        EmanateFollowTokens(-1, FOLLOW_operand_in_expression771);
		        followingStackPointer_--;
		        if (failed) return node;
		        int alt76 = 2;
		        int LA76_0 = input.LA(1);
		        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 60, 61, 63, 64 }, true);

		        // secondOperand is optional. Its start tokens are the comparison tokens 44–45,
		        // 54–56, 60–61 and 63–64 together with the operator tokens 42–43 and 46–53. Any
		        // other token ends the expression right after the operand.
		        if ( ((LA76_0 >= 42 && LA76_0 <= 56) || (LA76_0 >= 60 && LA76_0 <= 61) || (LA76_0 >= 63 && LA76_0 <= 64)) )
		        {
		            alt76 = 1;
		        }
		        else 
		        {
		            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

		        }
		        switch (alt76) 
		        {
		            case 1:{
		                    PushFollow(FOLLOW_secondOperand_in_expression773);
		                    secondOperand();
		                    EmanateFollowTokens(-1, FOLLOW_secondOperand_in_expression773);
		                    followingStackPointer_--;
		                    if (failed) return node;

		                    }
		                break;

		        }

		        if ( backtracking == 0 )
		        {
		          		// TT(1) is read at the position just after the parsed expression and
		          		// passed along with the CloseExpression action.
		          		node = Do<SqlNode>(ParserAction.CloseExpression, TT(1));
		        }

		    }

		}
		catch (RecognitionException ex)
		{
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		  	// expressionDepth is lowered on every exit, including error exits, but never below
		  	// zero.
		  	if (expressionDepth > 0) expressionDepth--;
		  	expressionBacktracking.Pop();
		}
		return node;
	}
	// $ANTLR end "expression"

	// $ANTLR start "secondOperand"
	public void secondOperand()
	{
		// Chooses how an expression continues. Comparison tokens go to comparisonOperation, while
		// tokens 42–43 and 46–53 are read by binaryOperator and followed by a full expression.
		// Because that right side is a new expression call, a chain like a op b op c nests as a op
		// (b op c), with its own StartExpression/CloseExpression pair around each right side.
		string op = default (string);

		try 
		{
		    int alt77 = 2;
		    int LA77_0 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 60, 61, 63, 64 }, true);

		    if ( ((LA77_0 >= 44 && LA77_0 <= 45) || (LA77_0 >= 54 && LA77_0 <= 56) || (LA77_0 >= 60 && LA77_0 <= 61) || (LA77_0 >= 63 && LA77_0 <= 64)) )
		    {
		        alt77 = 1;
		    }
		    else if ( ((LA77_0 >= 42 && LA77_0 <= 43) || (LA77_0 >= 46 && LA77_0 <= 53)) )
		    {
		        alt77 = 2;
		    }
		    else 
		    {
		        // A token in neither group is a syntax error. Because expression calls this rule
		        // only on tokens in these groups, this path is not reached from expression.
		        NoViableAltException nvae_d77s0 =
		            new NoViableAltException("", HexadecimalNumber, 0, input);

		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae_d77s0);
		        return ;
		    }
		    switch (alt77) 
		    {
		        case 1:{
		                PushFollow(FOLLOW_comparisonOperation_in_secondOperand790);
		                comparisonOperation();
		                EmanateFollowTokens(-1, FOLLOW_comparisonOperation_in_secondOperand790);
		                followingStackPointer_--;
		                if (failed) return ;

		                }
		            break;
		        case 2:{
		                PushFollow(FOLLOW_binaryOperator_in_secondOperand798);
		                op = binaryOperator();
		                EmanateFollowTokens(-1, FOLLOW_binaryOperator_in_secondOperand798);
		                followingStackPointer_--;
		                if (failed) return ;

		                if ( backtracking == 0 ) 
		                {
		                  		// As in secondOperandBase, CreateExpression receives the operator
		                  		// before the right operand exists.
		                  		Do(ParserAction.CreateExpression, SqlNodeType.Binary, op);
		                }
		                PushFollow(FOLLOW_expression_in_secondOperand804);
		                expression();
		                EmanateFollowTokens(-1, FOLLOW_expression_in_secondOperand804);
		                followingStackPointer_--;
		                if (failed) return ;

		                }
		            break;

		    }
		}
		catch (RecognitionException ex)
		{
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "secondOperand"

	// $ANTLR start "comparisonOperation"
	public void comparisonOperation()
	{
		// Handles two kinds of comparison. Tokens 45 and 54–56 go through comparisonOperator and
		// take either a plain expression or, on tokens 57–59, a subquery operand. Tokens 44, 60–61
		// and 63–64 go to specificComparisonOperation, which may then be followed by a
		// logicalOperation on 52–53.
		string op = default (string);

		try 
		{
		    int alt80 = 2;
		    int LA80_0 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 44, 45, 54, 55, 56, 60, 61, 63, 64 }, true);

		    if ( (LA80_0 == 45 || (LA80_0 >= 54 && LA80_0 <= 56)) )
		    {
		        alt80 = 1;
		    }
		    else if ( (LA80_0 == 44 || (LA80_0 >= 60 && LA80_0 <= 61) || (LA80_0 >= 63 && LA80_0 <= 64)) )
		    {
		        alt80 = 2;
		    }
		    else 
		    {
		        NoViableAltException nvae_d80s0 =
		            new NoViableAltException("", ProgramLabel, 0, input);

		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae_d80s0);
		        return ;
		    }
		    switch (alt80) 
		    {
		        case 1:{
		                PushFollow(FOLLOW_comparisonOperator_in_comparisonOperation822);
		                op = comparisonOperator();
		                EmanateFollowTokens(-1, FOLLOW_comparisonOperator_in_comparisonOperation822);
		                followingStackPointer_--;
		                if (failed) return ;
		                if ( backtracking == 0 ) 
		                {
		                  		Do(ParserAction.CreateExpression, SqlNodeType.Binary, op);
		                }
		                int alt78 = 2;
		                int LA78_0 = input.LA(1);
		                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 57, 58, 59, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, true);

		                // After the operator, tokens 57–59 select subQueryOperand. Every
		                // operand-start token, including the value MetaIdentifier reports for
		                // position 1, selects expression. For example, 54 followed by 58 parses a
		                // subquery, while 54 followed by 6 parses an expression.
		                if ( (LA78_0 >= 57 && LA78_0 <= 59) )
		                {
		                    alt78 = 1;
		                }
		                else if ( (LA78_0 == 6 || LA78_0 == 12 || (LA78_0 >= IntegerDecimalNumber && LA78_0 <= NationalString) || LA78_0 == 27 || LA78_0 == 30 || LA78_0 == ServerVariable ||
		                           LA78_0 == MetaIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 57, 58, 59, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }) ||
		                           (LA78_0 >= 41 && LA78_0 <= 44) || LA78_0 == 62 || (LA78_0 >= 66 && LA78_0 <= 68) || LA78_0 == 70 || LA78_0 == 75 || (LA78_0 >= 80 && LA78_0 <= 92) || LA78_0 == 171) )
		                {
		                    alt78 = 2;
		                }
		                else 
		                {
		                    // A token fitting neither right side is a syntax error, and by then
		                    // the Binary node for op has already been requested above.
		                    NoViableAltException nvae_d78s0 =
		                        new NoViableAltException("", MonetaryValue, 0, input);

		                    ConfirmLookAheadTokens(-1, false);
		                    ProcessSyntaxError(nvae_d78s0);
		                    return ;
		                }
		                switch (alt78) 
		                {
		                    case 1:{
		                            PushFollow(FOLLOW_subQueryOperand_in_comparisonOperation827);
		                            subQueryOperand();
		                            EmanateFollowTokens(-1, FOLLOW_subQueryOperand_in_comparisonOperation827);
		                            followingStackPointer_--;
		                            if (failed) return ;

		                            }
		                        break;
		                    case 2:{
		                            PushFollow(FOLLOW_expression_in_comparisonOperation831);
		                            expression();
		                            EmanateFollowTokens(-1, FOLLOW_expression_in_comparisonOperation831);
		                            followingStackPointer_--;
		                            if (failed) return ;

		                            }
		                        break;

		                }


		                }
		            break;
		        case 2:{
		                PushFollow(FOLLOW_specificComparisonOperation_in_comparisonOperation837);
		                specificComparisonOperation();
		                EmanateFollowTokens(-1, FOLLOW_specificComparisonOperation_in_comparisonOperation837);
		                followingStackPointer_--;
		                if (failed) return ;

		                // Only after a specific comparison does this rule itself check for 52–53.
		                // After comparisonOperator, those tokens are instead reached through the
		                // expression call on the right side, via secondOperand and binaryOperator.
		                int alt79 = 2;
		                int LA79_0 = input.LA(1);
		                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 52, 53 }, true);

		                if ( (LA79_0 >= 52 && LA79_0 <= 53) )
		                {
		                    alt79 = 1;
		                }
		                else 
		                {
		                    if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

		                }
		                switch (alt79) 
		                {
		                    case 1:{
		                            PushFollow(FOLLOW_logicalOperation_in_comparisonOperation839);
		                            logicalOperation();
		                            EmanateFollowTokens(-1, FOLLOW_logicalOperation_in_comparisonOperation839);
		                            followingStackPointer_--;
		                            if (failed) return ;

		                            }
		                        break;

		                }

		                }
		            break;

		    }
		}
		catch (RecognitionException ex)
		{
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "comparisonOperation"

	// $ANTLR start "specificComparisonOperation"
	public void specificComparisonOperation()
	{
		// During speculation, if CanOptimizeExpressionParsing allows it and 44 is followed by 63,
		// 60 or 64, the rule returns without consuming tokens or setting failed. The caller then
		// continues as if the rule had matched.
		if ( (backtracking > 0) && CanOptimizeExpressionParsing( new int[0] ) &&
		        (input.LA(1) == 44))
		{
		    int LA_2 = input.LA(2);
		    if (LA_2 == 63 || LA_2 == 60 || LA_2 == 64) return;
		}
		try 
		{
		    // alt81 picks one of four sub-rules. A value of 1 calls betweenOperation (63), 2 calls
		    // likeOperation (64), 3 calls inOperation (60) and 4 calls isOperation (61).
		    int alt81 = 4;
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 44, 60, 61, 63, 64 }, true);
		    int LA81_0 = input.LA(1);

		    // A leading 44 is resolved by the second token, and the chosen sub-rule is called with
		    // 44 still unconsumed. The pair 44 61 is not accepted and reports a syntax error here.
		    // For example, 44 64 sets alt81 = 2 and calls likeOperation.
		    if ( (LA81_0 == 44) )
		    {
		        EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[] { 60, 63, 64 }, true);
		        int LA81_1 = input.LA(2);

		        if ( (LA81_1 == 63) )
		        {
		            alt81 = 1;
		        }
		        else if ( (LA81_1 == 60) )
		        {
		            alt81 = 3;
		        }
		        else if ( (LA81_1 == 64) )
		        {
		            alt81 = 2;
		        }
		        else 
		        {
		            NoViableAltException nvae_d81s1 =
		                new NoViableAltException("", Keyword, 1, input);

		            ConfirmLookAheadTokens(1, false);
		            ProcessSyntaxError(nvae_d81s1);
		            return ;
		        }
		    }
		    else if ( (LA81_0 == 63) )
		    {
		        alt81 = 1;
		    }
		    else if ( (LA81_0 == 64) )
		    {
		        alt81 = 2;
		    }
		    else if ( (LA81_0 == 60) )
		    {
		        alt81 = 3;
		    }
		    else if ( (LA81_0 == 61) )
		    {
		        alt81 = 4;
		    }
		    else 
		    {
		        NoViableAltException nvae_d81s0 =
		            new NoViableAltException("", Keyword, 0, input);

		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae_d81s0);
		        return ;
		    }
		    switch (alt81) 
		    {
		        case 1:{
		                PushFollow(FOLLOW_betweenOperation_in_specificComparisonOperation857);
		                betweenOperation();
		                EmanateFollowTokens(-1, FOLLOW_betweenOperation_in_specificComparisonOperation857);
		                followingStackPointer_--;
		                if (failed) return ;

		                }
		            break;
		        case 2:{
		                PushFollow(FOLLOW_likeOperation_in_specificComparisonOperation862);
		                likeOperation();
		                EmanateFollowTokens(-1, FOLLOW_likeOperation_in_specificComparisonOperation862);
		                followingStackPointer_--;
		                if (failed) return ;

		                }
		            break;
		        case 3:{
		                PushFollow(FOLLOW_inOperation_in_specificComparisonOperation867);
		                inOperation();
		                EmanateFollowTokens(-1, FOLLOW_inOperation_in_specificComparisonOperation867);
		                followingStackPointer_--;
		                if (failed) return ;

		                }
		            break;
		        case 4:{
		                PushFollow(FOLLOW_isOperation_in_specificComparisonOperation872);
		                isOperation();
		                EmanateFollowTokens(-1, FOLLOW_isOperation_in_specificComparisonOperation872);
		                followingStackPointer_--;
		                if (failed) return ;

		                }
		            break;

		    }
		}
		catch (RecognitionException ex)
		{
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "specificComparisonOperation"

	// $ANTLR start "logicalOperation"
	public void logicalOperation()
	{
		// Reads a logicalOperator, requests a Binary node for it, then parses the right side as a
		// full expression. Any further operators after it therefore nest inside that right side.
		string op = default (string);

		try 
		{
		    {
		        PushFollow(FOLLOW_logicalOperator_in_logicalOperation887);
		        op = logicalOperator();
		        EmanateFollowTokens(-1, FOLLOW_logicalOperator_in_logicalOperation887);
		        followingStackPointer_--;
		        if (failed) return ;
		        if ( backtracking == 0 ) 
		        {
		          		Do(ParserAction.CreateExpression, SqlNodeType.Binary, op);
		        }
		        PushFollow(FOLLOW_expression_in_logicalOperation900);
		        expression();
		        EmanateFollowTokens(-1, FOLLOW_expression_in_logicalOperation900);
		        followingStackPointer_--;
		        if (failed) return ;

		    }

		}
		catch (RecognitionException ex)
		{
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "logicalOperation"

	// $ANTLR start "subQueryOperand"
	public void subQueryOperand()
	{
		try 
		{
		    {
		        // The token must be one of 57–59. It is matched by hand as a set and consumed with
		        // NextToken, after which errorRecovery and failed are reset to false.
		        if ( input.LA(1) >= 57 && input.LA(1) <= 59 )
		        {
		            EmanateFollowTokens(1, new BitSet(new ulong[]{0UL, 16UL}));
		            NextToken();
		            errorRecovery = false;failed = false;
		        }
		        else 
		        {
		            // For any other token, a MismatchedSetException goes to ProcessSyntaxError and
		            // the rule returns without consuming anything.
		            MismatchedSetException mse = new MismatchedSetException(null, input);
		            ProcessSyntaxError(mse);
		            return ;
		        }
		        PushFollow(FOLLOW_enclosedQuery_in_subQueryOperand923);
		        // enclosedQuery parses the subquery itself, and an optional logicalOperation may
		        // follow it when the next token is 52 or 53.
		        enclosedQuery();
		        EmanateFollowTokens(-1, FOLLOW_enclosedQuery_in_subQueryOperand923);
		        followingStackPointer_--;
		        if (failed) return ;
		        int alt82 = 2;
		        int LA82_0 = input.LA(1);
		        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 52, 53 }, true);

		        if ( (LA82_0 >= 52 && LA82_0 <= 53) )
		        {
		            alt82 = 1;
		        }
		        else 
		        {
		            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

		        }
		        switch (alt82) 
		        {
		            case 1:{
		                    PushFollow(FOLLOW_logicalOperation_in_subQueryOperand925);
		                    logicalOperation();
		                    EmanateFollowTokens(-1, FOLLOW_logicalOperation_in_subQueryOperand925);
		                    followingStackPointer_--;
		                    if (failed) return ;

		                    }
		                break;

		        }

		    }

		}
		catch (RecognitionException ex)
		{
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "subQueryOperand"

	// $ANTLR start "inOperation"
	public void inOperation()
	{
		// Parses an optional 44, then 60, 68, the arguments and 69, and finally requests an In
		// node with the negation flag and the args object.
		object args = default (object);
		bool isNot = default (bool);

		try 
		{
		    {
		        // isNot starts false on every call and becomes true only when 44 is matched
		        // outside backtracking. For example, tokens 44 60 68 … 69 lead to
		        // CreateExpression(In, true, args), and tokens 60 68 … 69 lead to (In, false,
		        // args).
		        isNot = false;
		        int alt83 = 2;
		        int LA83_0 = input.LA(1);
		        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 44 }, true);

		        if ( (LA83_0 == 44) )
		        {
		            alt83 = 1;
		        }
		        else 
		        {
		            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

		        }
		        switch (alt83) 
		        {
		            case 1:{
		                    Match(input, 44, FOLLOW_44_in_inOperation962); if (failed) return ;

		                    if ( backtracking == 0 ) 
		                    {
		                       	isNot = true;
		                    }

		                    }
		                break;

		        }

		        // Tokens 60 and 68 are required in this order. Each Match is followed by a failed
		        // check, so a mismatch during speculation ends the rule before the arguments are
		        // read.
		        Match(input, 60, FOLLOW_60_in_inOperation978); if (failed) return ;
		        Match(input, 68, FOLLOW_68_in_inOperation988); if (failed) return ;
		        PushFollow(FOLLOW_inOperationArgs_in_inOperation995);
		        // args is either the SqlNode of a subquery or a List<SqlNode>, as chosen in
		        // inOperationArgs. It is assigned only outside backtracking, the same condition
		        // under which it is used below.
		        args = inOperationArgs();
		        EmanateFollowTokens(-1, FOLLOW_inOperationArgs_in_inOperation995);
		        followingStackPointer_--;
		        if (failed) return ;
		        Match(input, 69, FOLLOW_69_in_inOperation997); if (failed) return ;
		        if ( backtracking == 0 )
		        {
		          		Do(ParserAction.CreateExpression, SqlNodeType.In, isNot, args);
		        }

		    }

		}
		catch (RecognitionException ex)
		{
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "inOperation"

	// $ANTLR start "inOperationArgs"
	public object inOperationArgs()
	{
		// Decides whether the content between the 68 and 69 tokens matched by inOperation is a
		// select or an expression list. It returns the SqlNode from selectStatement or the
		// List<SqlNode> from expressionList, typed as object.
		object node = default (object);
		SqlNode selectNode = default (SqlNode);
		System.Collections.Generic.List<SqlNode> list = default (System.Collections.Generic.List<SqlNode>);

		try 
		{
		    int alt84 = 2;
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 146, 171 }, true);
		    // The switch runs on the type CheckIdentifier reports for the first token, given the
		    // candidate set and Identifier. A value of 146 means a select, 68 needs more
		    // lookahead, and any operand-start token means an expression list.
		    switch (CheckIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 146, 171 }, new int[] { Identifier }))
		    {
		        case 146:
		            alt84 = 1;
		            break;
		        case 68:
		            EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 146, 171 }, true);
		            // When 68 comes first, the second token decides. A 146 again means a select
		            // and operand starts mean a list, while a second 68 cannot be resolved by
		            // fixed lookahead and is left to syntactic predicates.
		            switch (CheckIdentifier(2, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 146, 171 }, new int[] { Identifier }))
		            {
		                case 146:
		                    alt84 = 1;
		                    break;
		                case 68:
		                    input.LA(3);
		                    // synpred63 is tried first and chooses the select when it succeeds.
		                    // synpred64 runs only if it fails, and when suppressEmanateTokens is
		                    // set the list is chosen without running synpred64. For example, if
		                    // synpred63 fails and synpred64 succeeds, alt84 = 2 and expressionList
		                    // parses the input.
		                    if (synpred63())
		                    {
		                        alt84 = 1;
		                    }
		                    else if (suppressEmanateTokens || synpred64())
		                    {
		                        alt84 = 2;
		                    }
		                    else
		                    {
		                        NoViableAltException nvae_d84s4 =
		                            new NoViableAltException("", Operator, 4, input);

		                        // When neither predicate matches, AntlRecover mode first runs the
		                        // actions of the predicates that got furthest at level
		                        // backtracking + 1, and only then is the syntax error processed.
		                        if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ExecuteSynpredActions(synpredHelper.GetMostSuccessfulPredicates(backtracking + 1));
		                        ProcessSyntaxError(nvae_d84s4);
		                        return node;
		                    }
		                    break;
		                case 6:
		                case 12:
		                case 14:
		                case 15:
		                case 16:
		                case 17:
		                case 27:
		                case 30:
		                case 33:
		                case 34:
		                case 41:
		                case 42:
		                case 43:
		                case 44:
		                case 62:
		                case 66:
		                case 67:
		                case 70:
		                case 75:
		                case 80:
		                case 81:
		                case 82:
		                case 83:
		                case 84:
		                case 85:
		                case 86:
		                case 87:
		                case 88:
		                case 89:
		                case 90:
		                case 91:
		                case 92:
		                case 171:
		                    alt84 = 2;
		                    break;
		                default:
		                    NoViableAltException nvae_d84s2 =
		                        new NoViableAltException("", Operator, 2, input);

		                    ConfirmLookAheadTokens(1, false);
		                    ProcessSyntaxError(nvae_d84s2);
		                    return node;
		            }
		            break;
		        case 6:
		        case 12:
		        case 14:
		        case 15:
		        case 16:
		        case 17:
		        case 27:
		        case 30:
		        case 33:
		        case 34:
		        case 41:
		        case 42:
		        case 43:
		        case 44:
		        case 62:
		        case 66:
		        case 67:
		        case 70:
		        case 75:
		        case 80:
		        case 81:
		        case 82:
		        case 83:
		        case 84:
		        case 85:
		        case 86:
		        case 87:
		        case 88:
		        case 89:
		        case 90:
		        case 91:
		        case 92:
		        case 171:
		            alt84 = 2;
		            break;
		        default:
		            NoViableAltException nvae_d84s0 =
		                new NoViableAltException("", Operator, 0, input);

		            ConfirmLookAheadTokens(-1, false);
		            ProcessSyntaxError(nvae_d84s0);
		            return node;
		    }
		    switch (alt84) 
		    {
		        case 1:{
		                {
		                    {
		                        if ( backtracking == 0 ) 
		                        {
		                          		// The select is bracketed by StartExpression and
		                          		// CloseExpression tagged nested, outside backtracking, so
		                          		// the subquery is built as its own expression inside the
		                          		// IN.
		                          		Do(ParserAction.StartExpression, "nested");
		                        }
		                        PushFollow(FOLLOW_selectStatement_in_inOperationArgs1043);
		                        selectNode = selectStatement();
		                        EmanateFollowTokens(-1, FOLLOW_selectStatement_in_inOperationArgs1043);
		                        followingStackPointer_--;
		                        if (failed) return node;
		                        if ( backtracking == 0 ) 
		                        {
		                          		Do(ParserAction.CloseExpression, "nested");
		                        }

		                    }

		                }
		            }
		            break;
		        case 2:{
		                {
		                    PushFollow(FOLLOW_expressionList_in_inOperationArgs1054);
		                    list = expressionList();
		                    EmanateFollowTokens(-1, FOLLOW_expressionList_in_inOperationArgs1054);
		                    followingStackPointer_--;
		                    if (failed) return node;

		                }
		            }
		            break;

		    }

		    // node is assigned only outside backtracking. A non-null selectNode wins; otherwise
		    // list is used, which is still null when the select branch was taken but returned
		    // null, because list is never assigned on that path.
		    if ( backtracking == 0 )
		    {
		      		if (selectNode != null)
		        		node = selectNode;
		      		else
		        		node = list;
		    }
		}
		catch (RecognitionException ex)
		{
		    ReportError(ex);
		    Recover(input, ex);
		}
		finally 
		{
		    if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		// During backtracking, after an early return, or after a recovered error, the returned
		// value is null.
		return node;
	}
	// $ANTLR end "inOperationArgs"
}

