/*
 * Recognises the name and list parts of SQL statements: dotted object names of one to three parts,
 * comma-separated lists of names, identifiers, decimal numbers and expressions (some wrapped in
 * parentheses), column and statement aliases, and unsigned numbers. Each rule reads tokens through
 * input and pushes a follow set before every sub-rule call, popping it by decrementing
 * followingStackPointer_ afterwards. It checks the shared failed flag after every step, so a
 * mismatch during speculative parsing unwinds at once. Before each decision the acceptable tokens
 * go to EmanateFollowTokens, and impossible input goes to ProcessSyntaxError. Semantic results are
 * computed only when backtracking is zero, and every rule ends by clearing synpredHelper at top
 * level in AntlRecover mode.
 */
using System.Collections.Generic;
using Antlr;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Antlr.Runtime.Debug;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

public partial class Sql92Parser : SqlParser {
   // $ANTLR start "objectName"
   // Sql92Parser.g3:225:2: objectName returns [string result] : (p1= objectNamePart p2= objectNamePart t= Identifier | p= objectNamePart t= Identifier | t= Identifier );
   public
    string objectName() {
      // Parses a name of one, two or three dot-separated parts and returns its text. result is
      // replaced in the finally block by GetTrackedText, so the p1, p2 and t parts named in the
      // grammar are never read one by one.
      string result = null;
      // StartTrackTokens runs before the try, and EndTrackTokens in the finally block closes the
      // tracking on every path through the method, including early returns and recovered errors.
      StartTrackTokens(false);

      try {
         // Sql92Parser.g3:225:34: (p1= objectNamePart p2= objectNamePart t= Identifier | p= objectNamePart t= Identifier | t= Identifier )
         // Sql92Parser.g3:226:3: p1= objectNamePart p2= objectNamePart t= Identifier | p= objectNamePart t= Identifier | t= Identifier
         {
            // Prediction looks up to four tokens ahead, with 71 being the '.' that objectNamePart
            // matches. For a.b.c the tokens are Identifier '.' Identifier '.', so LA(4) is '.' and
            // alternative 1 wins. For a.b followed by a token from the follow set, alternative 2
            // wins. For a alone followed by such a token, alternative 3 wins.
            int alt3 = 3;
            int LA3_1 = input.LA(1);
            // Before each lookahead test, the tokens acceptable at that depth are passed to
            // EmanateFollowTokens, or null when suppressEmanateTokens is set. At the start, only
            // Identifier can begin a name.
            EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {Identifier}, true);

            // Every alternative begins with an identifier, so a first token that fails the
            // MetaIdentifier comparison at depth 1 goes straight to the state 0 error branch.
            if ((LA3_1 == MetaIdentifier(1, new int[0]))) {
               int LA3_4 = input.LA(2);
               // After the first identifier, either '.' or any token from this set may follow. The
               // same set recurs at depth 3 and in both follow checks below, so a change to the
               // tokens that may end a name must be made in all four places.
               EmanateFollowTokens(1, suppressEmanateTokens ? null : new int[] {StatementDelimiter, Identifier, 45, 68, 69, 71, 73, 93, 95, 100, 146, 148, 149, 150, 152, 153, 154, 155, 156, 157, 160, 161, 162, 163, 168, 169, 174, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197, 198, 199, 202, 203, 205, 219, 243, 249, 255}, true);

               // A '.' as the second token rules out alternative 3, and a third and fourth token
               // are needed to choose between alternatives 1 and 2.
               if ((LA3_4 == 71)) {
                  int LA3_6 = input.LA(3);
                  EmanateFollowTokens(2, suppressEmanateTokens ? null : new int[] {Identifier}, true);

                  // After a name part such as a followed by '.', only an identifier is valid. A
                  // comma or a closing parenthesis there is reported as state 2.
                  if ((LA3_6 == MetaIdentifier(3, new int[0]))) {
                     int LA3_7 = input.LA(4);
                     EmanateFollowTokens(3, suppressEmanateTokens ? null : new int[] {StatementDelimiter, Identifier, 45, 68, 69, 71, 73, 93, 95, 100, 146, 148, 149, 150, 152, 153, 154, 155, 156, 157, 160, 161, 162, 163, 168, 169, 174, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197, 198, 199, 202, 203, 205, 219, 243, 249, 255}, true);

                     // A second '.' after two identifiers means three parts, as in a.b.c.
                     if ((LA3_7 == 71)) {
                        alt3 = 1;
                     }
                     else if (LA3_7 == EOF || LA3_7 == StatementDelimiter || LA3_7 == MetaIdentifier(4, new int[] {EOF, StatementDelimiter, 45, 68, 69, 71, 73, 93, 95, 100, 146, 148, 149, 150, 152, 153, 154, 155, 156, 157, 160, 161, 162, 163, 168, 169, 174, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197, 198, 199, 202, 203, 205, 219, 243, 249, 255}) || LA3_7 == 45 || (LA3_7 >= 68 && LA3_7 <= 69) || LA3_7 == 73 || LA3_7 == 93 || LA3_7 == 95 || LA3_7 == 100 || LA3_7 == 146 || (LA3_7 >= 148 && LA3_7 <= 150) || (LA3_7 >= 152 && LA3_7 <= 157) || (LA3_7 >= 160 && LA3_7 <= 163) || (LA3_7 >= 168 && LA3_7 <= 169) || LA3_7 == 174 || (LA3_7 >= 180 && LA3_7 <= 199) || (LA3_7 >= 202 && LA3_7 <= 203) || LA3_7 == 205 || LA3_7 == 219 || LA3_7 == 243 || LA3_7 == 249 || LA3_7 == 255) {
                        // Two parts, such as a.b, end the name when the fourth token is end of
                        // input, a statement delimiter, a MetaIdentifier match at depth 4 or one
                        // of the listed follow tokens.
                        alt3 = 2;
                     }

                     else {
                        // Decision 61, state 4: a.b is followed by a token that can neither
                        // continue nor end the name. The early return yields null, because C#
                        // takes the return value before the finally block reassigns result.
                        NoViableAltException nvae = new NoViableAltException("", 61, 4, input);
                        // ConfirmLookAheadTokens receives the depth the prediction had reached
                        // before the error is handed to ProcessSyntaxError. State 2 passes 2,
                        // state 1 passes 1 and state 0 passes -1.
                        ConfirmLookAheadTokens(3, false);
                        ProcessSyntaxError(nvae);

                        return result;
                     }
                  }
                  else {
                     // State 2: no identifier follows the first '.'.
                     NoViableAltException nvae = new NoViableAltException("", 61, 2, input);
                     ConfirmLookAheadTokens(2, false);
                     ProcessSyntaxError(nvae);

                     return result;
                  }
               }
               else if (LA3_4 == EOF || LA3_4 == StatementDelimiter || LA3_4 == MetaIdentifier(2, new int[] {EOF, StatementDelimiter, 45, 68, 69, 71, 73, 93, 95, 100, 146, 148, 149, 150, 152, 153, 154, 155, 156, 157, 160, 161, 162, 163, 168, 169, 174, 180, 181, 182, 183, 184, 185, 186, 187, 188, 189, 190, 191, 192, 193, 194, 195, 196, 197, 198, 199, 202, 203, 205, 219, 243, 249, 255}) || LA3_4 == 45 || (LA3_4 >= 68 && LA3_4 <= 69) || LA3_4 == 73 || LA3_4 == 93 || LA3_4 == 95 || LA3_4 == 100 || LA3_4 == 146 || (LA3_4 >= 148 && LA3_4 <= 150) || (LA3_4 >= 152 && LA3_4 <= 157) || (LA3_4 >= 160 && LA3_4 <= 163) || (LA3_4 >= 168 && LA3_4 <= 169) || LA3_4 == 174 || (LA3_4 >= 180 && LA3_4 <= 199) || (LA3_4 >= 202 && LA3_4 <= 203) || LA3_4 == 205 || LA3_4 == 219 || LA3_4 == 243 || LA3_4 == 249 || LA3_4 == 255) {
                  // A single identifier followed by a token that may end a name, for example a
                  // followed by end of input.
                  alt3 = 3;
               }

               else {
                  // State 1: the token after the first identifier neither starts a further part
                  // nor ends the name.
                  NoViableAltException nvae = new NoViableAltException("", 61, 1, input);
                  ConfirmLookAheadTokens(1, false);
                  ProcessSyntaxError(nvae);

                  return result;
               }
            }
            else {
               // State 0: the first token cannot begin a name at all.
               NoViableAltException nvae = new NoViableAltException("", 61, 0, input);
               ConfirmLookAheadTokens(- 1, false);
               ProcessSyntaxError(nvae);

               return result;
            }

            switch (alt3) {

               case 1:
                  // Sql92Parser.g3:226:5: p1= objectNamePart p2= objectNamePart t= Identifier
                  {
                     // PushFollow stores the follow set for error recovery, and the decrement
                     // after the call pops it. Leaving out either one puts the follow stack out of
                     // step for every later rule.
                     PushFollow(FOLLOW_objectNamePart_in_objectName3045);
                     objectNamePart();
                     // After the sub-rule returns, the same follow set that was pushed is passed
                     // to EmanateFollowTokens.
                     EmanateFollowTokens(- 1, FOLLOW_objectNamePart_in_objectName3045);

                     followingStackPointer_--;
                     // While backtracking, a mismatch sets failed instead of throwing, so each
                     // step checks the flag and returns at once.
                     if (failed)
                        return result;
                     // The second qualifier: in a.b.c the two objectNamePart calls consume a
                     // followed by '.' and b followed by '.'.
                     PushFollow(FOLLOW_objectNamePart_in_objectName3047);
                     objectNamePart();
                     EmanateFollowTokens(- 1, FOLLOW_objectNamePart_in_objectName3047);

                     followingStackPointer_--;
                     if (failed)
                        return result;
                     // The last part is a plain Identifier, for example c in a.b.c.
                     Match(input, Identifier, FOLLOW_Identifier_in_objectName3049);
                     if (failed)
                        return result;

                  }
                  break;
               case 2:
                  // Sql92Parser.g3:228:5: p= objectNamePart t= Identifier
                  {
                     // Two parts: one objectNamePart, then the trailing identifier, as in a.b.
                     PushFollow(FOLLOW_objectNamePart_in_objectName3054);
                     objectNamePart();
                     EmanateFollowTokens(- 1, FOLLOW_objectNamePart_in_objectName3054);

                     followingStackPointer_--;
                     if (failed)
                        return result;
                     Match(input, Identifier, FOLLOW_Identifier_in_objectName3056);
                     if (failed)
                        return result;

                  }
                  break;
               case 3:
                  // Sql92Parser.g3:230:5: t= Identifier
                  {
                     // One part: a bare identifier.
                     Match(input, Identifier, FOLLOW_Identifier_in_objectName3061);
                     if (failed)
                        return result;

                  }
                  break;

            }
            // Only during speculative parsing, a failure is cleared when lexer.LA(1) equals 71, so
            // the enclosing prediction continues as though this rule had matched.
            if (backtracking > 0 && failed && lexer.LA(1) == 71)
               failed = false;

         }
      } catch (RecognitionException re) {
         // Outside backtracking, a RecognitionException is reported and the input is
         // resynchronised. Execution then runs the finally block and the final return, so on this
         // path the caller receives the tracked text, not null.
         ReportError(re);
         Recover(input, re);
      } finally {

         // synpredHelper is cleared only at top level and only in AntlRecover mode. Every rule
         // below closes with the same guard.
         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
         // Tracking is ended before the text is read. The value set here reaches the caller only
         // through the return after the finally block.
         EndTrackTokens(true);
         result = GetTrackedText(true, false);
      }
      return result;
   }
   // $ANTLR end "objectName"

   // $ANTLR start "objectNamePart"
   // Sql92Parser.g3:233:1: objectNamePart returns [string result] : t= Identifier '.' ;
   public
    string objectNamePart() {
      // Parses one qualifier, an Identifier followed by '.' (71), and returns the identifier's
      // text. objectName calls it once or twice, but it ignores the return value.
      string result = null;

      try {
         // Sql92Parser.g3:233:40: (t= Identifier '.' )
         // Sql92Parser.g3:234:3: t= Identifier '.'
         {
            Match(input, Identifier, FOLLOW_Identifier_in_objectNamePart3081);
            if (failed)
               return result;
            // TT(-1) is read after the identifier is matched and before the '.' is matched, so the
            // value comes from the identifier. While backtracking, result stays null.
            if (backtracking == 0) {

               result = TT(- 1);
            }
            // If the '.' is missing at top level, result may already hold the identifier's text.
            // The catch block does not clear it.
            Match(input, 71, FOLLOW_71_in_objectNamePart3085);
            if (failed)
               return result;
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return result;
   }
   // $ANTLR end "objectNamePart"

   // $ANTLR start "objectNameList"
   // Sql92Parser.g3:237:1: objectNameList : objectName ( ',' objectName )* ;
   public
    void objectNameList() {
      // Parses one or more objectName entries separated by ',' (95). The text that objectName
      // returns is not stored.
      try {
         // Sql92Parser.g3:238:2: ( objectName ( ',' objectName )* )
         // Sql92Parser.g3:239:3: objectName ( ',' objectName )*
         {
            PushFollow(FOLLOW_objectName_in_objectNameList3096);
            objectName();
            EmanateFollowTokens(- 1, FOLLOW_objectName_in_objectNameList3096);

            followingStackPointer_--;
            if (failed)
               return;
            // Sql92Parser.g3:239:14: ( ',' objectName )*
            bool more4 = true;
            // The loop repeats once for each ',' seen as the next token. For a, b.c, d it makes
            // two passes that match and a third that stops on whatever follows d.
            do {
               int alt4 = 2;
               int LA4_1 = input.LA(1);
               // Only ',' can continue the list, so that single token is passed to
               // EmanateFollowTokens before each test.
               EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {95}, true);

               // When the next token is not ',' and the mode is AntlRecover,
               // ConfirmLookAheadTokens(-1, true) runs before the loop stops. In other modes
               // nothing is confirmed.
               if ((LA4_1 == 95)) {
                  alt4 = 1;
               }
               else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


               switch (alt4) {

                  case 1:
                     // Sql92Parser.g3:239:15: ',' objectName
                     {
                        // A ',' requires an objectName after it, so a trailing comma followed by
                        // end of input fails inside objectName.
                        Match(input, 95, FOLLOW_95_in_objectNameList3099);
                        if (failed)
                           return;
                        PushFollow(FOLLOW_objectName_in_objectNameList3101);
                        objectName();
                        EmanateFollowTokens(- 1, FOLLOW_objectName_in_objectNameList3101);

                        followingStackPointer_--;
                        if (failed)
                           return;

                     }
                     break;

                  default:
                     // Any other token ends the list without being consumed, so the caller still
                     // sees it.
                     more4 = false;
                     break;
               }
            } while (more4);

         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return;
   }
   // $ANTLR end "objectNameList"

   // $ANTLR start "nameWithDatabaseList"
   // Sql92Parser.g3:241:1: nameWithDatabaseList : s= nameWithDatabase ( ',' s= nameWithDatabase )* ;
   public
    void nameWithDatabaseList() {
      // Same shape as objectNameList, with nameWithDatabase entries. Each entry's string is
      // assigned to s and replaces the previous one.
      string s = null;

      try {
         // Sql92Parser.g3:242:2: (s= nameWithDatabase ( ',' s= nameWithDatabase )* )
         // Sql92Parser.g3:243:3: s= nameWithDatabase ( ',' s= nameWithDatabase )*
         {
            PushFollow(FOLLOW_nameWithDatabase_in_nameWithDatabaseList3118);
            s = nameWithDatabase();
            EmanateFollowTokens(- 1, FOLLOW_nameWithDatabase_in_nameWithDatabaseList3118);

            followingStackPointer_--;
            if (failed)
               return;
            // Sql92Parser.g3:243:22: ( ',' s= nameWithDatabase )*
            bool more5 = true;
            // The loop runs while the next token is ','. With a single entry, the first test fails
            // and only one pass is made.
            do {
               int alt5 = 2;
               int LA5_1 = input.LA(1);
               EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {95}, true);

               if ((LA5_1 == 95)) {
                  alt5 = 1;
               }
               else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


               switch (alt5) {

                  case 1:
                     // Sql92Parser.g3:243:23: ',' s= nameWithDatabase
                     {
                        // After a ',' another nameWithDatabase is required.
                        Match(input, 95, FOLLOW_95_in_nameWithDatabaseList3121);
                        if (failed)
                           return;
                        PushFollow(FOLLOW_nameWithDatabase_in_nameWithDatabaseList3127);
                        s = nameWithDatabase();
                        EmanateFollowTokens(- 1, FOLLOW_nameWithDatabase_in_nameWithDatabaseList3127);

                        followingStackPointer_--;
                        if (failed)
                           return;

                     }
                     break;

                  default:
                     more5 = false;
                     break;
               }
            } while (more5);

         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return;
   }
   // $ANTLR end "nameWithDatabaseList"

   // $ANTLR start "enclosedExpressionList"
   // Sql92Parser.g3:245:1: enclosedExpressionList returns [List<SqlNode> list] : '(' elist= expressionList ')' ;
   public
    List<SqlNode> enclosedExpressionList() {
      // Parses '(' (68), a non-empty expression list and ')' (69), and returns the list built by
      // expressionList.
      List<SqlNode> list = null;

      List<SqlNode> elist = null;

      try {
         // Sql92Parser.g3:245:56: ( '(' elist= expressionList ')' )
         // Sql92Parser.g3:246:3: '(' elist= expressionList ')'
         {
            Match(input, 68, FOLLOW_68_in_enclosedExpressionList3150);
            if (failed)
               return list;
            PushFollow(FOLLOW_expressionList_in_enclosedExpressionList3156);
            elist = expressionList();
            EmanateFollowTokens(- 1, FOLLOW_expressionList_in_enclosedExpressionList3156);

            followingStackPointer_--;
            if (failed)
               return list;
            Match(input, 69, FOLLOW_69_in_enclosedExpressionList3158);
            if (failed)
               return list;
            if (backtracking == 0) {

               // list is assigned only after ')' has been matched with failed clear, and only at
               // top level. While backtracking, or when an earlier step fails, the method returns
               // null.
               list = elist;
            }
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return list;
   }
   // $ANTLR end "enclosedExpressionList"

   // $ANTLR start "expressionList"
   // Sql92Parser.g3:248:1: expressionList returns [List<SqlNode> list] : e= expression ( ',' e= expression )* ;
   public
    List<SqlNode> expressionList() {
      // Collects the parsed expression nodes in l and exposes them through list only at the end,
      // at top level. Every early return, and every call made while backtracking, yields null.
      List<SqlNode> list = null;

      SqlNode e = null;
      // l is allocated on every call, including during backtracking, but callers see it only
      // through list.
      List<SqlNode> l = new List<SqlNode>();

      try {
         // Sql92Parser.g3:253:2: (e= expression ( ',' e= expression )* )
         // Sql92Parser.g3:254:3: e= expression ( ',' e= expression )*
         {
            if (backtracking == 0) {

               // At top level each expression is bracketed by StartExpression and CloseExpression
               // actions with the argument "nested". The node is added to l before the expression
               // is closed.
               Do(ParserAction.StartExpression, new object[] {"nested"});
            }
            PushFollow(FOLLOW_expression_in_expressionList3207);
            e = expression();
            EmanateFollowTokens(- 1, FOLLOW_expression_in_expressionList3207);

            followingStackPointer_--;
            if (failed)
               return list;
            if (backtracking == 0) {

               l.Add(e); Do(ParserAction.CloseExpression, new object[] {"nested"});
            }
            // Sql92Parser.g3:254:112: ( ',' e= expression )*
            bool more6 = true;
            // For 1, a + b, 3 the loop makes two passes, matching ', a + b' and ', 3', then stops.
            // The list holds three nodes in source order.
            do {
               int alt6 = 2;
               int LA6_1 = input.LA(1);
               EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {95}, true);

               if ((LA6_1 == 95)) {
                  alt6 = 1;
               }
               else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


               switch (alt6) {

                  case 1:
                     // Sql92Parser.g3:254:113: ',' e= expression
                     {
                        Match(input, 95, FOLLOW_95_in_expressionList3221);
                        if (failed)
                           return list;
                        if (backtracking == 0) {

                           // Each further expression repeats the sequence used for the first one:
                           // start, parse, add, close.
                           Do(ParserAction.StartExpression, new object[] {"nested"});
                        }
                        PushFollow(FOLLOW_expression_in_expressionList3229);
                        e = expression();
                        EmanateFollowTokens(- 1, FOLLOW_expression_in_expressionList3229);

                        followingStackPointer_--;
                        if (failed)
                           return list;
                        if (backtracking == 0) {

                           l.Add(e); Do(ParserAction.CloseExpression, new object[] {"nested"});
                        }

                     }
                     break;

                  default:
                     more6 = false;
                     break;
               }
            } while (more6);

            if (backtracking == 0) {

               // list is assigned only here, after the loop has stopped on a token other than ','.
               // A caller therefore receives either the complete list or null.
               list = l;
            }
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return list;
   }
   // $ANTLR end "expressionList"

   // $ANTLR start "identifierList"
   // Sql92Parser.g3:257:1: identifierList : Identifier ( ',' Identifier )* ;
   public
    void identifierList() {
      // Accepts an Identifier followed by any number of ', Identifier' pairs. It returns nothing
      // and records no names.
      try {
         // Sql92Parser.g3:258:2: ( Identifier ( ',' Identifier )* )
         // Sql92Parser.g3:259:3: Identifier ( ',' Identifier )*
         {
            Match(input, Identifier, FOLLOW_Identifier_in_identifierList3245);
            if (failed)
               return;
            // Sql92Parser.g3:259:14: ( ',' Identifier )*
            bool more7 = true;
            do {
               int alt7 = 2;
               int LA7_1 = input.LA(1);
               EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {95}, true);

               if ((LA7_1 == 95)) {
                  alt7 = 1;
               }
               else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


               switch (alt7) {

                  case 1:
                     // Sql92Parser.g3:259:15: ',' Identifier
                     {
                        Match(input, 95, FOLLOW_95_in_identifierList3249);
                        if (failed)
                           return;
                        // A ',' must be followed by an identifier, so a, b, 3 fails at 3.
                        Match(input, Identifier, FOLLOW_Identifier_in_identifierList3251);
                        if (failed)
                           return;

                     }
                     break;

                  default:
                     more7 = false;
                     break;
               }
            } while (more7);

         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return;
   }
   // $ANTLR end "identifierList"

   // $ANTLR start "enclosedDecimalNumberList"
   // Sql92Parser.g3:261:1: enclosedDecimalNumberList : '(' decimalNumber ( ',' decimalNumber )* ')' ;
   public
    void enclosedDecimalNumberList() {
      // Requires '(', at least one decimalNumber, any number of ', decimalNumber' pairs, then ')'.
      // For (10, 2) the loop makes one matching pass. The values from decimalNumber are not
      // stored.
      try {
         // Sql92Parser.g3:262:2: ( '(' decimalNumber ( ',' decimalNumber )* ')' )
         // Sql92Parser.g3:263:3: '(' decimalNumber ( ',' decimalNumber )* ')'
         {
            Match(input, 68, FOLLOW_68_in_enclosedDecimalNumberList3265);
            if (failed)
               return;
            PushFollow(FOLLOW_decimalNumber_in_enclosedDecimalNumberList3267);
            decimalNumber();
            EmanateFollowTokens(- 1, FOLLOW_decimalNumber_in_enclosedDecimalNumberList3267);

            followingStackPointer_--;
            if (failed)
               return;
            // Sql92Parser.g3:263:21: ( ',' decimalNumber )*
            bool more8 = true;
            do {
               int alt8 = 2;
               int LA8_1 = input.LA(1);
               EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {95}, true);

               if ((LA8_1 == 95)) {
                  alt8 = 1;
               }
               else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


               switch (alt8) {

                  case 1:
                     // Sql92Parser.g3:263:22: ',' decimalNumber
                     {
                        Match(input, 95, FOLLOW_95_in_enclosedDecimalNumberList3270);
                        if (failed)
                           return;
                        PushFollow(FOLLOW_decimalNumber_in_enclosedDecimalNumberList3272);
                        decimalNumber();
                        EmanateFollowTokens(- 1, FOLLOW_decimalNumber_in_enclosedDecimalNumberList3272);

                        followingStackPointer_--;
                        if (failed)
                           return;

                     }
                     break;

                  default:
                     more8 = false;
                     break;
               }
            } while (more8);

            // ')' is matched only after the loop stops on a token other than ',', so (10 2) fails
            // here at 2.
            Match(input, 69, FOLLOW_69_in_enclosedDecimalNumberList3276);
            if (failed)
               return;
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return;
   }
   // $ANTLR end "enclosedDecimalNumberList"

   // $ANTLR start "enclosedIdentifierList"
   // Sql92Parser.g3:266:1: enclosedIdentifierList : '(' Identifier ( ',' Identifier )* ')' ;
   public
    void enclosedIdentifierList() {
      // Parenthesised form of identifierList. An identifier is required right after '(', so () is
      // rejected at the first identifier Match.
      try {
         // Sql92Parser.g3:267:2: ( '(' Identifier ( ',' Identifier )* ')' )
         // Sql92Parser.g3:268:3: '(' Identifier ( ',' Identifier )* ')'
         {
            Match(input, 68, FOLLOW_68_in_enclosedIdentifierList3287);
            if (failed)
               return;
            Match(input, Identifier, FOLLOW_Identifier_in_enclosedIdentifierList3289);
            if (failed)
               return;
            // Sql92Parser.g3:268:18: ( ',' Identifier )*
            bool more9 = true;
            do {
               int alt9 = 2;
               int LA9_1 = input.LA(1);
               EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {95}, true);

               if ((LA9_1 == 95)) {
                  alt9 = 1;
               }
               else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


               switch (alt9) {

                  case 1:
                     // Sql92Parser.g3:268:19: ',' Identifier
                     {
                        Match(input, 95, FOLLOW_95_in_enclosedIdentifierList3292);
                        if (failed)
                           return;
                        Match(input, Identifier, FOLLOW_Identifier_in_enclosedIdentifierList3294);
                        if (failed)
                           return;

                     }
                     break;

                  default:
                     more9 = false;
                     break;
               }
            } while (more9);

            // The loop leaves the stopping token unconsumed, and this Match requires that token to
            // be ')'.
            Match(input, 69, FOLLOW_69_in_enclosedIdentifierList3298);
            if (failed)
               return;
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return;
   }
   // $ANTLR end "enclosedIdentifierList"

   // $ANTLR start "enclosedObjectNameList"
   // Sql92Parser.g3:270:1: enclosedObjectNameList : '(' oname= objectName ( ',' oname= objectName )* ')' ;
   public
    void enclosedObjectNameList() {
      // Parenthesised list of objectName entries, such as (a.b, c). oname receives each name's
      // text in turn.
      string oname = null;

      try {
         // Sql92Parser.g3:271:2: ( '(' oname= objectName ( ',' oname= objectName )* ')' )
         // Sql92Parser.g3:272:3: '(' oname= objectName ( ',' oname= objectName )* ')'
         {
            Match(input, 68, FOLLOW_68_in_enclosedObjectNameList3309);
            if (failed)
               return;
            PushFollow(FOLLOW_objectName_in_enclosedObjectNameList3315);
            oname = objectName();
            EmanateFollowTokens(- 1, FOLLOW_objectName_in_enclosedObjectNameList3315);

            followingStackPointer_--;
            if (failed)
               return;
            // Sql92Parser.g3:272:31: ( ',' oname= objectName )*
            bool more10 = true;
            do {
               int alt10 = 2;
               int LA10_1 = input.LA(1);
               EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {95}, true);

               if ((LA10_1 == 95)) {
                  alt10 = 1;
               }
               else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


               switch (alt10) {

                  case 1:
                     // Sql92Parser.g3:272:32: ',' oname= objectName
                     {
                        Match(input, 95, FOLLOW_95_in_enclosedObjectNameList3318);
                        if (failed)
                           return;
                        PushFollow(FOLLOW_objectName_in_enclosedObjectNameList3324);
                        oname = objectName();
                        EmanateFollowTokens(- 1, FOLLOW_objectName_in_enclosedObjectNameList3324);

                        followingStackPointer_--;
                        if (failed)
                           return;

                     }
                     break;

                  default:
                     more10 = false;
                     break;
               }
            } while (more10);

            // The closing ')' must come directly after the last objectName.
            Match(input, 69, FOLLOW_69_in_enclosedObjectNameList3328);
            if (failed)
               return;
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return;
   }
   // $ANTLR end "enclosedObjectNameList"

   // $ANTLR start "preColumnAlias"
   // Sql92Parser.g3:274:1: preColumnAlias returns [string result] : ( Identifier | stringLiteral ) '=' ;
   public
    string preColumnAlias() {
      // Parses an alias written before a column: a name followed by '=' (45). It returns the
      // name's text.
      string result = null;

      try {
         // Sql92Parser.g3:274:39: ( ( Identifier | stringLiteral ) '=' )
         // Sql92Parser.g3:275:3: ( Identifier | stringLiteral ) '='
         {
            int alt11 = 2;
            int LA11_1 = input.LA(1);
            // The tokens offered here are 6, HexadecimalNumber, NationalString and Identifier.
            EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {6, HexadecimalNumber, NationalString, Identifier}, true);

            // The identifier branch is tested first, using MetaIdentifier with a token set as its
            // second argument. A token that passes this test is taken as an identifier even if it
            // would also pass the string-literal test below.
            if ((LA11_1 == MetaIdentifier(1, new int[] {6, HexadecimalNumber, NationalString}))) {
               alt11 = 1;
            }
            else if (LA11_1 == 6 || LA11_1 == 15 || LA11_1 == NationalString) {
               // Token types 6, 15 and NationalString lead to the stringLiteral rule.
               alt11 = 2;
            }

            else {
               // Decision 69, state 0: the token can start neither an identifier nor a string
               // literal.
               NoViableAltException nvae = new NoViableAltException("", 69, 0, input);
               ConfirmLookAheadTokens(- 1, false);
               ProcessSyntaxError(nvae);

               return result;
            }

            switch (alt11) {

               case 1:
                  // Sql92Parser.g3:276:4: Identifier
                  {
                     Match(input, Identifier, FOLLOW_Identifier_in_preColumnAlias3346);
                     if (failed)
                        return result;

                  }
                  break;
               case 2:
                  // Sql92Parser.g3:277:4: stringLiteral
                  {
                     PushFollow(FOLLOW_stringLiteral_in_preColumnAlias3350);
                     stringLiteral();
                     EmanateFollowTokens(- 1, FOLLOW_stringLiteral_in_preColumnAlias3350);

                     followingStackPointer_--;
                     if (failed)
                        return result;

                  }
                  break;

            }
            if (backtracking == 0) {

               // TT(-1) is taken after the name and before '=' is matched, so the result comes
               // from the name and never from the '='.
               result = TT(- 1);
            }
            // If '=' is missing at top level, result already holds the name's text, and the catch
            // block does not clear it.
            Match(input, 45, FOLLOW_45_in_preColumnAlias3355);
            if (failed)
               return result;
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return result;
   }
   // $ANTLR end "preColumnAlias"

   // $ANTLR start "postColumnAlias"
   // Sql92Parser.g3:280:1: postColumnAlias returns [string result] : ( 'as' )? ( Identifier | stringLiteral ) ;
   public
    string postColumnAlias() {
      // Parses an alias written after a column: an optional 'as' (100), then an Identifier or a
      // stringLiteral. It returns the text of the name.
      string result = null;

      try {
         // Sql92Parser.g3:280:41: ( ( 'as' )? ( Identifier | stringLiteral ) )
         // Sql92Parser.g3:281:3: ( 'as' )? ( Identifier | stringLiteral )
         {
            // Sql92Parser.g3:281:3: ( 'as' )?
            int alt12 = 2;
            int LA12_1 = input.LA(1);
            EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {100}, true);

            // Without 'as', the mode-dependent ConfirmLookAheadTokens call runs and parsing goes
            // straight to the name, so both AS total and total are accepted.
            if ((LA12_1 == 100)) {
               alt12 = 1;
            }
            else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


            switch (alt12) {

               case 1:
                  // Sql92Parser.g3:281:3: 'as'
                  {
                     Match(input, 100, FOLLOW_100_in_postColumnAlias3376);
                     if (failed)
                        return result;

                  }
                  break;

            }
            int alt13 = 2;
            int LA13_1 = input.LA(1);
            EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {6, HexadecimalNumber, NationalString, Identifier}, true);

            // The name test works like the one in preColumnAlias, but its errors are reported as
            // decision 71.
            if ((LA13_1 == MetaIdentifier(1, new int[] {6, HexadecimalNumber, NationalString}))) {
               alt13 = 1;
            }
            else if (LA13_1 == 6 || LA13_1 == 15 || LA13_1 == NationalString) {
               alt13 = 2;
            }

            else {
               NoViableAltException nvae = new NoViableAltException("", 71, 0, input);
               ConfirmLookAheadTokens(- 1, false);
               ProcessSyntaxError(nvae);

               return result;
            }

            switch (alt13) {

               case 1:
                  // Sql92Parser.g3:281:9: Identifier
                  {
                     Match(input, Identifier, FOLLOW_Identifier_in_postColumnAlias3380);
                     if (failed)
                        return result;

                  }
                  break;
               case 2:
                  // Sql92Parser.g3:281:22: stringLiteral
                  {
                     PushFollow(FOLLOW_stringLiteral_in_postColumnAlias3384);
                     stringLiteral();
                     EmanateFollowTokens(- 1, FOLLOW_stringLiteral_in_postColumnAlias3384);

                     followingStackPointer_--;
                     if (failed)
                        return result;

                  }
                  break;

            }
            if (backtracking == 0) {

               // TT(-1) is read after the name has been consumed, so for AS total the result comes
               // from total and not from the keyword.
               result = TT(- 1);
            }
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return result;
   }
   // $ANTLR end "postColumnAlias"

   // $ANTLR start "dmlAlias"
   // Sql92Parser.g3:284:1: dmlAlias returns [string result] : ( 'as' )? t= Identifier ;
   public
    string dmlAlias() {
      // Alias for a statement's object: an optional 'as', then an Identifier only. Unlike
      // postColumnAlias, it rejects string literals.
      string result = null;

      IToken t = null;

      try {
         // Sql92Parser.g3:284:33: ( ( 'as' )? t= Identifier )
         // Sql92Parser.g3:286:3: ( 'as' )? t= Identifier
         {
            // Sql92Parser.g3:286:3: ( 'as' )?
            int alt14 = 2;
            int LA14_1 = input.LA(1);
            EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {100}, true);

            if ((LA14_1 == 100)) {
               alt14 = 1;
            }
            else if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(- 1, true);


            switch (alt14) {

               case 1:
                  // Sql92Parser.g3:286:3: 'as'
                  {
                     Match(input, 100, FOLLOW_100_in_dmlAlias3406);
                     if (failed)
                        return result;

                  }
                  break;

            }
            // t is captured with LT(1) before Match consumes the token, so TT(t) reads that token
            // directly instead of a relative position.
            t = input.LT(1);
            Match(input, Identifier, FOLLOW_Identifier_in_dmlAlias3413);
            if (failed)
               return result;
            if (backtracking == 0) {

               result = TT(t);
            }
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return result;
   }
   // $ANTLR end "dmlAlias"

   // $ANTLR start "unsignedNumber"
   // Sql92Parser.g3:289:1: unsignedNumber returns [string result] : ( decimalNumber | HexadecimalNumber ) ;
   public
    string unsignedNumber() {
      // Returns the text of a decimal or hexadecimal number token. No sign is accepted here.
      string result = null;

      try {
         // Sql92Parser.g3:289:41: ( ( decimalNumber | HexadecimalNumber ) )
         // Sql92Parser.g3:290:3: ( decimalNumber | HexadecimalNumber )
         {
            int alt15 = 2;
            int LA15_1 = input.LA(1);
            EmanateFollowTokens(- 1, suppressEmanateTokens ? null : new int[] {DecimalNumber, IntegerDecimalNumber, HexadecimalNumber}, true);

            // DecimalNumber and IntegerDecimalNumber go through the decimalNumber rule, and
            // HexadecimalNumber is matched directly. Any other token, such as an identifier, is
            // reported as decision 73, state 0.
            if ((LA15_1 == DecimalNumber || LA15_1 == IntegerDecimalNumber)) {
               alt15 = 1;
            }
            else if ((LA15_1 == HexadecimalNumber)) {
               alt15 = 2;
            }

            else {
               NoViableAltException nvae = new NoViableAltException("", 73, 0, input);
               ConfirmLookAheadTokens(- 1, false);
               ProcessSyntaxError(nvae);

               return result;
            }

            switch (alt15) {

               case 1:
                  // Sql92Parser.g3:290:4: decimalNumber
                  {
                     PushFollow(FOLLOW_decimalNumber_in_unsignedNumber3434);
                     decimalNumber();
                     EmanateFollowTokens(- 1, FOLLOW_decimalNumber_in_unsignedNumber3434);

                     followingStackPointer_--;
                     if (failed)
                        return result;

                  }
                  break;
               case 2:
                  // Sql92Parser.g3:291:4: HexadecimalNumber
                  {
                     Match(input, HexadecimalNumber, FOLLOW_HexadecimalNumber_in_unsignedNumber3438);
                     if (failed)
                        return result;

                  }
                  break;

            }
            if (backtracking == 0) {

               // Both branches end with the number consumed, so a single TT(-1) read gives the
               // result for either kind.
               result = TT(- 1);
            }
         }
      } catch (RecognitionException re) {
         ReportError(re);
         Recover(input, re);
      } finally {

         if (backtracking == 0 && this.recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
            synpredHelper.Clear(backtracking);
      }
      return result;
   }
   // $ANTLR end "unsignedNumber"
}
