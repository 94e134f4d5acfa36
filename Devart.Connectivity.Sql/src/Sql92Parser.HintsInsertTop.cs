/*
 * Recognises query hints, the optimize-for variable list, INSERT statements with their target and
 * optional returning clause, and TOP clauses by recursive descent over the shared token stream.
 * Each rule chooses an alternative from one or two lookahead tokens, then consumes tokens with
 * Match or calls sub-rules. Every sub-rule call follows the same order: PushFollow, the call,
 * EmanateFollowTokens with the same follow set, a decrement of followingStackPointer_, and only
 * then the failed check. Builder actions and text capture run only when backtracking is zero, so
 * speculative parses leave the builder and returned strings untouched.
 */
using Antlr.Runtime;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;
public partial class Sql92Parser : Devart.Connectivity.Sql.Internal.Parser.SqlParser
{
	#region Rules

	// $ANTLR start "queryHint"
	public void queryHint()
	{
		// The outer try/finally makes the synpredHelper clearing run on every exit, including the
		// early returns taken after a failed match.
		try
		{
			// The initial value is always overwritten by the switch below, because any lookahead
			// not listed there returns through the default branch.
			int alt188 = 18;
			try
			{
				// The array holds exactly the token types that can start a hint, matching the case
				// labels below; null is passed instead when suppressEmanateTokens is set.
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 93, 164, 165, 166, 220, 221, 222, 223, 224, 226, 229, 230, 232, 233, 234, 236, 237, 238 }, true);
				// One token of lookahead is enough here, since each listed token type starts
				// exactly one of the 18 alternatives.
				switch (input.LA(1))
				{
				case 165:
					alt188 = 1;
					break;
				case 93:
					alt188 = 2;
					break;
				case 220:
					alt188 = 3;
					break;
				case 166:
					alt188 = 4;
					break;
				case 164:
					alt188 = 5;
					break;
				case 221:
					alt188 = 6;
					break;
				case 222:
					alt188 = 7;
					break;
				case 223:
					alt188 = 8;
					break;
				case 224:
					alt188 = 9;
					break;
				case 226:
					alt188 = 10;
					break;
				case 229:
					alt188 = 11;
					break;
				case 230:
					alt188 = 12;
					break;
				case 232:
					alt188 = 13;
					break;
				case 233:
					alt188 = 14;
					break;
				case 234:
					alt188 = 15;
					break;
				case 236:
					alt188 = 16;
					break;
				case 237:
					alt188 = 17;
					break;
				case 238:
					alt188 = 18;
					break;
				default:
					// The syntax error is passed to ProcessSyntaxError rather than thrown, so the
					// catch block below does not see it and the rule returns without consuming
					// input.
					NoViableAltException nvae188 = new NoViableAltException("", 188, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae188);
					return ;
				}
				switch (alt188)
				{
				case 1:
					// Every Match is followed by a failed check, so the first mismatch ends the
					// rule at once and later operands are never tried.
					Match(input,165,FOLLOW_165_in_queryHint6726); if (failed) return ;
					// The negated conjunction reduces to LA(1) == 148 or LA(1) == 157, so the
					// accepted set is {148, 157, 199}: with 157 it reads !(true && false) = true,
					// and with 150 it reads !(true && true) = false and 150 is not 199, so a
					// MismatchedSetException follows.
					if (!(((input.LA(1) != 148) && (input.LA(1) != 157))) || input.LA(1) == 199)
					{
						// A set match does not go through Match, so the token is consumed with
						// NextToken, and errorRecovery and failed are reset by hand, as Match
						// would do on success.
						EmanateFollowTokens(1, new BitSet(new ulong[]{ 2UL }));
						NextToken();
						errorRecovery=false;failed=false;
					}
					else
					{
						MismatchedSetException mse1 = new MismatchedSetException(null, input);
						ProcessSyntaxError(mse1);
						return ;
					}
					break;
				case 2:
					Match(input,93,FOLLOW_93_in_queryHint6743); if (failed) return ;
					Match(input,199,FOLLOW_199_in_queryHint6745); if (failed) return ;
					break;
				case 3:
					Match(input,220,FOLLOW_220_in_queryHint6750); if (failed) return ;
					Match(input,148,FOLLOW_148_in_queryHint6752); if (failed) return ;
					break;
				case 4:
					Match(input,166,FOLLOW_166_in_queryHint6757); if (failed) return ;
					// Unlike alternative 1, this operand accepts only 148 or 157.
					if (input.LA(1) == 148 || input.LA(1) == 157)
					{
						EmanateFollowTokens(1, new BitSet(new ulong[]{ 2UL }));
						NextToken();
						errorRecovery=false;failed=false;
					}
					else
					{
						MismatchedSetException mse4 = new MismatchedSetException(null, input);
						ProcessSyntaxError(mse4);
						return ;
					}
					break;
				case 5:
					Match(input,164,FOLLOW_164_in_queryHint6770); if (failed) return ;
					Match(input,157,FOLLOW_157_in_queryHint6772); if (failed) return ;
					break;
				case 6:
					Match(input,221,FOLLOW_221_in_queryHint6777); if (failed) return ;
					// The operand must be an IntegerDecimalNumber token; its value is not kept or
					// checked here.
					Match(input,IntegerDecimalNumber,FOLLOW_IntegerDecimalNumber_in_queryHint6779); if (failed) return ;
					break;
				case 7:
					Match(input,222,FOLLOW_222_in_queryHint6784); if (failed) return ;
					Match(input,93,FOLLOW_93_in_queryHint6786); if (failed) return ;
					break;
				case 8:
					Match(input,223,FOLLOW_223_in_queryHint6791); if (failed) return ;
					Match(input,IntegerDecimalNumber,FOLLOW_IntegerDecimalNumber_in_queryHint6793); if (failed) return ;
					break;
				case 9:
					Match(input,224,FOLLOW_224_in_queryHint6798); if (failed) return ;
					Match(input,168,FOLLOW_168_in_queryHint6800); if (failed) return ;
					// Nested decision: 225 alone is accepted, or 68 followed by an optimize-for
					// list and a closing 69; any other token is a syntax error.
					int alt184 = 2;
					int LA184_0 = input.LA(1);
					EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 68, 225 }, true);
					if ( (LA184_0 == 225) )
					{
						alt184 = 1;
					}
					else if ( (LA184_0 == 68) )
					{
						alt184 = 2;
					}
					else
					{
						NoViableAltException nvae184 = new NoViableAltException("", 184, 0, input);
						ConfirmLookAheadTokens(-1, false);
						ProcessSyntaxError(nvae184);
						return ;
					}
					switch (alt184)
					{
					case 1:
						Match(input,225,FOLLOW_225_in_queryHint6803); if (failed) return ;
						break;
					case 2:
						Match(input,68,FOLLOW_68_in_queryHint6807); if (failed) return ;
						// The follow set is pushed before the sub-rule call and popped after it,
						// and the failed check comes after the pop, so the follow stack stays
						// balanced even when the sub-rule fails.
						PushFollow(FOLLOW_optimizeForVariableList_in_queryHint6809);
						optimizeForVariableList();
						EmanateFollowTokens(-1, FOLLOW_optimizeForVariableList_in_queryHint6809);
						followingStackPointer_--;
						if (failed) return ;
						Match(input,69,FOLLOW_69_in_queryHint6811); if (failed) return ;
						break;
					}
					break;
				case 10:
					Match(input,226,FOLLOW_226_in_queryHint6817); if (failed) return ;
					// Inclusive range test, so only token types 227 and 228 are accepted after
					// 226.
					if ((input.LA(1) >= 227 && input.LA(1) <= 228))
					{
						EmanateFollowTokens(1, new BitSet(new ulong[]{ 2UL }));
						NextToken();
						errorRecovery=false;failed=false;
					}
					else
					{
						MismatchedSetException mse10 = new MismatchedSetException(null, input);
						ProcessSyntaxError(mse10);
						return ;
					}
					break;
				case 11:
					Match(input,229,FOLLOW_229_in_queryHint6830); if (failed) return ;
					break;
				case 12:
					Match(input,230,FOLLOW_230_in_queryHint6835); if (failed) return ;
					Match(input,231,FOLLOW_231_in_queryHint6837); if (failed) return ;
					break;
				case 13:
					Match(input,232,FOLLOW_232_in_queryHint6842); if (failed) return ;
					Match(input,231,FOLLOW_231_in_queryHint6844); if (failed) return ;
					break;
				case 14:
					Match(input,233,FOLLOW_233_in_queryHint6849); if (failed) return ;
					Match(input,231,FOLLOW_231_in_queryHint6851); if (failed) return ;
					break;
				case 15:
					Match(input,234,FOLLOW_234_in_queryHint6856); if (failed) return ;
					Match(input,235,FOLLOW_235_in_queryHint6858); if (failed) return ;
					break;
				case 16:
					Match(input,236,FOLLOW_236_in_queryHint6863); if (failed) return ;
					// This hint takes its operand from the decimalNumber rule instead of a single
					// number token.
					PushFollow(FOLLOW_decimalNumber_in_queryHint6865);
					decimalNumber();
					EmanateFollowTokens(-1, FOLLOW_decimalNumber_in_queryHint6865);
					followingStackPointer_--;
					if (failed) return ;
					break;
				case 17:
					Match(input,237,FOLLOW_237_in_queryHint6870); if (failed) return ;
					Match(input,231,FOLLOW_231_in_queryHint6872); if (failed) return ;
					// Two fixed tokens are followed by a full expression, so any operand the
					// expression rule accepts is allowed here.
					PushFollow(FOLLOW_expression_in_queryHint6874);
					expression();
					EmanateFollowTokens(-1, FOLLOW_expression_in_queryHint6874);
					followingStackPointer_--;
					if (failed) return ;
					break;
				case 18:
					// Tokens 238, 239 and 68 are followed by an object name, then an optional
					// table-hint list, then a required 69.
					Match(input,238,FOLLOW_238_in_queryHint6879); if (failed) return ;
					Match(input,239,FOLLOW_239_in_queryHint6881); if (failed) return ;
					Match(input,68,FOLLOW_68_in_queryHint6883); if (failed) return ;
					PushFollow(FOLLOW_objectName_in_queryHint6885);
					objectName();
					EmanateFollowTokens(-1, FOLLOW_objectName_in_queryHint6885);
					followingStackPointer_--;
					if (failed) return ;
					// alt186 stays 2 unless the next token is 95, so the hint list is optional;
					// with 2 the switch below does nothing and parsing goes straight to the
					// closing 69.
					int alt186 = 2;
					int LA186_0 = input.LA(1);
					EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 95 }, true);
					if ( (LA186_0 == 95) )
					{
						alt186 = 1;
					}
					else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
					switch (alt186)
					{
					case 1:
						Match(input,95,FOLLOW_95_in_queryHint6889); if (failed) return ;
						PushFollow(FOLLOW_tableHint_in_queryHint6891);
						tableHint();
						EmanateFollowTokens(-1, FOLLOW_tableHint_in_queryHint6891);
						followingStackPointer_--;
						if (failed) return ;
						// The loop goes on while the next token is 95 or in 175..197. The 95
						// separator is itself optional, so hints may follow one another with or
						// without it: with tokens 95, 180, 69, one more tableHint is parsed after
						// the 95, and the 69 then ends the loop.
						do 
						{
							int alt185 = 2;
							int LA185_0 = input.LA(1);
							EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 95, 175, 176, 177, 178, 179, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197 }, true);
							if ( (LA185_0 == 95 || (LA185_0 >= 175 && LA185_0 <= 197)) )
							{
								alt185 = 1;
							}
							else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
							// Any token outside the continuation set leaves the loop, and the
							// closing 69 must then match.
							if (alt185 != 1)
							{
								break;
							}
							int alt187 = 2;
							int LA187_0 = input.LA(1);
							EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 95 }, true);
							if ( (LA187_0 == 95) )
							{
								alt187 = 1;
							}
							else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
							switch (alt187)
							{
							case 1:
								Match(input,95,FOLLOW_95_in_queryHint6895); if (failed) return ;
								break;
							}
							PushFollow(FOLLOW_tableHint_in_queryHint6898);
							tableHint();
							EmanateFollowTokens(-1, FOLLOW_tableHint_in_queryHint6898);
							followingStackPointer_--;
							if (failed) return ;
						} while (true);
						break;
					}
					// The closing token is required whether or not the hint list was present.
					Match(input,69,FOLLOW_69_in_queryHint6906); if (failed) return ;
					break;
				}
			}
			catch (RecognitionException e)
			{
				// A RecognitionException from Match or a sub-rule is reported and recovered from
				// here, and the rule then returns normally to its caller.
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "queryHint"

	// $ANTLR start "optimizeForVariableList"
	public void optimizeForVariableList()
	{
		try
		{
			try
			{
				// Each list entry is a UserVariable followed either by 225 or by 45 and an
				// expression; for example, UserVariable 45 expression 95 UserVariable 225 gives
				// two entries.
				Match(input,UserVariable,FOLLOW_UserVariable_in_optimizeForVariableList6917); if (failed) return ;
				int alt189 = 2;
				int LA189_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 45, 225 }, true);
				if ( (LA189_0 == 225) )
				{
					alt189 = 1;
				}
				else if ( (LA189_0 == 45) )
				{
					alt189 = 2;
				}
				else
				{
					// A variable followed by neither 225 nor 45 is reported as a syntax error, and
					// the rule returns without looking further.
					NoViableAltException nvae189 = new NoViableAltException("", 189, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae189);
					return ;
				}
				switch (alt189)
				{
				case 1:
					Match(input,225,FOLLOW_225_in_optimizeForVariableList6921); if (failed) return ;
					break;
				case 2:
					Match(input,45,FOLLOW_45_in_optimizeForVariableList6925); if (failed) return ;
					PushFollow(FOLLOW_expression_in_optimizeForVariableList6927);
					expression();
					EmanateFollowTokens(-1, FOLLOW_expression_in_optimizeForVariableList6927);
					followingStackPointer_--;
					if (failed) return ;
					break;
				}
				// The list goes on only while the next token is 95; any other token ends it and is
				// left for the caller, which in queryHint must be 69.
				do 
				{
					int alt190 = 2;
					int LA190_0 = input.LA(1);
					EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 95 }, true);
					if ( (LA190_0 == 95) )
					{
						alt190 = 1;
					}
					else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
					if (alt190 != 1)
					{
						break;
					}
					// Each repetition needs both the 95 separator and another UserVariable before
					// the same 225-or-45 choice.
					Match(input,95,FOLLOW_95_in_optimizeForVariableList6933); if (failed) return ;
					Match(input,UserVariable,FOLLOW_UserVariable_in_optimizeForVariableList6935); if (failed) return ;
					int alt191 = 2;
					int LA191_0 = input.LA(1);
					EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 45, 225 }, true);
					if ( (LA191_0 == 225) )
					{
						alt191 = 1;
					}
					else if ( (LA191_0 == 45) )
					{
						alt191 = 2;
					}
					else
					{
						NoViableAltException nvae190 = new NoViableAltException("", 190, 0, input);
						ConfirmLookAheadTokens(-1, false);
						ProcessSyntaxError(nvae190);
						return ;
					}
					switch (alt191)
					{
					case 1:
						Match(input,225,FOLLOW_225_in_optimizeForVariableList6939); if (failed) return ;
						break;
					case 2:
						Match(input,45,FOLLOW_45_in_optimizeForVariableList6943); if (failed) return ;
						PushFollow(FOLLOW_expression_in_optimizeForVariableList6945);
						expression();
						EmanateFollowTokens(-1, FOLLOW_expression_in_optimizeForVariableList6945);
						followingStackPointer_--;
						if (failed) return ;
						break;
					}
				} while (true);
			}
			catch (RecognitionException e)
			{
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "optimizeForVariableList"

	// $ANTLR start "insertStatement"
	public void insertStatement()
	{
		// BeginStatement is sent before any token is consumed, and only outside backtracking, so
		// the builder opens the INSERT statement before the target clause reports to it.
		if (backtracking == 0) Do(ParserAction.BeginStatement, StmtType.Insert);
		try
		{
			try
			{
				// Token 240 must come first, then the target clause and the parameters, in that
				// fixed order.
				Match(input,240,FOLLOW_240_in_insertStatement6987); if (failed) return ;
				PushFollow(FOLLOW_insertIntoClause_in_insertStatement6991);
				insertIntoClause();
				EmanateFollowTokens(-1, FOLLOW_insertIntoClause_in_insertStatement6991);
				followingStackPointer_--;
				if (failed) return ;
				PushFollow(FOLLOW_insertParameters_in_insertStatement6993);
				insertParameters();
				EmanateFollowTokens(-1, FOLLOW_insertParameters_in_insertStatement6993);
				followingStackPointer_--;
				if (failed) return ;
				// The returning clause is parsed only when the next token is 255; otherwise the
				// statement ends after its parameters.
				int alt192 = 2;
				int LA192_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 255 }, true);
				if ( (LA192_0 == 255) )
				{
					alt192 = 1;
				}
				else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
				switch (alt192)
				{
				case 1:
					PushFollow(FOLLOW_insertReturningClause_in_insertStatement6995);
					insertReturningClause();
					EmanateFollowTokens(-1, FOLLOW_insertReturningClause_in_insertStatement6995);
					followingStackPointer_--;
					if (failed) return ;
					break;
				}
				if (backtracking == 0)
				{
					// EndStatement is reached only on the path where every part matched; an early
					// return after a failure or a caught exception skips this call.
					Do(ParserAction.EndStatement);
				}
			}
			catch (RecognitionException e)
			{
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "insertStatement"

	// $ANTLR start "topClause"
	public string topClause()
	{
		// clause is set only at the end and only outside backtracking, so it stays null after any
		// error and during speculative parsing.
		string clause = null;
		string text = null;
		try
		{
			try
			{
				// Two tokens of lookahead are used: the first must be 242, and the second picks
				// the form, an IntegerDecimalNumber for the simple form or 68 for the enclosed
				// form.
				int alt194 = 2;
				int LA200_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 242 }, true);
				if ( (LA200_0 == 242) )
				{
					int LA200_1 = input.LA(2);
					EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{ IntegerDecimalNumber, 68 }, true);
					if ( (LA200_1 == IntegerDecimalNumber) )
					{
						alt194 = 1;
					}
					else if ( (LA200_1 == 68) )
					{
						alt194 = 2;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 194, 1, input);
						// The error concerns the second lookahead token, so position 1 is passed
						// here, while the first-token error below passes -1.
						ConfirmLookAheadTokens(1, false);
						ProcessSyntaxError(nvae);
						return clause;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 194, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae);
					return clause;
				}
				switch (alt194)
				{
				case 1:
					PushFollow(FOLLOW_simpleTopClause_in_topClause7023);
					// The simple form returns its own tracked text, which already covers any 174
					// 241 suffix, because simpleTopClause matches that suffix inside its tracked
					// span.
					text = simpleTopClause();
					EmanateFollowTokens(-1, FOLLOW_simpleTopClause_in_topClause7023);
					followingStackPointer_--;
					if (failed) return clause;
					break;
				case 2:
					PushFollow(FOLLOW_enclosedTopClause_in_topClause7032);
					text = enclosedTopClause();
					EmanateFollowTokens(-1, FOLLOW_enclosedTopClause_in_topClause7032);
					followingStackPointer_--;
					if (failed) return clause;
					// The enclosed form's tracked text ends at its closing 69, so an optional 174
					// 241 suffix is matched here and added to the text.
					int alt201 = 2;
					int LA201_0 = input.LA(1);
					EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 174 }, true);
					if ( (LA201_0 == 174) )
					{
						alt201 = 1;
					}
					else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
					switch (alt201)
					{
					case 1:
						Match(input,174,FOLLOW_174_in_topClause7036); if (failed) return clause;
						Match(input,241,FOLLOW_241_in_topClause7038); if (failed) return clause;
						if (backtracking == 0)
						{
							// The returned text is passed to Join with a space separator together
							// with the words "with" and "ties", rather than taken from the matched
							// tokens.
							text = Join(" ", text, "with", "ties");
						}
						break;
					}
					break;
				}
				if (backtracking == 0)
				{
					// Both forms end here, so text holds whichever form's result, possibly
					// extended by the suffix above.
					clause = text;
				}
			}
			catch (RecognitionException e)
			{
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return clause;
	}
	// $ANTLR end "topClause"

	// $ANTLR start "simpleTopClause"
	public string simpleTopClause()
	{
		string clause = null;
		try
		{
			try
			{
				// Tracking starts before the first Match, so the captured span begins with token
				// 242.
				if (backtracking == 0)
				{
					StartTrackTokens();
				}
				Match(input,242,FOLLOW_242_in_simpleTopClause7065); if (failed) return clause;
				Match(input,IntegerDecimalNumber,FOLLOW_IntegerDecimalNumber_in_simpleTopClause7067); if (failed) return clause;
				// The 174 241 pair is optional and, when present, falls inside the tracked span.
				int alt202 = 2;
				int LA202_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 174 }, true);
				if ( (LA202_0 == 174) )
				{
					alt202 = 1;
				}
				else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
				switch (alt202)
				{
				case 1:
					Match(input,174,FOLLOW_174_in_simpleTopClause7071); if (failed) return clause;
					Match(input,241,FOLLOW_241_in_simpleTopClause7073); if (failed) return clause;
					break;
				}
				if (backtracking == 0)
				{
					// Tracking ends after the last matched token, so GetTrackedText covers 242,
					// the number and any suffix.
					EndTrackTokens(true);
					clause = GetTrackedText(true, true);
				}
			}
			catch (RecognitionException e)
			{
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return clause;
	}
	// $ANTLR end "simpleTopClause"

	// $ANTLR start "enclosedTopClause"
	public string enclosedTopClause()
	{
		string clause = null;
		try
		{
			try
			{
				// The tracked span runs from 242 through the closing 69, taking in the whole
				// expression between them.
				if (backtracking == 0)
				{
					StartTrackTokens();
				}
				Match(input,242,FOLLOW_242_in_enclosedTopClause7099); if (failed) return clause;
				Match(input,68,FOLLOW_68_in_enclosedTopClause7103); if (failed) return clause;
				PushFollow(FOLLOW_expressionBase_in_enclosedTopClause7105);
				// expressionBase is called here, not expression, so only what that rule accepts
				// can appear between 68 and 69.
				expressionBase();
				EmanateFollowTokens(-1, FOLLOW_expressionBase_in_enclosedTopClause7105);
				followingStackPointer_--;
				if (failed) return clause;
				Match(input,69,FOLLOW_69_in_enclosedTopClause7107); if (failed) return clause;
				if (backtracking == 0)
				{
					EndTrackTokens(true);
					clause = GetTrackedText(true, true);
				}
			}
			catch (RecognitionException e)
			{
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return clause;
	}
	// $ANTLR end "enclosedTopClause"

	// $ANTLR start "insertIntoClause"
	public void insertIntoClause()
	{
		// target stays null if dmlTarget fails or runs while backtracking, but those paths return
		// or skip the builder calls below.
		string target = null;
		try
		{
			try
			{
				// Token 151 before the target is optional; the target itself is required.
				int alt205 = 2;
				int LA205_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 151 }, true);
				if ( (LA205_0 == 151) )
				{
					alt205 = 1;
				}
				else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
				switch (alt205)
				{
				case 1:
					Match(input,151,FOLLOW_151_in_insertIntoClause7132); if (failed) return ;
					break;
				}
				PushFollow(FOLLOW_dmlTarget_in_insertIntoClause7139);
				target = dmlTarget();
				EmanateFollowTokens(-1, FOLLOW_dmlTarget_in_insertIntoClause7139);
				followingStackPointer_--;
				if (failed) return ;
				if (backtracking == 0)
				{
					// The clause item is created first because its result is the value passed to
					// SetClauseExpression; both calls use DmlTargetClause, and both are skipped
					// while backtracking.
					SqlNode clause = Do<SqlNode>(ParserAction.CreateClauseItem, StmtClauseType.DmlTargetClause, target);
					Do(ParserAction.SetClauseExpression, StmtClauseType.DmlTargetClause, clause);
				}
			}
			catch (RecognitionException e)
			{
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "insertIntoClause"

	// $ANTLR start "dmlTarget"
	public string dmlTarget()
	{
		string result = null;
		string text = null;
		try
		{
			try
			{
				// The first branch is tried when the lookahead equals the value MetaIdentifier
				// returns for position 1 with UserVariable in its list; that test runs before the
				// plain UserVariable test, so it takes priority whenever both hold.
				int alt206 = 2;
				int LA206_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ UserVariable, Identifier }, true);
				if ( (LA206_0 == MetaIdentifier(1, new int[]{ UserVariable })) )
				{
					alt206 = 1;
				}
				else if ( (LA206_0 == UserVariable) )
				{
					alt206 = 2;
				}
				else
				{
					// With neither form present, the error is reported and result is returned as
					// null.
					NoViableAltException nvae = new NoViableAltException("", 198, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae);
					return result;
				}
				switch (alt206)
				{
				case 1:
					PushFollow(FOLLOW_objectName_in_dmlTarget7172);
					// The object-name form returns the text from objectName, and an optional
					// table-hint clause may follow when the next token is 174.
					text = objectName();
					EmanateFollowTokens(-1, FOLLOW_objectName_in_dmlTarget7172);
					followingStackPointer_--;
					if (failed) return result;
					int alt207 = 2;
					int LA207_0 = input.LA(1);
					EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{ 174 }, true);
					if ( (LA207_0 == 174) )
					{
						alt207 = 1;
					}
					else if ( recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
					switch (alt207)
					{
					case 1:
						PushFollow(FOLLOW_withTableHintLimited_in_dmlTarget7174);
						withTableHintLimited();
						EmanateFollowTokens(-1, FOLLOW_withTableHintLimited_in_dmlTarget7174);
						followingStackPointer_--;
						if (failed) return result;
						break;
					}
					break;
				case 2:
					// The variable form has no sub-rule, so its text is read with TT(-1) from the
					// token just matched.
					Match(input,UserVariable,FOLLOW_UserVariable_in_dmlTarget7180); if (failed) return result;
					if (backtracking == 0)
					{
						text = TT(-1);
					}
					break;
				}
				if (backtracking == 0)
				{
					// result is assigned only outside backtracking, so speculative parses always
					// return null.
					result = text;
				}
			}
			catch (RecognitionException e)
			{
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return result;
	}
	// $ANTLR end "dmlTarget"

	// $ANTLR start "withTableHintLimited"
	public void withTableHintLimited()
	{
		try
		{
			try
			{
				// The limited hint list must sit between 174 68 and a closing 69; none of the
				// three tokens is optional.
				Match(input,174,FOLLOW_174_in_withTableHintLimited7193); if (failed) return ;
				Match(input,68,FOLLOW_68_in_withTableHintLimited7195); if (failed) return ;
				PushFollow(FOLLOW_tableHintLimitedList_in_withTableHintLimited7197);
				tableHintLimitedList();
				EmanateFollowTokens(-1, FOLLOW_tableHintLimitedList_in_withTableHintLimited7197);
				followingStackPointer_--;
				if (failed) return ;
				Match(input,69,FOLLOW_69_in_withTableHintLimited7199); if (failed) return ;
			}
			catch (RecognitionException e)
			{
				ReportError(e);
				Recover(input,e);
			}
		}
		finally
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "withTableHintLimited"


	#endregion Rules
}
