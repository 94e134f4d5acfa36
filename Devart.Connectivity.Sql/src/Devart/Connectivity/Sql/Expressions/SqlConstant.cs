/*
 * Holds a literal value with its SQL data type and an optional OriginalValue string. ValueType
 * defaults to String unless the two-argument constructor supplies another type, so new
 * SqlConstant(42) is still typed String.
 */
using System;

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlConstant : SqlNode
  {
    public object Value;
    public SqlDataType ValueType;
    public string OriginalValue;

    public SqlConstant()
      : base(SqlNodeType.Constant)
    {
      ValueType = SqlDataType.String;
    }

    public SqlConstant(object value)
      : this()
    {
      Value = value;
    }

    public SqlConstant(object value, SqlDataType dataType)
      : this()
    {
      Value = value;
      ValueType = dataType;
    }

    /// <summary>
    /// Value is copied by reference, so a mutable value object is shared between the original and
    /// the copy.
    /// </summary>
    public override object Clone()
    {
      var clone = new SqlConstant();
      clone.Value = Value;
      clone.ValueType = ValueType;
      clone.OriginalValue = OriginalValue;
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitConstant(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitConstant(this);
    }
  }
}
