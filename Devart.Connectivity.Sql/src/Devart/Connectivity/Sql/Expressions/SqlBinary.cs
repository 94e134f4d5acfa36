/*
 * Models a two-operand SQL expression whose operator is a BinaryOperation and whose operands are
 * arbitrary SqlNode subtrees. The classification properties group operators for callers. Clone
 * produces an independent deep copy, and the Accept overloads route the node to VisitBinary on a
 * visitor or a rewriter.
 */
using System;

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlBinary : SqlNode
  {
    public BinaryOperation Operation;
    /// <summary>
    /// Left part of the expression.
    /// </summary>
    public SqlNode Left;
    /// <summary>
    /// Right part of the expression.
    /// </summary>
    public SqlNode Right;

    public SqlBinary()
      : base(SqlNodeType.Binary)
    {
    }

    public SqlBinary(BinaryOperation operation)
      : this()
    {
      Operation = operation;
    }

    public SqlBinary(BinaryOperation operation, SqlNode left, SqlNode right)
      : this(operation)
    {
      Left = left;
      Right = right;
    }

    /// <summary>
    /// True only for Divide, Minus, Multiply and Plus; any other operation yields false.
    /// </summary>
    public bool IsArithmetic
    {
      get
      {
        return ((Operation == BinaryOperation.Divide) ||
          (Operation == BinaryOperation.Minus) ||
          (Operation == BinaryOperation.Multiply) ||
          (Operation == BinaryOperation.Plus));
      }
    }

    /// <summary>
    /// True only for the six equality and ordering operators listed here; arithmetic or any other
    /// operation yields false.
    /// </summary>
    public bool IsComparison
    {
      get
      {
        return ((Operation == BinaryOperation.Equals) ||
          (Operation == BinaryOperation.GreaterThan) ||
          (Operation == BinaryOperation.GreaterThanOrEquals) ||
          (Operation == BinaryOperation.LessThan) ||
          (Operation == BinaryOperation.LessThanOrEquals) ||
          (Operation == BinaryOperation.NotEquals));
      }
    }

    /// <summary>
    /// Starts from the parameterless constructor, copies the operation and then clones each operand
    /// that is set, so null operands remain null in the copy.
    /// </summary>
    public override object Clone()
    {
      var clone = new SqlBinary();
      clone.Operation = Operation;
      if (Left != null)
        clone.Left = (SqlNode)Left.Clone();
      if (Right != null)
        clone.Right = (SqlNode)Right.Clone();
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitBinary(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitBinary(this);
    }
  }
}
