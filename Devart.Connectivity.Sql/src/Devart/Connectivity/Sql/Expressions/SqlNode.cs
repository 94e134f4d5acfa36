/*
 * Abstract base for SQL tree nodes. The node kind is fixed at construction and read through Type,
 * and subclasses supply Clone plus two Accept overloads: one for visitors and one for rewriters
 * that return a replacement node.
 */
using System;

namespace Devart.Connectivity.Sql.Expressions
{
  public abstract class SqlNode : ICloneable
  {
    private SqlNodeType type;

    public abstract object Clone();
    public abstract void Accept(SqlVisitor visitor);
    public abstract SqlNode Accept(SqlRewriter visitor);

    public SqlNode(SqlNodeType type)
    {
      this.type = type;
    }

    public SqlNodeType Type
    {
      get
      {
        return type;
      }
    }
  }
}
