/*
 * Recognizes the DML parts listed above as recursive-descent rules over a token stream. Each rule
 * picks an alternative from one to three tokens of lookahead, passes the token types allowed at
 * that point to EmanateFollowTokens, then matches tokens or calls sub-rules, wrapping each call in
 * PushFollow and a followingStackPointer_ decrement. A failing sub-rule is seen through the shared
 * failed flag, and the caller then returns at once, while a RecognitionException is reported and
 * recovered from inside the rule that hit it. Builder calls through Do run only when backtracking
 * is zero, so speculative parses create no clauses. deleteStatement and updateStatement bracket
 * their work with BeginStatement and EndStatement, and the clause rules called between them add
 * items to the open statement.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System.Collections.Generic;
using Antlr.Runtime;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;
using Stack = System.Collections.Generic.Stack<object>;

public partial class Sql92Parser : Devart.Connectivity.Sql.Internal.Parser.SqlParser
{
  /// <summary>
  /// Chooses one of four forms for a select-list entry: token 244 alone, allColumnsItem, token 245
  /// or 246 followed by 71 and 48, or a general dmlSelectExpression. alt215 starts at 4, but every
  /// path through the first switch either sets it or returns after reporting an error.
  /// </summary>
  public void dmlSelectColumnName() // throws RecognitionException [1]
  {   
    try 
    {
      int alt215 = 4;
      // Every token type that may open a select column is passed here, or null when
      // suppressEmanateTokens is set.
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{6,DecimalNumber,IntegerDecimalNumber,HexadecimalNumber,MonetaryValue,NationalString,Parameter,UserVariable,ServerVariable,Identifier,41,42,43,44,48,62,66,67,68,70,75,80,81,82,83,84,85,86,87,88,89,90,91,92,171,244,245,246}, true);
      // The value switched on is CheckIdentifier's result for the first token, given the
      // non-identifier start set and Identifier separately, so the case labels below are compared
      // with that result.
      switch ( CheckIdentifier(1, new int[]{6,DecimalNumber,IntegerDecimalNumber,HexadecimalNumber,MonetaryValue,NationalString,Parameter,UserVariable,ServerVariable,41,42,43,44,48,62,66,67,68,70,75,80,81,82,83,84,85,86,87,88,89,90,91,92,171,244,245,246}, new int[]{Identifier}) ) 
      {
        case 244:
          {
          alt215 = 1;
          }
          break;
        // Token 34 may need three tokens of lookahead: 34, 71, 48 selects allColumnsItem (alt 2),
        // while 34, 71 and a MetaIdentifier match at position 3 goes to the expression rule (alt
        // 4).
        case 34:
          {
          int LA215_2 = input.LA(2);
          EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{StatementDelimiter,Identifier,42,43,44,45,46,47,48,49,50,51,52,53,54,55,56,60,61,63,64,68,69,71,95,100,146,151,152,153,198,219,243}, true);
          if ( LA215_2 == 71 ) 
          {
            int LA215_6 = input.LA(3);
            EmanateFollowTokens(2, suppressEmanateTokens ? null : new int[]{Identifier,48}, true);
            // The MetaIdentifier test comes before the literal 48 test, so when both hold the
            // expression alternative wins.
            if ( LA215_6 == MetaIdentifier(3, new int[]{48}) ) 
            {
              alt215 = 4;
            }
            else if ( LA215_6 == 48 ) 
            {
              alt215 = 2;
            }
            else 
            {
              // No token at position 3 fits after 34 and 71; the error is built for decision 215,
              // state 6, lookahead is confirmed up to position 2, and the rule returns before any
              // Match.
              NoViableAltException nvae = new NoViableAltException("", 215, 6, input);
              ConfirmLookAheadTokens(2, false);
              ProcessSyntaxError(nvae);
              return ;
            }
          }
          else if ( LA215_2 == -1 || LA215_2 == StatementDelimiter || LA215_2 == MetaIdentifier(2, new int[]{-1,StatementDelimiter,42,43,44,45,46,47,48,49,50,51,52,53,54,55,56,60,61,63,64,68,69,71,95,100,146,151,152,153,198,219,243}) || (LA215_2 >= 42 && LA215_2 <= 56) || (LA215_2 >= 60 && LA215_2 <= 61) || (LA215_2 >= 63 && LA215_2 <= 64) || (LA215_2 >= 68 && LA215_2 <= 69) || LA215_2 == 95 || LA215_2 == 100 || LA215_2 == 146 || (LA215_2 >= 151 && LA215_2 <= 153) || LA215_2 == 198 || LA215_2 == 219 || LA215_2 == 243 ) 
          {
            alt215 = 4;
          }
          else 
          {
            // Any other second token after 34 is reported for state 2 with lookahead confirmed up
            // to position 1.
            NoViableAltException nvae = new NoViableAltException("", 215, 2, input);
            ConfirmLookAheadTokens(1, false);
            ProcessSyntaxError(nvae);
            return ;
          }
          }
          break;
        case 48:
          {
          alt215 = 2;
          }
          break;
        // A first token of 245 or 246 must be followed by 71; a 48 at position 3 then gives alt 3
        // and a MetaIdentifier match gives alt 4, so 245, 71, 48 is matched as three tokens in alt
        // 3.
        case 245:
        case 246:
          {
          int LA215_4 = input.LA(2);
          EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[]{71}, true);
          if ( LA215_4 == 71 ) 
          {
            int LA215_7 = input.LA(3);
            EmanateFollowTokens(2, suppressEmanateTokens ? null : new int[]{Identifier,48}, true);
            if ( LA215_7 == MetaIdentifier(3, new int[]{48}) ) 
            {
              alt215 = 4;
            }
            else if ( LA215_7 == 48 ) 
            {
              alt215 = 3;
            }
            else 
            {
              NoViableAltException nvae = new NoViableAltException("", 215, 7, input);
              ConfirmLookAheadTokens(2, false);
              ProcessSyntaxError(nvae);
              return ;
            }
          }
          else 
          {
            // 245 or 246 without 71 after it is reported here for state 4 rather than being passed
            // on to dmlSelectExpression.
            NoViableAltException nvae = new NoViableAltException("", 215, 4, input);
            ConfirmLookAheadTokens(1, false);
            ProcessSyntaxError(nvae);
            return ;
          }
          }
          break;
        // These first tokens can only open an expression, so they go straight to alt 4 with no
        // further lookahead.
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
        case 44:
        case 62:
        case 66:
        case 67:
        case 68:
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
          {
          alt215 = 4;
          }
          break;
        default:
          {
              // Any other first token is reported through ProcessSyntaxError, and the rule returns
              // without consuming it.
              NoViableAltException nvae = new NoViableAltException("", 215, 0, input);
              ConfirmLookAheadTokens(-1, false);
              ProcessSyntaxError(nvae);
          return ;
          }
      }

      switch ( alt215 ) 
      {
        case 1 :
          {
          Match(input,244,FOLLOW_244_in_dmlSelectColumnName7442); if (failed) return ;

          }
          break;
        case 2 :
          {
          // PushFollow records the follow set used for recovery inside allColumnsItem; the
          // decrement after the call pops it again, and the two must stay paired or later recovery
          // sees the wrong set.
          PushFollow(FOLLOW_allColumnsItem_in_dmlSelectColumnName7447);
          allColumnsItem();
          EmanateFollowTokens(-1, FOLLOW_allColumnsItem_in_dmlSelectColumnName7447);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
        case 3 :
          {
          // The alternative accepts either 245 or 246 as a set, so the range is tested again; on
          // success NextToken consumes the token and both errorRecovery and failed are cleared.
          if ( input.LA(1) >= 245 && input.LA(1) <= 246 ) 
          {
              // The BitSet has only bit 71 set (second word, 128 = 1 << 7, so 64 + 7), which is
              // the token matched next.
              EmanateFollowTokens(1, new BitSet(new ulong[]{0UL, 128UL}));
              NextToken();
              errorRecovery = false;failed = false;
          }
          else 
          {
              MismatchedSetException mse = new MismatchedSetException(null, input);
              ProcessSyntaxError(mse);
              return ;
          }

          // 71 and then 48 must follow in this order, and the failed check after each Match stops
          // the rule at the first mismatch.
          Match(input,71,FOLLOW_71_in_dmlSelectColumnName7460); if (failed) return ;
          Match(input,48,FOLLOW_48_in_dmlSelectColumnName7462); if (failed) return ;

          }
          break;
        case 4 :
          {
          // The general form: any expression the dmlSelectExpression rule accepts, including 245
          // or 246 followed by 71 and an Identifier.
          PushFollow(FOLLOW_dmlSelectExpression_in_dmlSelectColumnName7469);
          dmlSelectExpression();
          EmanateFollowTokens(-1, FOLLOW_dmlSelectExpression_in_dmlSelectColumnName7469);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
      }

    }
	catch (RecognitionException re) 
    {
      // A RecognitionException from Match or a sub-rule is reported and passed to Recover, and the
      // rule then returns normally, so the caller sees no exception.
      ReportError(re);
      Recover(input,re);
    }
    finally 
    {
    	// Runs on every exit, including the early returns above, so synpredHelper is cleared only
    	// for the outermost, non-speculative parse in AntlRecover mode.
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }

  /// <summary>
  /// Parses a first operand, either 245 or 246 followed by 71 and an Identifier, or a general
  /// operand, then an optional secondOperand when the next token is one of 42..56, 60, 61, 63 or
  /// 64.
  /// </summary>
  public void dmlSelectExpression() // throws RecognitionException [1]
  {   
    try 
    {
      int alt216 = 2;
      int LA216_0 = input.LA(1);
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{6,DecimalNumber,IntegerDecimalNumber,HexadecimalNumber,MonetaryValue,NationalString,Parameter,UserVariable,ServerVariable,Identifier,41,42,43,44,62,66,67,68,70,75,80,81,82,83,84,85,86,87,88,89,90,91,92,171,245,246}, true);
      // 245..246 is tested before the wider set, so those tokens always take alternative 1 even
      // though they are also in the MetaIdentifier set.
      if ( LA216_0 >= 245 && LA216_0 <= 246 ) 
      {
          alt216 = 1;
      }
      else if ( LA216_0 == 6 || LA216_0 == 12 || (LA216_0 >= IntegerDecimalNumber && LA216_0 <= NationalString) || LA216_0 == 27 || LA216_0 == 30 || LA216_0 == ServerVariable || LA216_0 == MetaIdentifier(1, new int[]{6,DecimalNumber,IntegerDecimalNumber,HexadecimalNumber,MonetaryValue,NationalString,Parameter,UserVariable,ServerVariable,41,42,43,44,62,66,67,68,70,75,80,81,82,83,84,85,86,87,88,89,90,91,92,171,245,246}) || (LA216_0 >= 41 && LA216_0 <= 44) || LA216_0 == 62 || (LA216_0 >= 66 && LA216_0 <= 68) || LA216_0 == 70 || LA216_0 == 75 || (LA216_0 >= 80 && LA216_0 <= 92) || LA216_0 == 171 ) 
      {
          alt216 = 2;
      }
      else 
      {
              NoViableAltException nvae = new NoViableAltException("", 216, 0, input);
              ConfirmLookAheadTokens(-1, false);
              ProcessSyntaxError(nvae);
          return ;
      }

      switch ( alt216 ) 
      {
        case 1 :
          {
          if ( input.LA(1) >= 245 && input.LA(1) <= 246 ) 
          {
              // The same single-bit set as in dmlSelectColumnName: token 71, which is matched
              // next.
              EmanateFollowTokens(1, new BitSet(new ulong[]{0UL, 128UL}));
              NextToken();
              errorRecovery = false;failed = false;
          }
          else 
          {
              MismatchedSetException mse = new MismatchedSetException(null, input);
              ProcessSyntaxError(mse);
              return ;
          }

          // Unlike alt 3 of dmlSelectColumnName, this form ends in an Identifier rather than 48.
          Match(input,71,FOLLOW_71_in_dmlSelectExpression7489); if (failed) return ;
          Match(input,Identifier,FOLLOW_Identifier_in_dmlSelectExpression7491); if (failed) return ;

          }
          break;
        case 2 :
          {
          PushFollow(FOLLOW_operand_in_dmlSelectExpression7495);
          operand();
          EmanateFollowTokens(-1, FOLLOW_operand_in_dmlSelectExpression7495);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
      }

      // alt217 defaults to 2, meaning no secondOperand, so any token outside the listed set ends
      // the expression after the first operand.
      int alt217 = 2;
      int LA217_0 = input.LA(1);
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{42,43,44,45,46,47,48,49,50,51,52,53,54,55,56,60,61,63,64}, true);
      switch ( LA217_0 ) 
      {
        case 42:
        case 43:
        case 44:
        case 45:
        case 46:
        case 47:
        case 48:
        case 49:
        case 50:
        case 51:
        case 52:
        case 53:
        case 54:
        case 55:
        case 56:
        case 60:
        case 61:
        case 63:
        case 64:
          {
          alt217 = 1;
          }
          break;
        default:
          // Even when the optional part is skipped, AntlRecover mode still confirms the lookahead,
          // passing true.
          if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
          break;
      }

      switch ( alt217 ) 
      {
        case 1 :
          {
          PushFollow(FOLLOW_secondOperand_in_dmlSelectExpression7498);
          secondOperand();
          EmanateFollowTokens(-1, FOLLOW_secondOperand_in_dmlSelectExpression7498);
          followingStackPointer_--;
          if (failed) return ;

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
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }

  /// <summary>
  /// Matches token 153 and then one or more valuesItem entries separated by token 95; for 153 (a)
  /// 95 (b) 69 the loop parses two items and stops at 69.
  /// </summary>
  public void valuesClause() // throws RecognitionException [1]
  {   
    try 
    {
      Match(input,153,FOLLOW_153_in_valuesClause7510); if (failed) return ;
      PushFollow(FOLLOW_valuesItem_in_valuesClause7513);
      valuesItem();
      EmanateFollowTokens(-1, FOLLOW_valuesItem_in_valuesClause7513);
      followingStackPointer_--;
      if (failed) return ;
      int alt218;
      do
      {
        // Each pass resets alt218 to 2, so the loop runs again only when the next token is 95 and
        // exits on anything else, end of input included.
        alt218 = 2;
        int LA218_0 = input.LA(1);
        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);
        switch ( LA218_0 ) 
        {
          case 95:
            {
            alt218 = 1;
            }
            break;
          default:
            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
            break;
        }

        switch (alt218) 
        {
    	    case 1 :
    	        {
    	        Match(input,95,FOLLOW_95_in_valuesClause7516); if (failed) return ;
    	        PushFollow(FOLLOW_valuesItem_in_valuesClause7518);
    	        valuesItem();
    	        EmanateFollowTokens(-1, FOLLOW_valuesItem_in_valuesClause7518);
    	        followingStackPointer_--;
    	        if (failed) return ;

    	        }
    	        break;
        }
      } while ( alt218 == 1 );


    }
	catch (RecognitionException re) 
    {
      ReportError(re);
      Recover(input,re);
    }
    finally 
    {
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }

  /// <summary>
  /// Parses expressions between tokens 68 and 69, separated by 95. Outside backtracking it creates
  /// a SetValueClause item for each one and sets it as the clause expression, so three expressions
  /// give three CreateClauseItem and SetClauseExpression pairs, in source order.
  /// </summary>
  public void valuesItem() // throws RecognitionException [1]
  {   SqlNode expr = null;
    

    try 
    {
      Match(input,68,FOLLOW_68_in_valuesItem7534); if (failed) return ;
      PushFollow(FOLLOW_expression_in_valuesItem7542);
      expr = expression();
      EmanateFollowTokens(-1, FOLLOW_expression_in_valuesItem7542);
      followingStackPointer_--;
      if (failed) return ;
      if ( backtracking == 0 ) 
      {
        // The item returned by CreateClauseItem is the argument to SetClauseExpression, so the two
        // calls must keep this order.
        SqlNode item = Do<SqlNode>(ParserAction.CreateClauseItem, StmtClauseType.SetValueClause, expr);
        Do<SqlNode>(ParserAction.SetClauseExpression, StmtClauseType.SetValueClause, item);
      }
      int alt219;
      do
      {
        alt219 = 2;
        int LA219_0 = input.LA(1);
        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);
        switch ( LA219_0 ) 
        {
          case 95:
            {
            alt219 = 1;
            }
            break;
          default:
            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
            break;
        }

        switch (alt219) 
        {
    	    case 1 :
    	        {
    	        Match(input,95,FOLLOW_95_in_valuesItem7553); if (failed) return ;
    	        PushFollow(FOLLOW_expression_in_valuesItem7561);
    	        expr = expression();
    	        EmanateFollowTokens(-1, FOLLOW_expression_in_valuesItem7561);
    	        followingStackPointer_--;
    	        if (failed) return ;
    	        if ( backtracking == 0 ) 
    	        {
    	          SqlNode item = Do<SqlNode>(ParserAction.CreateClauseItem, StmtClauseType.SetValueClause, expr);
    	          Do<SqlNode>(ParserAction.SetClauseExpression, StmtClauseType.SetValueClause, item);
    	        }

    	        }
    	        break;
        }
      } while ( alt219 == 1 );


      // The closing 69 is matched only after the loop ends, so two expressions with no 95 between
      // them fail here as a mismatch.
      Match(input,69,FOLLOW_69_in_valuesItem7571); if (failed) return ;

    }
	catch (RecognitionException re) 
    {
      ReportError(re);
      Recover(input,re);
    }
    finally 
    {
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }

  /// <summary>
  /// Matches token 255, then reads one or more object names separated by 95. CreateClauseItem for
  /// Returning runs once, before the first name, while CreateExpression and SetClauseExpression run
  /// once for each name; none of these run during backtracking.
  /// </summary>
  public void insertReturningClause() // throws RecognitionException [1]
  {   string column = null;
    

    try 
    {
      Match(input,255,FOLLOW_255_in_insertReturningClause7586); if (failed) return ;
      if ( backtracking == 0 ) 
      {
        Do<SqlNode>(ParserAction.CreateClauseItem, StmtClauseType.Returning);
      }
      PushFollow(FOLLOW_objectName_in_insertReturningClause7606);
      column = objectName();
      EmanateFollowTokens(-1, FOLLOW_objectName_in_insertReturningClause7606);
      followingStackPointer_--;
      if (failed) return ;
      if ( backtracking == 0 ) 
      {
        // objectName returns the name as a string, which is wrapped as a SqlNodeType.Column
        // expression before being set on the Returning clause.
        SqlNode colexp = Do<SqlNode>(ParserAction.CreateExpression, SqlNodeType.Column, column);
        Do<SqlNode>(ParserAction.SetClauseExpression, StmtClauseType.Returning, colexp);
      }
      int alt220;
      do
      {
        alt220 = 2;
        int LA220_0 = input.LA(1);
        EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{95}, true);
        switch ( LA220_0 ) 
        {
          case 95:
            {
            alt220 = 1;
            }
            break;
          default:
            if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
            break;
        }

        switch (alt220) 
        {
    	    case 1 :
    	        {
    	        Match(input,95,FOLLOW_95_in_insertReturningClause7615); if (failed) return ;
    	        PushFollow(FOLLOW_objectName_in_insertReturningClause7619);
    	        column = objectName();
    	        EmanateFollowTokens(-1, FOLLOW_objectName_in_insertReturningClause7619);
    	        followingStackPointer_--;
    	        if (failed) return ;
    	        if ( backtracking == 0 ) 
    	        {
    	          SqlNode colexp = Do<SqlNode>(ParserAction.CreateExpression, SqlNodeType.Column, column);
    	          Do<SqlNode>(ParserAction.SetClauseExpression, StmtClauseType.Returning, colexp);
    	        }

    	        }
    	        break;
        }
      } while ( alt220 == 1 );


    }
	catch (RecognitionException re) 
    {
      ReportError(re);
      Recover(input,re);
    }
    finally 
    {
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }

  /// <summary>
  /// BeginStatement runs before the try, so it happens even when matching 247 fails, while
  /// EndStatement runs only after every part succeeded. After 247 come an optional
  /// enclosedTopClause (242), the required deleteFromSource, then optional outputClause (243),
  /// fromClause (152), whereClause (198) and optionClause (219), each tried once in this fixed
  /// order.
  /// </summary>
  public void deleteStatement() // throws RecognitionException [1]
  {   
    if ( backtracking == 0 ) Do(ParserAction.BeginStatement, StmtType.Delete);
    try 
    {
      Match(input,247,FOLLOW_247_in_deleteStatement7666); if (failed) return ;
      // Each optional part uses the same pattern: the alt variable defaults to 2 (skip), and only
      // the single listed token selects 1.
      int alt221 = 2;
      int LA221_0 = input.LA(1);
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{242}, true);
      switch ( LA221_0 ) 
      {
        case 242:
          {
          alt221 = 1;
          }
          break;
        default:
          if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
          break;
      }

      switch ( alt221 ) 
      {
        case 1 :
          {
          PushFollow(FOLLOW_enclosedTopClause_in_deleteStatement7668);
          enclosedTopClause();
          EmanateFollowTokens(-1, FOLLOW_enclosedTopClause_in_deleteStatement7668);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
      }

      // deleteFromSource is required and itself begins with token 152.
      PushFollow(FOLLOW_deleteFromSource_in_deleteStatement7671);
      deleteFromSource();
      EmanateFollowTokens(-1, FOLLOW_deleteFromSource_in_deleteStatement7671);
      followingStackPointer_--;
      if (failed) return ;
      int alt222 = 2;
      int LA222_0 = input.LA(1);
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{243}, true);
      switch ( LA222_0 ) 
      {
        case 243:
          {
          alt222 = 1;
          }
          break;
        default:
          if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
          break;
      }

      switch ( alt222 ) 
      {
        case 1 :
          {
          PushFollow(FOLLOW_outputClause_in_deleteStatement7673);
          outputClause();
          EmanateFollowTokens(-1, FOLLOW_outputClause_in_deleteStatement7673);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
      }

      int alt223 = 2;
      int LA223_0 = input.LA(1);
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{152}, true);
      switch ( LA223_0 ) 
      {
        case 152:
          {
          alt223 = 1;
          }
          break;
        default:
          if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
          break;
      }

      // Token 152 is tested again here, so in 247 152 name 152 ... the second 152 starts
      // fromClause.
      switch ( alt223 ) 
      {
        case 1 :
          {
          PushFollow(FOLLOW_fromClause_in_deleteStatement7676);
          fromClause();
          EmanateFollowTokens(-1, FOLLOW_fromClause_in_deleteStatement7676);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
      }

      int alt224 = 2;
      int LA224_0 = input.LA(1);
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{198}, true);
      switch ( LA224_0 ) 
      {
        case 198:
          {
          alt224 = 1;
          }
          break;
        default:
          if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
          break;
      }

      switch ( alt224 ) 
      {
        case 1 :
          {
          PushFollow(FOLLOW_whereClause_in_deleteStatement7679);
          whereClause();
          EmanateFollowTokens(-1, FOLLOW_whereClause_in_deleteStatement7679);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
      }

      int alt225 = 2;
      int LA225_0 = input.LA(1);
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{219}, true);
      switch ( LA225_0 ) 
      {
        case 219:
          {
          alt225 = 1;
          }
          break;
        default:
          if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
          break;
      }

      switch ( alt225 ) 
      {
        case 1 :
          {
          PushFollow(FOLLOW_optionClause_in_deleteStatement7682);
          optionClause();
          EmanateFollowTokens(-1, FOLLOW_optionClause_in_deleteStatement7682);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
      }

      // Reached only when no part returned early, so an incomplete DELETE leaves the statement
      // begun but not ended.
      if ( backtracking == 0 ) 
      {
        Do(ParserAction.EndStatement);
      }

    }
	catch (RecognitionException re) 
    {
      ReportError(re);
      Recover(input,re);
    }
    finally 
    {
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }

  /// <summary>
  /// Matches token 152 and an object name, then, outside backtracking, records the name as a
  /// DmlTargetClause item and sets that item as the clause's expression.
  /// </summary>
  public void deleteFromSource() // throws RecognitionException [1]
  {   string targetName = null;
    

    try 
    {
      Match(input,152,FOLLOW_152_in_deleteFromSource7700); if (failed) return ;
      PushFollow(FOLLOW_objectName_in_deleteFromSource7706);
      targetName = objectName();
      EmanateFollowTokens(-1, FOLLOW_objectName_in_deleteFromSource7706);
      followingStackPointer_--;
      if (failed) return ;
      if ( backtracking == 0 ) 
      {
        SqlNode item = Do<SqlNode>(ParserAction.CreateClauseItem, StmtClauseType.DmlTargetClause, targetName);
        Do(ParserAction.SetClauseExpression, StmtClauseType.DmlTargetClause, item);
      }

    }
	catch (RecognitionException re) 
    {
      ReportError(re);
      Recover(input,re);
    }
    finally 
    {
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }

  /// <summary>
  /// Matches 198 and an expression; the expression's result is discarded and no parser action runs,
  /// unlike the clause rules that call Do.
  /// </summary>
  public void whereCondition() // throws RecognitionException [1]
  {   
    try 
    {
      Match(input,198,FOLLOW_198_in_whereCondition7719); if (failed) return ;
      PushFollow(FOLLOW_expression_in_whereCondition7721);
      expression();
      EmanateFollowTokens(-1, FOLLOW_expression_in_whereCondition7721);
      followingStackPointer_--;
      if (failed) return ;

    }
	catch (RecognitionException re) 
    {
      ReportError(re);
      Recover(input,re);
    }
    finally 
    {
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }

  /// <summary>
  /// Opens an Update statement before the try, matches 248, hands the body to dmlUpdateStatement,
  /// and accepts an optional insertReturningClause when token 255 follows; EndStatement runs only
  /// after both of these succeed.
  /// </summary>
  public void updateStatement() // throws RecognitionException [1]
  {   
    if ( backtracking == 0 ) Do(ParserAction.BeginStatement, StmtType.Update);
    try 
    {
      Match(input,248,FOLLOW_248_in_updateStatement7755); if (failed) return ;
      PushFollow(FOLLOW_dmlUpdateStatement_in_updateStatement7757);
      dmlUpdateStatement();
      EmanateFollowTokens(-1, FOLLOW_dmlUpdateStatement_in_updateStatement7757);
      followingStackPointer_--;
      if (failed) return ;
      int alt226 = 2;
      int LA226_0 = input.LA(1);
      // Only 255 selects the returning part; any other next token skips it and goes straight to
      // EndStatement.
      EmanateFollowTokens(-1, suppressEmanateTokens ? null : new int[]{255}, true);
      switch ( LA226_0 ) 
      {
        case 255:
          {
          alt226 = 1;
          }
          break;
        default:
          if ( recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) ConfirmLookAheadTokens(-1, true);
          break;
      }

      switch ( alt226 ) 
      {
        case 1 :
          {
          PushFollow(FOLLOW_insertReturningClause_in_updateStatement7759);
          insertReturningClause();
          EmanateFollowTokens(-1, FOLLOW_insertReturningClause_in_updateStatement7759);
          followingStackPointer_--;
          if (failed) return ;

          }
          break;
      }

      if ( backtracking == 0 ) 
      {
        Do(ParserAction.EndStatement);
      }

    }
	catch (RecognitionException re) 
    {
      ReportError(re);
      Recover(input,re);
    }
    finally 
    {
    	if ( backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover ) synpredHelper.Clear(backtracking);
    }
    return ;
  }
}
