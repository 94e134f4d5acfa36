/*
 * Recognizes SQL column type names token by token and builds a type string from them; it also
 * parses the start of a query, with an optional duplication option, before its select list. Each
 * rule peeks ahead with input.LA, picks an alternative, then matches or consumes tokens. It builds
 * its result only when backtracking is zero, so speculative runs through synpred211 and synpred212
 * return null. Nested rules are called between PushFollow and a followingStackPointer_ decrement,
 * and a set failed flag makes each caller return at once. Syntax errors go to ProcessSyntaxError
 * and the rule returns its default value instead of throwing. stringSqlTypes dispatches to
 * exactStringTypeNames and approximateStringTypeNames, and both of these reach
 * nationalStringTypeNames.
 */
using Devart.Connectivity.Sql;
	using System.Collections.Generic;

	using Antlr.Runtime;

	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;
	using Stack 		= System.Collections.Generic.Stack<object>;

	using IDictionary	= System.Collections.IDictionary;
	using Hashtable 	= System.Collections.Hashtable;
	
	using Devart.Connectivity.Sql.Internal.Parser;

	/**
	 * <summary>SQL-92 queries language grammar.</summary>
	 */
	public partial class Sql92Parser : SqlParser
	{
	// $ANTLR start dateTimeWithArgs
	public string dateTimeWithArgs()
	{   
		// Stays null unless one token in 120..122 is consumed outside backtracking, so callers get
		// null on a mismatch and during a predicate run.
		string val = null;

		 
		    string result = null;
		  
		try 
    	{
		    {
		    	// Set match: any token type from 120 through 122 is accepted and consumed with
		    	// NextToken. The error flags are then reset, so an earlier recovery does not carry
		    	// into later rules.
		    	if ((input.LA(1) >= 120 && input.LA(1) <= 122)) 
		    	{
		    	    EmanateFollowTokens(1, new BitSet(new ulong[0]));
		    	    NextToken();
		    	    errorRecovery = false;failed = false;
		    	}
		    	else 
		    	{
		    	    // A token outside the range is reported through ProcessSyntaxError instead of
		    	    // being thrown, and the rule returns null without consuming it.
		    	    MismatchedSetException mse = new MismatchedSetException(null,input);
		    	    ProcessSyntaxError(mse);
		    	    return val;
		    	}
		    	if ( (backtracking==0) ) 
		    	{
		    	  result = TT(-1);
		    	}
		    
		    }
		    
		    	val = result;
		    
		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	// Runs on every exit, including the early return after a syntax error.
    	   	// synpredHelper.Clear is called only at backtracking zero and only in AntlRecover
    	   	// mode, so nothing is cleared while a predicate is still being evaluated.
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end dateTimeWithArgs



	// $ANTLR start stringSqlTypes
	public string stringSqlTypes()
	{   
		string val = null;

		// param stays null unless the first alternative finds a following parameter; concatenating
		// a null string in the final step adds nothing.
		string param = null;
		// nclob holds the optional leading token 123 in the third alternative; when it is set, the
		// result is forced to "ntext".
		IToken nclob = null;

		 
		    string result = null; 
		  
		try 
    	{
		    // alt22 selects one of four alternatives from up to two tokens of lookahead. The
		    // default 4 is overwritten on every path that does not return early.
		    int alt22 = 4;
		    // EmanateFollowTokens receives the first tokens of all four alternatives, or null when
		    // suppressEmanateTokens is set.
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{123, 124, 125, 126, 127, 128, 129, 131, 132, 133, 134}, true);
		    switch (input.LA(1))
		    {
		    // Token 123 is ambiguous here. Followed by 124, it starts the third alternative.
		    // Followed by 128 or 129, it may start either the exact or the approximate string
		    // names, so syntactic predicates decide.
		    case 123:
		        {
		            int LA22_4 = input.LA(2);
		            EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{124, 128, 129}, true);
		            
		            if ( (LA22_4 == 124) )
		            {
		                alt22 = 3;
		            }
		            else if ( ((LA22_4 >= 128 && LA22_4 <= 129)) )
		            {
		                int LA22_6 = input.LA(3);
		                
		                // synpred211 is tried before synpred212, so when both would succeed the
		                // first alternative wins.
		                if ( (synpred211()) )
		                {
		                    alt22 = 1;
		                }
		                else if ( (synpred212()) )
		                {
		                    alt22 = 2;
		                }
		                else 
		                {
		                    NoViableAltException nvae = new NoViableAltException("", 91, 2, input);
		    
		                    // Before the error is reported in AntlRecover mode, the actions of the
		                    // most successful predicates are executed via synpredHelper, one
		                    // backtracking level deeper than the current one.
		                    if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ExecuteSynpredActions(synpredHelper.GetMostSuccessfulPredicates(backtracking + 1));
		                    ProcessSyntaxError(nvae);
		                    return val;
		                }
		            }
		            else 
		            {
		                // Token 123 followed by anything other than 124, 128 or 129 is a syntax
		                // error. ConfirmLookAheadTokens gets 1 here, where the single-token
		                // default case passes -1.
		                NoViableAltException nvae = new NoViableAltException("", 91, 1, input);
		    
		                ConfirmLookAheadTokens(1, false);
		                ProcessSyntaxError(nvae);
		                return val;
		            }
		        }
		        break;
		    // 128 or 129 without a leading 123 raises the same ambiguity and is settled by the
		    // same two predicates in the same order.
		    case 128:
		    case 129:
		        {
		            int LA22_5 = input.LA(2);
		            
		            if ( (synpred211()) )
		            {
		                alt22 = 1;
		            }
		            else if ( (synpred212()) )
		            {
		                alt22 = 2;
		            }
		            else 
		            {
		                NoViableAltException nvae = new NoViableAltException("", 91, 2, input);
		    
		                if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ExecuteSynpredActions(synpredHelper.GetMostSuccessfulPredicates(backtracking + 1));
		                ProcessSyntaxError(nvae);
		                return val;
		            }
		        }
		        break;
		    // The remaining first tokens map straight to one alternative: 127 to exact names, 131
		    // to 134 to approximate names, 124 or 125 to the third alternative and 126 to the
		    // fourth.
		    case 127:
		        alt22 = 1;
		        break;
		    case 131:
		    case 132:
		    case 133:
		    case 134:
		        alt22 = 2;
		        break;
		    case 124:
		    case 125:
		        alt22 = 3;
		        break;
		    case 126:
		        alt22 = 4;
		        break;
		    default:
		        {
		            NoViableAltException nvae = new NoViableAltException("", 91, 0, input);
		    
		            ConfirmLookAheadTokens(-1, false);
		            ProcessSyntaxError(nvae);
		            return val;
		        }
		    }

		    switch (alt22) 
		    {
			case 1 :
			    {
			    	// PushFollow and the followingStackPointer_ decrement must stay paired around
			    	// each nested rule call to keep the follow stack balanced. If the nested rule
			    	// left failed set, this rule returns at once.
			    	PushFollow(FOLLOW_exactStringTypeNames_in_stringSqlTypes4062);
			    	result = exactStringTypeNames();
			    	EmanateFollowTokens(-1, FOLLOW_exactStringTypeNames_in_stringSqlTypes4062);
			    	followingStackPointer_--;
			    	if (failed) return val;

			    	int alt20 = 2;
			    	int LA20_1 = input.LA(1);
			    	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);
			    	
			    	// A parameter is parsed only when the next token is 68; otherwise param stays
			    	// null.
			    	if ( (LA20_1 == 68) )
			    	{
			    	    alt20 = 1;
			    	}
			    	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

			    	if (alt20 == 1) 
			    	{
			    	    PushFollow(FOLLOW_approximateStringTypeParameter_in_stringSqlTypes4068);
			    	    param = approximateStringTypeParameter();
			    	    EmanateFollowTokens(-1, FOLLOW_approximateStringTypeParameter_in_stringSqlTypes4068);
			    	    followingStackPointer_--;
			    	    if (failed) return val;
			    	}
			    }
			    break;
			case 2 :
			    {
			    	PushFollow(FOLLOW_approximateStringTypeNames_in_stringSqlTypes4078);
			    	result = approximateStringTypeNames();
			    	EmanateFollowTokens(-1, FOLLOW_approximateStringTypeNames_in_stringSqlTypes4078);
			    	followingStackPointer_--;
			    	if (failed) return val;

			    }
			    break;
			case 3 :
			    {
			    	int alt19 = 2;
			    	int LA19_1 = input.LA(1);
			    	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{123, 124, 125}, true);
			    	
			    	// Within the third alternative, 123 or 124 takes the branch with an optional
			    	// 123 followed by a required 124, and 125 takes the single-token branch.
			    	if ( (LA19_1 >= 123 && LA19_1 <= 124) )
			    	{
			    	    alt19 = 1;
			    	}
			    	else if ( (LA19_1 == 125) )
			    	{
			    	    alt19 = 2;
			    	}
			    	else 
			    	{
			    	    NoViableAltException nvae = new NoViableAltException("", 90, 0, input);
			    
			    	    ConfirmLookAheadTokens(-1, false);
			    	    ProcessSyntaxError(nvae);
			    	    return val;
			    	}

			    	switch (alt19) 
			    	{
			    	    case 1 :
			    	        {
			    	            int alt21 = 2;
			    	            int LA21_1 = input.LA(1);
			    	            EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{123}, true);
			    	            
			    	            if ( (LA21_1 == 123) )
			    	            {
			    	                alt21 = 1;
			    	            }
			    	            else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

			    	            if (alt21 == 1) 
			    	            {
			    	                nclob = input.LT(1);
			    	                // nclob is captured from LT(1) before Match consumes the
			    	                // token, so its presence can still be tested after 124 is
			    	                // matched.
			    	                Match(input,123,FOLLOW_123_in_stringSqlTypes4089); if (failed) return val;
			    	            }

			    	            Match(input,124,FOLLOW_124_in_stringSqlTypes4092); if (failed) return val;
			    	        }
			    	        break;
			    	    case 2 :
			    	        {
			    	            Match(input,125,FOLLOW_125_in_stringSqlTypes4096); if (failed) return val;
			    	        }
			    	        break;
			    	}

			    	if ( (backtracking==0) ) 
			    	{
			    	  result = TT(-1);
			    	  	// Example: tokens 123 124 set nclob, so result becomes "ntext". With 124
			    	  	// alone or 125, result keeps the value from TT(-1).
			    	  	if ( (object)nclob != null) result = "ntext";
			    	}

			    }
			    break;
			case 4 :
			    {
			    	Match(input,126,FOLLOW_126_in_stringSqlTypes4106); if (failed) return val;
			    	if ( (backtracking==0) ) 
			    	{
			    	  result = TT(-1);
			    	}

			    }
			    break;
		    
		    }

		    	if ( (backtracking==0) ) 
		    	{
		    	  // Example: if exactStringTypeNames returned "nchar" and no token 68 followed,
		    	  // param is null and val is "nchar". The second, third and fourth alternatives
		    	  // never assign param.
		    	  val = result + param;
		    	}

		}
		catch (RecognitionException re) 
		{
			// A thrown RecognitionException is reported and then recovered from. val is assigned
			// only at the end, so it stays null in that case.
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end stringSqlTypes



	// $ANTLR start exactStringTypeNames
	public string exactStringTypeNames()
	{   
		string val = null;

		string nationalName = null;

		 
		    string result = null;
		  
		try 
    	{
		    int alt23 = 2;
		    int LA23_1 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{123, 127, 128, 129}, true);
		    
		    // 123, 128 or 129 start the national or plain character names; 127 is a single token
		    // with no further structure.
		    if ( (LA23_1 == 123 || (LA23_1 >= 128 && LA23_1 <= 129)) )
		    {
		        alt23 = 1;
		    }
		    else if ( (LA23_1 == 127) )
		    {
		        alt23 = 2;
		    }
		    else 
		    {
		        NoViableAltException nvae = new NoViableAltException("", 92, 0, input);
		    
		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae);
		        return val;
		    }

		    switch (alt23) 
		    {
			case 1 :
			    {
			    	PushFollow(FOLLOW_nationalStringTypeNames_in_exactStringTypeNames4135);
			    	nationalName = nationalStringTypeNames();
			    	EmanateFollowTokens(-1, FOLLOW_nationalStringTypeNames_in_exactStringTypeNames4135);
			    	followingStackPointer_--;
			    	if (failed) return val;

			    }
			    break;
			case 2 :
			    {
			    	Match(input,127,FOLLOW_127_in_exactStringTypeNames4140); if (failed) return val;

			    }
			    break;
		    
		    }

		    	if ( (backtracking==0) ) 
		    	{
		    	  // nationalName is null on the 127 path, so the ?? falls back to TT(-1), called
		    	  // right after that token is matched.
		    	  result = nationalName ?? TT(-1);
		    	}

		    	val = result;

		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	// Same cleanup rule: synpredHelper is cleared only at backtracking zero in AntlRecover
    	   	// mode, on every exit path.
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end exactStringTypeNames



	// $ANTLR start nationalStringTypeNames
	public string nationalStringTypeNames()
	{   
		string val = null;

		// national and varying record whether the optional tokens 123 and 130 appeared. Only
		// whether they are null matters; their text is never read.
		IToken national = null;
		IToken varying = null;

		 
		    string result = null;
		  
		try 
    	{
		    int alt24 = 2;
		    int LA24_1 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{123}, true);
		    
		    if ( (LA24_1 == 123) )
		    {
		        alt24 = 1;
		    }
		    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

		    if (alt24 == 1) 
		    {
		        national = input.LT(1);
		        Match(input,123,FOLLOW_123_in_nationalStringTypeNames4166); if (failed) return val;
		    }

		    // The required middle token may be 128 or 129, and which one it is does not change the
		    // result.
		    if ( (input.LA(1) >= 128 && input.LA(1) <= 129) ) 
		    {
		        EmanateFollowTokens(1, new BitSet(new ulong[]{2ul, 0ul, 4ul}));
		        NextToken();
		        errorRecovery = false;failed = false;
		    }
		    else 
		    {
		        MismatchedSetException mse = new MismatchedSetException(null,input);
		        ProcessSyntaxError(mse);
		        return val;
		    }

		    int alt25 = 2;
		    int LA25_1 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{130}, true);
		    
		    if ( (LA25_1 == 130) )
		    {
		        alt25 = 1;
		    }
		    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

		    if (alt25 == 1) 
		    {
		        varying = input.LT(1);
		        Match(input,130,FOLLOW_130_in_nationalStringTypeNames4183); if (failed) return val;
		    }

		    	if ( (backtracking==0) ) 
		    	{
		    	  // Four outcomes: 123 and 130 give "nvarchar", 123 alone gives "nchar", 130 alone
		    	  // gives "varchar", and neither gives "char". Example: tokens 128 130 leave
		    	  // national null and set varying, producing "varchar".
		    	  if (((object)national != null))
		    	  {
		    	    if ((object)varying != null) result = "nvarchar";
		    	    else result = "nchar";
		    	  }
		    	  else 
		    	  {
		    	    if ((object)varying != null) result = "varchar";
		    	    else result = "char";    
		    	  }
		    	}

		    	val = result;

		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	// As in the other rules, cleanup is skipped while backtracking, so predicate runs that
    	   	// call this rule do not clear synpredHelper.
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end nationalStringTypeNames



	// $ANTLR start approximateStringTypeNames
	public string approximateStringTypeNames()
	{   
		string val = null;

		string param = null;

		 
		    string result = null;
		  
		try 
    	{
		    int alt28 = 2;
		    int LA28_1 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{123, 128, 129, 131, 132, 133, 134}, true);
		    
		    // 131 to 133 start a type that takes the parameter-with-max form. 123, 128, 129 or 134
		    // go through approximateStringTypesLimited and take the plain parameter form.
		    if ( (LA28_1 >= 131 && LA28_1 <= 133) )
		    {
		        alt28 = 1;
		    }
		    else if ( (LA28_1 == 123 || (LA28_1 >= 128 && LA28_1 <= 129) || LA28_1 == 134) )
		    {
		        alt28 = 2;
		    }
		    else 
		    {
		        NoViableAltException nvae = new NoViableAltException("", 97, 0, input);
		    
		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae);
		        return val;
		    }

		    switch (alt28) 
		    {
			case 1 :
			    {
			    	if ( (input.LA(1) >= 131 && input.LA(1) <= 133) ) 
			    	{
			    	    EmanateFollowTokens(1, new BitSet(new ulong[]{2ul, 16ul}));
			    	    NextToken();
			    	    errorRecovery = false;failed = false;
			    	}
			    	else 
			    	{
			    	    MismatchedSetException mse = new MismatchedSetException(null,input);
			    	    ProcessSyntaxError(mse);
			    	    return val;
			    	}
			    	// TT(-1) is called right after the type token is consumed and before any
			    	// parameter is parsed, as in the other rules that call it straight after a
			    	// match.
			    	if ( (backtracking==0) ) 
			    	{
			    	  result = TT(-1);
			    	}

			    	int alt26 = 2;
			    	int LA26_1 = input.LA(1);
			    	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);
			    	
			    	if ( (LA26_1 == 68) )
			    	{
			    	    alt26 = 1;
			    	}
			    	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

			    	if (alt26 == 1) 
			    	{
			    	    PushFollow(FOLLOW_approximateStringTypeParameterWithMax_in_approximateStringTypeNames4228);
			    	    param = approximateStringTypeParameterWithMax();
			    	    EmanateFollowTokens(-1, FOLLOW_approximateStringTypeParameterWithMax_in_approximateStringTypeNames4228);
			    	    followingStackPointer_--;
			    	    if (failed) return val;
			    	}

			    }
			    break;
			case 2 :
			    {
			    	PushFollow(FOLLOW_approximateStringTypesLimited_in_approximateStringTypeNames4238);
			    	result = approximateStringTypesLimited();
			    	EmanateFollowTokens(-1, FOLLOW_approximateStringTypesLimited_in_approximateStringTypeNames4238);
			    	followingStackPointer_--;
			    	if (failed) return val;

			    	int alt27 = 2;
			    	int LA27_1 = input.LA(1);
			    	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);
			    	
			    	if ( (LA27_1 == 68) )
			    	{
			    	    alt27 = 1;
			    	}
			    	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

			    	if (alt27 == 1) 
			    	{
			    	    PushFollow(FOLLOW_approximateStringTypeParameter_in_approximateStringTypeNames4244);
			    	    param = approximateStringTypeParameter();
			    	    EmanateFollowTokens(-1, FOLLOW_approximateStringTypeParameter_in_approximateStringTypeNames4244);
			    	    followingStackPointer_--;
			    	    if (failed) return val;
			    	}

			    }
			    break;
		    
		    }

		    	if ( (backtracking==0) ) 
		    	{
		    	  // Example: with no token 68 after the type name, param is null and val equals
		    	  // result. During backtracking val stays null.
		    	  val = result + param;
		    	}

		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end approximateStringTypeNames



	public string approximateStringTypesLimited()
	{   
		string val = null;

		// self carries the name from whichever branch runs and is copied into result only outside
		// backtracking.
		string self = null;

		 
		    string result = null;
		  
		try 
    	{
		    int alt30 = 2;
		    int LA30_1 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{123, 128, 129, 134}, true);
		    
		    // 134 takes the branch with an optional trailing 130. Any token from the national set
		    // is handed to nationalStringTypeNames.
		    if ( (LA30_1 == 134) )
		    {
		        alt30 = 1;
		    }
		    else if ( (LA30_1 == 123 || (LA30_1 >= 128 && LA30_1 <= 129)) )
		    {
		        alt30 = 2;
		    }
		    else 
		    {
		        NoViableAltException nvae = new NoViableAltException("", 99, 0, input);
		    
		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae);
		        return val;
		    }

		    switch (alt30) 
		    {
			case 1 :
			    {
			    	Match(input,134,FOLLOW_134_in_approximateStringTypesLimited4266); if (failed) return val;
			    	if ( (backtracking==0) ) 
			    	{
			    	  self = TT(-1);
			    	}

			    	int alt29 = 2;
			    	int LA29_1 = input.LA(1);
			    	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{130}, true);
			    	
			    	if ( (LA29_1 == 130) )
			    	{
			    	    alt29 = 1;
			    	}
			    	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

			    	if (alt29 == 1) 
			    	{
			    	    Match(input,130,FOLLOW_130_in_approximateStringTypesLimited4271); if (failed) return val;
			    	    if ( (backtracking==0) ) 
			    	    {
			    	      	// A 130 after 134 replaces the earlier TT(-1) value with "varbinary";
			    	      	// without it, self keeps the value read right after the 134 token.
			    	      	self = "varbinary";
			    	    }
			    	}

			    }
			    break;
			case 2 :
			    {
			    	PushFollow(FOLLOW_nationalStringTypeNames_in_approximateStringTypesLimited4284);
			    	self = nationalStringTypeNames();
			    	EmanateFollowTokens(-1, FOLLOW_nationalStringTypeNames_in_approximateStringTypesLimited4284);
			    	followingStackPointer_--;
			    	if (failed) return val;

			    }
			    break;
		    
		    }

		    	if ( (backtracking==0) ) 
		    	{
		    	  // Both branches return their name unchanged, and no parameter is parsed here;
		    	  // the caller handles parameters.
		    	  result = self;
		    	}

		    	val = result;

		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}


	// $ANTLR start otherSqlTypes
	public string otherSqlTypes()
	{   
		string val = null;

		string xmlTypeName = null;


		 
		    string result = null;
		  
		try 
    	{
		    int alt31 = 2;
		    int LA31_1 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{135, 136, 137, 138, 139, 140, 143}, true);
		    
		    // 135 to 140 are matched by otherSqlTypesNames, which returns nothing. 143 goes to
		    // xmlType, which builds its own string.
		    if ( ((LA31_1 >= 135 && LA31_1 <= 140)) )
		    {
		        alt31 = 1;
		    }
		    else if ( (LA31_1 == 143) )
		    {
		        alt31 = 2;
		    }
		    else 
		    {
		        NoViableAltException nvae = new NoViableAltException("", 100, 0, input);
		    
		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae);
		        return val;
		    }

		    switch (alt31) 
		    {
			case 1 :
			    {
			    	PushFollow(FOLLOW_otherSqlTypesNames_in_otherSqlTypes4305);
			    	otherSqlTypesNames();
			    	EmanateFollowTokens(-1, FOLLOW_otherSqlTypesNames_in_otherSqlTypes4305);
			    	followingStackPointer_--;
			    	if (failed) return val;
			    	// TT(-1) is called after otherSqlTypesNames returns, because that rule
			    	// produces no value of its own.
			    	if ( (backtracking==0) ) 
			    	{
			    	  result = TT(-1);
			    	}

			    }
			    break;
			case 2 :
			    {
			    	PushFollow(FOLLOW_xmlType_in_otherSqlTypes4318);
			    	xmlTypeName = xmlType();
			    	EmanateFollowTokens(-1, FOLLOW_xmlType_in_otherSqlTypes4318);
			    	followingStackPointer_--;
			    	if (failed) return val;
			    	if ( (backtracking==0) ) 
			    	{
			    	  result = xmlTypeName;
			    	}

			    }
			    break;
		    
		    }

		    	val = result;

		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end otherSqlTypes



	public void otherSqlTypesNames()
	{   
		try 
    	{
		    {
		    	// Consumes exactly one token in 135..140 and produces no value. A mismatch is
		    	// reported and the method returns without consuming anything.
		    	if ( (input.LA(1) >= 135 && input.LA(1) <= 140) ) 
		    	{
		    	    EmanateFollowTokens(1, new BitSet(new ulong[0]));
		    	    NextToken();
		    	    errorRecovery = false;failed = false;
		    	}
		    	else 
		    	{
		    	    MismatchedSetException mse = new MismatchedSetException(null,input);
		    	    ProcessSyntaxError(mse);
		    	    return ;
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
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return ;
	}


	// $ANTLR start spatialSqlTypes
	public string spatialSqlTypes()
	{   
		string val = null;

		 
		    string result = null;
		  
		try 
    	{
		    {
		    	// Accepts one token, 141 or 142, and returns the TT(-1) value; otherwise it works
		    	// exactly like dateTimeWithArgs.
		    	if ( (input.LA(1) >= 141 && input.LA(1) <= 142) ) 
		    	{
		    	    EmanateFollowTokens(1, new BitSet(new ulong[0]));
		    	    NextToken();
		    	    errorRecovery = false;failed = false;
		    	}
		    	else 
		    	{
		    	    MismatchedSetException mse = new MismatchedSetException(null,input);
		    	    ProcessSyntaxError(mse);
		    	    return val;
		    	}
		    	if ( (backtracking==0) ) 
		    	{
		    	  result = TT(-1);
		    	}
		    
		    }
		    
		    	val = result;
		    
		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end spatialSqlTypes



	// $ANTLR start xmlType
	public string xmlType()
	{   
		string val = null;

		// self is the 143 token, args is the optional 144 or 145 token, and i is the objectName
		// result. args and i stay null when the parenthesized part is absent.
		IToken self = null;
		IToken args = null;
		string i = null;

		 
		    string result = null;
		  
		try 
    	{
		    {
		    	// self is captured before Match consumes it, so TT(self) can still be called with
		    	// this token after later tokens are consumed.
		    	self = input.LT(1);
		    	Match(input,143,FOLLOW_143_in_xmlType4405); if (failed) return val;

		    	int alt33 = 2;
		    	int LA33_1 = input.LA(1);
		    	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68}, true);
		    	
		    	if ( (LA33_1 == 68) )
		    	{
		    	    alt33 = 1;
		    	}
		    	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

		    	// The parenthesized part is optional. It is 68, an optional 144 or 145, a required
		    	// objectName, then a required 69.
		    	if (alt33 == 1) 
		    	{
		    	    Match(input,68,FOLLOW_68_in_xmlType4410); if (failed) return val;

		    	    int alt32 = 2;
		    	    int LA32_1 = input.LA(1);
		    	    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{144, 145}, true);
		    	    
		    	    if ( (LA32_1 >= 144 && LA32_1 <= 145) )
		    	    {
		    	        alt32 = 1;
		    	    }
		    	    else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

		    	    if (alt32 == 1) 
		    	    {
		    	        args = input.LT(1);
		    	        // args is taken from LT(1) before the set check. On a mismatch the rule
		    	        // returns null, so the result is never built from a wrong token.
		    	        if ( (input.LA(1) >= 144 && input.LA(1) <= 145) ) 
		    	        {
		    	            EmanateFollowTokens(1, new BitSet(new ulong[]{17179869184ul}));
		    	            NextToken();
		    	            errorRecovery = false;failed = false;
		    	        }
		    	        else 
		    	        {
		    	            MismatchedSetException mse = new MismatchedSetException(null,input);
		    	            ProcessSyntaxError(mse);
		    	            return val;
		    	        }
		    	    }

		    	    PushFollow(FOLLOW_objectName_in_xmlType4429);
		    	    i = objectName();
		    	    EmanateFollowTokens(-1, FOLLOW_objectName_in_xmlType4429);
		    	    followingStackPointer_--;
		    	    if (failed) return val;
		    	    Match(input,69,FOLLOW_69_in_xmlType4431); if (failed) return val;
		    	}

		    	if ( (backtracking==0) ) 
		    	{
		    	  // With a non-empty objectName, Join receives TT(self), " (", args, " ", i and
		    	  // ")". Otherwise, including when no parenthesized part was given, the result is
		    	  // TT(self) alone.
		    	  if (!string.IsNullOrEmpty(i))
		    	  result = Join(string.Empty, TT(self), " (", args, " ", i, ")");
		    	  else
		    	  result = TT(self);
		    	}
		    
		    }
		    
		    	val = result;
		    
		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end xmlType



	// $ANTLR start userType
	public string userType()
	{   
		string val = null;

		 
		    string result = null;
		    // part stays null when there is no prefix; concatenating a null string in the result
		    // then adds nothing.
		    string part = null;
		  
		try 
    	{
		    int alt35 = 2;
		    int LA35_1 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{Identifier}, true);
		    
		    // A prefix is parsed only when the current token passes MetaIdentifier(1) and the next
		    // token is 71. For any other pair, the rule goes straight to matching Identifier.
		    if ( (LA35_1 == MetaIdentifier(1)) )
		    {
		        int LA35_2 = input.LA(2);
		        EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{71}, true);
		        
		        if ( (LA35_2 == 71) )
		        {
		            alt35 = 1;
		        }
		        else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(1, true);
		    }
		    else if ( (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ) ConfirmLookAheadTokens(-1, true);

		    if (alt35 == 1) 
		    {
		        PushFollow(FOLLOW_objectNamePart_in_userType4458);
		        part = objectNamePart();
		        EmanateFollowTokens(-1, FOLLOW_objectNamePart_in_userType4458);
		        followingStackPointer_--;
		        if (failed) return val;
		    }

		    	// Identifier is required in both cases; when there is a prefix, it is the token
		    	// right after objectNamePart.
		    	Match(input,Identifier,FOLLOW_Identifier_in_userType4461); if (failed) return val;
		    	if ( (backtracking==0) ) 
		    	{
		    	  // Example: a lone identifier leaves part null, so result is just the TT(-1)
		    	  // value for that identifier.
		    	  result = part + TT(-1);
		    	}

		    	val = result;

		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	// $ANTLR end userType



	// $ANTLR start queryAtom
	public void queryAtom()
	{   
		// isDistinct stays false when no duplication option is present, or when duplicationOption
		// returns false.
		bool isDistinct = false;

		
		try 
    	{
		    {
		    	// Token 146 is required first. If Match leaves failed set, the rule ends without
		    	// parsing the select list.
		    	Match(input,146,FOLLOW_146_in_queryAtom4478); if (failed) return ;

		    	int alt36 = 2;
		    	int LA36_1 = input.LA(1);
		    	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{57, 147}, true);
		    	
		    	// Both 57 and 147 start the optional duplication option, so either one makes
		    	// duplicationOption run.
		    	if ( (LA36_1 == 57 || LA36_1 == 147) )
		    	{
		    	    alt36 = 1;
		    	}
		    	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);

		    	if (alt36 == 1) 
		    	{
		    	    PushFollow(FOLLOW_duplicationOption_in_queryAtom4484);
		    	    isDistinct = duplicationOption();
		    	    EmanateFollowTokens(-1, FOLLOW_duplicationOption_in_queryAtom4484);
		    	    followingStackPointer_--;
		    	    if (failed) return ;
		    	}

		    	if ( (backtracking==0) ) 
		    	{
		    	  // The "distinct" clause option is recorded before selectList is parsed, and only
		    	  // outside backtracking, so predicate runs add no clause options.
		    	  if (isDistinct) Do(ParserAction.AddClauseOption, "distinct"); 
		    	}

		    	// selectList is required after the optional duplication option; a failure inside
		    	// it ends this rule through the failed check.
		    	PushFollow(FOLLOW_selectList_in_queryAtom4496);
		    	selectList();
		    	EmanateFollowTokens(-1, FOLLOW_selectList_in_queryAtom4496);
		    	followingStackPointer_--;
		    	if (failed) return ;

		    }
		    
		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return ;
	}
	// $ANTLR end queryAtom



	public bool duplicationOption()
	{   
		// Returns true only for 147, and only outside backtracking. 57, syntax errors and
		// predicate runs all leave it false.
		bool val = false;
  
		try 
    	{
		    int alt38 = 2;
		    int LA38_1 = input.LA(1);
		    EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{57, 147}, true);
		    
		    if ( (LA38_1 == 57) )
		    {
		        alt38 = 1;
		    }
		    else if ( (LA38_1 == 147) )
		    {
		        alt38 = 2;
		    }
		    else 
		    {
		        NoViableAltException nvae = new NoViableAltException("", 105, 0, input);
		    
		        ConfirmLookAheadTokens(-1, false);
		        ProcessSyntaxError(nvae);
		        return val;
		    }

		    switch (alt38) 
		    {
			case 1 :
			    {
			    	// 57 is accepted but sets nothing, so its result is the same as having no
			    	// option.
			    	Match(input,57,FOLLOW_57_in_duplicationOption4511); if (failed) return val;

			    }
			    break;
			case 2 :
			    {
			    	Match(input,147,FOLLOW_147_in_duplicationOption4516); if (failed) return val;
			    	if ( (backtracking==0) ) 
			    	{
			    	  val = true;
			    	}

			    }
			    break;
		    
		    }

		}
		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input, re);
		}
		finally 
    	{
    	   	// Whether the rule returned normally, early or after recovery, synpredHelper is
    	   	// cleared only at backtracking zero in AntlRecover mode.
    	   	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
    	}
    	return val;
	}
	
	}
	
