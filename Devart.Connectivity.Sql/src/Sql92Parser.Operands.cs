/*
 * Recursive-descent rules of the SQL-92 parser that read operands and their parts: bracketed
 * strings, queries and expressions, function calls, unary operations, constants, server variables,
 * parameters, dotted object references, member chains and argument lists. Each rule picks an
 * alternative from the next token, calls each sub-rule between PushFollow and
 * followingStackPointer_-- so the follow stack stays balanced, and returns at once when the shared
 * failed flag is set. Tree nodes are built through Do with a ParserAction, and every such call is
 * guarded by backtracking == 0 so speculative parses build nothing. When no alternative fits, the
 * error goes to ProcessSyntaxError and the rule returns. A thrown RecognitionException is reported
 * and recovered from instead. Each finally block clears synpredHelper, but only outside
 * backtracking and in AntlRecover mode.
 */
using Antlr.Runtime;
using Devart.Connectivity.Sql.Internal.Parser;

	public partial class Sql92Parser : global::Devart.Connectivity.Sql.Internal.Parser.SqlParser {
		#region operand
		/// <summary>
		/// Reads one operand: either a unary operation, a common operand, or a bracketed
		/// expression. The node from the last two is handed on with SetOperand.
		/// </summary>
		public void operand() // throws RecognitionException [1]
		{   
			// Stays null on the unary path, because unaryOperation builds its own node through Do.
			// The null is what keeps SetOperand from running for that path.
			global::Devart.Connectivity.Sql.Expressions.SqlNode operandValue = null;

			
			try 
			{
				int alt3 = 3;
				// Passes on every token that may start an operand, or null when
				// suppressEmanateTokens is set. The true flag and the -1 position are the same in
				// every rule here.
				EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }), true);
				// CheckIdentifier looks at lookahead 1 against the listed tokens, with Identifier
				// given on its own. Tokens 41–44 and 70 select a unary operation, 68 (the '('
				// token matched by the bracketed rules) selects a bracketed expression, and the
				// other listed values select operandCommon.
				switch (CheckIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, new int[] { Identifier }))
				{
				case 41:
				case 42:
				case 43:
				case 44:
				case 70:
					{
						alt3 = 1;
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
				case 34:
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
					{
						alt3 = 2;
					}
				break;
				case 68:
					{
						alt3 = 3;
					}
				break;

				// Nothing fits the next token: the lookahead is confirmed and the error processed,
				// and the method returns without calling SetOperand.
				default:
					NoViableAltException nvae = new NoViableAltException("", LabelEnd, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae);
					return ;
				}

				switch (alt3) 
				{
				case 1 :
					// Server\\Sql92\\Sql92Grammar.g:61:6: unaryOperation
					{
						// Every sub-rule call uses the same steps: push its follow set, call it,
						// pass the same set on, pop the follow stack, then stop if failed was set.
						// Leaving out the pop would leave the follow stack one entry too deep for
						// the rules that come after.
						PushFollow(FOLLOW_unaryOperation_in_operand1469);
						unaryOperation();
						EmanateFollowTokens(-1, FOLLOW_unaryOperation_in_operand1469);
						followingStackPointer_--;
						if (failed) return ;

				
					}
					break;
				case 2 :
					// Server\\Sql92\\Sql92Grammar.g:62:6: operandCommon
					{
						PushFollow(FOLLOW_operandCommon_in_operand1476);
						operandValue = operandCommon();
						EmanateFollowTokens(-1, FOLLOW_operandCommon_in_operand1476);
						followingStackPointer_--;
						if (failed) return ;

					
		
					}
					break;
				case 3 :
					// Server\\Sql92\\Sql92Grammar.g:63:6: enclosedExpression
					{
						PushFollow(FOLLOW_enclosedExpression_in_operand1483);
						operandValue = enclosedExpression();
						EmanateFollowTokens(-1, FOLLOW_enclosedExpression_in_operand1483);
						followingStackPointer_--;
						if (failed) return ;

					
		
					}
					break;
				}



				// SetOperand runs only on a real parse with a node in hand. A failed operandCommon
				// or enclosedExpression returns null and is skipped.
				if (backtracking == 0) {
					if (operandValue != null)
					{
						Do(ParserAction.SetOperand, operandValue);
					}

				}
			} 
			catch (RecognitionException re) 
			{
				// ReportError records the problem and Recover moves the input on so that parsing
				// can go on. operandValue is then never passed on.
				ReportError(re);
				Recover(input,re);
			}
			finally 
			{
				// The clear happens only at the outermost level, so speculative state built up
				// during backtracking is not dropped while a prediction is still running.
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion

		#region enclosedString
		/// <summary>
		/// Matches '(' then a string literal then ')' and builds no node. The result of
		/// stringLiteral is not kept, so this rule only checks shape and moves the input on.
		/// </summary>
		public void enclosedString() // throws RecognitionException [1]
		{   
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:65:3: ( '(' stringLiteral ')' )
				// Server\\Sql92\\Sql92Grammar.g:66:6: '(' stringLiteral ')'
				{
					Match(input,68,FOLLOW_68_in_enclosedString1494); if (failed) return ;
					PushFollow(FOLLOW_stringLiteral_in_enclosedString1496);
					stringLiteral();
					EmanateFollowTokens(-1, FOLLOW_stringLiteral_in_enclosedString1496);
					followingStackPointer_--;
					if (failed) return ;
					Match(input,69,FOLLOW_69_in_enclosedString1498); if (failed) return ;

				}

			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
			}
			finally 
			{
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion

		#region enclosedQuery
		/// <summary>
		/// Reads a bracketed select statement and returns the node that Do gives back for
		/// SetScoped. For "(SELECT a FROM t)", selectStatement's node is handed to SetScoped. The
		/// return value is null if either bracket or the select fails to match, or while
		/// backtracking.
		/// </summary>
		public Devart.Connectivity.Sql.Expressions.SqlNode enclosedQuery() // throws RecognitionException [1]
		{   
			Devart.Connectivity.Sql.Expressions.SqlNode result = null;

			Devart.Connectivity.Sql.Expressions.SqlNode query2 = null;
			 
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:69:3: ( '(' query= selectStatement ')' {...})
				// Server\\Sql92\\Sql92Grammar.g:71:6: '(' query= selectStatement ')'
				{
					// The opening '(' must be the next token; on a mismatch failed is set and null
					// comes back before selectStatement is tried.
					Match(input,68,FOLLOW_68_in_enclosedQuery1524); if (failed) return result;
					PushFollow(FOLLOW_selectStatement_in_enclosedQuery1530);
					query2 = selectStatement();
					EmanateFollowTokens(-1, FOLLOW_selectStatement_in_enclosedQuery1530);
					followingStackPointer_--;
					if (failed) return result;
					// The closing ')' is checked before SetScoped runs, so an unclosed subquery
					// never gets a scoped node.
					Match(input,69,FOLLOW_69_in_enclosedQuery1532); if (failed) return result;
					if (backtracking == 0) {
						result = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(ParserAction.SetScoped, query2);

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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return result;
		}
		#endregion

		#region enclosedExpressionBase
		/// <summary>
		/// Same as enclosedExpression but parses expressionBase between the brackets. The returned
		/// node is whatever CloseExpression yields for the "nested" expression opened on entry.
		/// </summary>
		public Devart.Connectivity.Sql.Expressions.SqlNode enclosedExpressionBase() // throws RecognitionException [1]
		{   
			Devart.Connectivity.Sql.Expressions.SqlNode result = null;

			 
			// Runs before the try and without checking backtracking, so the "nested" expression is
			// opened on every call. It is closed only in the success path further down.
			Do(ParserAction.StartExpression, "nested");
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:76:3: ( '(' expressionBase ')' )
				// Server\\Sql92\\Sql92Grammar.g:77:6: '(' expressionBase ')'
				{
					Match(input,68,FOLLOW_68_in_enclosedExpressionBase1580); if (failed) return result;
					PushFollow(FOLLOW_expressionBase_in_enclosedExpressionBase1582);
					expressionBase();
					EmanateFollowTokens(-1, FOLLOW_expressionBase_in_enclosedExpressionBase1582);
					followingStackPointer_--;
					if (failed) return result;
					Match(input,69,FOLLOW_69_in_enclosedExpressionBase1584); if (failed) return result;
					if (backtracking == 0) {
						// The "nested" tag must match the one passed to StartExpression. The node
						// that comes back is this rule's result.
						result = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(ParserAction.CloseExpression, "nested");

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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return result;
		}
		#endregion

		#region enclosedExpression
		/// <summary>
		/// Opens a "nested" expression, reads '(' expression ')' and closes it to get the result
		/// node. For "(a + 1)" the inner expression is read between StartExpression and
		/// CloseExpression, so its parts end up in the nested expression. A bracket mismatch or
		/// failure returns null without CloseExpression.
		/// </summary>
		public Devart.Connectivity.Sql.Expressions.SqlNode enclosedExpression() // throws RecognitionException [1]
		{   
			Devart.Connectivity.Sql.Expressions.SqlNode result = null;

			 
			Do(ParserAction.StartExpression, "nested");
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:82:3: ( '(' expression ')' )
				// Server\\Sql92\\Sql92Grammar.g:83:6: '(' expression ')'
				{
					Match(input,68,FOLLOW_68_in_enclosedExpression1632); if (failed) return result;
					PushFollow(FOLLOW_expression_in_enclosedExpression1634);
					expression();
					EmanateFollowTokens(-1, FOLLOW_expression_in_enclosedExpression1634);
					followingStackPointer_--;
					if (failed) return result;
					Match(input,69,FOLLOW_69_in_enclosedExpression1636); if (failed) return result;
					if (backtracking == 0) {
						// Reached only after the closing ')' is matched and outside backtracking.
						result = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(ParserAction.CloseExpression, "nested");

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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return result;
		}
		#endregion

		#region functionCall
		/// <summary>
		/// Picks one of four function forms from the next token and returns that sub-rule's node
		/// unchanged.
		/// </summary>
		public Devart.Connectivity.Sql.Expressions.SqlNode functionCall() // throws RecognitionException [1]
		{   
			Devart.Connectivity.Sql.Expressions.SqlNode result = null;

			Devart.Connectivity.Sql.Expressions.SqlNode function3 = null;
			 
			try 
			{
				int alt4 = 4;
				EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { Identifier, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }), true);
				// Tokens 80–92 lead to aggregateFunctions, 75 to caseOperation and 171 to
				// castOperation. A value of 34 from CheckIdentifier leads to coreFunctions.
				switch (CheckIdentifier(1, new int[] { 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }, new int[] { Identifier }))
				{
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
					{
						alt4 = 1;
					}
				break;
				case 75:
					{
						alt4 = 2;
					}
				break;
				case 171:
					{
						alt4 = 3;
					}
				break;
				case 34:
					{
						alt4 = 4;
					}
				break;

				// When no form fits, result is still null and is returned after the error is
				// processed.
				default:
					NoViableAltException nvae = new NoViableAltException("", UserVariable, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae);
					return result;
				}

				switch (alt4) 
				{
				case 1 :
					// Server\\Sql92\\Sql92Grammar.g:90:6: function= aggregateFunctions
					{
						PushFollow(FOLLOW_aggregateFunctions_in_functionCall1667);
						function3 = aggregateFunctions();
						EmanateFollowTokens(-1, FOLLOW_aggregateFunctions_in_functionCall1667);
						followingStackPointer_--;
						if (failed) return result;

				
					}
					break;
				case 2 :
					// Server\\Sql92\\Sql92Grammar.g:91:6: function= caseOperation
					{
						PushFollow(FOLLOW_caseOperation_in_functionCall1676);
						function3 = caseOperation();
						EmanateFollowTokens(-1, FOLLOW_caseOperation_in_functionCall1676);
						followingStackPointer_--;
						if (failed) return result;

				
					}
					break;
				case 3 :
					// Server\\Sql92\\Sql92Grammar.g:92:6: function= castOperation
					{
						PushFollow(FOLLOW_castOperation_in_functionCall1692);
						function3 = castOperation();
						EmanateFollowTokens(-1, FOLLOW_castOperation_in_functionCall1692);
						followingStackPointer_--;
						if (failed) return result;

				
					}
					break;
				case 4 :
					// Server\\Sql92\\Sql92Grammar.g:93:6: function= coreFunctions
					{
						PushFollow(FOLLOW_coreFunctions_in_functionCall1714);
						function3 = coreFunctions();
						EmanateFollowTokens(-1, FOLLOW_coreFunctions_in_functionCall1714);
						followingStackPointer_--;
						if (failed) return result;

				
					}
					break;
				}


				if (backtracking == 0) {
					// The node is copied into result only outside backtracking. A speculative call
					// therefore always returns null.
					result = function3;

				}
			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
			}
			finally 
			{
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return result;
		}
		#endregion

		#region unaryOperationBase
		/// <summary>
		/// Reads an operator with unaryOperatorBase, opens a Unary expression with it, then reads
		/// an operand with operandBase.
		/// </summary>
		public void unaryOperationBase() // throws RecognitionException [1]
		{   
			string unaryOperator4 = null;

			 
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:98:3: (unaryOperator= unaryOperatorBase operandBase )
				// Server\\Sql92\\Sql92Grammar.g:99:6: unaryOperator= unaryOperatorBase operandBase
				{
					PushFollow(FOLLOW_unaryOperatorBase_in_unaryOperationBase1727);
					unaryOperator4 = unaryOperatorBase();
					EmanateFollowTokens(-1, FOLLOW_unaryOperatorBase_in_unaryOperationBase1727);
					followingStackPointer_--;
					if (failed) return ;
					// The Unary expression is created before operandBase runs, so the operand's
					// own actions come after the unary node exists. Swapping the two steps would
					// run the operand's actions before there is a unary node.
					if ( backtracking == 0 )
					{
						Do(ParserAction.CreateExpression, Devart.Connectivity.Sql.Expressions.SqlNodeType.Unary, unaryOperator4);

					}
					PushFollow(FOLLOW_operandBase_in_unaryOperationBase1731);
					operandBase();
					EmanateFollowTokens(-1, FOLLOW_operandBase_in_unaryOperationBase1731);
					followingStackPointer_--;
					if (failed) return ;

				}

			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
			}
			finally 
			{
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion

		#region unaryOperation
		/// <summary>
		/// Handles the two prefix forms an operand can take. Tokens 41–44 start an operator
		/// followed by an operand, and token 70 is followed by a bracketed query.
		/// </summary>
		public void unaryOperation() // throws RecognitionException [1]
		{   
			string unaryOperator5 = null;

			 
			try 
			{
				int alt5 = 2;
				int LA5_0 = input.LA(1);
				EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { 41, 42, 43, 44, 70 }), true);
				// Tokens 41–44 are tested as one range, so this check relies on those four token
				// types having consecutive numbers.
				if ( ((LA5_0 >= 41 && LA5_0 <= 44)) )
				{
					alt5 = 1;
				}
				else if ( (LA5_0 == 70) )
				{
					alt5 = 2;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", UserVariableId, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae);
					return ;
				}
				switch (alt5) 
				{
				case 1 :
					// Server\\Sql92\\Sql92Grammar.g:105:6: unaryOperator= unaryOperator operand
					{
						PushFollow(FOLLOW_unaryOperator_in_unaryOperation1744);
						unaryOperator5 = unaryOperator();
						EmanateFollowTokens(-1, FOLLOW_unaryOperator_in_unaryOperation1744);
						followingStackPointer_--;
						if (failed) return ;
						if ( backtracking == 0 )
						{
							// As in unaryOperationBase, the Unary node is created before the
							// operand is read. Calling operand again lets operators stack: for two
							// prefix operators the inner unaryOperation runs inside the outer
							// one's operand.
							Do(ParserAction.CreateExpression, Devart.Connectivity.Sql.Expressions.SqlNodeType.Unary, unaryOperator5);

						}
						PushFollow(FOLLOW_operand_in_unaryOperation1748);
						operand();
						EmanateFollowTokens(-1, FOLLOW_operand_in_unaryOperation1748);
						followingStackPointer_--;
						if (failed) return ;

					}
					break;
				case 2 :
					{
						// Token 70 is matched and then enclosedQuery runs. The query node it
						// returns is dropped here and no Unary node is created on this path.
						Match(input,70,FOLLOW_70_in_unaryOperation1753); if (failed) return ;
						PushFollow(FOLLOW_enclosedQuery_in_unaryOperation1755);
						enclosedQuery();
						EmanateFollowTokens(-1, FOLLOW_enclosedQuery_in_unaryOperation1755);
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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion

		#region expressionAtom
		/// <summary>
		/// Turns a constant, a server variable, a parameter or a column reference into a node.
		/// Constants and server variables both become Constant nodes made from a string. Parameter
		/// and column references come back as nodes from objectRefOrFunCall.
		/// </summary>
		public Devart.Connectivity.Sql.Expressions.SqlNode expressionAtom() // throws RecognitionException [1]
		{   
			Devart.Connectivity.Sql.Expressions.SqlNode result = null;

			string constantValue6 = null;
			Devart.Connectivity.Sql.Expressions.SqlNode columnSource7 = null;


			try 
			{
				int alt6 = 3;
				EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 62, 66, 67 }), true);
				// The values in the first group select constantValues, the second group selects
				// objectRefOrFunCall, and 33 selects the ServerVariable match.
				switch (CheckIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 62, 66, 67 }, new int[] { Identifier }))
				{
				case 6:
				case 12:
				case 14:
				case 15:
				case 16:
				case 17:
				case 62:
				case 66:
				case 67:
					{
						alt6 = 1;
					}
				break;
				case 27:
				case 30:
				case 34:
					{
						alt6 = 2;
					}
				break;
				case 33:
					{
						alt6 = 3;
					}
				break;

				default:
					NoViableAltException nvae = new NoViableAltException("", UserVariableLiteral, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae);
					return result;
				}

				switch (alt6) 
				{
				case 1 :
					// Server\\Sql92\\Sql92Grammar.g:111:6: constantValue= constantValues
					{
						PushFollow(FOLLOW_constantValues_in_expressionAtom1784);
						constantValue6 = constantValues();
						EmanateFollowTokens(-1, FOLLOW_constantValues_in_expressionAtom1784);
						followingStackPointer_--;
						if (failed) return result;

					}
					break;
				case 2 :
					// Server\\Sql92\\Sql92Grammar.g:112:6: columnSource= objectRefOrFunCall
					{
						PushFollow(FOLLOW_objectRefOrFunCall_in_expressionAtom1793);
						columnSource7 = objectRefOrFunCall();
						EmanateFollowTokens(-1, FOLLOW_objectRefOrFunCall_in_expressionAtom1793);
						followingStackPointer_--;
						if (failed) return result;

					}
					break;
				case 3 :
					// Server\\Sql92\\Sql92Grammar.g:113:6: ServerVariable
					{
						Match(input,ServerVariable,FOLLOW_ServerVariable_in_expressionAtom1798); if (failed) return result;
						if ( backtracking == 0 )
						{
							// Read after the Match so that TT sees the ServerVariable token just
							// consumed. Its value then follows the same path as a constant.
							constantValue6 = TT(-1);

						}

					}
					break;

				}


				if (backtracking == 0) {
					// A string means a constant or server variable path, and it is wrapped in a
					// Constant node here. On the objectRefOrFunCall path the string is null and
					// that node is used as is.
					if (constantValue6 != null)
					{
						columnSource7 = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(ParserAction.CreateExpression, Devart.Connectivity.Sql.Expressions.SqlNodeType.Constant, constantValue6);
					}
					// If constantValues returned null, both values are null and so is the result.
					result = columnSource7;

				}
			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
			}
			finally 
			{
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return result;
		}
		#endregion

		#region objectRefOrFunCall
		/// <summary>
		/// Despite its name, it reads either a single Parameter or UserVariable token, or an
		/// objectRef. It returns a Parameter node built from the token text or a Column node built
		/// from the ObjectRef.
		/// </summary>
		public Devart.Connectivity.Sql.Expressions.SqlNode objectRefOrFunCall() // throws RecognitionException [1]
		{   
			Devart.Connectivity.Sql.Expressions.SqlNode result = null;

			Antlr.Runtime.IToken parameterName = null;
			Devart.Connectivity.Sql.Internal.Parser.ObjectRef objRef8 = null;

			try 
			{
				int alt8 = 2;
				int LA8_0 = input.LA(1);
				EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { Parameter, UserVariable, Identifier }), true);
				// Parameter and UserVariable are tested first. MetaIdentifier is then asked for
				// lookahead 1 with those two tokens passed in, and a match selects the objectRef
				// path.
				if ( (LA8_0 == Parameter || LA8_0 == UserVariable) )
				{
					alt8 = 1;
				}
				else if ( (LA8_0 == MetaIdentifier(1, new int[] { Parameter, UserVariable })) )
				{
					alt8 = 2;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", Identifier, 0, input);
					ConfirmLookAheadTokens(-1, false);
					ProcessSyntaxError(nvae);
					return result;
				}
				switch (alt8) 
				{
				case 1 :
					// Server\\Sql92\\Sql92Grammar.g:118:6: parameterName= ( UserVariable | Parameter )
					{
						int alt7 = 2;
						int LA7_0 = input.LA(1);
						EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { Parameter, UserVariable }), true);
						if ( (LA7_0 == UserVariable) )
						{
							alt7 = 1;
						}
						else if ( (LA7_0 == Parameter) )
						{
							alt7 = 2;
						}
						else 
						{
							// Only reachable if the token changed between the two checks. It
							// follows the usual no-match path.
							NoViableAltException nvae = new NoViableAltException("", ServerVariable, 0, input);
							ConfirmLookAheadTokens(-1, false);
							ProcessSyntaxError(nvae);
							return result;
						}
						switch (alt7) 
						{
						case 1 :
							// Server\\Sql92\\Sql92Grammar.g:118:21: UserVariable
							{
								// The token is taken with LT(1) before Match consumes it, so its
								// text is still there when the Parameter node is built.
								parameterName = input.LT(1);
								Match(input,UserVariable,FOLLOW_UserVariable_in_objectRefOrFunCall1828); if (failed) return result;

							}
							break;
						case 2 :
							// Server\\Sql92\\Sql92Grammar.g:118:36: Parameter
							{
								parameterName = input.LT(1);
								Match(input,Parameter,FOLLOW_Parameter_in_objectRefOrFunCall1836); if (failed) return result;

							}
							break;

						}

					}
					break;
				case 2 :
					// Server\\Sql92\\Sql92Grammar.g:119:6: objRef= objectRef
					{
						PushFollow(FOLLOW_objectRef_in_objectRefOrFunCall1849);
						objRef8 = objectRef();
						EmanateFollowTokens(-1, FOLLOW_objectRef_in_objectRefOrFunCall1849);
						followingStackPointer_--;
						if (failed) return result;

					}
					break;

				}

				if (backtracking == 0) {
					// Only one of objRef8 and parameterName is ever set, because the two
					// alternatives are exclusive. The Column check coming first decides nothing in
					// practice.
					if (objRef8 != null)
					{
						result = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(ParserAction.CreateExpression, Devart.Connectivity.Sql.Expressions.SqlNodeType.Column, objRef8);
					} 
					else if (parameterName != null)
					{
						// UserVariable tokens also become Parameter nodes; the text is used as
						// read, including any leading marker the token carries.
						result = Do<Devart.Connectivity.Sql.Expressions.SqlNode>(ParserAction.CreateExpression, Devart.Connectivity.Sql.Expressions.SqlNodeType.Parameter, parameterName.Text);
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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return result;
		}
		#endregion

		#region objectRef
		/// <summary>
		/// Reads one Identifier, or two joined by '.', and collects their texts in order in an
		/// ObjectRef. For "t.c" the ObjectRef holds "t" then "c". For a lone "c" it holds only "c".
		/// </summary>
		internal Devart.Connectivity.Sql.Internal.Parser.ObjectRef objectRef() // throws RecognitionException [1]
		{   
			Devart.Connectivity.Sql.Internal.Parser.ObjectRef result = null;

			Antlr.Runtime.IToken tableName = null;
			Antlr.Runtime.IToken objectName = null;

			try 
			{
				// tableName= Identifier ( '.' objectName= Identifier )?
				{
					tableName = input.LT(1);
					Match(input,Identifier,FOLLOW_Identifier_in_objectRef1879); if (failed) return result;
					int alt9 = 2;
					int LA9_0 = input.LA(1);
					EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { 71 }), true);
					// Token 71 is the '.' of the dotted form. Any other token ends the reference
					// after one name.
					if ( (LA9_0 == 71) )
					{
						alt9 = 1;
					}
					else 
					{
						// Skipping the optional part confirms the lookahead only in AntlRecover
						// mode; otherwise nothing is done.
						if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
					}

					switch (alt9) 
					{
					case 1 :
						// '.' objectName= Identifier
						{
							Match(input,71,FOLLOW_71_in_objectRef1882); if (failed) return result;
							objectName = input.LT(1);
							Match(input,Identifier,FOLLOW_Identifier_in_objectRef1886); if (failed) return result;

						}
						break;

					}


					// The ObjectRef is built only outside backtracking, so speculative calls
					// return null. Null names are skipped, so a failed second part never adds an
					// empty entry.
					if ( backtracking == 0 ) 
					{
						result = new Devart.Connectivity.Sql.Internal.Parser.ObjectRef();
						if (tableName != null)
						{
							result.Add(tableName.Text);
						}
						if (objectName != null)
						{
							result.Add(objectName.Text);
						}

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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return result;
		}
		#endregion

		#region member
		/// <summary>
		/// Reads '.' then a simpleMember. Together with simpleMember this reads chains such as
		/// ".f(1).g" one link per call, and builds no nodes.
		/// </summary>
		public void member() // throws RecognitionException [1]
		{   
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:144:3: ( '.' simpleMember )
				// Server\\Sql92\\Sql92Grammar.g:145:6: '.' simpleMember
				{
					Match(input,71,FOLLOW_71_in_member1899); if (failed) return ;
					PushFollow(FOLLOW_simpleMember_in_member1901);
					simpleMember();
					EmanateFollowTokens(-1, FOLLOW_simpleMember_in_member1901);
					followingStackPointer_--;
					if (failed) return ;

				}

			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
			}
			finally 
			{
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion

		#region simpleMemberBase
		/// <summary>
		/// Reads an Identifier, then an optional bracketed argument list. Whether the list is there
		/// is decided by dfa36 rather than by checking for a single '(' token.
		/// </summary>
		public void simpleMemberBase() // throws RecognitionException [1]
		{   
			
			try 
			{
				// Identifier ( enclosedArgumentList )?
				{
					Match(input,Identifier,FOLLOW_Identifier_in_simpleMemberBase1912); if (failed) return ;
					int alt10 = 2;
					// alt10 starts at 2, so unless Predict returns 1 the identifier stands alone
					// and no argument list is read.
					alt10 = dfa36.Predict(input);
					switch (alt10) 
					{
					case 1 :
						// Server\\Sql92\\Sql92Grammar.g:150:43: argumentList= enclosedArgumentList
						{
							PushFollow(FOLLOW_enclosedArgumentList_in_simpleMemberBase1914);
							enclosedArgumentList();
							EmanateFollowTokens(-1, FOLLOW_enclosedArgumentList_in_simpleMemberBase1914);
							followingStackPointer_--;
							if (failed) return ;

						}
						break;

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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion

		#region simpleMember
		/// <summary>
		/// Reads one simpleMemberBase and, if '.' follows, a member, which comes back here. For
		/// "x.f(1).g" the chain is x, then f(1), then g, one level deeper each time.
		/// </summary>
		public void simpleMember() // throws RecognitionException [1]
		{   
			
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:155:3: ( simpleMemberBase ( member )? )
				// Server\\Sql92\\Sql92Grammar.g:156:6: simpleMemberBase ( member )?
				{
					PushFollow(FOLLOW_simpleMemberBase_in_simpleMember1926);
					simpleMemberBase();
					EmanateFollowTokens(-1, FOLLOW_simpleMemberBase_in_simpleMember1926);
					followingStackPointer_--;
					if (failed) return ;
					int alt11 = 2;
					int LA11_0 = input.LA(1);
					EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { 71 }), true);
					// Only token 71 ('.') continues the chain; any other token ends it after the
					// current link.
					if ( (LA11_0 == 71) )
					{
						alt11 = 1;
					}
					else 
					{
						if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
					}

					switch (alt11) 
					{
					case 1 :
						// Server\\Sql92\\Sql92Grammar.g:156:23: member
						{
							PushFollow(FOLLOW_member_in_simpleMember1928);
							member();
							EmanateFollowTokens(-1, FOLLOW_member_in_simpleMember1928);
							followingStackPointer_--;
							if (failed) return ;

						}
						break;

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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion

		#region tableSourceMember
		/// <summary>
		/// Reads '.' and a simpleMemberBase, then calls itself again while the next token is '.'.
		/// For ".s.t" that means two calls, one per dot, and no nodes are built.
		/// </summary>
		public void tableSourceMember() // throws RecognitionException [1]
		{   
			
			
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:161:3: ( '.' simpleMemberBase ( tableSourceMember )? )
				// Server\\Sql92\\Sql92Grammar.g:162:6: '.' simpleMemberBase ( tableSourceMember )?
				{
					Match(input,71,FOLLOW_71_in_tableSourceMember1940); if (failed) return ;
					PushFollow(FOLLOW_simpleMemberBase_in_tableSourceMember1942);
					simpleMemberBase();
					EmanateFollowTokens(-1, FOLLOW_simpleMemberBase_in_tableSourceMember1942);
					followingStackPointer_--;
					if (failed) return ;
					int alt12 = 2;
					int LA12_0 = input.LA(1);
					EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { 71 }), true);
					if ( (LA12_0 == 71) )
					{
						alt12 = 1;
					}
					else 
					{
						if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
					}

					switch (alt12) 
					{
					case 1 :
						// Server\\Sql92\\Sql92Grammar.g:162:28: tableSourceMember
						{
							PushFollow(FOLLOW_tableSourceMember_in_tableSourceMember1944);
							tableSourceMember();
							EmanateFollowTokens(-1, FOLLOW_tableSourceMember_in_tableSourceMember1944);
							followingStackPointer_--;
							if (failed) return ;

						}
						break;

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
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion

		#region enclosedArgumentList
		/// <summary>
		/// Reads '(' then an optional expressionList then ')'. An empty "()" is accepted.
		/// </summary>
		public void enclosedArgumentList() // throws RecognitionException [1]
		{   
			try 
			{
				// Server\\Sql92\\Sql92Grammar.g:166:3: ( '(' ( expressionList )? ')' )
				// Server\\Sql92\\Sql92Grammar.g:168:6: '(' ( expressionList )? ')'
				{
					Match(input,68,FOLLOW_68_in_enclosedArgumentList1956); if (failed) return ;
					int alt13 = 2;
					int LA13_0 = input.LA(1);
					EmanateFollowTokens(-1, (suppressEmanateTokens ? null : new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, Identifier, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }), true);
					// Tests whether the next token can start an expression, using the same tokens
					// listed for operand. The ranges assume token types IntegerDecimalNumber to
					// NationalString, 41–44, 66–68 and 80–92 have consecutive numbers. Any other
					// token, such as ')', skips the list.
					if ( LA13_0 == 6 || LA13_0 == 12 || (LA13_0 >= IntegerDecimalNumber && LA13_0 <= NationalString) || LA13_0 == 27 || LA13_0 == 30 || LA13_0 == ServerVariable || LA13_0 == MetaIdentifier(1, new int[] { 6, DecimalNumber, IntegerDecimalNumber, HexadecimalNumber, MonetaryValue, NationalString, Parameter, UserVariable, ServerVariable, 41, 42, 43, 44, 62, 66, 67, 68, 70, 75, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 171 }) || (LA13_0 >= 41 && LA13_0 <= 44) || LA13_0 == 62 || (LA13_0 >= 66 && LA13_0 <= 68) || LA13_0 == 70 || LA13_0 == 75 || (LA13_0 >= 80 && LA13_0 <= 92) || LA13_0 == 171 )
					{
						alt13 = 1;
					}
					else 
					{
						if (recoveryMode == SyntaxErrorRecoveryMode.AntlRecover) ConfirmLookAheadTokens(-1, true);
					}

					switch (alt13) 
					{
					case 1 :
						// Server\\Sql92\\Sql92Grammar.g:168:53: expressionList
						{
							PushFollow(FOLLOW_expressionList_in_enclosedArgumentList1958);
							expressionList();
							EmanateFollowTokens(-1, FOLLOW_expressionList_in_enclosedArgumentList1958);
							followingStackPointer_--;
							if (failed) return ;

						}
						break;

					}

					// The closing ')' is required whether or not a list was read. For "f("
					// followed by something else, this Match fails and sets failed.
					Match(input,69,FOLLOW_69_in_enclosedArgumentList1961); if (failed) return ;

				}

			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
			}
			finally 
			{
				if (backtracking == 0 && recoveryMode == SyntaxErrorRecoveryMode.AntlRecover)
					synpredHelper.Clear(backtracking);
			}
			return ;
		}
		#endregion
	}
