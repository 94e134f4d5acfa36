/*
 * Recognizes the data-type part of a declaration token by token and rebuilds it as normalized
 * text. sqltype reads the first token, picks a type family and calls that family's rule; each rule
 * returns its keyword text joined with an optional parenthesized parameter. All rules share the
 * parser's input stream, the failed flag and the follow stack, so every sub-rule call is wrapped
 * by PushFollow and followingStackPointer_-- and then followed by a failed check. Text is built
 * only when backtracking is zero, so speculative passes consume tokens but build no strings.
 * Errors at a decision go through ProcessSyntaxError; thrown RecognitionExceptions are caught,
 * reported and recovered.
 */
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

using Devart.Connectivity.Sql.Internal.Parser;
public partial class Sql92Parser : SqlParser
{
	/// <summary>
	/// Consumes token 102 followed by an Identifier and builds nothing from them, so the caller
	/// only learns whether the shape matched.
	/// </summary>
	public void collateName()    {
		try
		{
			// Each Match is followed by a failed check because, while backtracking, a mismatch
			// sets failed instead of throwing, and the rule must stop before it reads the next
			// token.
			Match(input,102,FOLLOW_102_in_collateName3449); if (failed) return ;
			Match(input,Identifier,FOLLOW_Identifier_in_collateName3451); if (failed) return ;
		}
		catch (RecognitionException re)
		{
			// A mismatch outside backtracking throws; it is reported here and Recover skips input
			// so that parsing can go on past the bad text.
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	// Runs only at backtracking depth zero and only in AntlRecover mode, so synpredHelper
        	// is left alone during any speculative pass.
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
	}
	/// <summary>
	/// Returns the rebuilt type text, or null when the first token fits no family or a sub-rule
	/// fails. tmp1 holds the family rule's text and tmp2 an optional parameter list, which at this
	/// level only the user-type branch can fill.
	/// </summary>
	public string sqltype()    {
		string ret = null;
		string tmp1 = null;
		string tmp2 = null;

		try
		{
			// The default branch below returns, and every case sets alt75, so the second switch
			// always sees a value chosen by the first.
			int alt75=6;
			// The expected token set is announced before the decision; when suppressEmanateTokens
			// is set, null is passed instead of the list.
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{Identifier, 103, 104, 105, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 123, 124, 125, 126, 127, 128, 129, 131, 132, 133, 134, 135, 136, 137, 138, 139, 140, 141, 142, 143} ,true);
			// The branch is chosen by the value CheckIdentifier returns for the first token, not
			// by input.LA(1). It is given the keyword list and the Identifier type, and only the
			// values listed in the cases lead to a rule.
			switch (CheckIdentifier(1, new int[]{103, 104, 105, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 123, 124, 125, 126, 127, 128, 129, 131, 132, 133, 134, 135, 136, 137, 138, 139, 140, 141, 142, 143}, new int[]{Identifier}))
			{
			    // Tokens 103 to 105 and 107 to 116 go to numericSqlTypes; 106 is not listed
			    // because in the rules shown it only ever follows 105.
			    case 103 : case 104 : case 105 :
			    case 107 : case 108 : case 109 : case 110 : case 111 : case 112 : case 113 : case 114 : case 115 : case 116 :
			        alt75=1;
			        break;
			    // Tokens 117 to 122 go to dateTimeSqlTypes, which splits them again into a group
			    // without arguments and a group with arguments.
			    case 117 : case 118 : case 119 : case 120 : case 121 : case 122 :
			        alt75=2;
			        break;
			    case 123 : case 124 : case 125 : case 126 : case 127 : case 128 : case 129 :
			    case 131 : case 132 : case 133 : case 134 :
			        alt75=3;
			        break;
			    // Tokens 135 to 140 and 143 go to otherSqlTypes, while 141 and 142 take the
			    // spatial branch even though they lie inside that range.
			    case 135 : case 136 : case 137 : case 138 : case 139 : case 140 : case 143 :
			        alt75=4;
			        break;
			    case 141 : case 142 :
			        alt75=5;
			        break;
			    // Token type 34 is the only way into the user-type branch, and that branch is the
			    // only one that reads a parameter list in this rule.
			    case 34 :
			        alt75=6;
			        break;
			    // Any other value ends the rule with ret still null; the error is passed to
			    // ProcessSyntaxError rather than thrown, so the catch block below does not run.
			    default :
			        NoViableAltException nvae_d75s0 =
			            new NoViableAltException("", 75, 0, input);
			        ConfirmLookAheadTokens(-1, false);
			        ProcessSyntaxError(nvae_d75s0);

			        return ret;
			}
			
			switch (alt75) 
			{
			    case 1 :
			        {
			        	// The follow set is pushed so that recovery inside the sub-rule knows what
			        	// may come after it. It is popped by the decrement right after the call
			        	// and before the failed check, so the stack stays balanced even when the
			        	// sub-rule fails.
			        	PushFollow(FOLLOW_numericSqlTypes_in_sqltype3476);
			        	tmp1=numericSqlTypes();
			        	EmanateFollowTokens(-1, FOLLOW_numericSqlTypes_in_sqltype3476);
			        	followingStackPointer_--;
			        	// If the sub-rule failed during backtracking, this rule returns null at
			        	// once so that the speculative caller sees the failure too.
			        	if (failed) return ret;

			        }
			        break;
			    case 2 :
			        {
			        	PushFollow(FOLLOW_dateTimeSqlTypes_in_sqltype3485);
			        	tmp1=dateTimeSqlTypes();
			        	EmanateFollowTokens(-1, FOLLOW_dateTimeSqlTypes_in_sqltype3485);
			        	followingStackPointer_--;
			        	if (failed) return ret;

			        }
			        break;
			    case 3 :
			        {
			        	PushFollow(FOLLOW_stringSqlTypes_in_sqltype3494);
			        	tmp1=stringSqlTypes();
			        	EmanateFollowTokens(-1, FOLLOW_stringSqlTypes_in_sqltype3494);
			        	followingStackPointer_--;
			        	if (failed) return ret;

			        }
			        break;
			    case 4 :
			        {
			        	PushFollow(FOLLOW_otherSqlTypes_in_sqltype3503);
			        	tmp1=otherSqlTypes();
			        	EmanateFollowTokens(-1, FOLLOW_otherSqlTypes_in_sqltype3503);
			        	followingStackPointer_--;
			        	if (failed) return ret;

			        }
			        break;
			    case 5 :
			        {
			        	PushFollow(FOLLOW_spatialSqlTypes_in_sqltype3512);
			        	tmp1=spatialSqlTypes();
			        	EmanateFollowTokens(-1, FOLLOW_spatialSqlTypes_in_sqltype3512);
			        	followingStackPointer_--;
			        	if (failed) return ret;

			        }
			        break;
			    case 6 :
			        {
			        	PushFollow(FOLLOW_userType_in_sqltype3521);
			        	tmp1=userType();
			        	EmanateFollowTokens(-1, FOLLOW_userType_in_sqltype3521);
			        	followingStackPointer_--;
			        	if (failed) return ret;
			        	// A parameter list is read after a user type only when the next token is
			        	// 68. Otherwise alt74 stays 2, nothing more is consumed and tmp2 stays
			        	// null.
			        	int alt74=2;
			        	int LA74_0 = input.LA(1);
			        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68} ,true);
			        	
			        	if ( (LA74_0 == 68) ) {
			        	    alt74=1;
			        	}
			        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
			        	switch (alt74) 
			        	{
			        	    case 1 :
			        	        {
			        	        	PushFollow(FOLLOW_exactTypeParameterWithMax_in_sqltype3527);
			        	        	// This uses the WithMax variant, so a user type accepts either
			        	        	// a precision with an optional scale or token 86 alone inside
			        	        	// the list.
			        	        	tmp2=exactTypeParameterWithMax();
			        	        	EmanateFollowTokens(-1, FOLLOW_exactTypeParameterWithMax_in_sqltype3527);
			        	        	followingStackPointer_--;
			        	        	if (failed) return ret;

			        	        }
			        	        break;

			        	}


			        }
			        break;

			}
			if ( backtracking == 0 )
			{
				// Concatenating a null string adds nothing, so a type without parameters returns
				// tmp1 alone. If both parts are null the result is an empty string, not null. For
				// example, tmp1 "float" and tmp2 "(24)" give "float(24)".
				ret = tmp1 + tmp2;
			}
		}
		catch (RecognitionException re)
		{
			// Catches recognition errors from this rule or its sub-rules that were not already
			// handled inside them; ret is then returned as it stood.
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    // This line is also reached after a caught error, so a null or partly built result is
	    // possible here.
	    return ret;
	}
	/// <summary>
	/// Reads a single-number parameter made of token 68, an unsigned number and token 69, and
	/// returns the number in literal parentheses. For example, prec "24" gives "(24)". No scale and
	/// no 86 alternative are accepted.
	/// </summary>
	public string approximateTypeParameter()    {
		string ret = null;
		string prec = null;

		try
		{
			{
				// The texts of tokens 68 and 69 are not kept; the result always uses literal
				// parentheses, whatever those tokens looked like in the input.
				Match(input,68,FOLLOW_68_in_approximateTypeParameter3549); if (failed) return ret;
				PushFollow(FOLLOW_unsignedNumber_in_approximateTypeParameter3555);
				prec=unsignedNumber();
				EmanateFollowTokens(-1, FOLLOW_unsignedNumber_in_approximateTypeParameter3555);
				followingStackPointer_--;
				if (failed) return ret;
				Match(input,69,FOLLOW_69_in_approximateTypeParameter3557); if (failed) return ret;
				if ( backtracking == 0 )
				{
					ret = "(" + prec + ")";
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
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Reads a parameter list holding either a precision with an optional scale or the single token
	/// 86, and returns it in literal parentheses. sqltype uses it after user types.
	/// </summary>
	public string exactTypeParameterWithMax()    {
		string ret = null;
		string prec = null;
		string scale = null;

		try
		{
			Match(input,68,FOLLOW_68_in_exactTypeParameterWithMax3578); if (failed) return ret;
			int alt77=2;
			int LA77_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, 86} ,true);
			
			// Any number token type chooses the numeric branch, either DecimalNumber or anything
			// from IntegerDecimalNumber to HexadecimalNumber. This range test depends on those
			// token type values being contiguous.
			if ( (LA77_0 == DecimalNumber || (LA77_0 >= IntegerDecimalNumber && LA77_0 <= HexadecimalNumber)) ) {
				alt77=1;
			}
			else if ( (LA77_0 == 86) ) {
				alt77=2;
			}
			else {
				// A token after 68 that is neither a number nor 86 is a syntax error. ret stays
				// null and token 69 is not consumed.
				NoViableAltException nvae_d77s0 =
					new NoViableAltException("", 77, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d77s0);

				return ret;
			}
			switch (alt77) 
			{
			    case 1 :
			        {
			        	PushFollow(FOLLOW_unsignedNumber_in_exactTypeParameterWithMax3585);
			        	prec=unsignedNumber();
			        	EmanateFollowTokens(-1, FOLLOW_unsignedNumber_in_exactTypeParameterWithMax3585);
			        	followingStackPointer_--;
			        	if (failed) return ret;
			        	int alt76=2;
			        	int LA76_0 = input.LA(1);
			        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95} ,true);
			        	
			        	// A scale is read only when token 95 follows the precision; otherwise
			        	// scale stays null and the list must close right away.
			        	if ( (LA76_0 == 95) ) {
			        	    alt76=1;
			        	}
			        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
			        	switch (alt76) 
			        	{
			        	    case 1 :
			        	        {
			        	        	Match(input,95,FOLLOW_95_in_exactTypeParameterWithMax3588); if (failed) return ret;
			        	        	PushFollow(FOLLOW_unsignedNumber_in_exactTypeParameterWithMax3594);
			        	        	scale=unsignedNumber();
			        	        	EmanateFollowTokens(-1, FOLLOW_unsignedNumber_in_exactTypeParameterWithMax3594);
			        	        	followingStackPointer_--;
			        	        	if (failed) return ret;

			        	        }
			        	        break;

			        	}

			        }
			        break;
			    case 2 :
			        {
			        	Match(input,86,FOLLOW_86_in_exactTypeParameterWithMax3600); if (failed) return ret;
			        	if ( backtracking == 0 )
			        	{
			        		// In the 86 branch the precision is whatever TT(-1) returns and scale
			        		// stays null, so 86 can never be combined with a scale.
			        		prec = TT(-1);
			        	}
			        }
			        break;

			}
			// Both branches must end with token 69; without it the whole list fails and nothing is
			// returned.
			Match(input,69,FOLLOW_69_in_exactTypeParameterWithMax3605); if (failed) return ret;
			if ( backtracking == 0 )
			{
				// Join is given the separator, the precision and a scale that may be null, and its
				// result is wrapped in literal parentheses.
				ret = "(" + Join(", ", prec, scale) + ")";
			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Same shape as approximateTypeParameter: token 68, exactly one unsigned number, then token
	/// 69, with no scale and no 86 alternative.
	/// </summary>
	public string approximateStringTypeParameter()    {
		string ret = null;
		string prec = null;

		try
		{
			{
				Match(input,68,FOLLOW_68_in_approximateStringTypeParameter3626); if (failed) return ret;
				PushFollow(FOLLOW_unsignedNumber_in_approximateStringTypeParameter3632);
				prec=unsignedNumber();
				EmanateFollowTokens(-1, FOLLOW_unsignedNumber_in_approximateStringTypeParameter3632);
				followingStackPointer_--;
				if (failed) return ret;
				Match(input,69,FOLLOW_69_in_approximateStringTypeParameter3634); if (failed) return ret;
				if ( backtracking == 0 )
				{
					// For example, prec "50" gives "(50)".
					ret = "(" + prec + ")";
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
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Like exactTypeParameterWithMax but holds only one value, either a number or token 86, and
	/// never reads a scale or token 95.
	/// </summary>
	public string approximateStringTypeParameterWithMax()    {
		string ret = null;
		string prec = null;

		try
		{
			Match(input,68,FOLLOW_68_in_approximateStringTypeParameterWithMax3655); if (failed) return ret;
			int alt78=2;
			int LA78_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, 86} ,true);
			
			// The same number-token range test as in exactTypeParameterWithMax, so it also depends
			// on contiguous token type values.
			if ( (LA78_0 == DecimalNumber || (LA78_0 >= IntegerDecimalNumber && LA78_0 <= HexadecimalNumber)) ) {
				alt78=1;
			}
			else if ( (LA78_0 == 86) ) {
				alt78=2;
			}
			else {
				// Anything other than a number or 86 is raised through ProcessSyntaxError, and
				// null is returned before token 69.
				NoViableAltException nvae_d78s0 =
					new NoViableAltException("", 78, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d78s0);

				return ret;
			}
			switch (alt78) 
			{
			    case 1 :
			        {
			        	PushFollow(FOLLOW_unsignedNumber_in_approximateStringTypeParameterWithMax3662);
			        	prec=unsignedNumber();
			        	EmanateFollowTokens(-1, FOLLOW_unsignedNumber_in_approximateStringTypeParameterWithMax3662);
			        	followingStackPointer_--;
			        	if (failed) return ret;
			        }
			        break;
			    case 2 :
			        {
			        	Match(input,86,FOLLOW_86_in_approximateStringTypeParameterWithMax3666); if (failed) return ret;
			        	if ( backtracking == 0 )
			        	{
			        		// The text TT(-1) returns for token 86 is used as the single value in
			        		// place of a number.
			        		prec = TT(-1);
			        	}
			        }
			        break;

			}
			Match(input,69,FOLLOW_69_in_approximateStringTypeParameterWithMax3671); if (failed) return ret;
			if ( backtracking == 0 )
			{
				// Both branches set prec before this point. In the 86 branch prec is set only when
				// backtracking is zero, but this line runs under the same condition, so it never
				// sees that branch leave prec unset.
				ret = "(" + prec + ")";
			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// 104 and 105 go through approximateNumericTypesWithParameter and may be followed by a
	/// one-number parameter, while 103 is taken alone and never has one.
	/// </summary>
	public string approximateNumericTypes()    {
		string ret = null;
		string tmp1 = null;
		string tmp2 = null;

		try
		{
			int alt80=2;
			int LA80_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{103, 104, 105} ,true);
			
			// One token of lookahead is enough because the two keyword groups do not overlap.
			if ( ((LA80_0 >= 104 && LA80_0 <= 105)) ) {
				alt80=1;
			}
			else if ( (LA80_0 == 103) ) {
				alt80=2;
			}
			else {
				NoViableAltException nvae_d80s0 =
					new NoViableAltException("", 80, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d80s0);

				return ret;
			}
			switch (alt80) 
			{
			    case 1 :
			        {
			        	PushFollow(FOLLOW_approximateNumericTypesWithParameter_in_approximateNumericTypes3696);
			        	tmp1=approximateNumericTypesWithParameter();
			        	EmanateFollowTokens(-1, FOLLOW_approximateNumericTypesWithParameter_in_approximateNumericTypes3696);
			        	followingStackPointer_--;
			        	if (failed) return ret;
			        	int alt79=2;
			        	int LA79_0 = input.LA(1);
			        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68} ,true);
			        	
			        	// The parameter is optional; without a following 68, tmp2 stays null and
			        	// only the keyword text is returned.
			        	if ( (LA79_0 == 68) ) {
			        	    alt79=1;
			        	}
			        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
			        	switch (alt79) 
			        	{
			        	    case 1 :
			        	        {
			        	        	PushFollow(FOLLOW_approximateTypeParameter_in_approximateNumericTypes3702);
			        	        	tmp2=approximateTypeParameter();
			        	        	EmanateFollowTokens(-1, FOLLOW_approximateTypeParameter_in_approximateNumericTypes3702);
			        	        	followingStackPointer_--;
			        	        	if (failed) return ret;

			        	        }
			        	        break;

			        	}


			        }
			        break;
			    case 2 :
			        {
			        	Match(input,103,FOLLOW_103_in_approximateNumericTypes3708); if (failed) return ret;
			        	if ( backtracking == 0 )
			        	{
			        		// For 103 the text comes from TT(-1) and tmp2 is never set, so the
			        		// result is that text alone.
			        		tmp1 = TT(-1);
			        	}
			        }
			        break;

			}
			if ( backtracking == 0 )
			{
				// For example, the sequence 105 then 106 followed by a parameter 53 gives "float"
				// plus "(53)", which is "float(53)".
				ret = tmp1 + tmp2;
			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Returns the text TT(-1) gives for token 104, but the two-token sequence 105 then 106 always
	/// returns the fixed word "float", so two input tokens become one word.
	/// </summary>
	public string approximateNumericTypesWithParameter()    {
		string ret = null;

		try
		{
			int alt81=2;
			int LA81_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{104, 105} ,true);
			
			if ( (LA81_0 == 104) ) {
				alt81=1;
			}
			else if ( (LA81_0 == 105) ) {
				alt81=2;
			}
			else {
				NoViableAltException nvae_d81s0 =
					new NoViableAltException("", 81, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d81s0);

				return ret;
			}
			switch (alt81) 
			{
			    case 1 :
			        {
			        	Match(input,104,FOLLOW_104_in_approximateNumericTypesWithParameter3726); if (failed) return ret;
			        	if ( backtracking == 0 )
			        	{
			        		ret = TT(-1);
			        	}
			        }
			        break;
			    case 2 :
			        {
			        	Match(input,105,FOLLOW_105_in_approximateNumericTypesWithParameter3733); if (failed) return ret;
			        	// 106 must come directly after 105; any other token fails the match and
			        	// ret stays null.
			        	Match(input,106,FOLLOW_106_in_approximateNumericTypesWithParameter3735); if (failed) return ret;
			        	if ( backtracking == 0 )
			        	{
			        		ret = "float";
			        	}
			        }
			        break;

			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Sends 107 to 116 to exactNumericTypes and 103 to 105 to approximateNumericTypes, and returns
	/// the sub-rule's text unchanged.
	/// </summary>
	public string numericSqlTypes()    {
		string ret = null;
		string tmp1 = null;

		try
		{
			int alt82=2;
			int LA82_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{103, 104, 105, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116} ,true);
			
			// The exact group is tested first, but the two ranges are disjoint, so the order makes
			// no difference.
			if ( ((LA82_0 >= 107 && LA82_0 <= 116)) ) {
				alt82=1;
			}
			else if ( ((LA82_0 >= 103 && LA82_0 <= 105)) ) {
				alt82=2;
			}
			else {
				NoViableAltException nvae_d82s0 =
					new NoViableAltException("", 82, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d82s0);

				return ret;
			}
			switch (alt82) 
			{
			    case 1 :
			        {
			        	PushFollow(FOLLOW_exactNumericTypes_in_numericSqlTypes3762);
			        	tmp1=exactNumericTypes();
			        	EmanateFollowTokens(-1, FOLLOW_exactNumericTypes_in_numericSqlTypes3762);
			        	followingStackPointer_--;
			        	if (failed) return ret;

			        }
			        break;
			    case 2 :
			        {
			        	PushFollow(FOLLOW_approximateNumericTypes_in_numericSqlTypes3771);
			        	tmp1=approximateNumericTypes();
			        	EmanateFollowTokens(-1, FOLLOW_approximateNumericTypes_in_numericSqlTypes3771);
			        	followingStackPointer_--;
			        	if (failed) return ret;

			        }
			        break;

			}
			if ( backtracking == 0 )
			{
				ret = tmp1;
			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// 107 to 114 take no parameters, while 115 and 116 may be followed by an optional precision
	/// and scale from exactTypeParameter.
	/// </summary>
	public string exactNumericTypes()    {
		string ret = null;
		string tmp1 = null;
		string tmp2 = null;

		try
		{
			int alt84=2;
			int LA84_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{107, 108, 109, 110, 111, 112, 113, 114, 115, 116} ,true);
			
			if ( ((LA84_0 >= 107 && LA84_0 <= 114)) ) {
				alt84=1;
			}
			else if ( ((LA84_0 >= 115 && LA84_0 <= 116)) ) {
				alt84=2;
			}
			else {
				NoViableAltException nvae_d84s0 =
					new NoViableAltException("", 84, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d84s0);

				return ret;
			}
			switch (alt84) 
			{
			    case 1 :
			        {
			        	PushFollow(FOLLOW_exactNumericNoArgs_in_exactNumericTypes3796);
			        	tmp1=exactNumericNoArgs();
			        	EmanateFollowTokens(-1, FOLLOW_exactNumericNoArgs_in_exactNumericTypes3796);
			        	followingStackPointer_--;
			        	if (failed) return ret;

			        }
			        break;
			    case 2 :
			        {
			        	PushFollow(FOLLOW_exactNumericWithArgs_in_exactNumericTypes3805);
			        	tmp1=exactNumericWithArgs();
			        	EmanateFollowTokens(-1, FOLLOW_exactNumericWithArgs_in_exactNumericTypes3805);
			        	followingStackPointer_--;
			        	if (failed) return ret;
			        	int alt83=2;
			        	int LA83_0 = input.LA(1);
			        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68} ,true);
			        	
			        	// Without a following 68, tmp2 stays null and the keyword text is returned
			        	// alone.
			        	if ( (LA83_0 == 68) ) {
			        	    alt83=1;
			        	}
			        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
			        	switch (alt83) 
			        	{
			        	    case 1 :
			        	        {
			        	        	PushFollow(FOLLOW_exactTypeParameter_in_exactNumericTypes3811);
			        	        	tmp2=exactTypeParameter();
			        	        	EmanateFollowTokens(-1, FOLLOW_exactTypeParameter_in_exactNumericTypes3811);
			        	        	followingStackPointer_--;
			        	        	if (failed) return ret;

			        	        }
			        	        break;

			        	}


			        }
			        break;

			}
			if ( backtracking == 0 )
			{
				// For 107 to 114, tmp2 is never set, so the result is only the keyword text.
				ret = tmp1 + tmp2;
			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Needs a precision, takes an optional scale after token 95, and unlike
	/// exactTypeParameterWithMax has no 86 alternative.
	/// </summary>
	public string exactTypeParameter()    {
		string ret = null;
		string prec = null;
		string scale = null;

		try
		{
			{
				Match(input,68,FOLLOW_68_in_exactTypeParameter3833); if (failed) return ret;
				PushFollow(FOLLOW_unsignedNumber_in_exactTypeParameter3839);
				prec=unsignedNumber();
				EmanateFollowTokens(-1, FOLLOW_unsignedNumber_in_exactTypeParameter3839);
				followingStackPointer_--;
				if (failed) return ret;
				int alt85=2;
				int LA85_0 = input.LA(1);
				EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95} ,true);
				// Without 95 the scale stays null and the next token must be 69.
				if ( (LA85_0 == 95) ) {
				    alt85=1;
				}
				else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
				switch (alt85) 
				{
				    case 1 :
				        {
				        	Match(input,95,FOLLOW_95_in_exactTypeParameter3842); if (failed) return ret;
				        	PushFollow(FOLLOW_unsignedNumber_in_exactTypeParameter3848);
				        	scale=unsignedNumber();
				        	EmanateFollowTokens(-1, FOLLOW_unsignedNumber_in_exactTypeParameter3848);
				        	followingStackPointer_--;
				        	if (failed) return ret;

				        }
				        break;

				}


				Match(input,69,FOLLOW_69_in_exactTypeParameter3852); if (failed) return ret;
				if ( backtracking == 0 )
				{
					// The list is rebuilt from the number texts alone, with Join joining precision
					// and scale and literal parentheses around the result.
					ret = "(" + Join(", ", prec, scale) + ")";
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
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Consumes any single token typed 107 to 114 as a set match and returns what TT(-1) gives for
	/// it.
	/// </summary>
	public string exactNumericNoArgs()    {
		string ret = null;

		try
		{
			{
				// The set test is done by hand on LA(1). On success the token is consumed, and
				// errorRecovery and failed are reset because a successful match ends any recovery
				// in progress.
				if ( (input.LA(1) >= 107 && input.LA(1) <= 114) ) 
				{
				    // An empty BitSet is passed here in place of a follow set.
				    EmanateFollowTokens(1, new BitSet(new ulong[0]));
				    NextToken();
				    errorRecovery = false;failed = false;
				}
				else
				{
				    // Outside the set, the error goes through ProcessSyntaxError instead of being
				    // thrown, and null is returned without consuming anything.
				    MismatchedSetException mse = new MismatchedSetException(null, input);
				    ProcessSyntaxError(mse);
				    return ret;
				}

				if ( backtracking == 0 )
				{
					ret = TT(-1);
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
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Same single-token set match as exactNumericNoArgs, for types 115 and 116; any parameter list
	/// is read by the caller, not here.
	/// </summary>
	public string exactNumericWithArgs()    {
		string ret = null;

		try
		{
			{
				// Only 115 and 116 pass; exactNumericTypes has already routed them here by the
				// same range.
				if ( (input.LA(1) >= 115 && input.LA(1) <= 116) ) 
				{
				    EmanateFollowTokens(1, new BitSet(new ulong[0]));
				    NextToken();
				    errorRecovery = false;failed = false;
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException(null, input);
				    ProcessSyntaxError(mse);
				    return ret;
				}

				if ( backtracking == 0 )
				{
					ret = TT(-1);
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
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// 117 to 119 take no arguments, while 120 to 122 may take one number through
	/// approximateTypeParameter, so date and time types never get a scale.
	/// </summary>
	public string dateTimeSqlTypes()    {
		string ret = null;
		string tmp1 = null;
		string tmp2 = null;

		try
		{
			int alt88=2;
			int LA88_0 = input.LA(1);
			EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{117, 118, 119, 120, 121, 122} ,true);
			
			if ( ((LA88_0 >= 117 && LA88_0 <= 119)) ) {
				alt88=1;
			}
			else if ( ((LA88_0 >= 120 && LA88_0 <= 122)) ) {
				alt88=2;
			}
			else {
				// The error is raised through ProcessSyntaxError, and null is returned without
				// consuming the token.
				NoViableAltException nvae_d87s0 =
					new NoViableAltException("", 88, 0, input);
				ConfirmLookAheadTokens(-1, false);
				ProcessSyntaxError(nvae_d87s0);

				return ret;
			}
			switch (alt88) 
			{
			    case 1 :
			        {
			        	PushFollow(FOLLOW_dateTimeNoArgs_in_dateTimeSqlTypes3959);
			        	tmp1=dateTimeNoArgs();
			        	EmanateFollowTokens(-1, FOLLOW_dateTimeNoArgs_in_dateTimeSqlTypes3959);
			        	followingStackPointer_--;
			        	if (failed) return ret;

			        }
			        break;
			    case 2 :
			        {
			        	PushFollow(FOLLOW_dateTimeWithArgs_in_dateTimeSqlTypes3968);
			        	tmp1=dateTimeWithArgs();
			        	EmanateFollowTokens(-1, FOLLOW_dateTimeWithArgs_in_dateTimeSqlTypes3968);
			        	followingStackPointer_--;
			        	if (failed) return ret;
			        	int alt87=2;
			        	int LA87_0 = input.LA(1);
			        	EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{68} ,true);
			        	
			        	// The parameter is optional; without 68 the result is only the keyword
			        	// text.
			        	if ( (LA87_0 == 68) ) {
			        	    alt87=1;
			        	}
			        	else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
			        	switch (alt87) 
			        	{
			        	    case 1 :
			        	        {
			        	        	PushFollow(FOLLOW_approximateTypeParameter_in_dateTimeSqlTypes3974);
			        	        	tmp2=approximateTypeParameter();
			        	        	EmanateFollowTokens(-1, FOLLOW_approximateTypeParameter_in_dateTimeSqlTypes3974);
			        	        	followingStackPointer_--;
			        	        	if (failed) return ret;

			        	        }
			        	        break;

			        	}


			        }
			        break;

			}
			if ( backtracking == 0 )
			{
				// For example, a 120-to-122 keyword whose text is t, followed by a parameter 7,
				// gives t plus "(7)".
				ret = tmp1 + tmp2;
			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
		}
		finally 
    	{
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}
	/// <summary>
	/// Consumes one token typed 117 to 119 as a set match and returns what TT(-1) gives for it; no
	/// parameter is read.
	/// </summary>
	public string dateTimeNoArgs()    {
		string ret = null;

		try
		{
			{
				// On a match the token is consumed and the recovery flags are cleared; otherwise
				// null is returned after ProcessSyntaxError, with nothing consumed.
				if ( (input.LA(1) >= 117 && input.LA(1) <= 119) ) 
				{
				    EmanateFollowTokens(1, new BitSet(new ulong[0]));
				    NextToken();
				    errorRecovery = false;failed = false;
				}
				else
				{
				    MismatchedSetException mse = new MismatchedSetException(null, input);
				    ProcessSyntaxError(mse);
				    return ret;
				}

				if ( backtracking == 0 )
				{
					ret = TT(-1);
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
        	if (backtracking == 0 && recoveryMode == Devart.Connectivity.Sql.Internal.Parser.SyntaxErrorRecoveryMode.AntlRecover) synpredHelper.Clear(backtracking);
		}
		
	    return ret;
	}

} // End of class Sql92Parser
