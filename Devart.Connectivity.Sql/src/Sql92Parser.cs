/*
 * Recognizes SQL predicates and operands in the token stream and records them through Do actions
 * that build expression nodes. isOperation, betweenOperation and likeOperation each match their
 * token sequence, wrap every sub-expression in a StartExpression/CloseExpression pair, and finish
 * with one CreateExpression action carrying the node type, the not flag and the parsed nodes.
 * operandBase picks a unary operation, operandCommon or an enclosed expression from one token of
 * lookahead. operandCommon in turn chooses between a function call and an atom using up to four
 * tokens plus syntactic predicates. All methods share the input stream, the failed and
 * backtracking flags and the follow stack, and semantic actions run only when backtracking is
 * zero, so speculative parses leave the tree untouched.
 */
using System;
using Antlr.Runtime;
using Devart.Connectivity.Sql.Internal.Parser;
using Devart.Connectivity.Sql.Expressions;


public partial class Sql92Parser : SqlParser
{
	/// <summary>
	/// Matches token 61, an optional token 44, then isOperand, and returns the operator text built
	/// by Join. The same text is sent with a Unary CreateExpression action. s is only assigned when
	/// backtracking is zero, so during predicate evaluation the method returns null.
	/// </summary>
	public string isOperation()
	{
		string s = null;

		IToken n = null;

		try
		{
			{
			// While backtracking, Match sets failed instead of throwing, so every Match and
			// subrule call is followed by a failed check that unwinds at once.
			Match(input,61,FOLLOW_61_in_isOperation1081); if (failed) return s;
			int alt11 = 2;

			// One token of lookahead decides the optional part: alt11 stays 2 (skip) unless the
			// next token is 44.
			int LA11_0 = input.LA(1);

			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{44}, 				             true);
			if ( (LA11_0 == 44) )
			{
				alt11 = 1;
			}
			else if(recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
			     ConfirmLookAheadTokens(-1, true);
			switch (alt11)
			{
				case 1 :
					{
					// n captures the optional token before it is consumed, so it can be joined
					// into the operator text; when the token is absent n stays null and is still
					// passed to Join.
					n = (IToken)input.LT(1);
					Match(input,44,FOLLOW_44_in_isOperation1087); if (failed) return s;

					}
					break;

			}

			if ( backtracking == 0 )
			{
			   // Example: with token 44 present, Join receives "is" and that token; without it,
			   // Join receives "is" and null.
			   s = SqlParser.Join("", new object[]{"is", n});
			}
			// PushFollow records the follow set used by error recovery, and the
			// followingStackPointer_ decrement after the call pops it, so the two must stay
			// paired.
			PushFollow(FOLLOW_isOperand_in_isOperation1092);
			isOperand();
			EmanateFollowTokens(-1, FOLLOW_isOperand_in_isOperation1092);
			followingStackPointer_--;
			if (failed) return s;
			if ( backtracking == 0 )
			{
			   // The operand itself is not passed here; only the operator text s is given with
			   // SqlNodeType.Unary.
			   Do(ParserAction.CreateExpression, new object[]{SqlNodeType.Unary, s});
			}

			}

		}
		catch (RecognitionException re)
		{
			// A RecognitionException is reported and the parser resynchronizes, so the method
			// returns normally with whatever s holds.
			ReportError(re);
			Recover(input,re);
		}
		finally
		{
			// At the outermost level in AntlRecover mode, the synpredHelper state for this level
			// is cleared whichever way the method exits.
			if(backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) // For ANTLR recovery
			   synpredHelper.Clear(backtracking);
		}
		return s;
	}

	/// <summary>
	/// Matches exactly one token 62 and builds nothing; isOperation emits the node after this
	/// returns.
	/// </summary>
	public void isOperand()
	{
		try
		{
			{
			Match(input,62,FOLLOW_62_in_isOperand1103); if (failed) return ;

			}

		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally
		{
			if(backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) // For ANTLR recovery
			   synpredHelper.Clear(backtracking);
		}
	}

	/// <summary>
	/// Parses an optional token 44 that sets the not flag, then token 63, a lower bound, token 52
	/// and an upper bound. Each bound is parsed by expressionBase inside its own
	/// StartExpression/CloseExpression pair, and the two returned nodes go to a single Between
	/// CreateExpression action together with not.
	/// </summary>
	public void betweenOperation()
	{
		SqlNode s13 = null;

		SqlNode s14 = null;

		// Stays false unless token 44 is matched outside backtracking.
		bool not = false;

		try
		{
			{
			int alt13 = 2;

			int LA13_0 = input.LA(1);

			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{44}, 				             true);
			if ( (LA13_0 == 44) )
			{
				alt13 = 1;
			}
			else if(recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
			     ConfirmLookAheadTokens(-1, true);
			switch (alt13)
			{
				case 1 :
					{
					Match(input,44,FOLLOW_44_in_betweenOperation1139); if (failed) return ;
					if ( backtracking==0 )
					{
					   not = true;
					}

					}
					break;

			}

			Match(input,63,FOLLOW_63_in_betweenOperation1156); if (failed) return ;
			if ( backtracking == 0 )
			{
			   // This Start/Close pair brackets the actions of the nested expressionBase call for
			   // the first bound, and the pair must stay balanced.
			   Do(ParserAction.StartExpression, new object[]{"nested"});
			}
			PushFollow(FOLLOW_expressionBase_in_betweenOperation1174);
			s13 = expressionBase();
			EmanateFollowTokens(-1, FOLLOW_expressionBase_in_betweenOperation1174);
			followingStackPointer_--;
			if (failed) return ;
			if ( backtracking == 0 )
			{
			   Do(ParserAction.CloseExpression, new object[]{"nested"});
			}
			// Token 52 separates the two bounds and is required; a mismatch here is handled like
			// any other failed Match.
			Match(input,52,FOLLOW_52_in_betweenOperation1181); if (failed) return ;
			if ( backtracking == 0 )
			{
			   Do(ParserAction.StartExpression, new object[]{"nested"});
			}
			PushFollow(FOLLOW_expressionBase_in_betweenOperation1192);
			s14 = expressionBase();
			EmanateFollowTokens(-1, FOLLOW_expressionBase_in_betweenOperation1192);
			followingStackPointer_--;
			if (failed) return ;
			if ( backtracking == 0 )
			{
			   Do(ParserAction.CloseExpression, new object[]{"nested"});
			}
			if ( backtracking == 0 )
			{
			   // Example: when token 44 was present, the action receives Between, true, s13 and
			   // s14.
			   Do(ParserAction.CreateExpression, new object[]{SqlNodeType.Between, not, s13, s14});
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
			if(backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) // For ANTLR recovery
			   synpredHelper.Clear(backtracking);
		}
	}

	/// <summary>
	/// Same shape as betweenOperation, but with token 64, one pattern expression, and an optional
	/// token 65 followed by a second expression. s16 stays null when that token is absent, and the
	/// Like CreateExpression action receives it either way.
	/// </summary>
	public void likeOperation()
	{
		SqlNode s15 = null;

		SqlNode s16 = null;

		bool not = false;

		try
		{
			{
			int alt14 = 2;

			int LA14_0 = input.LA(1);

			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{44}, 				             true);
			if ( (LA14_0 == 44) )
			{
				alt14 = 1;
			}
			else if(recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
			     ConfirmLookAheadTokens(-1, true);
			switch (alt14)
			{
				case 1 :
					{
					Match(input,44,FOLLOW_44_in_likeOperation1231); if (failed) return ;
					if ( backtracking==0 )
					{
					   not = true;
					}

					}
					break;

			}

			Match(input,64,FOLLOW_64_in_likeOperation1247); if (failed) return ;
			if ( backtracking == 0 )
			{
			   Do(ParserAction.StartExpression, new object[]{"nested"});
			}
			PushFollow(FOLLOW_expressionBase_in_likeOperation1271);
			s15 = expressionBase();
			EmanateFollowTokens(-1, FOLLOW_expressionBase_in_likeOperation1271);
			followingStackPointer_--;
			if (failed) return ;
			if ( backtracking == 0 )
			{
			   Do(ParserAction.CloseExpression, new object[]{"nested"});
			}
			// Second decision: only a next token of 65 enters the optional clause; any other token
			// skips it.
			int alt15 = 2;

			int LA15_0 = input.LA(1);

			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{65}, 				             true);
			if ( (LA15_0 == 65) )
			{
				alt15 = 1;
			}
			else if(recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
			     ConfirmLookAheadTokens(-1, true);
			switch (alt15)
			{
				case 1 :
					{
					Match(input,65,FOLLOW_65_in_likeOperation1298); if (failed) return ;
					if ( backtracking == 0 )
					{
					   Do(ParserAction.StartExpression, new object[]{"nested"});
					}
					PushFollow(FOLLOW_expressionBase_in_likeOperation1336);
					s16 = expressionBase();
					EmanateFollowTokens(-1, FOLLOW_expressionBase_in_likeOperation1336);
					followingStackPointer_--;
					if (failed) return ;
					if ( backtracking == 0 )
					{
					   Do(ParserAction.CloseExpression, new object[]{"nested"});
					}

					}
					break;

			}

			if ( backtracking == 0 )
			{
			   Do(ParserAction.CreateExpression, new object[]{SqlNodeType.Like, not, s15, s16});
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
			if(backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) // For ANTLR recovery
			   synpredHelper.Clear(backtracking);
		}
	}

	/// <summary>
	/// Accepts one token in the range 66 to 67 inclusive and consumes it without creating any
	/// expression node.
	/// </summary>
	public void booleanValue()
	{
		try
		{
			{
			if ( (input.LA(1) >= 66 && input.LA(1) <= 67) )
			{
				// An empty BitSet is passed as the follow set for the consumed token.
				EmanateFollowTokens(1, new BitSet(new ulong[0]));
				NextToken();
				// A successful match clears errorRecovery and failed, ending any recovery state
				// left by an earlier error.
				errorRecovery=false;failed=false;
			}
			else
			{
				// Any other token raises a MismatchedSetException, which is handled by
				// ProcessSyntaxError, and the method returns without consuming input.
				MismatchedSetException mse = new MismatchedSetException(null, input);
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
			if(backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) // For ANTLR recovery
			   synpredHelper.Clear(backtracking);
		}
	}

	/// <summary>
	/// Chooses between functionCall (alt17 = 1) and expressionAtom (alt17 = 2) and returns the node
	/// the chosen rule produced. Tokens 75, 80 to 92 and 171 always lead to a function call, and
	/// the literal and variable tokens always lead to an atom. Only an Identifier needs further
	/// lookahead.
	/// </summary>
	public SqlNode operandCommon()
	{
		SqlNode operand = null;

		SqlNode s18 = null;

		SqlNode s19 = null;

		try
		{
			int alt17 = 2;

			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 62, 66, 67, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171}, 			             true);
			// CheckIdentifier receives the expected token types and the identifier type, and its
			// result is used as the effective type of the first token.
			switch (CheckIdentifier(1, new int[]{6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 62, 66, 67, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171}, new int[]{Identifier}))
			{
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
					alt17 = 1;
					break;
				case Identifier:
				{
					// nameFollow lists the tokens, -1 included, that may follow a plain name. If
					// the token after an identifier is in this list, or is another identifier, the
					// identifier is parsed as an atom.
					int[] nameFollow = new int[]{-1, 6, StatementDelimiter, HexadecimalNumber, NationalString, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 60, 61, 63, 64, 65, 68, 69, 71, 73, 76, 77, 78, 79, 93, 95, 96, 97, 100, 102, 146, 148, 149, 150, 151, 152, 153, 154, 155, 156, 157, 160, 161, 162, 163, 168, 172, 174, 175, 176, 177, 178, 179, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197, 198, 199, 202, 203, 204, 205, 219, 243, 255};

					EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{6, StatementDelimiter, HexadecimalNumber, NationalString, Identifier, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 60, 61, 63, 64, 65, 68, 69, 71, 73, 76, 77, 78, 79, 93, 95, 96, 97, 100, 102, 146, 148, 149, 150, 151, 152, 153, 154, 155, 156, 157, 160, 161, 162, 163, 168, 172, 174, 175, 176, 177, 178, 179, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197, 198, 199, 202, 203, 204, 205, 219, 243, 255}, 					             true);
					int LA17_1 = CheckIdentifier(2, nameFollow, new int[]{Identifier});
					switch (LA17_1)
					{
					// After an identifier and token 71, the third token must pass MetaIdentifier
					// or parsing stops with a syntax error. The fourth token then decides: 71
					// again means function call, 68 needs predicates, and a name-follow token
					// means atom. Example: Identifier 71 Identifier 71 gives alt17 = 1, while
					// Identifier 71 Identifier 52 gives alt17 = 2.
					case 71:
					{
						int LA17_3 = input.LA(3);
						EmanateFollowTokens(2, suppressEmanateTokens ? null : new int[]{Identifier}, 						             true);
						if (LA17_3 != MetaIdentifier(3, new int[0]))
						{
							NoViableAltException nvae_d17s4 =
								new NoViableAltException("", 27, 4, input);

							ConfirmLookAheadTokens(2, false);
							ProcessSyntaxError(nvae_d17s4);

							return operand;
						}

						EmanateFollowTokens(3, suppressEmanateTokens ? null : new int[]{6, StatementDelimiter, HexadecimalNumber, NationalString, Identifier, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 60, 61, 63, 64, 65, 68, 69, 71, 73, 76, 77, 78, 79, 93, 95, 96, 97, 100, 102, 146, 148, 149, 150, 151, 152, 153, 154, 155, 156, 157, 160, 161, 162, 163, 168, 172, 174, 175, 176, 177, 178, 179, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197, 198, 199, 202, 203, 204, 205, 219, 243, 255}, 						             true);
						int LA17_4 = CheckIdentifier(4, nameFollow, new int[]{Identifier});
						switch (LA17_4)
						{
						case 71:
							alt17 = 1;
							break;
						case 68:
						{
							int LA17_5 = input.LA(5);
							// synpred71 is tried first and wins if it succeeds. synpred72 is
							// evaluated only when it fails, and a true suppressEmanateTokens
							// selects the atom without evaluating synpred72.
							if ( (synpred71()) )
							{
								alt17 = 1;
							}
							else if ( (suppressEmanateTokens || synpred72()) )
							{
								alt17 = 2;
							}
							else
							{
								NoViableAltException nvae_d17s8 =
									new NoViableAltException("", 27, 8, input);

								// In AntlRecover mode, the actions of the most successful
								// predicates at the next backtracking level are executed before
								// the error is processed.
								if(recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
								     ExecuteSynpredActions(synpredHelper.GetMostSuccessfulPredicates(backtracking + 1));
								ProcessSyntaxError(nvae_d17s8);

								return operand;
							}
						}
							break;
						default:
							if (LA17_4 == Identifier || Array.IndexOf(nameFollow, LA17_4) >= 0)
							{
								alt17 = 2;
							}
							else
							{
								NoViableAltException nvae_d17s6 =
									new NoViableAltException("", 27, 6, input);

								ConfirmLookAheadTokens(3, false);
								ProcessSyntaxError(nvae_d17s6);

								return operand;
							}
							break;
						}
					}
						break;
					// For an identifier followed directly by 68, a third token of 146 means atom,
					// 68 needs predicates, and any listed operand-starting token means function
					// call. Example: Identifier 68 DecimalNumber gives alt17 = 1.
					case 68:
						EmanateFollowTokens(2, suppressEmanateTokens ? null : new int[]{6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 62, 66, 67, 68, 69, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 95, 146, 171}, 						             true);
						switch (CheckIdentifier(3, new int[]{6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 62, 66, 67, 68, 69, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 95, 146, 171}, new int[]{Identifier}))
						{
						case 146:
							alt17 = 2;
							break;
						case 68:
						{
							int LA17_7 = input.LA(4);
							if ( (synpred71()) )
							{
								alt17 = 1;
							}
							else if ( (suppressEmanateTokens || synpred72()) )
							{
								alt17 = 2;
							}
							else
							{
								NoViableAltException nvae_d17s7 =
									new NoViableAltException("", 27, 7, input);

								if(recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
								     ExecuteSynpredActions(synpredHelper.GetMostSuccessfulPredicates(backtracking + 1));
								ProcessSyntaxError(nvae_d17s7);

								return operand;
							}
						}
							break;
						case 6:
						case DecimalNumber:
						case IntegerDecimalNumber:
						case HexadecimalNumber:
						case MonetaryValue:
						case NationalString:
						case Parameter:
						case UserVariable:
						case ServerVariable:
						case Identifier:
						case 41:
						case 42:
						case 43:
						case 44:
						case 62:
						case 66:
						case 67:
						case 69:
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
						case 95:
						case 171:
							alt17 = 1;
							break;
						default:
							NoViableAltException nvae_d17s5 =
								new NoViableAltException("", 27, 5, input);

							ConfirmLookAheadTokens(2, false);
							ProcessSyntaxError(nvae_d17s5);

							return operand;
						}
						break;
					// An identifier followed by a name-follow token or another identifier is an
					// atom; anything else is a syntax error at lookahead position 1.
					default:
						if (LA17_1 == Identifier || Array.IndexOf(nameFollow, LA17_1) >= 0)
						{
							alt17 = 2;
						}
						else
						{
							NoViableAltException nvae_d17s2 =
								new NoViableAltException("", 27, 2, input);

							ConfirmLookAheadTokens(1, false);
							ProcessSyntaxError(nvae_d17s2);

							return operand;
						}
						break;
					}

					}
					break;
				case 6:
				case DecimalNumber:
				case IntegerDecimalNumber:
				case HexadecimalNumber:
				case MonetaryValue:
				case NationalString:
				case Parameter:
				case UserVariable:
				case ServerVariable:
				case 62:
				case 66:
				case 67:
					alt17 = 2;
					break;
				default:
					NoViableAltException nvae_d17s0 =
						new NoViableAltException("", 27, 0, input);

					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae_d17s0);

					return operand;
			}

			// Only the alternative chosen above is parsed, and each stores its result in its own
			// variable.
			switch (alt17)
			{
				case 1 :
					{
					PushFollow(FOLLOW_functionCall_in_operandCommon1408);
					s18 = functionCall();
					EmanateFollowTokens(-1, FOLLOW_functionCall_in_operandCommon1408);
					followingStackPointer_--;
					if (failed) return operand;

					}
					break;
				case 2 :
					{
					PushFollow(FOLLOW_expressionAtom_in_operandCommon1415);
					s19 = expressionAtom();
					EmanateFollowTokens(-1, FOLLOW_expressionAtom_in_operandCommon1415);
					followingStackPointer_--;
					if (failed) return operand;

					}
					break;

			}
			if ( backtracking == 0 )
			{
			   // Assigned only outside backtracking, so during predicate evaluation the method
			   // returns null.
			   operand = alt17 == 1 ? s18 : s19;
			}

		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally
		{
			if(backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) // For ANTLR recovery
			   synpredHelper.Clear(backtracking);
		}
		return operand;
	}

	/// <summary>
	/// Picks the operand form from the first token: 41 to 43 lead to unaryOperationBase, 68 leads
	/// to enclosedExpressionBase, and every token operandCommon accepts leads to operandCommon. The
	/// parsed node is handed on through a SetOperand action, not the return value; operand is never
	/// assigned here, so the method returns null.
	/// </summary>
	public SqlNode operandBase()
	{
		SqlNode operand = null;

		SqlNode s20 = null;

		try
		{
			int alt18 = 3;

			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 62, 66, 67, 68, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171}, 			             true);
			switch (CheckIdentifier(1, new int[]{6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 62, 66, 67, 68, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171}, new int[]{Identifier}))
			{
				case 41:
				case 42:
				case 43:
					alt18 = 1;
					break;
				case 6:
				case DecimalNumber:
				case IntegerDecimalNumber:
				case HexadecimalNumber:
				case MonetaryValue:
				case NationalString:
				case Parameter:
				case UserVariable:
				case ServerVariable:
				case Identifier:
				case 62:
				case 66:
				case 67:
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
					alt18 = 2;
					break;
				case 68:
					alt18 = 3;
					break;
				default:
					NoViableAltException nvae_d18s0 =
						new NoViableAltException("", 28, 0, input);

					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae_d18s0);

					return operand;
			}

			switch (alt18)
			{
				case 1 :
					{
					PushFollow(FOLLOW_unaryOperationBase_in_operandBase1438);
					unaryOperationBase();
					EmanateFollowTokens(-1, FOLLOW_unaryOperationBase_in_operandBase1438);
					followingStackPointer_--;
					if (failed) return operand;

					}
					break;
				case 2 :
					{
					PushFollow(FOLLOW_operandCommon_in_operandBase1445);
					s20 = operandCommon();
					EmanateFollowTokens(-1, FOLLOW_operandCommon_in_operandBase1445);
					followingStackPointer_--;
					if (failed) return operand;

					}
					break;
				case 3 :
					{
					PushFollow(FOLLOW_enclosedExpressionBase_in_operandBase1452);
					s20 = enclosedExpressionBase();
					EmanateFollowTokens(-1, FOLLOW_enclosedExpressionBase_in_operandBase1452);
					followingStackPointer_--;
					if (failed) return operand;

					}
					break;

			}
			// The unary branch leaves s20 null, so no SetOperand action is issued for it; the same
			// holds when the chosen rule returns null.
			if ( backtracking == 0 )
			{
			   if (s20 != null) Do(ParserAction.SetOperand, new object[]{s20});
			}

		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally
		{
			if(backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) // For ANTLR recovery
			   synpredHelper.Clear(backtracking);
		}
		return operand;
	}
}
