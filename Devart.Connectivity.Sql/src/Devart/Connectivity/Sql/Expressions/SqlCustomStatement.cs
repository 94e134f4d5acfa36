/*
 * Wraps a raw statement Text and an arbitrary Tag, both fixed at construction. Neither visitor
 * kind can traverse it, because both Accept overloads throw NotSupportedException.
 */
using System;

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlCustomStatement : SqlNode
  {
    public SqlCustomStatement(string text, object tag)
      : base(SqlNodeType.Custom)
    {
      Text = text;
      Tag = tag;
    }

    public string Text { get; private set; }

    public object Tag { get; private set; }

    /// <summary>
    /// Tag is shared by reference with the copy.
    /// </summary>
    public override object Clone()
    {
      return new SqlCustomStatement(Text, Tag);
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      throw new NotSupportedException();
    }

    public override void Accept(SqlVisitor visitor)
    {
      throw new NotSupportedException();
    }
  }
}
