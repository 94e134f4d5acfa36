/*
 * Parses a SELECT statement or subquery into statement nodes by recursive descent over an ANTLR
 * token stream. selectStatement and subQuery open a Select statement through Do, run the query
 * body and the trailing options, and close it with EndStatement to get the node. The body is a
 * query atom with its optional clauses, possibly followed by a union chain, and the select list
 * feeds each item into the open statement's select clause. Every rule shares the same machinery: a
 * follow-set stack (PushFollow, followingStackPointer_), the failed flag, the backtracking depth,
 * recoveryMode and synpredHelper. Every rule also reports syntax errors and recovers instead of
 * throwing them to its caller.
 */
using Devart.Connectivity.Sql.Internal.Parser;
	using Antlr.Runtime;
	
	
	public partial class Sql92Parser : SqlParser
	{
		/// <summary>
		/// Parses the optional clauses that follow a query atom, always in this order: fromClause,
		/// whereClause, groupByClause, havingClause. Each one is entered only when the next token
		/// has that clause's single starting type, so any of them may be absent.
		/// </summary>
		public void  queryAtomOptions (
		)
		{
			
			
			try 
        	{
			{
				// alt29 starts at 2, which has no case below, so "skip the clause" is the default
				// and only a matching lookahead turns it into 1.
				int alt29 = 2;
                int LA29_0 = input.LA(1);
                // Offers the token types that may come next; when suppressEmanateTokens is set it
                // passes null so no array is allocated.
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{152}, true);
                // Only a lookahead of type 152 selects fromClause; any other token leaves the
                // clause out, and in AntlRecover mode the skipped lookahead is confirmed instead.
                if (LA29_0 == 152)
				{
					alt29 = 1;
				}
				else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                    ConfirmLookAheadTokens(-1, true);
                switch (alt29) 
				{
				case 1 :
					{
						// PushFollow and the followingStackPointer_ decrement after the call must
						// stay paired, or the follow stack used for error recovery drifts for
						// every later rule.
						PushFollow(FOLLOW_fromClause_in_queryAtomOptions4529);
						fromClause();
						EmanateFollowTokens(-1, FOLLOW_fromClause_in_queryAtomOptions4529);
						followingStackPointer_--;
						// failed is set while backtracking when a sub-rule does not match;
						// returning at once stops the remaining clauses from being tried against
						// the wrong tokens.
						if (failed)
							return ;
					}
					break;
				
				}

				// Same optional pattern for whereClause, which is selected only by token type 198
				// and is tried only after the FROM check.
				int alt30 = 2;
                int LA30_0 = input.LA(1);
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{198}, true);
                if (LA30_0 == 198)
				{
					alt30 = 1;
				}
				else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                    ConfirmLookAheadTokens(-1, true);
                switch (alt30) 
				{
				case 1 :
					{
						PushFollow(FOLLOW_whereClause_in_queryAtomOptions4534);
						whereClause();
						EmanateFollowTokens(-1, FOLLOW_whereClause_in_queryAtomOptions4534);
						followingStackPointer_--;
						if (failed)
							return ;
					}
					break;
				
				}

				// groupByClause is optional and is selected only by token type 199.
				int alt31 = 2;
                int LA31_0 = input.LA(1);
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{199}, true);
                if (LA31_0 == 199)
				{
					alt31 = 1;
				}
				else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                    ConfirmLookAheadTokens(-1, true);
                switch (alt31) 
				{
				case 1 :
					{
						PushFollow(FOLLOW_groupByClause_in_queryAtomOptions4539);
						groupByClause();
						EmanateFollowTokens(-1, FOLLOW_groupByClause_in_queryAtomOptions4539);
						followingStackPointer_--;
						if (failed)
							return ;
					}
					break;
				
				}

				// havingClause is optional and is selected only by token type 202; it is the last
				// clause this rule reads.
				int alt32 = 2;
                int LA32_0 = input.LA(1);
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{202}, true);
                if (LA32_0 == 202)
				{
					alt32 = 1;
				}
				else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                    ConfirmLookAheadTokens(-1, true);
                switch (alt32) 
				{
				case 1 :
					{
						PushFollow(FOLLOW_havingClause_in_queryAtomOptions4544);
						havingClause();
						EmanateFollowTokens(-1, FOLLOW_havingClause_in_queryAtomOptions4544);
						followingStackPointer_--;
						if (failed)
							return ;
					}
					break;
				
				}

			}

		}
		catch(RecognitionException ex)
		{
			// A recognition error is reported and then recovered from here, so the caller never
			// sees the exception and parsing continues with whatever Recover leaves in the stream.
			this.ReportError(ex);
			this.Recover(input,ex);
		}
		finally
		{
		  // The synpredHelper state is cleared only at the outermost level (backtracking 0) and
		  // only in AntlRecover mode, so speculative parses keep their state until they finish.
		  if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
              synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	
	
	// $ANTLR start "subQuery"
	public Devart.Connectivity.Sql.Expressions.SqlNode  subQuery (
	)
	{
		// Stays null unless the whole subquery parses with backtracking at 0; failed sub-rules and
		// caught errors both return null.
		Devart.Connectivity.Sql.Expressions.SqlNode _node = null;
		

		// Opens a Select statement before any tokens are read, so the clauses parsed below attach
		// to it; while backtracking no statement is opened.
		if (backtracking==0) Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.BeginStatement, Devart.Connectivity.Sql.Internal.Parser.StmtType.Select);	
		try 
        	{
			{
				{
					PushFollow(FOLLOW_subQueryExpression_in_subQuery4572);
					subQueryExpression();
					EmanateFollowTokens(-1, FOLLOW_subQueryExpression_in_subQuery4572);
					followingStackPointer_--;
					// Returning here skips EndStatement, so the statement opened above is not
					// closed by this rule.
					if (failed)
						return _node;
					// Trailing options such as ordering and limits come after the whole subquery
					// expression, union chain included.
					PushFollow(FOLLOW_selectStatementOptions_in_subQuery4574);
					selectStatementOptions();
					EmanateFollowTokens(-1, FOLLOW_selectStatementOptions_in_subQuery4574);
					followingStackPointer_--;
					if (failed)
						return _node;
				}

				if (backtracking == 0)
				{
					// EndStatement closes the statement opened at entry and hands back its node as
					// this rule's result.
					_node = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.EndStatement);
				}
			}

		}
        catch(RecognitionException ex)
        {
			this.ReportError(ex);
			this.Recover(input,ex);
        }
        finally 
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            	synpredHelper.Clear(backtracking);
		}
		return _node;
	}
	// $ANTLR end "subQuery"
	
	
	// $ANTLR start "subQueryExpression"
	public void  subQueryExpression (
	)
	{
		
        
        
        
		// Parses a subquery body: one query atom, its FROM/WHERE/GROUP BY/HAVING options, then an
		// optional union tail. Unlike querySpecification, no INTO clause is accepted here.
		try 
        	{
			{
				{
					PushFollow(FOLLOW_queryAtom_in_subQueryExpression4586);
					queryAtom();
					EmanateFollowTokens(-1, FOLLOW_queryAtom_in_subQueryExpression4586);
					followingStackPointer_--;
					if (failed)
						return ;
					PushFollow(FOLLOW_queryAtomOptions_in_subQueryExpression4588);
					queryAtomOptions();
					EmanateFollowTokens(-1, FOLLOW_queryAtomOptions_in_subQueryExpression4588);
					followingStackPointer_--;
					if (failed)
						return ;
					// A union tail is tried only when the next token type lies in 148 to 150; any
					// other token ends the expression.
					int alt33 = 2;
                    int LA33_0 = input.LA(1);
                    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{148, 149, 150}, true);
                    if ((LA33_0 >= 148 && LA33_0 <= 150))
					{
						alt33 = 1;
					}
					else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                        ConfirmLookAheadTokens(-1, true);
                    switch (alt33) 
					{
					case 1 :
						{
							PushFollow(FOLLOW_subQueryUnion_in_subQueryExpression4590);
							// subQueryUnion calls back into subQueryExpression, so a chain of
							// unions is parsed by this mutual recursion, one link per level.
							subQueryUnion();
							EmanateFollowTokens(-1, FOLLOW_subQueryUnion_in_subQueryExpression4590);
							followingStackPointer_--;
							if (failed)
								return ;
						}
						break;
					
					}

				}

			}

		}
        catch(RecognitionException ex)
        {
			this.ReportError(ex);
			this.Recover(input,ex);
        }
        finally 
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            	synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "subQueryExpression"
	
	
	// $ANTLR start "subQueryUnion"
	public void  subQueryUnion (
	)
	{
		
		// Holds the lowercase name returned by unionType; it stays null if that rule does not set
		// it.
		string unionTypeName = null;

		try 
        	{
			{
				{
					PushFollow(FOLLOW_unionType_in_subQueryUnion4607);
					// unionType consumes the union keyword or keywords and returns a name that is
					// matched below.
					unionTypeName = unionType();
					EmanateFollowTokens(-1, FOLLOW_unionType_in_subQueryUnion4607);
					followingStackPointer_--;
					if (failed)
						return ;
				}

				if (backtracking == 0)
				{
					// Maps the name to a union kind with exact string comparison; for example
					// "except" gives Except, while null or any unlisted name keeps the default
					// Union.
					Devart.Connectivity.Sql.Expressions.SqlUnionType sqlUnionType = Devart.Connectivity.Sql.Expressions.SqlUnionType.Union;
					if (unionTypeName == "unionall")
						sqlUnionType = Devart.Connectivity.Sql.Expressions.SqlUnionType.UnionAll;
					else if (unionTypeName == "except")
						sqlUnionType = Devart.Connectivity.Sql.Expressions.SqlUnionType.Except;
					else if (unionTypeName == "intersect")
						sqlUnionType = Devart.Connectivity.Sql.Expressions.SqlUnionType.Intersect;

					// The union node is registered as the statement's UnionClause before the
					// right-hand side is parsed, so the operand that follows is attached after it.
					Devart.Connectivity.Sql.Expressions.SqlUnion union = new Devart.Connectivity.Sql.Expressions.SqlUnion();
					union.UnionType = sqlUnionType;
					Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.SetClauseExpression, Devart.Connectivity.Sql.Internal.Parser.StmtClauseType.UnionClause, union);
				}
				PushFollow(FOLLOW_subQueryExpression_in_subQueryUnion4629);
				// Parses the right-hand operand, which may itself end in another union, giving
				// right-nested chains such as A UNION B EXCEPT C.
				subQueryExpression();
				EmanateFollowTokens(-1, FOLLOW_subQueryExpression_in_subQueryUnion4629);
				followingStackPointer_--;
				if (failed)
					return ;
			}

		}
        catch(RecognitionException ex)
        {
			this.ReportError(ex);
			this.Recover(input,ex);
        }
        finally 
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            	synpredHelper.Clear(backtracking);
		}
		return ;
	}
	// $ANTLR end "subQueryUnion"
	
	
	// $ANTLR start "selectStatement"
	public Devart.Connectivity.Sql.Expressions.SqlNode  selectStatement (
	)
	{
		// Stays null unless the full statement parses outside backtracking.
		Devart.Connectivity.Sql.Expressions.SqlNode _node = null;
        // Opens the Select statement before parsing; only at backtracking depth 0, so speculative
        // parses build nothing.
        if (backtracking == 0)
			Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.BeginStatement,Devart.Connectivity.Sql.Internal.Parser.StmtType.Select);
		
		try 
        	{
			{
				{
					// queryExpression handles the query body, including parenthesised bodies and
					// union chains, before the shared trailing options.
					PushFollow(FOLLOW_queryExpression_in_selectStatement4661);
					queryExpression();
					EmanateFollowTokens(-1, FOLLOW_queryExpression_in_selectStatement4661);
					followingStackPointer_--;
					if (failed)
						return _node;
					PushFollow(FOLLOW_selectStatementOptions_in_selectStatement4663);
					selectStatementOptions();
					EmanateFollowTokens(-1, FOLLOW_selectStatementOptions_in_selectStatement4663);
					followingStackPointer_--;
					if (failed)
						return _node;
				}

                if (backtracking == 0)
				{
					// Closes the statement opened above and returns its node; an early return on
					// failure skips this.
					_node = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.EndStatement);
				}
			}

		}
        catch(RecognitionException ex)
        {
			this.ReportError(ex);
			this.Recover(input,ex);
        }
        finally 
        {
            if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            	synpredHelper.Clear(backtracking);
		}
		return _node;
	}
	// $ANTLR end "selectStatement"
	
	
	// $ANTLR start "selectStatementOptions"
	public void  selectStatementOptions (
	)
	{
		
        
        
        
        
		try 
        	{
			{
				{
					// Reads the trailing options in a fixed order: orderByClause (93),
					// limitOffsetClause (203), any number of computeByOption (205), forClause
					// (168), optionClause (219). Each is optional, but out-of-order options are
					// not picked up here.
					int alt34 = 2;
                    int LA34_0 = input.LA(1);
                    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{93}, true);
                    if (LA34_0 == 93)
					{
						alt34 = 1;
					}
					else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                        ConfirmLookAheadTokens(-1, true);
                    switch (alt34) 
					{
					case 1 :
						{
							PushFollow(FOLLOW_orderByClause_in_selectStatementOptions4675);
							orderByClause();
							EmanateFollowTokens(-1, FOLLOW_orderByClause_in_selectStatementOptions4675);
							followingStackPointer_--;
							if (failed)
								return ;
						}
						break;
					
					}

					int alt35 = 2;
                    int LA35_0 = input.LA(1);
                    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{203}, true);
                    if (LA35_0 == 203)
					{
						alt35 = 1;
					}
					else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                        ConfirmLookAheadTokens(-1, true);
                    switch (alt35) 
					{
					case 1 :
						{
							PushFollow(FOLLOW_limitOffsetClause_in_selectStatementOptions4678);
							limitOffsetClause();
							EmanateFollowTokens(-1, FOLLOW_limitOffsetClause_in_selectStatementOptions4678);
							followingStackPointer_--;
							if (failed)
								return ;
						}
						break;
					
					}

					// computeByOption may repeat: the loop runs again while each new lookahead is
					// 205 and stops at the first other token, so zero occurrences are fine.
					bool moreComputeBy = true;
					do 
					{
						int alt36 = 2;
                        int LA36_0 = input.LA(1);
                        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{205}, true);
                        if (LA36_0 == 205)
						{
							alt36 = 1;
						}
						else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                            ConfirmLookAheadTokens(-1, true);
                        switch (alt36) 
						{
						case 1 :
							{
								PushFollow(FOLLOW_computeByOption_in_selectStatementOptions4681);
								computeByOption();
								EmanateFollowTokens(-1, FOLLOW_computeByOption_in_selectStatementOptions4681);
								followingStackPointer_--;
								if (failed)
									return ;
							}
							break;
						
						default:
							// The default branch is the only way out of the loop apart from a
							// failed return.
							moreComputeBy = false;
							break;
						}
					} while (moreComputeBy);


					// forClause is optional and is selected only by token type 168, after all
					// compute options.
					int alt37 = 2;
                    int LA37_0 = input.LA(1);
                    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{168}, true);
                    if (LA37_0 == 168)
					{
						alt37 = 1;
					}
					else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                        ConfirmLookAheadTokens(-1, true);
                    switch (alt37) 
					{
					case 1 :
						{
							PushFollow(FOLLOW_forClause_in_selectStatementOptions4684);
							forClause();
							EmanateFollowTokens(-1, FOLLOW_forClause_in_selectStatementOptions4684);
							followingStackPointer_--;
							if (failed)
								return ;
						}
						break;
					
					}

					// optionClause is the last option read and is selected only by token type 219.
					int alt38 = 2;
                    int LA38_0 = input.LA(1);
                    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{219}, true);
                    if (LA38_0 == 219)
					{
						alt38 = 1;
					}
					else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                        ConfirmLookAheadTokens(-1, true);
                    switch (alt38) 
					{
					case 1 :
						{
							PushFollow(FOLLOW_optionClause_in_selectStatementOptions4687);
							optionClause();
							EmanateFollowTokens(-1, FOLLOW_optionClause_in_selectStatementOptions4687);
							followingStackPointer_--;
							if (failed)
								return ;
						}
						break;
					
					}

				}

			}

		}
		catch(RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(input,ex);
		}
		finally
		{
		  if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
              synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	
	
	// $ANTLR start "queryExpression"
	public void  queryExpression (
	)
	{

		
		try 
        	{
			// Chooses the body form from one token: 146 leads to querySpecification, 68 to a
			// parenthesised query expression; anything else is a syntax error.
			int alt40 = 2;
            int LA40_0 = input.LA(1);
            EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68, 146}, true);
            if (LA40_0 == 146)
			{
				alt40 = 1;
			}

            else if (LA40_0 == 68)
			{
				alt40 = 2;
			}
			else
			{
				// The NoViableAltException is built and handed to ProcessSyntaxError instead of
				// being thrown, so the catch block below is not involved and the rule simply
				// returns.
				NoViableAltException nvae_d40s0 =
					new NoViableAltException("", 116, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d40s0);
				return ;
			}
			switch (alt40) 
			{
				case 1 :
					{
						PushFollow(FOLLOW_querySpecification_in_queryExpression4700);
						querySpecification();
						EmanateFollowTokens(-1, FOLLOW_querySpecification_in_queryExpression4700);
						followingStackPointer_--;
						if (failed)
							return ;
					}
					break;
				case 2 :
					{
						// The parenthesised form matches 68, parses a full queryExpression
						// recursively, then requires 69; nesting such as two opening tokens, a
						// body and two closing tokens recurses twice.
						Match(input,68,FOLLOW_68_in_queryExpression4704); if (failed) return ;
						PushFollow(FOLLOW_queryExpression_in_queryExpression4706);
						queryExpression();
						EmanateFollowTokens(-1, FOLLOW_queryExpression_in_queryExpression4706);
						followingStackPointer_--;
						if (failed)
							return ;
						Match(input,69,FOLLOW_69_in_queryExpression4708); if (failed) return ;
					}
					break;
			
			}

			// After either form, a union tail is tried only when the next token type is 148, 149
			// or 150.
			int alt39 = 2;
            int LA39_0 = input.LA(1);
            EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{148, 149, 150}, true);
            if ((LA39_0 >= 148 && LA39_0 <= 150))
			{
				alt39 = 1;
			}
			else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                ConfirmLookAheadTokens(-1, true);
            switch (alt39) 
			{
			case 1 :
				{
					PushFollow(FOLLOW_unionClause_in_queryExpression4711);
					unionClause();
					EmanateFollowTokens(-1, FOLLOW_unionClause_in_queryExpression4711);
					followingStackPointer_--;
					if (failed)
						return ;
				}
				break;
			
			}
		}
		catch(RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(input,ex);
		}
		finally
		{
		  if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
              synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	
	
	
	// $ANTLR start "querySpecification"
	public void  querySpecification (
	)
	{


		try 
        	{
			{
				// Parses one query atom, then an optional intoClause, then the atom's
				// FROM/WHERE/GROUP BY/HAVING options, so INTO must come before FROM here.
				PushFollow(FOLLOW_queryAtom_in_querySpecification4723);
				queryAtom();
				EmanateFollowTokens(-1, FOLLOW_queryAtom_in_querySpecification4723);
				followingStackPointer_--;
				if (failed)
					return ;
				// intoClause is optional and is selected only by token type 151.
				int alt41 = 2;
                int LA41_0 = input.LA(1);
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{151}, true);
                if (LA41_0 == 151)
				{
					alt41 = 1;
				}
				else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                    ConfirmLookAheadTokens(-1, true);
                switch (alt41) 
				{
				case 1 :
					{
						PushFollow(FOLLOW_intoClause_in_querySpecification4727);
						intoClause();
						EmanateFollowTokens(-1, FOLLOW_intoClause_in_querySpecification4727);
						followingStackPointer_--;
						if (failed)
							return ;
					}
					break;
				
				}


				PushFollow(FOLLOW_queryAtomOptions_in_querySpecification4732);
				queryAtomOptions();
				EmanateFollowTokens(-1, FOLLOW_queryAtomOptions_in_querySpecification4732);
				followingStackPointer_--;
				if (failed)
					return ;
			}

		}
		catch(RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(input,ex);
		}
		finally
		{
		  if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
              synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	
	// $ANTLR start "selectList"
	public void  selectList (
	)
	{
		// Holds the node returned by the latest selectListItem; it is passed on after each item.
		Devart.Connectivity.Sql.Expressions.SqlNode select_item = null;

		try 
        	{
			{
				{
					// The first item is mandatory; an empty select list fails inside
					// selectListItem.
					PushFollow(FOLLOW_selectListItem_in_selectList4747);
					select_item = selectListItem();
					EmanateFollowTokens(-1, FOLLOW_selectListItem_in_selectList4747);
					followingStackPointer_--;
					if (failed)
						return ;
					if (backtracking == 0)
					{
						// Each item is appended to the open statement's select clause as soon as
						// it is parsed, so item order in the clause matches source order.
						Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.SetClauseExpression, Devart.Connectivity.Sql.Internal.Parser.StmtClauseType.SelectClause, select_item);
					}
					// Each further item must be preceded by token 95; for three items the first is
					// added above and two more by this loop, three Do calls in total.
					bool moreItems = true;
					do 
					{
						int alt43 = 2;
                        int LA43_0 = input.LA(1);
                        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);
                        if (LA43_0 == 95)
						{
							alt43 = 1;
						}
						else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                            ConfirmLookAheadTokens(-1, true);
                        switch (alt43) 
						{
						case 1 :
							{
								// The separator is matched before the next item is parsed; a
								// separator with no item after it fails in selectListItem.
								Match(input,95,FOLLOW_95_in_selectList4761); if (failed) return ;
								PushFollow(FOLLOW_selectListItem_in_selectList4767);
								select_item = selectListItem();
								EmanateFollowTokens(-1, FOLLOW_selectListItem_in_selectList4767);
								followingStackPointer_--;
								if (failed)
									return ;
								if (backtracking == 0)
								{
									Do(Devart.Connectivity.Sql.Internal.Parser.ParserAction.SetClauseExpression, Devart.Connectivity.Sql.Internal.Parser.StmtClauseType.SelectClause, select_item);
								}
							}
							break;
						
						default:
							// Any token other than 95 ends the list and leaves it for the
							// following clauses.
							moreItems = false;
							break;
						}
					} while (moreItems);
				}

			}

		}
		catch(RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(input,ex);
		}
		finally
		{
		  if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
              synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	
	// $ANTLR start "selectListItem"
	public Devart.Connectivity.Sql.Expressions.SqlNode  selectListItem (
	)
	{
		// Result: a select-clause item built from an expression or star column and an optional
		// alias, or null on failure or while backtracking.
		Devart.Connectivity.Sql.Expressions.SqlNode _node = null;

		Devart.Connectivity.Sql.Expressions.SqlNode expr = null;

		// Remains null when no alias follows the expression, and is then passed as null to
		// CreateClauseItem.
		string alias = null;

		try 
        	{
			{
				// alt45 picks between allColumnsItem (1) and expressionBase (2); it is decided
				// from up to three tokens of lookahead below.
				int alt45 = 2;
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 48, 62, 66, 67, 68, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171}, true);
				
				// CheckIdentifier examines the first token against the non-identifier starters and
				// the Identifier set and returns the value the cases below switch on.
				switch ( CheckIdentifier(1, new int[]{6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 48, 62, 66, 67, 68, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171}, new int[]{Identifier}) )
				{
				// For case 34 the decision needs more lookahead, because the same first token can
				// start either a qualified star or an expression.
				case 34:
                    {
						int LA45_1 = input.LA(2);
						EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{6, StatementDelimiter, HexadecimalNumber, NationalString, Identifier, 42, 43, 46, 47, 48, 49, 50, 51, 68, 69, 71, 93, 95, 100, 102, 148, 149, 150, 151, 152, 168, 198, 199, 202, 203, 205, 219, 255}, true);
						// With 71 as the second token, the third decides: 48 routes to
						// allColumnsItem, while whatever MetaIdentifier accepts at position 3
						// routes to an expression.
						if ( (LA45_1 == 71) )
						{
							int LA45_2 = input.LA(3);
							EmanateFollowTokens(2, suppressEmanateTokens ? null : new int[]{Identifier, 48}, true);
							if ( (LA45_2 == MetaIdentifier(3, new int[]{48})) )
							{
								alt45 = 2;
							}
							else if ( (LA45_2 == 48) )
							{
								alt45 = 1;
							}
							else
							{
								// A 71 followed by neither form is reported through
								// ProcessSyntaxError and the rule returns null without consuming
								// input.
								NoViableAltException nvae_d45s2 =
									new NoViableAltException("", 121, 4, input);
								ConfirmLookAheadTokens(2, false);
								ProcessSyntaxError(nvae_d45s2);
								return _node;
							}
						}
						else if ( (LA45_1 == -1 || LA45_1 == 6 || LA45_1 == StatementDelimiter || LA45_1 == HexadecimalNumber || LA45_1 == NationalString || LA45_1 == MetaIdentifier(2, new int[]{-1, 6, StatementDelimiter, HexadecimalNumber, NationalString, 42, 43, 46, 47, 48, 49, 50, 51, 68, 69, 71, 93, 95, 100, 102, 148, 149, 150, 151, 152, 168, 198, 199, 202, 203, 205, 219, 255}) || (LA45_1 >= 42 && LA45_1 <= 43) || (LA45_1 >= 46 && LA45_1 <= 51) || (LA45_1 >= 68 && LA45_1 <= 69) || LA45_1 == 93 || LA45_1 == 95 || LA45_1 == 100 || LA45_1 == 102 || (LA45_1 >= 148 && LA45_1 <= 152) || LA45_1 == 168 || (LA45_1 >= 198 && LA45_1 <= 199) || (LA45_1 >= 202 && LA45_1 <= 203) || LA45_1 == 205 || LA45_1 == 219 || LA45_1 == 255) )
						{
							// When the second token is one that can follow a complete item, such
							// as 95 or end of input (-1), the first token alone is an expression.
							alt45 = 2;
						}
						else
						{
							NoViableAltException nvae_d45s1 =
								new NoViableAltException("", 121, 1, input);
							ConfirmLookAheadTokens(1, false);
							ProcessSyntaxError(nvae_d45s1);
							return _node;
						}
                    }
					break;
				case 48:
                    {
						// A leading 48 with no qualifier is always a bare star column.
						alt45 = 1;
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
				case 41:
				case 42:
				case 43:
				case 62:
				case 66:
				case 67:
				case 68:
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
                    {
						// These first tokens can only start an expression, so no further lookahead
						// is needed.
						alt45 = 2;
                    }
					break;
				default:
					// A first token outside all listed cases is a syntax error; it is reported,
					// not thrown, and the rule returns null.
					NoViableAltException nvae_d45s0 =
						new NoViableAltException("", 121, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae_d45s0);
					return _node;
				}

				switch (alt45) 
				{
					case 1 :
						{
							PushFollow(FOLLOW_allColumnsItem_in_selectListItem4812);
							// allColumnsItem builds the column node itself, so a star item never
							// takes an alias.
							expr = allColumnsItem();
							EmanateFollowTokens(-1, FOLLOW_allColumnsItem_in_selectListItem4812);
							followingStackPointer_--;
							if (failed)
								return _node;
						}
						break;
					case 2 :
						{
							PushFollow(FOLLOW_expressionBase_in_selectListItem4826);
							expr = expressionBase();
							EmanateFollowTokens(-1, FOLLOW_expressionBase_in_selectListItem4826);
							followingStackPointer_--;
							if (failed)
								return _node;
							// An alias is parsed only when the next token is 6, 15, 17 or 100, or
							// one MetaIdentifier accepts; otherwise the expression stands alone.
							int alt44 = 2;
                            int LA44_0 = input.LA(1);
                            EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{6, HexadecimalNumber, NationalString, Identifier, 100}, true);
							if ( (LA44_0 == 6 || LA44_0 == 15 || LA44_0 == 17 || LA44_0 == MetaIdentifier(1, new int[]{6, HexadecimalNumber, NationalString, 100}) || LA44_0 == 100) )
							{
								alt44 = 1;
							}
							else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                                ConfirmLookAheadTokens(-1, true);
							switch (alt44) 
							{
								case 1 :
									{
										PushFollow(FOLLOW_postColumnAlias_in_selectListItem4832);
										alias = postColumnAlias();
										EmanateFollowTokens(-1, FOLLOW_postColumnAlias_in_selectListItem4832);
										followingStackPointer_--;
										if (failed)
											return _node;
									}
									break;

							}

						}
						break;
				
				}

				if (backtracking == 0)
				{
					// The clause item is built from the expression and the alias; the caller,
					// selectList, then adds it to the select clause.
					_node = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateClauseItem, Devart.Connectivity.Sql.Internal.Parser.StmtClauseType.SelectClause, expr, alias);
				}
			}

		}
		catch(RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(input,ex);
		}
		finally
		{
		  if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
              synpredHelper.Clear(backtracking);
		}
		return _node;
	}
	
	
	// $ANTLR start "selectListExpression"
	public void  selectListExpression (
	)
	{

		
		try 
        	{
			{
				// Requires a UserVariable token followed by an expressionAssignment; nothing is
				// built here, so the rule only checks and consumes the tokens.
				Match(input,UserVariable,FOLLOW_UserVariable_in_selectListExpression4845); if (failed) return ;
				PushFollow(FOLLOW_expressionAssignment_in_selectListExpression4847);
				expressionAssignment();
				EmanateFollowTokens(-1, FOLLOW_expressionAssignment_in_selectListExpression4847);
				followingStackPointer_--;
				if (failed)
					return ;
			}

		}
		catch(RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(input,ex);
		}
		finally
		{
		  if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
              synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	
	// $ANTLR start "allColumnsItem"
	public Devart.Connectivity.Sql.Expressions.SqlNode  allColumnsItem (
	)
	{
		Devart.Connectivity.Sql.Expressions.SqlNode _node = null;
		// Holds the qualifier token when one is present; it stays null for a bare star.
		Antlr.Runtime.IToken table = null;

		try 
        	{
			{
				int alt46 = 2;
                int LA46_0 = input.LA(1);
                EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{Identifier}, true);
                // The qualifier is taken only when the first token equals what MetaIdentifier
                // returns for position 1 with no extra token types.
                if (LA46_0 == MetaIdentifier(1, new int[0]))
				{
					alt46 = 1;
				}
				else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
                    ConfirmLookAheadTokens(-1, true);
                switch (alt46) 
				{
				case 1 :
					{
						// The token is captured with LT before Match consumes it, so its text is
						// still available when the node is built.
						table = input.LT(1);
						Match(input,Identifier,FOLLOW_Identifier_in_allColumnsItem4879); if (failed) return _node;
						// A qualifier must be followed by 71; the qualifier and the 71 are
						// consumed together, before the 48 below.
						Match(input,71,FOLLOW_71_in_allColumnsItem4881); if (failed) return _node;

					}
					break;
				
				}


				// The 48 is required in both forms; without it the rule returns null through the
				// failed check or reports a mismatch.
				Match(input,48,FOLLOW_48_in_allColumnsItem4885); if (failed) return _node;
				if (backtracking == 0)
				{
					// The column reference lists the qualifier, if any, then "*"; for example,
					// qualifier text t gives the two parts t and *, while a bare star gives only
					// *.
					Devart.Connectivity.Sql.Internal.Parser.ObjectRef columnRef = new Devart.Connectivity.Sql.Internal.Parser.ObjectRef();
					if (table != null)
						columnRef.Add(table.Text);
					columnRef.Add("*");
					// The reference becomes a Column expression node, so a star item is treated as
					// a column rather than a separate node type.
					_node = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(Devart.Connectivity.Sql.Internal.Parser.ParserAction.CreateExpression, Devart.Connectivity.Sql.Expressions.SqlNodeType.Column, columnRef);
				}
			}

		}
		catch(RecognitionException ex)
		{
			this.ReportError(ex);
			this.Recover(input,ex);
		}
		finally
		{
		  if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
              synpredHelper.Clear(backtracking);
		}
		return _node;
	}
	
	
	
	}
