/*
 * Recognises the trailing clauses of a query with one recursive-descent method per grammar rule.
 * Each method decides on the next token with LA(1) and consumes tokens with Match or NextToken.
 * forClause leads to xmlClause, which hands off to rowAutoClause, explicitClause or pathClause;
 * their repeated argument groups share commonDirectives and elementsClause, and optionClause reads
 * queryHint calls between tokens 68 and 69. All rules share the failed flag, the follow stack
 * driven by PushFollow and followingStackPointer_, and the backtracking level, so a failing
 * sub-rule makes every caller return in turn. Before each decision the candidate tokens go to
 * EmanateFollowTokens, and after each sub-rule its follow set does too, so each token list must
 * stay in step with the alternatives it guards.
 */
using Antlr.Runtime;
using Devart.Connectivity;
using Devart.Connectivity.Sql;

using Devart.Connectivity.Sql.Internal.Parser;
public partial class Sql92Parser : SqlParser
{
	/// <summary>
	/// Requires one token from the set 82, 84 or 86 through 92, then an enclosedArgumentList. For
	/// example, 87 is consumed and parsing moves on, while 85 or 83 raises a mismatched-set error
	/// and the method returns before reading any argument list.
	/// </summary>
	public void computeParameter() // throws RecognitionException [1]
	{   
		// The finally clause runs on every exit, early returns included. At backtracking level 0
		// in AntlRecover mode it clears synpredHelper for that level; the same block closes every
		// rule below.
		try
		{
			{
			// The range test is inclusive at both ends, so 86 and 92 are accepted and 85 is not.
			if ( (((ITokenStream)input).LA(1) == 82) || (((ITokenStream)input).LA(1) == 84) || ( ((ITokenStream)input).LA(1) >= 86 && ((ITokenStream)input).LA(1) <= 92 ) ) {
				EmanateFollowTokens(1, new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000010UL}));
				NextToken();
				// A set member is consumed by NextToken rather than Match, so errorRecovery and
				// failed are reset by hand, as a successful Match would leave them.
				errorRecovery = false;failed = false;
			} else {
				@MismatchedSetException mse = new MismatchedSetException(null, ((IIntStream)input));
				ProcessSyntaxError(mse);
				
				// The error goes to ProcessSyntaxError and the method returns without throwing, so
				// the catch block below never sees it.
				return;
			}

			// PushFollow records where recovery may resume if enclosedArgumentList fails. The
			// decrement after the call pops that entry, and every push needs exactly one pop, or
			// later recovery works from stale follow sets.
			PushFollow(FOLLOW_enclosedArgumentList_in_computeParameter6441);
			enclosedArgumentList();
			EmanateFollowTokens(-1, FOLLOW_enclosedArgumentList_in_computeParameter6441);
			followingStackPointer_--;
			// failed was set by the sub-rule; returning at once keeps this rule from consuming
			// more input in that state.
			if (failed) 
		    return; 
			}

		}
		catch (@RecognitionException @re)
		{
			// ANTLR's ReportError logs the exception, then Recover skips tokens to resynchronise
			// using the follow sets that callers pushed.
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Requires token 168, then exactly one of two branches: token 206 on its own, or token 143
	/// followed by xmlClause.
	/// </summary>
	public void forClause() // throws RecognitionException [1]
	{   
		try
		{
			{
			// The failed check covers a Match that reports failure instead of throwing; the rule
			// then stops before choosing a branch.
			Match(input,168,FOLLOW_168_in_forClause6456); if (failed) 
		    return; 
			int alt168=2;

			int LA168_0 = input.LA(1);
			// Offers 143 and 206 as the tokens expected here, the same two the decision accepts;
			// null is passed instead when suppressEmanateTokens is set.
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{143, 206}, true);

			// The choice rests on one token: 206 selects alternative 1 and 143 selects 2. Anything
			// else, such as 207, reaches NoViableAltException.
			if ( (LA168_0 == 206) )
			{
				alt168 = 1;
			}
			else if ( (LA168_0 == 143) )
			{
				alt168 = 2;
			}
			else 
			{
				@NoViableAltException nvae = new NoViableAltException("", 168, 0, input);

				// A required choice passes false to ConfirmLookAheadTokens and then reports and
				// returns; optional parts further down pass true and carry on.
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae);

				return ;
			}
			switch (alt168) 
			{
			case 1 :
				{
				Match(input,206,FOLLOW_206_in_forClause6459); if (failed) 
			    return; 

				}
				break;
			case 2 :
				{
				Match(input,143,FOLLOW_143_in_forClause6463); if (failed) 
			    return; 
				// The XML mode is not picked here; xmlClause decides it from its own next token.
				PushFollow(FOLLOW_xmlClause_in_forClause6465);
				xmlClause();
				EmanateFollowTokens(-1, FOLLOW_xmlClause_in_forClause6465);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;

			}


			}

		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Dispatches on one token without consuming it. 207 and 208 both go to rowAutoClause, which
	/// matches that token itself; 211 goes to explicitClause and 212 to pathClause.
	/// </summary>
	public void xmlClause() // throws RecognitionException [1]
	{   
		try
		{
			int alt169=3;

			// The four listed tokens are exactly the union of the switch cases below, so adding a
			// mode means extending both.
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{207, 208, 211, 212}, true);
			switch (input.LA(1)) 
			{
			case 207:
			case 208:
				{
				alt169 = 1;
				}
				break;
			case 211:
				{
				alt169 = 2;
				}
				break;
			case 212:
				{
				alt169 = 3;
				}
				break;
			default:
				{
				// An unknown mode token is reported through ProcessSyntaxError and the rule
				// returns with nothing consumed.
				@NoViableAltException nvae = new NoViableAltException("", 169, 0, input);

				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae);

				return ;
			}
			}

			switch (alt169) 
			{
			case 1 :
				{
				PushFollow(FOLLOW_rowAutoClause_in_xmlClause6477);
				rowAutoClause();
				EmanateFollowTokens(-1, FOLLOW_rowAutoClause_in_xmlClause6477);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;
			case 2 :
				{
				PushFollow(FOLLOW_explicitClause_in_xmlClause6482);
				explicitClause();
				EmanateFollowTokens(-1, FOLLOW_explicitClause_in_xmlClause6482);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;
			case 3 :
				{
				PushFollow(FOLLOW_pathClause_in_xmlClause6487);
				pathClause();
				EmanateFollowTokens(-1, FOLLOW_pathClause_in_xmlClause6487);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;

			}


		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Accepts 207 with an optional enclosedString, or 208 alone, then any number of
	/// rowArgumentList groups, including none.
	/// </summary>
	public void rowAutoClause() // throws RecognitionException [1]
	{   
		try
		{
			int alt171=2;

			int LA171_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{207, 208}, true);

			if ( (LA171_0 == 207) )
			{
				alt171 = 1;
			}
			else if ( (LA171_0 == 208) )
			{
				alt171 = 2;
			}
			else 
			{
				@NoViableAltException nvae = new NoViableAltException("", 171, 0, input);

				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae);

				return ;
			}
			switch (alt171) 
			{
			case 1 :
				{
				Match(input,207,FOLLOW_207_in_rowAutoClause6499); if (failed) 
			    return; 
				int alt170=2;

				int LA170_0 = input.LA(1);
				// Only token 68 is offered here because it is the only start of the optional
				// enclosedString.
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);

				// The enclosedString is optional: on any other token alt170 stays 2 and no error
				// is raised. In AntlRecover mode the lookahead is confirmed with true.
				if ( (LA170_0 == 68) )
				{
					alt170 = 1;
				}
				else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);
				switch (alt170) 
				{
				case 1 :
					{
					PushFollow(FOLLOW_enclosedString_in_rowAutoClause6501);
					enclosedString();
					EmanateFollowTokens(-1, FOLLOW_enclosedString_in_rowAutoClause6501);
					followingStackPointer_--;
					if (failed) 
				    return; 

					}
					break;

				}


				}
				break;
			case 2 :
				{
				Match(input,208,FOLLOW_208_in_rowAutoClause6506); if (failed) 
			    return; 

				}
				break;

			}

			// Each pass must begin with token 95, and the loop ends on the first other token. For
			// example, 207 95 214 95 209 makes two passes, then leaves at the token after 209.
			while (true) 
			{
				int alt172 = 2;

				int LA172_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);

				if ( (LA172_0 == 95) )
				{
					alt172 = 1;
				}
				else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);

				if (alt172 != 1)
				    break;

				PushFollow(FOLLOW_rowArgumentList_in_rowAutoClause6509);
				rowArgumentList();
				EmanateFollowTokens(-1, FOLLOW_rowArgumentList_in_rowAutoClause6509);
				followingStackPointer_--;
				// A failed group ends the whole rule instead of trying another pass.
				if (failed) 
			    return; 
			}


		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Matches token 95 and exactly one rowAutoArgument; repetition comes only from the caller's
	/// loop.
	/// </summary>
	public void rowArgumentList() // throws RecognitionException [1]
	{   
		try
		{
			{
			Match(input,95,FOLLOW_95_in_rowArgumentList6521); if (failed) 
		    return; 
			PushFollow(FOLLOW_rowAutoArgument_in_rowArgumentList6523);
			rowAutoArgument();
			EmanateFollowTokens(-1, FOLLOW_rowAutoArgument_in_rowArgumentList6523);
			followingStackPointer_--;
			if (failed) 
		    return; 

			}

		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// 134, 214 and 215 all go to commonDirectives, which switches again on the same unconsumed
	/// token. 216 goes to elementsClause, 209 stands alone, and 210 may be followed by an
	/// enclosedString.
	/// </summary>
	public void rowAutoArgument() // throws RecognitionException [1]
	{   
		try
		{
			int alt174=4;

			// These six tokens are the union of every case below; keep both in step.
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{134, 209, 210, 214, 215, 216}, true);
			switch (input.LA(1)) 
			{
			case 134:
			case 214:
			case 215:
				{
				alt174 = 1;
				}
				break;
			case 216:
				{
				alt174 = 2;
				}
				break;
			case 209:
				{
				alt174 = 3;
				}
				break;
			case 210:
				{
				alt174 = 4;
				}
				break;
			default:
				{
				@NoViableAltException nvae = new NoViableAltException("", 174, 0, input);

				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae);

				return ;
			}
			}

			switch (alt174) 
			{
			case 1 :
				{
				// commonDirectives consumes the token that was only peeked at here.
				PushFollow(FOLLOW_commonDirectives_in_rowAutoArgument6534);
				commonDirectives();
				EmanateFollowTokens(-1, FOLLOW_commonDirectives_in_rowAutoArgument6534);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;
			case 2 :
				{
				PushFollow(FOLLOW_elementsClause_in_rowAutoArgument6539);
				elementsClause();
				EmanateFollowTokens(-1, FOLLOW_elementsClause_in_rowAutoArgument6539);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;
			case 3 :
				{
				Match(input,209,FOLLOW_209_in_rowAutoArgument6544); if (failed) 
			    return; 

				}
				break;
			case 4 :
				{
				// After 210 an enclosedString is optional, decided on token 68 as elsewhere.
				Match(input,210,FOLLOW_210_in_rowAutoArgument6549); if (failed) 
			    return; 
				int alt173=2;

				int LA173_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);

				if ( (LA173_0 == 68) )
				{
					alt173 = 1;
				}
				else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);
				switch (alt173) 
				{
				case 1 :
					{
					PushFollow(FOLLOW_enclosedString_in_rowAutoArgument6551);
					enclosedString();
					EmanateFollowTokens(-1, FOLLOW_enclosedString_in_rowAutoArgument6551);
					followingStackPointer_--;
					if (failed) 
				    return; 

					}
					break;

				}


				}
				break;

			}


		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Requires 211, then any number of explicitArgumentList groups. Unlike rowAutoClause and
	/// pathClause, no enclosedString may follow the mode token.
	/// </summary>
	public void explicitClause() // throws RecognitionException [1]
	{   
		try
		{
			{
			Match(input,211,FOLLOW_211_in_explicitClause6563); if (failed) 
		    return; 
			while (true) 
			{
				int alt175 = 2;

				int LA175_0 = input.LA(1);
				// Only 95 can start another group, so any other token ends the loop without an
				// error.
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);

				if ( (LA175_0 == 95) )
				{
					alt175 = 1;
				}
				else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);

				if (alt175 != 1)
				    break;

				PushFollow(FOLLOW_explicitArgumentList_in_explicitClause6565);
				explicitArgumentList();
				EmanateFollowTokens(-1, FOLLOW_explicitArgumentList_in_explicitClause6565);
				followingStackPointer_--;
				if (failed) 
			    return; 
			}


			}

		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Matches token 95 and one explicitArgument; the caller loops for more.
	/// </summary>
	public void explicitArgumentList() // throws RecognitionException [1]
	{   
		try
		{
			{
			Match(input,95,FOLLOW_95_in_explicitArgumentList6577); if (failed) 
		    return; 
			PushFollow(FOLLOW_explicitArgument_in_explicitArgumentList6579);
			explicitArgument();
			EmanateFollowTokens(-1, FOLLOW_explicitArgument_in_explicitArgumentList6579);
			followingStackPointer_--;
			if (failed) 
		    return; 

			}

		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Accepts fewer forms than rowAutoArgument: only common directives or 209. For example, 216 or
	/// 210 here reaches NoViableAltException.
	/// </summary>
	public void explicitArgument() // throws RecognitionException [1]
	{   
		try
		{
			int alt176=2;

			int LA176_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{134, 209, 214, 215}, true);

			// 134 is tested alone and 214 to 215 as an inclusive range; all three lead to
			// commonDirectives.
			if ( (LA176_0 == 134 || ( LA176_0 >= 214 && LA176_0 <= 215 )) )
			{
				alt176 = 1;
			}
			else if ( (LA176_0 == 209) )
			{
				alt176 = 2;
			}
			else 
			{
				@NoViableAltException nvae = new NoViableAltException("", 176, 0, input);

				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae);

				return ;
			}
			switch (alt176) 
			{
			case 1 :
				{
				PushFollow(FOLLOW_commonDirectives_in_explicitArgument6590);
				commonDirectives();
				EmanateFollowTokens(-1, FOLLOW_commonDirectives_in_explicitArgument6590);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;
			case 2 :
				{
				Match(input,209,FOLLOW_209_in_explicitArgument6595); if (failed) 
			    return; 

				}
				break;

			}


		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Requires 212 with an optional enclosedString, then any number of pathArgumentList groups.
	/// </summary>
	public void pathClause() // throws RecognitionException [1]
	{   
		try
		{
			{
			Match(input,212,FOLLOW_212_in_pathClause6606); if (failed) 
		    return; 
			int alt177=2;

			int LA177_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);

			if ( (LA177_0 == 68) )
			{
				alt177 = 1;
			}
			else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);
			switch (alt177) 
			{
			case 1 :
				{
				PushFollow(FOLLOW_enclosedString_in_pathClause6608);
				enclosedString();
				EmanateFollowTokens(-1, FOLLOW_enclosedString_in_pathClause6608);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;

			}

			while (true) 
			{
				int alt178 = 2;

				int LA178_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);

				if ( (LA178_0 == 95) )
				{
					alt178 = 1;
				}
				else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);

				if (alt178 != 1)
				    break;

				PushFollow(FOLLOW_pathArgumentList_in_pathClause6611);
				pathArgumentList();
				EmanateFollowTokens(-1, FOLLOW_pathArgumentList_in_pathClause6611);
				followingStackPointer_--;
				if (failed) 
			    return; 
			}


			}

		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Matches token 95 and one pathArgument; the caller loops for more.
	/// </summary>
	public void pathArgumentList() // throws RecognitionException [1]
	{   
		try
		{
			{
			Match(input,95,FOLLOW_95_in_pathArgumentList6623); if (failed) 
		    return; 
			PushFollow(FOLLOW_pathArgument_in_pathArgumentList6625);
			pathArgument();
			EmanateFollowTokens(-1, FOLLOW_pathArgument_in_pathArgumentList6625);
			followingStackPointer_--;
			if (failed) 
		    return; 

			}

		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Accepts common directives or elementsClause only; 209 and 210, allowed after 207 or 208, are
	/// rejected here.
	/// </summary>
	public void pathArgument() // throws RecognitionException [1]
	{   
		try
		{
			int alt179=2;

			int LA179_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{134, 214, 215, 216}, true);

			// 134, 214 and 215 go to commonDirectives, and 216 goes to elementsClause.
			if ( (LA179_0 == 134 || ( LA179_0 >= 214 && LA179_0 <= 215 )) )
			{
				alt179 = 1;
			}
			else if ( (LA179_0 == 216) )
			{
				alt179 = 2;
			}
			else 
			{
				@NoViableAltException nvae = new NoViableAltException("", 179, 0, input);

				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae);

				return ;
			}
			switch (alt179) 
			{
			case 1 :
				{
				PushFollow(FOLLOW_commonDirectives_in_pathArgument6636);
				commonDirectives();
				EmanateFollowTokens(-1, FOLLOW_commonDirectives_in_pathArgument6636);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;
			case 2 :
				{
				PushFollow(FOLLOW_elementsClause_in_pathArgument6641);
				elementsClause();
				EmanateFollowTokens(-1, FOLLOW_elementsClause_in_pathArgument6641);
				followingStackPointer_--;
				if (failed) 
			    return; 

				}
				break;

			}


		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Three forms: 134 must be followed by 213, 214 stands alone, and 215 may be followed by an
	/// enclosedString.
	/// </summary>
	public void commonDirectives() // throws RecognitionException [1]
	{   
		try
		{
			int alt181=3;

			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{134, 214, 215}, true);
			switch (input.LA(1)) 
			{
			case 134:
				{
				alt181 = 1;
				}
				break;
			case 214:
				{
				alt181 = 2;
				}
				break;
			case 215:
				{
				alt181 = 3;
				}
				break;
			default:
				{
				@NoViableAltException nvae = new NoViableAltException("", 181, 0, input);

				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae);

				return ;
			}
			}

			switch (alt181) 
			{
			case 1 :
				{
				// Two Matches in a row: 134 followed by anything but 213, such as 95, fails on the
				// second Match.
				Match(input,134,FOLLOW_134_in_commonDirectives6652); if (failed) 
			    return; 
				Match(input,213,FOLLOW_213_in_commonDirectives6654); if (failed) 
			    return; 

				}
				break;
			case 2 :
				{
				Match(input,214,FOLLOW_214_in_commonDirectives6659); if (failed) 
			    return; 

				}
				break;
			case 3 :
				{
				Match(input,215,FOLLOW_215_in_commonDirectives6664); if (failed) 
			    return; 
				int alt180=2;

				int LA180_0 = input.LA(1);
				// Only 68 can start the optional string after 215; any other token leaves it out
				// without an error.
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);

				if ( (LA180_0 == 68) )
				{
					alt180 = 1;
				}
				else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);
				switch (alt180) 
				{
				case 1 :
					{
					PushFollow(FOLLOW_enclosedString_in_commonDirectives6666);
					enclosedString();
					EmanateFollowTokens(-1, FOLLOW_enclosedString_in_commonDirectives6666);
					followingStackPointer_--;
					if (failed) 
				    return; 

					}
					break;

				}


				}
				break;

			}


		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Requires 216, optionally followed by one token from 217 to 218 inclusive.
	/// </summary>
	public void elementsClause() // throws RecognitionException [1]
	{   
		try
		{
			{
			Match(input,216,FOLLOW_216_in_elementsClause6678); if (failed) 
		    return; 
			int alt182=2;

			int LA182_0 = input.LA(1);
			// Lists both tokens of the optional range, matching the test on LA182_0 below.
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{217, 218}, true);

			if ( ((LA182_0 >= 217 && LA182_0 <= 218)) )
			{
				alt182 = 1;
			}
			else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);
			switch (alt182) 
			{
			case 1 :
				{
				if ( (input.LA(1) >= 217 && input.LA(1) <= 218) ) {
					EmanateFollowTokens(1, new BitSet(new ulong[0]));
					// Consumed by NextToken as in computeParameter, so the recovery flags are
					// reset by hand.
					NextToken();
					errorRecovery = false;failed = false;
				} else {
					@MismatchedSetException mse = new MismatchedSetException(null,input);
					this.ProcessSyntaxError(mse);
					
					return ;
				}


				}
				break;

			}


			}

		}
		catch (@RecognitionException @re)
		{
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}


	/// <summary>
	/// Requires 219 and 68, at least one queryHint, further hints each preceded by 95, and a
	/// closing 69. For example, 219 68 h 95 h 69 reads the first hint before the loop, makes one
	/// loop pass, and exits on 69.
	/// </summary>
	public void optionClause() // throws RecognitionException [1]
	{   
		try
		{
			{
			Match(input,219,FOLLOW_219_in_optionClause6702); if (failed) 
		    return; 
			Match(input,68,FOLLOW_68_in_optionClause6704); if (failed) 
		    return; 
			PushFollow(FOLLOW_queryHint_in_optionClause6706);
			queryHint();
			EmanateFollowTokens(-1, FOLLOW_queryHint_in_optionClause6706);
			followingStackPointer_--;
			if (failed) 
		    return; 
			// The loop takes only 95; any other token leaves it and must then be the closing 69.
			while (true) 
			{
				int alt183 = 2;

				int LA183_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);

				if ( (LA183_0 == 95) )
				{
					alt183 = 1;
				}
				else if ( ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ) ConfirmLookAheadTokens(-1, true);

				if (alt183 != 1)
				    break;

				Match(input,95,FOLLOW_95_in_optionClause6709); if (failed) 
			    return; 
				PushFollow(FOLLOW_queryHint_in_optionClause6711);
				queryHint();
				EmanateFollowTokens(-1, FOLLOW_queryHint_in_optionClause6711);
				followingStackPointer_--;
				if (failed) 
			    return; 
			}

			// A missing closer shows up here: for 219 68 h h, the loop exits on the second hint's
			// first token and this Match fails.
			Match(input,69,FOLLOW_69_in_optionClause6715); if (failed) 
		    return; 

			}

		}
		catch (@RecognitionException @re)
		{
			// As in every rule, the error is reported and then the stream is resynchronised using
			// the follow sets pushed by callers.
			ReportError(@re);
			Recover(input,@re);
		}
		finally 
		{
			// do for sure before leaving
			if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		return ;
	}

} // partial class Sql92Parser
