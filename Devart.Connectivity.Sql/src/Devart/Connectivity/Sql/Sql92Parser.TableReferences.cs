/*
 * Recognizes the table-reference part of a query from the token stream and turns it into
 * query-model nodes. tableReference reads one table through pivotTable and, when the next token
 * can start a join, passes that node to joinTable as the left operand. joinTable reads the join
 * kind through joinType or crossJoinType, reads the right side through tableReference again, and
 * builds a join clause node. Every rule shares the parser's input cursor, the failed and
 * backtracking flags and the follow stack, so each nested call sits between PushFollow and a
 * decrement of followingStackPointer_. Node-building actions run only when backtracking is zero,
 * so speculative passes consume tokens without creating nodes.
 */
using System;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Devart.Connectivity.Sql;
	using Devart.Connectivity.Sql.Internal.Parser;
	using Devart.Connectivity.Sql.Expressions;
	
	using System;
	using System.Text.RegularExpressions;
	using Antlr.Runtime;

	public partial class Sql92Parser : SqlParser
	{
		// $ANTLR start "pivotTable"
		public SqlNode pivotTable()
		{
			// Parses a table source with an optional pivot or unpivot suffix and alias, and
			// returns the table source node; it returns null if parsing stops early or runs while
			// backtracking.
			SqlNode cItem = null;

			SqlNode cTableSource = default(SqlNode);

			try
			{
				{
				// PushFollow registers this call's follow set and the decrement after the call
				// pops it; dropping either half leaves the follow stack out of step for every
				// later rule.
				PushFollow(FOLLOW_tableSource_in_pivotTable5385);
				cTableSource=tableSource();
				EmanateFollowTokens(-1, FOLLOW_tableSource_in_pivotTable5385);
				followingStackPointer_--;
				// Once failed is set, the rule stops and returns whatever cItem holds, which at
				// this point is still null.
				if (failed) return cItem;
				int alt137 = 2;
				// A suffix follows only when the next token is 154 or 155; any other token skips
				// to the result, and no alias is read.
				int LA137_0 = input.LA(1);
				// The token types passed are exactly the ones the following test checks; when
				// suppressEmanateTokens is set, null is passed instead of the list.
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{154, 155}, true);
				if ( ((LA137_0>=154 && LA137_0<=155)) )
				{
				    alt137 = 1;
				}
				else
				{
					// When the optional branch is skipped in AntlRecover mode, the lookahead is
					// passed to ConfirmLookAheadTokens with true; a dead end passes false before
					// ProcessSyntaxError.
					if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				switch (alt137) 
				{
				    case 1 :
				        {
				        int alt136 = 2;
				        int LA136_0 = input.LA(1);
				        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{154, 155}, true);
				        if ( (LA136_0 == 154) )
				        {
				            alt136 = 1;
				        }
				        else if ( (LA136_0 == 155) )
				        {
				            alt136 = 2;
				        }
				        else
				        {
				            NoViableAltException nvae_d136s0 =
				                new NoViableAltException("", 137, 0, input);
				
				            ConfirmLookAheadTokens(-1, false);
				            ProcessSyntaxError(nvae_d136s0);
				            return cItem;
				        }
				        switch (alt136) 
				        {
				            case 1 :
				                {
				                // Token 154 must be followed by pivotClause and 155 by
				                // unpivotClause; the clause itself returns nothing to keep.
				                Match(input,154,FOLLOW_154_in_pivotTable5392); if (failed) return cItem;
				                PushFollow(FOLLOW_pivotClause_in_pivotTable5394);
				                pivotClause();
				                EmanateFollowTokens(-1, FOLLOW_pivotClause_in_pivotTable5394);
				                followingStackPointer_--;
				                if (failed) return cItem;
				                
				                }
				                break;
				            case 2 :
				                {
				                Match(input,155,FOLLOW_155_in_pivotTable5398); if (failed) return cItem;
				                PushFollow(FOLLOW_unpivotClause_in_pivotTable5400);
				                unpivotClause();
				                EmanateFollowTokens(-1, FOLLOW_unpivotClause_in_pivotTable5400);
				                followingStackPointer_--;
				                if (failed) return cItem;
				                
				                }
				                break;
				
				        }
				        
				        // The alias is required once a pivot or unpivot clause has been read, and
				        // a mismatch there ends the rule with null.
				        PushFollow(FOLLOW_dmlAlias_in_pivotTable5403);
				        dmlAlias();
				        EmanateFollowTokens(-1, FOLLOW_dmlAlias_in_pivotTable5403);
				        followingStackPointer_--;
				        if (failed) return cItem;
				
				        }
				        break;
				
				}
				
				// Only cTableSource feeds the result, and only at backtracking depth zero, so a
				// speculative parse returns null even when all tokens match.
				if ( backtracking == 0 )
				{
				  cItem = cTableSource;
				}
				
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  // Errors thrown by nested matches land here: the error is reported and Recover skips
			  // input, and the result stays null because cItem is set only as the last step of a
			  // full parse.
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				// Helper state is cleared only by a non-speculative call and only in AntlRecover
				// mode.
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
			return cItem;
		}
		// $ANTLR end "pivotTable"

		// $ANTLR start "joinTable"
		public SqlNode joinTable(SqlNode leftTable)
		{
			// Parses one join applied to leftTable and returns the join clause node, which may
			// wrap further joins; it returns null on failure or while backtracking.
			SqlNode cItem = null;

			string cType = default(string);

			SqlNode cRight = default(SqlNode);

			SqlNode cJoinOn = default(SqlNode);

			SqlNode cJoin = default(SqlNode);

			try
			{
				{
				int alt141 = 2;
				int LA141_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95, 156, 157, 160, 161, 162, 163}, true);
				// Token 157 or 160..163 starts a qualified join that has a condition; 95 or 156
				// starts a cross join with no condition; any other token is a syntax error and the
				// method returns null.
				if ( (LA141_0 == 157 || (LA141_0>=160 && LA141_0<=163)) )
				{
				    alt141 = 1;
				}
				else if ( (LA141_0 == 95 || LA141_0 == 156) )
				{
				    alt141 = 2;
				}
				else
				{
				    NoViableAltException nvae_d141s0 =
				        new NoViableAltException("", 141, 0, input);
				
				    ConfirmLookAheadTokens(-1, false);
				    ProcessSyntaxError(nvae_d141s0);
				    return cItem;
				}
				switch (alt141) 
				{
				    case 1 :
				        {
				        PushFollow(FOLLOW_joinType_in_joinTable5448);
				        cType=joinType();
				        EmanateFollowTokens(-1, FOLLOW_joinType_in_joinTable5448);
				        followingStackPointer_--;
				        if (failed) return cItem;
				        // The right side is a full tableReference, so if the table read there is
				        // followed directly by another join start instead of 73, that inner join
				        // is parsed first and becomes the right operand.
				        PushFollow(FOLLOW_tableReference_in_joinTable5473);
				        cRight=tableReference();
				        EmanateFollowTokens(-1, FOLLOW_tableReference_in_joinTable5473);
				        followingStackPointer_--;
				        if (failed) return cItem;
				        // Token 73 is required between the right table and the condition
				        // expression; a qualified join without it fails here.
				        Match(input,73,FOLLOW_73_in_joinTable5484); if (failed) return cItem;
				        PushFollow(FOLLOW_expression_in_joinTable5500);
				        cJoinOn=expression();
				        EmanateFollowTokens(-1, FOLLOW_expression_in_joinTable5500);
				        followingStackPointer_--;
				        if (failed) return cItem;
				        // An optional 154 or 155 suffix after the condition is parsed, but nothing
				        // from it is passed to the node.
				        int alt138 = 3;
				        int LA138_0 = input.LA(1);
				        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{154, 155}, true);
				        if ( (LA138_0 == 154) )
				        {
				            alt138 = 1;
				        }
				        else if ( (LA138_0 == 155) )
				        {
				            alt138 = 2;
				        }
				        else
				        {
				            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				        switch (alt138) 
				        {
				            case 1 :
				                {
				                Match(input,154,FOLLOW_154_in_joinTable5503); if (failed) return cItem;
				                PushFollow(FOLLOW_pivotClause_in_joinTable5505);
				                pivotClause();
				                EmanateFollowTokens(-1, FOLLOW_pivotClause_in_joinTable5505);
				                followingStackPointer_--;
				                if (failed) return cItem;
				                
				                }
				                break;
				            case 2 :
				                {
				                Match(input,155,FOLLOW_155_in_joinTable5509); if (failed) return cItem;
				                PushFollow(FOLLOW_unpivotClause_in_joinTable5511);
				                unpivotClause();
				                EmanateFollowTokens(-1, FOLLOW_unpivotClause_in_joinTable5511);
				                followingStackPointer_--;
				                if (failed) return cItem;
				                
				                }
				                break;
				
				        }
				        if ( backtracking == 0 )
				        {
				          // The node receives the lowercase join type from joinType, then the left
				          // operand, the right operand and the condition, in that order.
				          cJoin = Do<SqlNode>(ParserAction.CreateClauseItem, new object[]{StmtClauseType.JoinClause, cType, leftTable, cRight, cJoinOn});
				        }
				        // Joins that follow the condition are folded left-deep, because the node
				        // just built is passed as the left operand of the next call. For example,
				        // T1 j1 T2 73 e1 j2 T3 73 e2 gives join(join(T1, T2, e1), T3, e2).
				        int alt139 = 2;
				        int LA139_0 = input.LA(1);
				        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95, 156, 157, 160, 161, 162, 163}, true);
				        // The test covers every token that can begin either alternative of this
				        // rule.
				        if ( (LA139_0 == 95 || (LA139_0>=156 && LA139_0<=157) || (LA139_0>=160 && LA139_0<=163)) )
				        {
				            alt139 = 1;
				        }
				        else
				        {
				            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				        switch (alt139) 
				        {
				            case 1 :
				                {
				                PushFollow(FOLLOW_joinTable_in_joinTable5530);
				                cJoin=joinTable(cJoin);
				                EmanateFollowTokens(-1, FOLLOW_joinTable_in_joinTable5530);
				                followingStackPointer_--;
				                if (failed) return cItem;
				                
				                }
				                break;
				
				        }
				        }
				        break;
				    case 2 :
				        {
				        // crossJoinType only consumes tokens; the node's type is always the
				        // literal "cross", and no condition argument is passed.
				        PushFollow(FOLLOW_crossJoinType_in_joinTable5538);
				        crossJoinType();
				        EmanateFollowTokens(-1, FOLLOW_crossJoinType_in_joinTable5538);
				        followingStackPointer_--;
				        if (failed) return cItem;
				        // This tableReference absorbs any join that follows the right table, so a
				        // chain of cross joins nests to the right. For example, T1 95 T2 95 T3
				        // gives cross(T1, cross(T2, T3)).
				        PushFollow(FOLLOW_tableReference_in_joinTable5542);
				        cRight=tableReference();
				        EmanateFollowTokens(-1, FOLLOW_tableReference_in_joinTable5542);
				        followingStackPointer_--;
				        if (failed) return cItem;
				        if ( backtracking == 0 )
				        {
				          cJoin = Do<SqlNode>(ParserAction.CreateClauseItem, new object[]{StmtClauseType.JoinClause, "cross", leftTable, cRight});
				        }
				        
				        }
				        break;
				
				}
				
				if ( backtracking == 0 )
				{
				  cItem = cJoin;
				}
				
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  // On a recognition error the method reports it, Recover skips input, and the method
			  // returns null, because cItem is assigned only at the end of the try block.
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
			return cItem;
		}
		// $ANTLR end "joinTable"

		// $ANTLR start "tableReference"
		public SqlNode tableReference()
		{
			// Reads one table reference, which is a pivotTable optionally followed by a chain of
			// joins, and returns it as a single node.
			SqlNode cItem = null;

			SqlNode cPivotTable = default(SqlNode);

			try
			{
				{
				PushFollow(FOLLOW_pivotTable_in_tableReference5578);
				cPivotTable=pivotTable();
				EmanateFollowTokens(-1, FOLLOW_pivotTable_in_tableReference5578);
				followingStackPointer_--;
				if (failed) return cItem;
				int alt142 = 2;
				int LA142_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95, 156, 157, 160, 161, 162, 163}, true);
				// Tokens 95, 156, 157 and 160..163 are exactly the starts that joinTable's first
				// decision accepts, so any of them commits the parser to a join.
				if ( (LA142_0 == 95 || (LA142_0>=156 && LA142_0<=157) || (LA142_0>=160 && LA142_0<=163)) )
				{
				    alt142 = 1;
				}
				else
				{
					if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				switch (alt142) 
				{
				    case 1 :
				        {
				        PushFollow(FOLLOW_joinTable_in_tableReference5603);
				        // The table node is replaced by the join node that wraps it, so callers
				        // always receive the outermost node of the chain.
				        cPivotTable=joinTable(cPivotTable);
				        EmanateFollowTokens(-1, FOLLOW_joinTable_in_tableReference5603);
				        followingStackPointer_--;
				        if (failed) return cItem;
				        
				        }
				        break;
				
				}
				
				if ( backtracking == 0 )
				{
				  cItem = cPivotTable;
				}
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  // After an error the method reports it, and Recover skips input; a null result is
			  // returned because the assignment to cItem was never reached.
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
			return cItem;
		}
		// $ANTLR end "tableReference"

		// $ANTLR start "crossJoinType"
		public void crossJoinType()
		{
			try 
			{
				// Accepts either 156 followed by 157, or 95 alone; if 156 is not followed by 157,
				// Match fails. Nothing is returned, because the caller fixes the join type.
				int alt143 = 2;
				int LA143_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95, 156}, true);
				if ( (LA143_0 == 156) )
				{
				    alt143 = 1;
				}
				else if ( (LA143_0 == 95) )
				{
				    alt143 = 2;
				}
				else
				{
				    NoViableAltException nvae_d143s0 =
				        new NoViableAltException("", 143, 0, input);
				
				    // A first token other than 156 or 95 cannot be reached from joinTable's cross
				    // branch, but a direct call gets a syntax error here.
				    ConfirmLookAheadTokens(-1, false);
				    ProcessSyntaxError(nvae_d143s0);
				    return;
				}
				switch (alt143) 
				{
				    case 1 :
				        {
				        Match(input,156,FOLLOW_156_in_crossJoinType5618); if (failed) return ;
				        Match(input,157,FOLLOW_157_in_crossJoinType5620); if (failed) return ;
				        
				        }
				        break;
				    case 2 :
				        {
				        Match(input,95,FOLLOW_95_in_crossJoinType5624); if (failed) return ;
				        
				        }
				        break;
				
				}
			}
			catch(RecognitionException e) 
			{ 
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
		}
		// $ANTLR end "crossJoinType"

		// $ANTLR start "applyType"
		public void applyType()
		{
			try 
			{
				{
				// Accepts 156 or 158 as the first token, consumes it directly, and then requires
				// 159; any other first token is reported as a MismatchedSetException through
				// ProcessSyntaxError.
				if (((Antlr.Runtime.IIntStream)input).LA(1) == 156 || ((Antlr.Runtime.IIntStream)input).LA(1) == 158) 
				{
				    EmanateFollowTokens(1, new BitSet(new ulong[]{0UL, 0UL, 2147483648UL}));
				    NextToken();
				    // After a set member is consumed, errorRecovery and failed are reset, which
				    // leaves the parser in normal mode for the match of 159.
				    errorRecovery = false;failed = false;
				}
				else 
				{
				    MismatchedSetException mse = new MismatchedSetException(null, input);
				    ProcessSyntaxError(mse);
				    return ;
				}
				
				Match(input,159,FOLLOW_159_in_applyType5644); if (failed) return ;
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
		}
		// $ANTLR end "applyType"

		// $ANTLR start "joinType"
		public string joinType()
		{
			// Returns the join type as the lowercase text of the style token, or "inner" when no
			// style token was given; it returns null on failure or while backtracking.
			string cType = null;

			// cStyle holds the style token and stays null when nothing comes before 157.
			Antlr.Runtime.IToken cStyle = null;

			try
			{
				{
				int alt146 = 2;
				int LA146_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{160, 161, 162, 163}, true);
				// The style part is optional: with any token outside 160..163, the rule goes
				// straight to the required 157.
				if ( ((LA146_0>=160 && LA146_0<=163)) )
				{
				    alt146 = 1;
				}
				else
				{
					if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				switch (alt146) 
				{
				    case 1 :
				        {
				        int alt144 = 2;
				        int LA144_0 = input.LA(1);
				        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{160, 161, 162, 163}, true);
				        if ( (LA144_0 == 160) )
				        {
				            alt144 = 1;
				        }
				        else if ( ((LA144_0>=161 && LA144_0<=163)) )
				        {
				            alt144 = 2;
				        }
				        else
				        {
				            NoViableAltException nvae_d144s0 =
				                new NoViableAltException("", 146, 0, input);
				
				            ConfirmLookAheadTokens(-1, false);
				            ProcessSyntaxError(nvae_d144s0);
				            return cType;
				        }
				        switch (alt144) 
				        {
				            case 1 :
				                {
				                // LT(1) is captured before Match consumes the token, so cStyle
				                // keeps the style token itself.
				                cStyle = input.LT(1);Match(input,160,FOLLOW_160_in_joinType5676); if (failed) return cType;
				                
				                }
				                break;
				            case 2 :
				                {
				                // Tokens 161, 162 and 163 may each be followed by an optional 158,
				                // while 160 takes no such suffix.
				                int alt145 = 3;
				                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{161, 162, 163}, true);
				                int LA145_0 = input.LA(1);
				                if ( (LA145_0 == 161) )
				                {
				                    alt145 = 1;
				                }
				                else if ( (LA145_0 == 162) )
				                {
				                    alt145 = 2;
				                }
				                else if ( (LA145_0 == 163) )
				                {
				                    alt145 = 3;
				                }
				                else
				                {
				                    NoViableAltException nvae_d145s0 =
				                        new NoViableAltException("", 144, 0, input);
				
				                    ConfirmLookAheadTokens(-1, false);
				                    ProcessSyntaxError(nvae_d145s0);
				                    return cType;
				                }
				                switch (alt145) 
				                {
				                    case 1 :
				                        {
				                        cStyle = input.LT(1);Match(input,161,FOLLOW_161_in_joinType5683); if (failed) return cType;
				                        
				                        }
				                        break;
				                    case 2 :
				                        {
				                        cStyle = input.LT(1);Match(input,162,FOLLOW_162_in_joinType5689); if (failed) return cType;
				                        
				                        }
				                        break;
				                    case 3 :
				                        {
				                        cStyle = input.LT(1);Match(input,163,FOLLOW_163_in_joinType5695); if (failed) return cType;
				                        
				                        }
				                        break;
				
				                }
				                
				                int alt147 = 2;
				                int LA147_0 = input.LA(1);
				                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{158}, true);
				                if ( (LA147_0 == 158) )
				                {
				                    alt147 = 1;
				                }
				                else
				                {
				                    if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				                switch (alt147) 
				                {
				                    case 1 :
				                        {
				                        Match(input,158,FOLLOW_158_in_joinType5698); if (failed) return cType;
				                        
				                        }
				                        break;
				
				                }
				                
				                }
				                break;
				
				        }
				        
				        // A join hint (164..167) is accepted only after a style token, because
				        // this test sits inside the style branch; with no style, a hint token
				        // fails at the match of 157.
				        int alt148 = 2;
				        int LA148_0 = input.LA(1);
				        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{164, 165, 166, 167}, true);
				        if ( ((LA148_0>=164 && LA148_0<=167)) )
				        {
				            alt148 = 1;
				        }
				        else
				        {
				            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				        switch (alt148) 
				        {
				            case 1 :
				                {
				                PushFollow(FOLLOW_joinHint_in_joinType5702);
				                joinHint();
				                EmanateFollowTokens(-1, FOLLOW_joinHint_in_joinType5702);
				                followingStackPointer_--;
				                if (failed) return cType;
				                
				                }
				                break;
				
				        }
				        	
				        }
				        break;
				
				}
				
				// Every form of the join type ends with 157, so tokens that start a cross join
				// never get this far.
				Match(input,157,FOLLOW_157_in_joinType5708); if (failed) return cType;
				if ( backtracking == 0 )
				{
				   // Example: the tokens 162 158 157 set cStyle to the 162 token, and cType
				   // becomes its text in lowercase; 157 alone gives "inner". A style token that is
				   // not a SqlToken also yields "inner".
				   cType = (cStyle as SqlToken)!=null?((SqlToken)cStyle).Text.ToLower():"inner"; 
				}
				
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  // An error reported here leaves cType null, so joinTable passes null as the type if
			  // it still builds a node.
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
			return cType;
		}
		// $ANTLR end "joinType"

		// $ANTLR start "joinHint"
		public void joinHint()
		{
			try 
			{
				{
				// Consumes a single token in 164..167 as the hint; its value is not kept, and an
				// empty follow set is passed before the token is consumed.
				if ((input.LA(1) >= 164 && input.LA(1) <= 167)) 
				{
				    EmanateFollowTokens(1, new BitSet(new ulong[0]));
				    NextToken();
				    // Clearing errorRecovery and failed after a successful set match keeps the
				    // enclosing joinType in normal mode for its match of 157.
				    errorRecovery = false;failed = false;
				}
				else 
				{
				    MismatchedSetException mse = new MismatchedSetException(null, input);
				    ProcessSyntaxError(mse);
				    return ;
				}
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
		}
		// $ANTLR end "joinHint"

		// $ANTLR start "pivotClause"
		public void pivotClause()
		{
			try 
			{
				{
				// Expects this fixed shape: 68, Identifier, 168, Identifier, 60, 68, Identifier,
				// then zero or more 95 Identifier pairs, then two 69 tokens. Each Match stops the
				// rule at the first mismatch.
				Match(input,68,FOLLOW_68_in_pivotClause5745); if (failed) return ;
				Match(input,Identifier,FOLLOW_Identifier_in_pivotClause5747); if (failed) return ;
				Match(input,168,FOLLOW_168_in_pivotClause5749); if (failed) return ;
				Match(input,Identifier,FOLLOW_Identifier_in_pivotClause5751); if (failed) return ;
				Match(input,60,FOLLOW_60_in_pivotClause5753); if (failed) return ;
				Match(input,68,FOLLOW_68_in_pivotClause5755); if (failed) return ;
				Match(input,Identifier,FOLLOW_Identifier_in_pivotClause5757); if (failed) return ;
				// The loop runs while the next token is 95; for example, Identifier 95 Identifier
				// 95 Identifier 69 runs it twice and exits at 69.
				for ( ;; )
				{
				    int alt149 = 2;
				    int LA149_0 = input.LA(1);
				    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);
				    if ( (LA149_0 == 95) )
				    {
				        alt149 = 1;
				    }
				    else
				    {
				    	if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				
				    if (alt149 != 1) break;
				
				    Match(input,95,FOLLOW_95_in_pivotClause5760); if (failed) return ;
				    Match(input,Identifier,FOLLOW_Identifier_in_pivotClause5762); if (failed) return ;
				}
				
				// Both 69 tokens must follow directly; if either is missing, the rule stops with
				// failed set or with a reported error.
				Match(input,69,FOLLOW_69_in_pivotClause5766); if (failed) return ;
				Match(input,69,FOLLOW_69_in_pivotClause5768); if (failed) return ;
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
		}
		// $ANTLR end "pivotClause"

		// $ANTLR start "unpivotClause"
		public void unpivotClause()
		{
			try 
			{
				{
				// Has the same head as pivotClause, but identifierList reads the names after the
				// second 68 instead of the inline loop; no value is kept.
				Match(input,68,FOLLOW_68_in_unpivotClause5779); if (failed) return ;
				Match(input,Identifier,FOLLOW_Identifier_in_unpivotClause5781); if (failed) return ;
				Match(input,168,FOLLOW_168_in_unpivotClause5783); if (failed) return ;
				Match(input,Identifier,FOLLOW_Identifier_in_unpivotClause5785); if (failed) return ;
				Match(input,60,FOLLOW_60_in_unpivotClause5787); if (failed) return ;
				Match(input,68,FOLLOW_68_in_unpivotClause5789); if (failed) return ;
				PushFollow(FOLLOW_identifierList_in_unpivotClause5791);
				identifierList();
				EmanateFollowTokens(-1, FOLLOW_identifierList_in_unpivotClause5791);
				followingStackPointer_--;
				if (failed) return ;
				Match(input,69,FOLLOW_69_in_unpivotClause5793); if (failed) return ;
				Match(input,69,FOLLOW_69_in_unpivotClause5795); if (failed) return ;
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
		}
		// $ANTLR end "unpivotClause"

		// $ANTLR start "tableSampleClause"
		public void tableSampleClause()
		{
			try 
			{
				{
				// Expects 169, an optional 170, 68, expressionBase, an optional 172 and 69, then
				// an optional group of 173 68 expressionBase 69; no value is kept.
				Match(input,169,FOLLOW_169_in_tableSampleClause5806); if (failed) return ;
				int alt150 = 2;
				int LA150_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{170}, true);
				if ( (LA150_0 == 170) )
				{
				    alt150 = 1;
				}
				else
				{
					if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				switch (alt150) 
				{
				    case 1 :
				        {
				        Match(input,170,FOLLOW_170_in_tableSampleClause5808); if (failed) return ;
				        
				        }
				        break;
				
				}
				
				// Token 68 is required whether or not the optional 170 was present.
				Match(input,68,FOLLOW_68_in_tableSampleClause5813); if (failed) return ;
				PushFollow(FOLLOW_expressionBase_in_tableSampleClause5815);
				expressionBase();
				EmanateFollowTokens(-1, FOLLOW_expressionBase_in_tableSampleClause5815);
				followingStackPointer_--;
				if (failed) return ;
				int alt151 = 2;
				int LA151_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{172}, true);
				if ( (LA151_0 == 172) )
				{
				    alt151 = 1;
				}
				else
				{
					if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				switch (alt151) 
				{
				    case 1 :
				        {
				        Match(input,172,FOLLOW_172_in_tableSampleClause5818); if (failed) return ;
				        
				        }
				        break;
				
				}
				
				Match(input,69,FOLLOW_69_in_tableSampleClause5822); if (failed) return ;
				// The trailing group is taken only when 173 comes next; once it is taken, all four
				// of its parts are required.
				int alt152 = 2;
				int LA152_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{173}, true);
				if ( (LA152_0 == 173) )
				{
				    alt152 = 1;
				}
				else
				{
					if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);}
				switch (alt152) 
				{
				    case 1 :
				        {
				        Match(input,173,FOLLOW_173_in_tableSampleClause5825); if (failed) return ;
				        Match(input,68,FOLLOW_68_in_tableSampleClause5827); if (failed) return ;
				        PushFollow(FOLLOW_expressionBase_in_tableSampleClause5829);
				        expressionBase();
				        EmanateFollowTokens(-1, FOLLOW_expressionBase_in_tableSampleClause5829);
				        followingStackPointer_--;
				        if (failed) return ;
				        Match(input,69,FOLLOW_69_in_tableSampleClause5831); if (failed) return ;
				        
				        }
				        break;
				
				}
				
				}
        
			}
			catch(RecognitionException e) 
			{ 
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
		}
		// $ANTLR end "tableSampleClause"

		// $ANTLR start "withTableHint"
		public void withTableHint()
		{
			try 
			{
				// Three forms are chosen by the first token: 174 followed by tableHintList; 68
				// followed by either tableHintLimitedList or 175, then 69; or a bare
				// tableHintLimitedList when the token is in 180..197.
				int alt156 = 3;
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68, 174, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197}, true);
				int LA156_0 = input.LA(1);
				if ( (LA156_0 == 174) )
				{
				    alt156 = 1;
				}
				else if ( (LA156_0 == 68) )
				{
				    alt156 = 2;
				}
				else if ( (LA156_0>=180 && LA156_0<=197) )
				{
				    alt156 = 3;
				}
				else
				{
				    NoViableAltException nvae_d156s0 =
				        new NoViableAltException("", 154, 0, input);
				
				    ConfirmLookAheadTokens(-1, false);
				    ProcessSyntaxError(nvae_d156s0);
				    return ;
				}
				switch (alt156) 
				{
				    case 1 :
				        {
				        Match(input,174,FOLLOW_174_in_withTableHint5844); if (failed) return ;
				        PushFollow(FOLLOW_tableHintList_in_withTableHint5846);
				        tableHintList();
				        EmanateFollowTokens(-1, FOLLOW_tableHintList_in_withTableHint5846);
				        followingStackPointer_--;
				        if (failed) return ;
				        
				        }
				        break;
				    case 2 :
				        {
				        Match(input,68,FOLLOW_68_in_withTableHint5851); if (failed) return ;
				        int alt155 = 2;
				        int LA155_0 = input.LA(1);
				        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{175, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197}, true);
				        // Inside the 68 form, a token in 180..197 starts the limited list, and 175
				        // stands alone; both must be followed by 69.
				        if ( (LA155_0>=180 && LA155_0<=197) )
				        {
				            alt155 = 1;
				        }
				        else if ( (LA155_0 == 175) )
				        {
				            alt155 = 2;
				        }
				        else
				        {
				            NoViableAltException nvae_d155s0 =
				                new NoViableAltException("", 153, 0, input);
				
				            ConfirmLookAheadTokens(-1, false);
				            ProcessSyntaxError(nvae_d155s0);
				            return ;
				        }
				        switch (alt155) 
				        {
				            case 1 :
				                {
				                PushFollow(FOLLOW_tableHintLimitedList_in_withTableHint5854);
				                tableHintLimitedList();
				                EmanateFollowTokens(-1, FOLLOW_tableHintLimitedList_in_withTableHint5854);
				                followingStackPointer_--;
				                if (failed) return ;
				                
				                }
				                break;
				            case 2 :
				                {
				                Match(input,175,FOLLOW_175_in_withTableHint5858); if (failed) return ;
				                
				                }
				                break;
				
				        }
				        
				        Match(input,69,FOLLOW_69_in_withTableHint5861); if (failed) return ;
				        
				        }
				        break;
				    case 3 :
				        {
				        // The bare form calls tableHintLimitedList without consuming a token
				        // first, because the token in 180..197 is that list's own first token.
				        PushFollow(FOLLOW_tableHintLimitedList_in_withTableHint5866);
				        tableHintLimitedList();
				        EmanateFollowTokens(-1, FOLLOW_tableHintLimitedList_in_withTableHint5866);
				        followingStackPointer_--;
				        if (failed) return ;
				        
				        }
				        break;
				
				}
			}
			catch(RecognitionException e) 
			{ 
			  // Recognition errors from nested hint rules are reported, Recover skips input, and
			  // the rule returns without a result, as it builds none.
			  ReportError(e);
			  Recover(input,e);
			}
			finally 
			{
				if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
			}
		}
		// $ANTLR end "withTableHint"
	}
