/*
 * Builds SqlNode expression trees for parser actions: CreateExpression dispatches on the node type
 * in args[0], while operands and open operators live in builder state. SetOperand records the
 * latest finished operand. Binary, prefix-unary and aggregate nodes are pushed on currExprs until
 * a later operator of equal or lower priority, or CloseExpression, pops them and fills their last
 * operand from currentOperand. Postfix forms (IS NULL, LIKE, BETWEEN, IN) are completed at once
 * and become the current operand. Priorities come from static tables built once, from OR lowest to
 * || highest.
 */
using System;
using System.Collections.Generic;
using Devart.Connectivity.Sql.Expressions;
using Devart.Common;

namespace Devart.Connectivity.Sql.Internal.Parser
{
	internal class DbExpressionBuilder
	{
		/// <summary>
		/// Priorities grow with binding strength: OR 1, AND 2, NOT 3, comparisons, IS [NOT] NULL,
		/// LIKE, BETWEEN and IN 4, + and - 5, *, / and % 6, unary - and + 7, || 8. Operators
		/// sharing a level reuse the value without incrementing it.
		/// </summary>
		static DbExpressionBuilder()
		{
			operatorPriority = new Dictionary<object,int>();
			int priority = 0;
			// The same text can appear in both tables, such as "-" and "+", so the node type given
			// by the caller decides which table is consulted.
			binOperators = new Dictionary<string, BinaryOperation>(System.Enum.GetNames(typeof(BinaryOperation)).Length);
			unaryOperators = new Dictionary<string, UnaryOperation>(System.Enum.GetNames(typeof(UnaryOperation)).Length);
			operatorPriority = new Dictionary<object, int>(binOperators.Count + unaryOperators.Count + 1);

			binOperators.Add("or", BinaryOperation.Or);
			binOperators.Add("and", BinaryOperation.And);
			unaryOperators.Add("not", UnaryOperation.Not);
			operatorPriority.Add(BinaryOperation.Or, ++priority);
			operatorPriority.Add(BinaryOperation.And, ++priority);
			operatorPriority.Add(UnaryOperation.Not, ++priority);

			binOperators.Add("=", BinaryOperation.Equals);
			binOperators.Add("!=", BinaryOperation.NotEquals);
			binOperators.Add("<>", BinaryOperation.NotEquals);
			binOperators.Add(">", BinaryOperation.GreaterThan);
			binOperators.Add(">=", BinaryOperation.GreaterThanOrEquals);
			binOperators.Add("<", BinaryOperation.LessThan);
			binOperators.Add("<=", BinaryOperation.LessThanOrEquals);
			// IS NULL and IS NOT NULL are found under the keys "is" and "isnot", so the caller
			// must pass those forms.
			unaryOperators.Add("is", UnaryOperation.IsNull);
			unaryOperators.Add("isnot", UnaryOperation.IsNotNull);
			operatorPriority.Add(BinaryOperation.Equals, ++priority);
			operatorPriority.Add(BinaryOperation.NotEquals, priority);
			operatorPriority.Add(BinaryOperation.GreaterThan, priority);
			operatorPriority.Add(BinaryOperation.GreaterThanOrEquals, priority);
			operatorPriority.Add(BinaryOperation.LessThan, priority);
			operatorPriority.Add(BinaryOperation.LessThanOrEquals, priority);
			operatorPriority.Add(UnaryOperation.IsNull, priority);
			operatorPriority.Add(UnaryOperation.IsNotNull, priority);
			operatorPriority.Add(SqlNodeType.Like, priority);
			operatorPriority.Add(SqlNodeType.Between, priority);
			operatorPriority.Add(SqlNodeType.In, priority);

			binOperators.Add("+", BinaryOperation.Plus);
			binOperators.Add("-", BinaryOperation.Minus);
			binOperators.Add("*", BinaryOperation.Multiply);
			binOperators.Add("/", BinaryOperation.Divide);
			binOperators.Add("%", BinaryOperation.Modulus);
			operatorPriority.Add(BinaryOperation.Plus, ++priority);
			operatorPriority.Add(BinaryOperation.Minus, priority);
			operatorPriority.Add(BinaryOperation.Multiply, ++priority);
			operatorPriority.Add(BinaryOperation.Divide, priority);
			operatorPriority.Add(BinaryOperation.Modulus, priority);

			unaryOperators.Add("-", UnaryOperation.Minus);
			unaryOperators.Add("+", UnaryOperation.Plus);
			operatorPriority.Add(UnaryOperation.Minus, ++priority);
			operatorPriority.Add(UnaryOperation.Plus, priority);

			binOperators.Add("||", BinaryOperation.Concat);
			operatorPriority.Add(BinaryOperation.Concat, ++priority);
		}

		/// <summary>
		/// Last completed operand; it becomes the left side of the next binary operator or the last
		/// operand of an operation being closed.
		/// </summary>
		private SqlNode currentOperand = null;
		/// <summary>
		/// Open operations still waiting for their last operand, innermost on top.
		/// </summary>
		private Stack<SqlNode> currExprs = new Stack<SqlNode>();
		private Stack<Stack<SqlNode>> nestedExprs = new Stack<Stack<SqlNode>>();

		public DbExpressionBuilder()
		{
		}

		public SqlNode CreateExpression(object[] args)
		{
			SqlNodeType type = ParserUtils.GetParameter<SqlNodeType>(args, 0);
			object obj = ParserUtils.GetParameter<object>(args, 1);
			SqlNode result = null;
			string value = null;
			string value2 = null;

			// args[1] is either plain text or an ObjectRef whose first two entries give value and
			// value2, used as a column name and its owner alias.
			if (obj is string)
				value = (string)obj;
			else if (obj is ObjectRef)
			{
				ObjectRef objectRef = (ObjectRef)obj;
				value = objectRef.Count > 0 ? objectRef[0] : value;
				value2 = objectRef.Count > 1 ? objectRef[1] : value2;
			}
			
			// The Unary, Binary and aggregate cases change builder state; Case, Cast and
			// CoreFunction only wrap child nodes already built and passed in args.
			switch (type)
			{
				case SqlNodeType.Constant:
					result = CreateConstant(value);
					break;
				case SqlNodeType.Column:
					result = CreateColumn(value,value2);
					break;
				case SqlNodeType.Parameter:
					result = CreateParameter(value);
					break;
				case SqlNodeType.Unary:
					result = CreateUnaryOperation(StringToUnaryOperator(value));
					break;
				case SqlNodeType.Binary:
					result = CreateBinaryOperation(args);
					break;
				case SqlNodeType.Like:
					result = CreateLikeOperation(args);
					break;
				case SqlNodeType.Between:
					result = CreateBetweenOperation(args);
					break;
				case SqlNodeType.In:
					result = CreateInOperation(args);
					break;
				case SqlNodeType.Case:
					result = CreateCaseOperation(
						ParserUtils.GetParameter<SqlNode>(args, 1), 
						ParserUtils.GetParameter<List<SqlNode>>(args,2), 
						ParserUtils.GetParameter<List<SqlNode>>(args,3), 
						ParserUtils.GetParameter<SqlNode>(args,4));
					break;
				case SqlNodeType.Cast:
					result = CreateCastOperation(ParserUtils.GetParameter<SqlNode>(args, 1), ParserUtils.GetParameter<string>(args, 2));
					break;
				case SqlNodeType.AggregateFunction:
					result = CreateFunction(value, "aggregate");
					break;
				case SqlNodeType.CoreFunction:
					result = CreateCoreFunction(args);
					break;
				default:
					throw new InvalidOperationException(String.Format("Not supported expression type: '{0}'.", type.ToString()));
			}

			return result;
		}

		public void StartExpression()
		{
		}

		/// <summary>
		/// Pops only the top open operation, completes it with currentOperand and makes it the new
		/// operand; with nothing open it returns currentOperand unchanged.
		/// </summary>
		public SqlNode CloseExpression()
		{
			if (currExprs.Count > 0)
				currentOperand = CloseOperation(currExprs.Pop());
			return currentOperand;
		}

		public void SetOperand(SqlNode operand)
		{
			if (operand == null)
				throw new InvalidOperationException("Operand can't be null.");

			currentOperand = operand;
		}

		private SqlNode CreateConstant(string str)
		{
			if (Utils.Compare(str, "null"))
				return new SqlNull();

			// IsQuoted rejects strings of two characters, so the empty literal '' is matched here
			// separately; unquoted text such as 42 gets Unknown type. Example: 'it''s' becomes the
			// String constant it's.
			SqlDataType varCharType = ParserUtils.IsQuoted(str) || str == "''" ? SqlDataType.String : SqlDataType.Unknown;
			return new SqlConstant(ParserUtils.UnQuoteName(str), varCharType);
		}

		private SqlNode CreateColumn(string param1, string param2)
		{
			SqlColumn column = new SqlColumn();
			column.Name = ParserUtils.UnQuoteName(param1);
			column.OwnerAlias = ParserUtils.UnQuoteName(param2);
			return column;
		}

		private SqlNode CreateParameter(string name)
		{
			// A bare ? makes an unnamed parameter; otherwise the first character, the prefix, is
			// dropped, so :id gives id. The name needs at least one character.
			if (name[0] == '?')
				name = null;
			else
				name = name.Substring(1);
			return new SqlParameter(name, SqlDataType.Unknown);
		}

		private SqlNode CreateBinaryOperation(object[] args)
		{
			SqlNodeType type = ParserUtils.GetParameter<SqlNodeType>(args, 0);
			SqlNode expr = null;

			if (type == SqlNodeType.Binary)
				expr = new SqlBinary(StringToBinaryOperator(ParserUtils.GetParameter<string>(args, 1)));
			else if (type == SqlNodeType.Like)
				expr = new SqlLike();
			else if (type == SqlNodeType.Between)
				expr = new SqlBetween();
			else if (type == SqlNodeType.In)
				expr = new SqlIn();
			else
				throw new InvalidOperationException(String.Format("Unsupported binary operation '{0}'", type.ToString()));

			// The new operator first closes open ones that bind at least as tightly, then takes
			// currentOperand as its left side; clearing currentOperand afterwards leaves room for
			// the right operand. Trace for a * b + c: '+' (5) meets '*' (6), pops it, closes it as
			// a * b and uses that as its left side; CloseExpression later sets c as the right
			// side.
			ProcessPriorityOperation(expr);
			currentOperand = null;
			PushExpr(expr);
			return expr;
		}

		private void ProcessPriorityOperation(SqlNode expr)
		{
			SqlNode lastEntryPoint = currExprs.Count == 0 ? null : currExprs.Peek();

			// A non-operation on top, such as an open aggregate function, is not closed here; the
			// new operator just takes currentOperand.
			if (lastEntryPoint != null && IsOperation(lastEntryPoint.Type))
			{
				int priority = GetOperationPriority(expr);
				int curentOperatorPriority =  GetOperationPriority(lastEntryPoint);
				// An open unary minus is always closed before any following operator, so in -a + b
				// and -a * b the minus applies to a alone.
				if (IsUnaryMinus(lastEntryPoint))
				{
					priority = 0;
					curentOperatorPriority = 1;
				}

				if (priority <= curentOperatorPriority)
				{
					lastEntryPoint = currExprs.Pop();
					currentOperand = CloseOperation(lastEntryPoint);
					ProcessPriorityOperation(expr);
				}
				else
				{
					SetFirstOperandOfOperation(expr, currentOperand);
				}
			}
			else
			{
				SetFirstOperandOfOperation(expr, currentOperand);
			}
		}

		private SqlUnary CreateUnaryOperation(UnaryOperation oper)
		{
			SqlUnary expr = new SqlUnary(oper);
			// IS [NOT] NULL is postfix and finished at once: it wraps currentOperand, or, when the
			// open operation binds at least as tightly (priority 4 or more), that operation closed
			// with currentOperand, so a + b IS NULL tests a + b. Only the top of the stack is
			// checked, and an empty stack gives priority 0. Other unary operators are prefix and
			// wait on the stack for their argument.
			if (oper == UnaryOperation.IsNull || oper == UnaryOperation.IsNotNull)
			{
				SqlNode lastEntryPoint = currExprs.Count == 0 ? null : currExprs.Peek();
				int priority = GetOperationPriority(expr);
				int curentOperatorPriority =  GetOperationPriority(lastEntryPoint);

				if (priority <= curentOperatorPriority)
				{
					lastEntryPoint = currExprs.Pop();
					expr.Argument = CloseOperation(lastEntryPoint);
				}
				else
					expr.Argument = currentOperand;
				currentOperand = expr;
			}
			else
				PushExpr(expr);
			return expr;
		}

		private SqlNode CreateLikeOperation(object[] args)
		{
			// The pattern, escape, range bounds and IN list arrive already built in args; only the
			// tested argument comes from builder state.
			bool notLike = ParserUtils.GetParameter<bool>(args, 1);
			SqlNode pattern = ParserUtils.GetParameter<SqlNode>(args, 2);
			SqlNode escape = ParserUtils.GetParameter<SqlNode>(args, 3);

			SqlNode expr = new SqlLike(currentOperand, pattern, escape);
			SqlNode lastEntryPoint = currExprs.Count == 0 ? null : currExprs.Peek();
			int priority = GetOperationPriority(expr);
			int curentOperatorPriority = GetOperationPriority(lastEntryPoint);

			// As with IS NULL, only the top open operation is examined; NOT LIKE is stored as a
			// NOT node wrapped around the LIKE node.
			if (priority <= curentOperatorPriority)
				((SqlLike)expr).Argument = CloseOperation(currExprs.Pop());
			else
				((SqlLike)expr).Argument = currentOperand;

			if (notLike)
				expr = new SqlUnary(UnaryOperation.Not, expr);
			currentOperand = expr;
			return expr;
		}

		private SqlNode CreateBetweenOperation(object[] args)
		{
			bool notBetween = ParserUtils.GetParameter<bool>(args, 1);
			SqlNode leftBetweenExpression = ParserUtils.GetParameter<SqlNode>(args, 2);
			SqlNode rightBetweenExpression = ParserUtils.GetParameter<SqlNode>(args, 3);
			
			SqlNode expr = new SqlBetween(currentOperand, leftBetweenExpression, rightBetweenExpression);
			SqlNode lastEntryPoint = currExprs.Count == 0 ? null : currExprs.Peek();
			int priority = GetOperationPriority(expr);
			int curentOperatorPriority = GetOperationPriority(lastEntryPoint);

			if (priority <= curentOperatorPriority)
				((SqlBetween)expr).Argument = CloseOperation(currExprs.Pop());

			if (notBetween)
				expr = new SqlUnary(UnaryOperation.Not, expr);
			currentOperand = expr;
			return expr;
		}

		private SqlNode CreateInOperation(object[] args)
		{
			bool notIn = ParserUtils.GetParameter<bool>(args, 1);
			object inValues = ParserUtils.GetParameter<object>(args, 2);
			SqlNode inValuesQuery = null;
			List<SqlNode> inValuesList = null;
			// The IN operand is either a subquery node or a list of value nodes; the other one
			// stays null.
			if (inValues is SqlNode)
				inValuesQuery = (SqlNode)inValues;
			else
				inValuesList = (List<SqlNode>)inValues;

			SqlNode expr = new SqlIn(currentOperand, inValuesList, inValuesQuery);
			SqlNode lastEntryPoint = currExprs.Count == 0 ? null : currExprs.Peek();
			int priority = GetOperationPriority(expr);
			int curentOperatorPriority = GetOperationPriority(lastEntryPoint);

			if (priority <= curentOperatorPriority)
				((SqlIn)expr).Argument = CloseOperation(currExprs.Pop());

			if (notIn)
				expr = new SqlUnary(UnaryOperation.Not, expr);
			currentOperand = expr;
			return expr;
		}

		private SqlNode CreateCaseOperation(SqlNode input, List<SqlNode> when, List<SqlNode> then, SqlNode elseExpr)
		{
			SqlCase sqlCase = new SqlCase();
			sqlCase.Input = input;
			sqlCase.When = when;
			sqlCase.Then = then;
			sqlCase.Else = elseExpr;
			return sqlCase;
		}

		private SqlNode CreateCastOperation(SqlNode input, string typeName)
		{
			SqlCast cast = new SqlCast();
			cast.Input = input;
			cast.TypeName = typeName;
			return cast;
		}

		private SqlNode CreateFunction(string name, string type)
		{
			SqlAggregateFunction func = null;
			// An empty name yields no node, and nothing is pushed.
			if (Utils.IsEmpty(name))
				return null;

			// Only the aggregate kind builds a node; the name is parsed case-insensitively as a
			// SqlAggregationType, and an unknown name makes Enum.Parse throw. The node is pushed
			// so CloseOperation later sets its argument.
			if (Utils.CompareInvariant(type, "aggregate"))
			{
				func = new SqlAggregateFunction();
				func.AggregationType = StringToSqlAggregationType(name);
			}

			PushExpr(func);

			return func;
		}

		private SqlNode CreateCoreFunction(object[] args)
		{
			string funcName = ParserUtils.GetParameter<string>(args, 1);
			List<SqlNode> arguments = ParserUtils.GetParameter<List<SqlNode>>(args, 2);

			// Core functions are not pushed, since their arguments are already complete.
			SqlCoreFunction func = new SqlCoreFunction(funcName, arguments);
			
			return func;
		}

		/// <summary>
		/// Fills the first (left or tested) operand of a binary, LIKE, BETWEEN or IN node; other
		/// node types are ignored.
		/// </summary>
		private static void SetFirstOperandOfOperation(SqlNode operation, SqlNode operand)
		{
			if (operation.Type == SqlNodeType.Binary)
				((SqlBinary)operation).Left = operand;
			else if (operation.Type == SqlNodeType.Like)
				((SqlLike)operation).Argument = operand;
			else if (operation.Type == SqlNodeType.Between)
				((SqlBetween)operation).Argument = operand;
			else if (operation.Type == SqlNodeType.In)
				((SqlIn)operation).Argument = operand;
		}

		/// <summary>
		/// Fills the last operand of a unary, binary or aggregate node from currentOperand; other
		/// node types are returned unchanged.
		/// </summary>
		private SqlNode CloseOperation(SqlNode operation)
		{
			if (operation.Type == SqlNodeType.Unary)
				((SqlUnary)operation).Argument = currentOperand;
			else if (operation.Type == SqlNodeType.Binary)
				((SqlBinary)operation).Right = currentOperand;
			else if (operation.Type == SqlNodeType.AggregateFunction)
				((SqlAggregateFunction)operation).Argument = currentOperand;
			return operation;
		}

		private static Dictionary<string, BinaryOperation> binOperators;

		private static Dictionary<string, UnaryOperation> unaryOperators;

		private static Dictionary<object, int> operatorPriority;

		private static UnaryOperation StringToUnaryOperator(string str)
		{
			// Unknown operator text throws KeyNotFoundException from the dictionary indexer.
			return unaryOperators[str.ToLowerInvariant()];
		}

		private static BinaryOperation StringToBinaryOperator(string str)
		{
			return binOperators[str.ToLower()];
		}

		private static SqlAggregationType StringToSqlAggregationType(string str)
		{
			return (SqlAggregationType)System.Enum.Parse(typeof(SqlAggregationType), str, true);
		}

		private static bool IsUnaryMinus(object oper)
		{
			if (oper is UnaryOperation)
				return (UnaryOperation)oper == UnaryOperation.Minus;
			else if (oper is SqlNode && ((SqlNode)oper).Type == SqlNodeType.Unary && ((SqlUnary)oper).Operation == UnaryOperation.Minus)
				return true;
			return false;
		}

		private void PushExpr(SqlNode expr)
		{
			if (expr != null)
				currExprs.Push(expr);
		}

		private SqlNode PeekExpr()
		{
			return currExprs.Count == 0 ? null : currExprs.Peek();
		}

		private SqlNode PopExpr()
		{
			return currExprs.Count == 0 ? null : currExprs.Pop();
		}

		private static bool IsOperation(SqlNodeType type)
		{
			return type == SqlNodeType.Unary || type == SqlNodeType.Binary ||
				type == SqlNodeType.Like || type == SqlNodeType.Between || type == SqlNodeType.In;
		}

		/// <summary>
		/// Maps a node or operator enum to its table key. A null, a non-operation node or a unary
		/// minus gives 0, lower than any table value, so such a stack top is never closed by the
		/// &lt;= tests in the postfix creation methods.
		/// </summary>
		private static int GetOperationPriority(object oper)
		{
			object opType = null;

			if (oper is SqlNode)
			{
				if (((SqlNode)oper).Type == SqlNodeType.Binary)
					opType = ((SqlBinary)oper).Operation;
				else if (((SqlNode)oper).Type == SqlNodeType.Unary)
					opType = ((SqlUnary)oper).Operation;
				else if (((SqlNode)oper).Type == SqlNodeType.Like)
					opType = SqlNodeType.Like;
				else if (((SqlNode)oper).Type == SqlNodeType.Between)
					opType = SqlNodeType.Between;
				else if (((SqlNode)oper).Type == SqlNodeType.In)
					opType = SqlNodeType.In;
			}
			else if (oper is UnaryOperation || oper is BinaryOperation)
				opType = oper;

			if (opType == null || IsUnaryMinus(opType))
				return 0;

			return operatorPriority[opType];
		}
	}
}
