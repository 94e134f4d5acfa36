/*
 * Recognizes the parts of a query around the select list: a set operator with its right-hand
 * query, an INTO target, the FROM clause and its table sources, table function calls, VALUES rows
 * and parenthesized subqueries. Each method matches one grammar rule. It reads one token of
 * lookahead, picks an alternative, and calls the nested rule methods between PushFollow and a
 * followingStackPointer_ decrement, so the follow stack stays balanced. Before each decision the
 * candidate tokens go to EmanateFollowTokens, which feeds code completion. Tree actions run only
 * when backtracking is zero, so speculative parses build no nodes, and results reach the statement
 * through Do with a ParserAction. A mismatch that sets the shared failed flag makes each rule
 * return at once, while a thrown RecognitionException is reported and recovered inside the same
 * method.
 */
using System;
using Devart.Connectivity.Sql.Internal.Parser;
using Antlr.Runtime;
using Devart.Connectivity.Sql.Expressions;

public partial class Sql92Parser : SqlParser 
{
	/// <summary>
	/// Parses a set operator and the query that follows it. The union node is registered through Do
	/// before queryExpression runs, so the clause is set before the right-hand query builds any
	/// nodes.
	/// </summary>
	public void unionClause() // throws RecognitionException [1]
	{   
		// Stays null if unionType recovered from an error or ran while backtracking, and then the
		// mapping below falls through to SqlUnionType.Union.
		string unionType0 = null;

		try 
		{
			// SQL92.g:108:5: ( unionType queryExpression )
			// SQL92.g:108:9: unionType queryExpression
			{
			// Every nested call is wrapped the same way: push the follow set, call, report follow
			// tokens, pop. The push and the decrement must stay paired, or the follow stack drifts
			// for every later rule.
			PushFollow(FOLLOW_unionType_in_unionClause4902);
			unionType0 = unionType();
			EmanateFollowTokens(-1, FOLLOW_unionType_in_unionClause4902);
			followingStackPointer_--;
			// A mismatch that set failed ends the rule here, so no union node is created from a
			// partial parse.
			if (failed) return ;
			// Actions run only at backtracking level zero, so a speculative pass over the same
			// text registers no SqlUnion.
			if ( backtracking == 0 ) 
			{   
				SqlUnionType unionType = SqlUnionType.Union;
				
				// Maps the lowercased text from unionType. "UNION ALL" arrives as "unionall" and
				// gives UnionAll, and "EXCEPT" gives Except. Plain "union" matches none of the
				// tests and keeps the Union default.
				if (unionType0 == "unionall")
					unionType = SqlUnionType.UnionAll;
				else if (unionType0 == "except")
					unionType = SqlUnionType.Except;
				else if (unionType0 == "intersect")
					unionType = SqlUnionType.Intersect;
				
				SqlUnion union = new SqlUnion();
				union.UnionType = unionType;
				Do(ParserAction.SetClauseExpression, StmtClauseType.UnionClause, union);     			  
			}
			PushFollow(FOLLOW_queryExpression_in_unionClause4924);
			queryExpression();
			EmanateFollowTokens(-1, FOLLOW_queryExpression_in_unionClause4924);
			followingStackPointer_--;
			if (failed) return ;
			}

		}
		catch (RecognitionException ex) 
		{
			// ReportError records the problem and Recover skips input to a resync point, so a
			// broken set clause does not end the whole parse.
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			// Clears synpredHelper state only when the rule ran outside backtracking and the
			// recovery mode is AntlRecover; every rule here ends with this same step.
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Returns the matched set operator as lowercase text, or null when no action ran. UNION
	/// followed by ALL comes back as the single word "unionall".
	/// </summary>
	public string unionType() // throws RecognitionException [1]
	{   
		string res = null;

		IToken cType = null;

		 // Set only when ALL is matched outside backtracking; it then overrides the token text in
		 // the result.
		 bool all = false; 

		try 
		{
			// SQL92.g:116:5: ( ( cType= UNION ( K_ALL )? | cType= EXCEPT | cType= INTERSECT ) )
			// SQL92.g:116:9: ( cType= UNION ( K_ALL )? | cType= EXCEPT | cType= INTERSECT )
			{
			// SQL92.g:116:9: ( cType= UNION ( K_ALL )? | cType= EXCEPT | cType= INTERSECT )
			int alt34 = 3;
			// Offers the three operator tokens as completion candidates before the lookahead
			// decides between them.
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 148,149,150 }, true);
			int LA34_0 = input.LA(1);

			if ( (LA34_0 == 148) )
			{
				alt34 = 1;
			}
			else if ( (LA34_0 == 149) )
			{
				alt34 = 2;
			}
			else if ( (LA34_0 == 150) )
			{
				alt34 = 3;
			}
			else 
			{
				// With no operator at the lookahead, the error goes to ProcessSyntaxError and the
				// rule returns null without throwing, so the catch block below never sees this
				// case.
				NoViableAltException nvae_d34s0 =
					new NoViableAltException("", 124, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d34s0);
				return res;
			}
			switch (alt34) 
			{
			    case 1 :
			        // SQL92.g:116:13: cType= UNION ( K_ALL )?
			        {
			        cType = (IToken)input.LT(1);
			        Match(input,148,FOLLOW_148_in_unionType4963); if (failed) return res;
			        // SQL92.g:116:25: ( K_ALL )?
			        int alt32 = 2;
			        int LA32_0 = input.LA(1);
			        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 57 }, true);

			        if ( (LA32_0 == 57) )
			        {
			            alt32 = 1;
			        }
			        else 
			        {
			            // When ALL is absent, the optional part is skipped. In AntlRecover mode
			            // the lookahead is confirmed with true, unlike the false used on the
			            // no-alternative error path.
			            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
			        }
			        switch (alt32) 
			        {
			            case 1 :
			                // SQL92.g:0:0: K_ALL
			                {
			                Match(input,57,FOLLOW_57_in_unionType4966); if (failed) return res;
			                if ( backtracking == 0 ) 
			                {
			                   all = true; 
			                }
			                }
			                break;

			        }
			        }
			        break;
			    case 2 :
			        // SQL92.g:120:13: cType= EXCEPT
			        {
			        cType = (IToken)input.LT(1);
			        Match(input,149,FOLLOW_149_in_unionType4980); if (failed) return res;
			        }
			        break;
			    case 3 :
			        // SQL92.g:121:13: cType= INTERSECT
			        {
			        cType = (IToken)input.LT(1);
			        Match(input,150,FOLLOW_150_in_unionType4988); if (failed) return res;
			        }
			        break;

			}

			if ( backtracking == 0 ) 
			{
			   // cType holds whichever of the three tokens matched. Its text is lowercased, so
			   // "Except" and "EXCEPT" both give "except".
			   SqlToken token = cType as SqlToken;
			   res = token.Text.ToLowerInvariant(); 
			   if (all)
				res = "unionall";
			}
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return res;
	}

	/// <summary>
	/// Matches INTO and then a target that is either an object name or a user variable; nothing is
	/// built or stored for the target here.
	/// </summary>
	public void intoClause() // throws RecognitionException [1]
	{   
		try 
		{
			// SQL92.g:125:5: ( INTO ( objectName | UserVariable ) )
			// SQL92.g:125:7: INTO ( objectName | UserVariable )
			{
			Match(input,151,FOLLOW_151_in_intoClause5001); if (failed) return ;
			// SQL92.g:125:12: ( objectName | UserVariable )
			int alt35 = 2;
			int LA35_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { UserVariable,Identifier }, true);

			// The object name branch is tested first, against the value MetaIdentifier returns for
			// position 1 with UserVariable listed; only if that test fails is a UserVariable token
			// taken.
			if ( (LA35_0 == MetaIdentifier(1, new int[] { UserVariable })) )
			{
				alt35 = 1;
			}
			else if ( (LA35_0 == UserVariable) )
			{
				alt35 = 2;
			}
			else 
			{
				NoViableAltException nvae_d35s0 =
					new NoViableAltException("", 125, 0, input);
				// Same pattern as the other rules: confirm the lookahead as false, hand the error
				// over, and return without throwing.
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d35s0);
				return ;
			}
			switch (alt35) 
			{
			    case 1 :
			        // SQL92.g:125:13: objectName
			        {
			        PushFollow(FOLLOW_objectName_in_intoClause5004);
			        objectName();
			        EmanateFollowTokens(-1, FOLLOW_objectName_in_intoClause5004);
			        followingStackPointer_--;
			        if (failed) return ;
			        }
			        break;
			    case 2 :
			        // SQL92.g:126:13: UserVariable
			        {
			        Match(input,UserVariable,FOLLOW_UserVariable_in_intoClause5008); if (failed) return ;
			        }
			        break;

			}
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Matches FROM and passes the rest to tableReferences, which stores the clause on the
	/// statement.
	/// </summary>
	public void fromClause() // throws RecognitionException [1]
	{   
		try 
		{
			// SQL92.g:130:5: ( K_FROM tableReferences )
			// SQL92.g:130:7: K_FROM tableReferences
			{
			Match(input,152,FOLLOW_152_in_fromClause5022); if (failed) return ;
			PushFollow(FOLLOW_tableReferences_in_fromClause5024);
			tableReferences();
			EmanateFollowTokens(-1, FOLLOW_tableReferences_in_fromClause5024);
			followingStackPointer_--;
			if (failed) return ;
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Parses one table reference and stores it as the statement's FROM clause expression.
	/// </summary>
	public void tableReferences() // throws RecognitionException [1]
	{   
		SqlNode tableReference1 = null;
	
		// StartTableReferences is signalled before the reference is parsed and outside the try, so
		// it has already run if parsing later fails; it is skipped while backtracking.
		if ( backtracking == 0 ) Do(ParserAction.StartTableReferences);
		try 
		{
			// SQL92.g:134:5: (tableReference1= tableReference )
			// SQL92.g:134:7: tableReference1= tableReference
			{
			PushFollow(FOLLOW_tableReference_in_tableReferences5050);
			tableReference1 = tableReference();
			EmanateFollowTokens(-1, FOLLOW_tableReference_in_tableReferences5050);
			followingStackPointer_--;
			if (failed) return ;
			if ( backtracking == 0 ) 
			{    
				// Reached only when tableReference did not set failed; its node becomes the FROM
				// clause expression.
				Do(ParserAction.SetClauseExpression, StmtClauseType.FromClause, tableReference1);
			}
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Matches a parenthesized, comma-separated list of one or more identifiers, such as "(a, b,
	/// c)". The first identifier is required, and each further one must follow a comma.
	/// </summary>
	public void columnAliasList() // throws RecognitionException [1]
	{   
		try 
		{
			// SQL92.g:137:5: ( '(' Identifier ( ',' Identifier )* ')' )
			// SQL92.g:137:8: '(' Identifier ( ',' Identifier )* ')'
			{
			Match(input,68,FOLLOW_68_in_columnAliasList5064); if (failed) return ;
			Match(input,Identifier,FOLLOW_Identifier_in_columnAliasList5066); if (failed) return ;
			// SQL92.g:0:0: ( ',' Identifier )*
			do 
			{
				// Each pass looks for a comma. Any other token ends the loop, and the closing
				// parenthesis is then required.
				int alt36 = 2;
				int LA36_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 95}, true);

				if ( (LA36_0 == 95) )
				{
					alt36 = 1;
				}
	
				else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

				if (alt36 != 1)
					break;

				// SQL92.g:0:0: ',' Identifier
				Match(input,95,FOLLOW_95_in_columnAliasList5069); if (failed) return ;
				Match(input,Identifier,FOLLOW_Identifier_in_columnAliasList5071); if (failed) return ;
			} while (true);

			Match(input,69,FOLLOW_69_in_columnAliasList5076); if (failed) return ;
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Chooses between a parenthesized source and a named source with one token of lookahead, and
	/// returns the node from the branch it parsed, or null on failure.
	/// </summary>
	public SqlNode tableSource() // throws RecognitionException [1]
	{   
		SqlNode tableSource = null;
	
		SqlNode enclosedTableSource2 = default(SqlNode);
		SqlNode simpleTableSource3 = default(SqlNode);
		try 
		{
			// SQL92.g:142:5: ( enclosedTableSource | simpleTableSource )
			int alt37 = 2;
			int LA37_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { Identifier,68 }, true);

			// An opening parenthesis always takes the enclosed branch; the identifier test is only
			// reached otherwise.
			if ( (LA37_0 == 68) )
			{
				alt37 = 1;
			}
			else if ( (LA37_0 == MetaIdentifier(1, new int[] { 68 })) )
			{
				alt37 = 2;
			}
			else 
			{
				NoViableAltException nvae_d37s0 =
					new NoViableAltException("", 127, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d37s0);
				// Returns null, so the caller gets no node for an unrecognized token.
				return tableSource;
			}
			switch (alt37) 
			{
			    case 1 :
			        // SQL92.g:143:5: enclosedTableSource
			        {
			        PushFollow(FOLLOW_enclosedTableSource_in_tableSource5109);
			        enclosedTableSource2 = enclosedTableSource();
			        EmanateFollowTokens(-1, FOLLOW_enclosedTableSource_in_tableSource5109);
			        followingStackPointer_--;
			        if (failed) return tableSource;
			        if ( backtracking == 0 ) 
			        {
			           tableSource = enclosedTableSource2; 
			        }
			        }
			        break;
			    case 2 :
			        // SQL92.g:144:5: simpleTableSource
			        {
			        PushFollow(FOLLOW_simpleTableSource_in_tableSource5120);
			        simpleTableSource3 = simpleTableSource();
			        EmanateFollowTokens(-1, FOLLOW_simpleTableSource_in_tableSource5120);
			        followingStackPointer_--;
			        if (failed) return tableSource;
			        if ( backtracking == 0 ) 
			        {
			           tableSource = simpleTableSource3;
			        }
			        }
			        break;

			}
		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return tableSource;
	}
	
	/// <summary>
	/// Matches a call such as "f(1, 2)" or "f()": an object name, an opening parenthesis, an
	/// optional expression list and a closing parenthesis. No node is built.
	/// </summary>
	public void userTableFunction() // throws RecognitionException [1]
	{   
		try 
		{
			// SQL92.g:147:5: ( objectName '(' ( expressionList )? ')' )
			// SQL92.g:147:7: objectName '(' ( expressionList )? ')'
			{
			PushFollow(FOLLOW_objectName_in_userTableFunction5131);
			objectName();
			EmanateFollowTokens(-1, FOLLOW_objectName_in_userTableFunction5131);
			followingStackPointer_--;
			if (failed) return ;
			Match(input,68,FOLLOW_68_in_userTableFunction5133); if (failed) return ;
			// SQL92.g:147:22: ( expressionList )?
			int alt38 = 2;
			int LA38_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 6,DecimalNumber,IntegerDecimalNumber,HexadecimalNumber,MonetaryValue,NationalString,Parameter,UserVariable,ServerVariable,Identifier,41,42,43,44,62,66,67,68,70,75,80,81,82,83,84,85,86,87,88,89,90,91,92,171 }, true);

			// The argument list is entered only when the lookahead can start an expression.
			// Otherwise, as in "f()", it is skipped and the closing parenthesis is matched
			// directly.
			if ( (LA38_0 == 6 || LA38_0 == 12 || (LA38_0 >= IntegerDecimalNumber && LA38_0 <= NationalString) || LA38_0 == 27 || LA38_0 == 30 || LA38_0 == ServerVariable || LA38_0 == MetaIdentifier(1, new int[] { 6,DecimalNumber,IntegerDecimalNumber,HexadecimalNumber,MonetaryValue,NationalString,Parameter,UserVariable,ServerVariable,41,42,43,44,62,66,67,68,70,75,80,81,82,83,84,85,86,87,88,89,90,91,92,171 }) || (LA38_0 >= 41 && LA38_0 <= 44) || LA38_0 == 62 || (LA38_0 >= 66 && LA38_0 <= 68) || LA38_0 == 70 || LA38_0 == 75 || (LA38_0 >= 80 && LA38_0 <= 92) || LA38_0 == 171) )
			{
				alt38 = 1;
			}
			else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

			switch (alt38) 
			{
			    case 1 :
			        // SQL92.g:0:0: expressionList
			        {
			        PushFollow(FOLLOW_expressionList_in_userTableFunction5135);
			        expressionList();
			        EmanateFollowTokens(-1, FOLLOW_expressionList_in_userTableFunction5135);
			        followingStackPointer_--;
			        if (failed) return ;
			        }
			        break;

			}

			Match(input,69,FOLLOW_69_in_userTableFunction5138); if (failed) return ;
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Parses a named table with an optional alias, sample clause and table hint, in that fixed
	/// order, and builds the FROM item from the name and alias only.
	/// </summary>
	public SqlNode simpleTableSource() // throws RecognitionException [1]
	{   
		SqlNode simpleTable = null;
	
		string objectName4 = null;

		string dmlAlias5 = null;


		try 
		{
			// SQL92.g:151:4: ( objectName ( ( K_AS )? dmlAlias )? ( tableSampleClause )? ( withTableHint )? )
			// SQL92.g:151:6: objectName ( ( K_AS )? dmlAlias )? ( tableSampleClause )? ( withTableHint )?
			{
			PushFollow(FOLLOW_objectName_in_simpleTableSource5169);
			objectName4 = objectName();
			EmanateFollowTokens(-1, FOLLOW_objectName_in_simpleTableSource5169);
			followingStackPointer_--;
			if (failed) return simpleTable;
			// SQL92.g:151:18: ( ( K_AS )? dmlAlias )?
			int alt40 = 2;
			int LA40_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { Identifier,100 }, true);

			// Either tested lookahead leads into dmlAlias, which is called directly with no
			// separate keyword match in this method.
			if ( (LA40_0 == MetaIdentifier(1, new int[] { 100 }) || LA40_0 == 100) )
			{
				alt40 = 1;
			}
			else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

			switch (alt40) 
			{
			    case 1 :
			        // SQL92.g:151:19: ( K_AS )? dmlAlias
			        {
			        PushFollow(FOLLOW_dmlAlias_in_simpleTableSource5175);
			        dmlAlias5 = dmlAlias();
			        EmanateFollowTokens(-1, FOLLOW_dmlAlias_in_simpleTableSource5175);
			        followingStackPointer_--;
			        if (failed) return simpleTable;
			        }
			        break;

			}

			// SQL92.g:151:38: ( tableSampleClause )?
			int alt41 = 2;
			int LA41_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 169 }, true);

			if ( (LA41_0 == 169) )
			{
				alt41 = 1;
			}
			else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

			switch (alt41) 
			{
			    case 1 :
			        // SQL92.g:0:0: tableSampleClause
			        {
			        PushFollow(FOLLOW_tableSampleClause_in_simpleTableSource5178);
			        tableSampleClause();
			        EmanateFollowTokens(-1, FOLLOW_tableSampleClause_in_simpleTableSource5178);
			        followingStackPointer_--;
			        if (failed) return simpleTable;
			        }
			        break;

			}

			// SQL92.g:151:57: ( withTableHint )?
			int alt42 = 2;
			int LA42_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 68,174,180,181,182,183,184,185,186,187,188,189,190,191,192,193,194,195,196,197 }, true);

			// A hint is tried on an opening parenthesis or on one of the listed tokens; the range
			// test covers 180 through 197 inclusive.
			if ( (LA42_0 == 68 || LA42_0 == 174 || (LA42_0 >= 180 && LA42_0 <= 197)) )
			{
				alt42 = 1;
			}
			else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

			switch (alt42) 
			{
			    case 1 :
			        // SQL92.g:0:0: withTableHint
			        {
			        PushFollow(FOLLOW_withTableHint_in_simpleTableSource5181);
			        withTableHint();
			        EmanateFollowTokens(-1, FOLLOW_withTableHint_in_simpleTableSource5181);
			        followingStackPointer_--;
			        if (failed) return simpleTable;
			        }
			        break;

			}

			if ( backtracking == 0 ) 
			{
				// dmlAlias5 is null when no alias was written, so "t" reaches CreateClauseItem
				// with a null alias and "t x" with the string from dmlAlias. The sample clause and
				// hint are parsed but not passed on.
				simpleTable = Do<SqlNode>(ParserAction.CreateClauseItem, new object[] { StmtClauseType.FromClause, objectName4, dmlAlias5 }); 
			}
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return simpleTable;
	}
	
	/// <summary>
	/// Parses a source that starts with an opening parenthesis: either a subquery, which consumes
	/// its own closing parenthesis, or a nested table reference followed by one. Both results go
	/// through SetScoped.
	/// </summary>
	public SqlNode enclosedTableSource() // throws RecognitionException [1]
	{   
		SqlNode sqlNode = null;
	
		SqlNode tableRef2 = default(SqlNode);
	
		try 
		{
			// SQL92.g:155:5: ( '(' ( subQueryTableSource | tableReference ')' ) )
			// SQL92.g:155:7: '(' ( subQueryTableSource | tableReference ')' )
			{
			Match(input,68,FOLLOW_68_in_enclosedTableSource5208); if (failed) return sqlNode;
			// SQL92.g:155:11: ( subQueryTableSource | tableReference ')' )
			int alt43 = 2;
			int LA43_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { Identifier,68,146 }, true);

			// One lookahead token after the parenthesis selects the subquery branch. A token that
			// passes the identifier test, or another opening parenthesis as in "((t))", goes to a
			// nested table reference.
			if ( (LA43_0 == 146) )
			{
				alt43 = 1;
			}
			else if ( (LA43_0 == MetaIdentifier(1, new int[] { 68,146 }) || LA43_0 == 68) )
			{
				alt43 = 2;
			}
			else 
			{
				NoViableAltException nvae_d43s0 =
					new NoViableAltException("", 132, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d43s0);
				return sqlNode;
			}
			switch (alt43) 
			{
			    case 1 :
			        // SQL92.g:155:12: tableRef2= subQueryTableSource
			        {
			        PushFollow(FOLLOW_subQueryTableSource_in_enclosedTableSource5217);
			        tableRef2 = subQueryTableSource();
			        EmanateFollowTokens(-1, FOLLOW_subQueryTableSource_in_enclosedTableSource5217);
			        followingStackPointer_--;
			        if (failed) return sqlNode;
			        }
			        break;
			    case 2 :
			        // SQL92.g:0:0: tableRef2= tableReference ')'
			        {
			        PushFollow(FOLLOW_tableReference_in_enclosedTableSource5225);
			        tableRef2 = tableReference();
			        EmanateFollowTokens(-1, FOLLOW_tableReference_in_enclosedTableSource5225);
			        followingStackPointer_--;
			        if (failed) return sqlNode;
			        // Only this branch matches the closing parenthesis here, because
			        // subQueryTableSource matches its own before reading an alias.
			        Match(input,69,FOLLOW_69_in_enclosedTableSource5227); if (failed) return sqlNode;
			        }
			        break;

			}

			if ( backtracking == 0 ) 
			{
			   // The node returned by SetScoped, not tableRef2 itself, becomes the result; during
			   // backtracking the result stays null.
			   sqlNode = Do<SqlNode>(ParserAction.SetScoped, new object[] { tableRef2 }); 
			}
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return sqlNode;
	}
	
	/// <summary>
	/// Matches VALUES, its rows, a closing parenthesis, an alias and a column alias list, in that
	/// fixed order. The alias and the column list are both required, and no node is built.
	/// </summary>
	public void valuesTableExpression() // throws RecognitionException [1]
	{   
		try 
		{
			// SQL92.g:159:5: ( VALUES tableRows ')' dmlAlias columnAliasList )
			// SQL92.g:159:8: VALUES tableRows ')' dmlAlias columnAliasList
			{
			Match(input,153,FOLLOW_153_in_valuesTableExpression5239); if (failed) return ;
			PushFollow(FOLLOW_tableRows_in_valuesTableExpression5241);
			tableRows();
			EmanateFollowTokens(-1, FOLLOW_tableRows_in_valuesTableExpression5241);
			followingStackPointer_--;
			if (failed) return ;
			Match(input,69,FOLLOW_69_in_valuesTableExpression5243); if (failed) return ;
			PushFollow(FOLLOW_dmlAlias_in_valuesTableExpression5245);
			dmlAlias();
			EmanateFollowTokens(-1, FOLLOW_dmlAlias_in_valuesTableExpression5245);
			followingStackPointer_--;
			if (failed) return ;
			PushFollow(FOLLOW_columnAliasList_in_valuesTableExpression5247);
			columnAliasList();
			EmanateFollowTokens(-1, FOLLOW_columnAliasList_in_valuesTableExpression5247);
			followingStackPointer_--;
			if (failed) return ;
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Accepts exactly two rows separated by one comma. Input with one row or with three rows does
	/// not match this rule.
	/// </summary>
	public void tableRows() // throws RecognitionException [1]
	{   
		try 
		{
			// SQL92.g:162:5: ( tableRow ',' tableRow )
			// SQL92.g:162:8: tableRow ',' tableRow
			{
			PushFollow(FOLLOW_tableRow_in_tableRows5258);
			tableRow();
			EmanateFollowTokens(-1, FOLLOW_tableRow_in_tableRows5258);
			followingStackPointer_--;
			if (failed) return ;
			Match(input,95,FOLLOW_95_in_tableRows5261); if (failed) return ;
			PushFollow(FOLLOW_tableRow_in_tableRows5263);
			tableRow();
			EmanateFollowTokens(-1, FOLLOW_tableRow_in_tableRows5263);
			followingStackPointer_--;
			if (failed) return ;
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Accepts a parenthesized pair of exactly two expressions, such as "(1, 'a')"; a single value
	/// or three values fail at the comma or at the closing parenthesis.
	/// </summary>
	public void tableRow() // throws RecognitionException [1]
	{   
		try 
		{
			// SQL92.g:165:5: ( '(' expressionBase ',' expressionBase ')' )
			// SQL92.g:165:8: '(' expressionBase ',' expressionBase ')'
			{
			Match(input,68,FOLLOW_68_in_tableRow5275); if (failed) return ;
			PushFollow(FOLLOW_expressionBase_in_tableRow5277);
			expressionBase();
			EmanateFollowTokens(-1, FOLLOW_expressionBase_in_tableRow5277);
			followingStackPointer_--;
			if (failed) return ;
			Match(input,95,FOLLOW_95_in_tableRow5280); if (failed) return ;
			PushFollow(FOLLOW_expressionBase_in_tableRow5282);
			expressionBase();
			EmanateFollowTokens(-1, FOLLOW_expressionBase_in_tableRow5282);
			followingStackPointer_--;
			if (failed) return ;
			Match(input,69,FOLLOW_69_in_tableRow5285); if (failed) return ;
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
	
	/// <summary>
	/// Parses a subquery, its closing parenthesis and an optional alias. It returns the subquery
	/// node, wrapped by SetAlias when an alias follows, as in "(select ...) x".
	/// </summary>
	public SqlNode subQueryTableSource() // throws RecognitionException [1]
	{   
		SqlNode subQueryNode = null;
		SqlNode subQueryTableExpr6 = default(SqlNode);
		string dmlAlias7 = null;
		try 
		{
			// SQL92.g:168:5: (subQueryTableExpr6= subQuery ')' ( ( K_AS )? dmlAlias )? )
			// SQL92.g:168:8: subQueryTableExpr6= subQuery ')' ( ( K_AS )? dmlAlias )?
			{
			PushFollow(FOLLOW_subQuery_in_subQueryTableSource5315);
			subQueryTableExpr6 = subQuery();
			EmanateFollowTokens(-1, FOLLOW_subQuery_in_subQueryTableSource5315);
			followingStackPointer_--;
			if (failed) return subQueryNode;
			// The closing parenthesis is matched here rather than by enclosedTableSource, so the
			// alias can be read after it.
			Match(input,69,FOLLOW_69_in_subQueryTableSource5317); if (failed) return subQueryNode;
			// SQL92.g:168:37: ( ( K_AS )? dmlAlias )?
			int alt46 = 2;
			int LA46_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { Identifier,100 }, true);

			if ( (LA46_0 == MetaIdentifier(1, new int[] { 100 }) || LA46_0 == 100) )
			{
				alt46 = 1;
			}
			else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

			switch (alt46) 
			{
			    case 1 :
			        // SQL92.g:168:38: ( K_AS )? dmlAlias
			        {
			        PushFollow(FOLLOW_dmlAlias_in_subQueryTableSource5325);
			        dmlAlias7 = dmlAlias();
			        EmanateFollowTokens(-1, FOLLOW_dmlAlias_in_subQueryTableSource5325);
			        followingStackPointer_--;
			        if (failed) return subQueryNode;
			        }
			        break;

			}

			if ( backtracking == 0 ) 
			{    
			  // Without an alias, the node from subQuery is returned unchanged; with one, SetAlias
			  // gets both the node and the alias text.
			  if (dmlAlias7 != null) 
				subQueryNode = Do<SqlNode>(ParserAction.SetAlias, new object[] { subQueryTableExpr6, dmlAlias7 });
			  else
			    subQueryNode = subQueryTableExpr6;
			}
			}

		}
		catch (RecognitionException ex) 
		{
			ReportError(ex);
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return subQueryNode;
	}
	
	/// <summary>
	/// Matches a parameter or user variable used as a table source, followed by optional member,
	/// alias and identifier list parts, in that order. It builds no node.
	/// </summary>
	public void variableTableSource() // throws RecognitionException [1]
	{   
		try 
		{
			// SQL92.g:172:5: ( ( Parameter | UserVariable ) ( tableSourceMember )? ( dmlAlias )? ( enclosedIdentifierList )? )
			// SQL92.g:172:8: ( Parameter | UserVariable ) ( tableSourceMember )? ( dmlAlias )? ( enclosedIdentifierList )?
			{
			// Either token type is accepted as a set. The follow tokens are offered from a fixed
			// bit set, the token is consumed, and both error flags are reset because the match
			// succeeded.
			if ( input.LA(1) == Parameter || input.LA(1) == UserVariable ) 
			{
			    EmanateFollowTokens(1, new BitSet(new ulong[]{0x0000000400000002UL,0x0000001000000090UL}));
			    NextToken();
			    errorRecovery = false;failed = false;
			}
			else 
			{
			    // Any other token goes to ProcessSyntaxError as a mismatched set, and the rule
			    // returns without throwing.
			    MismatchedSetException mse = new MismatchedSetException(null, input);
			    ProcessSyntaxError(mse);
			    return ;
			}
				

			// SQL92.g:172:36: ( tableSourceMember )?
			int alt47 = 2;
			int LA47_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 71 }, true);

			// The member part is entered only on the single token tested here; otherwise parsing
			// moves on to the alias check.
			if ( (LA47_0 == 71) )
			{
				alt47 = 1;
			}
			else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

			switch (alt47) 
			{
			    case 1 :
			        // SQL92.g:0:0: tableSourceMember
			        {
			        PushFollow(FOLLOW_tableSourceMember_in_variableTableSource5347);
			        tableSourceMember();
			        EmanateFollowTokens(-1, FOLLOW_tableSourceMember_in_variableTableSource5347);
			        followingStackPointer_--;
			        if (failed) return ;
			        }
			        break;

			}

			// SQL92.g:172:56: ( dmlAlias )?
			int alt48 = 2;
			int LA48_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { Identifier,100 }, true);

			if ( (LA48_0 == MetaIdentifier(1, new int[] { 100 }) || LA48_0 == 100) )
			{
				alt48 = 1;
			}
			else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

			switch (alt48) 
			{
			    case 1 :
			        // SQL92.g:0:0: dmlAlias
			        {
			        PushFollow(FOLLOW_dmlAlias_in_variableTableSource5350);
			        dmlAlias();
			        EmanateFollowTokens(-1, FOLLOW_dmlAlias_in_variableTableSource5350);
			        followingStackPointer_--;
			        if (failed) return ;
			        }
			        break;

			}

			// SQL92.g:172:66: ( enclosedIdentifierList )?
			int alt49 = 2;
			int LA49_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[] { 68 }, true);

			// An opening parenthesis after the optional alias starts the identifier list; any
			// other token ends the rule.
			if ( (LA49_0 == 68) )
			{
				alt49 = 1;
			}
			else if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);

			switch (alt49) 
			{
			    case 1 :
			        // SQL92.g:172:67: enclosedIdentifierList
			        {
			        PushFollow(FOLLOW_enclosedIdentifierList_in_variableTableSource5353);
			        enclosedIdentifierList();
			        EmanateFollowTokens(-1, FOLLOW_enclosedIdentifierList_in_variableTableSource5353);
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
			Recover(input,ex);
		}
		finally 
		{
			if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
		}
		return ;
	}
} // public partial class Sql92Parser : SqlParser 
