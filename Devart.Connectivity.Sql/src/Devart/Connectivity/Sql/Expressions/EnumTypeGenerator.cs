/*
 * Enumerations that give the SQL expression model its vocabulary: binary and unary operators,
 * aggregate kinds, column data types, join kinds, set-operation kinds, and the node kinds used to
 * tell tree nodes apart.
 */
using System;

namespace Devart.Connectivity.Sql.Expressions
{
	/// <summary>
	/// Minus and Plus appear in both this enum and UnaryOperation, so the enclosing node type
	/// decides whether the operator is the two-operand or the sign form.
	/// </summary>
	public enum BinaryOperation
	{
		LessThan,
		LessThanOrEquals,
		NotEquals,
		GreaterThan,
		GreaterThanOrEquals,
		Equals,
		And,
		Or,
		Plus,
		Minus,
		Multiply,
		Divide,
		Concat,
		Modulus
	}

	public enum SqlAggregationType
	{
		Avg,
		Count,
		Min,
		Max,
		Sum
	}

	/// <summary>
	/// Only this enum fixes its numbers explicitly, so its integer values stay stable if members
	/// are reordered; the other enums here take their values from declaration order.
	/// </summary>
	public enum SqlDataType
	{
		Unknown = 0,
		Binary = 1,
		Boolean = 2,
		Byte = 3,
		DateTime = 4,
		Decimal = 5,
		Double = 6,
		Guid = 7,
		Single = 8,
		Int16 = 9,
		Int32 = 10,
		Int64 = 11,
		String = 12,
		Time = 13,
		Date = 14
	}

	public enum SqlJoinType
	{
		Left,
		Right,
		Inner,
		Cross,
		Full
	}

	public enum SqlNodeType
	{
		Column,
		Binary,
		Unary,
		Constant,
		Case,
		Exists,
		Limit,
		AggregateFunction,
		Parameter,
		OrderItem,
		Null,
		Like,
		Between,
		In,
		Table,
		Join,
		Union,
		Select,
		Insert,
		Delete,
		Update,
		TableDeclaration,
		ColumnDeclaration,
		RefreshTable,
		DropTable,
		Custom,
		StoredProcedure,
		InformationSchema,
		CoreFunction,
		Cast
	}

	public enum SqlUnionType
	{
		Union,
		UnionAll,
		Except,
		Intersect
	}

	public enum UnaryOperation
	{
		Not,
		IsNull,
		IsNotNull,
		Minus,
		Plus
	}
}
