/*
 * Defines two SQL syntax-tree nodes: a wrapper that holds another statement under the
 * InformationSchema node type, and a cast node that pairs an input expression with a target type
 * name and dispatches to rewriter and visitor callbacks.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  #region SqlInformationSchemaStatement class

  public sealed partial class SqlInformationSchemaStatement : SqlNode
  {
    public SqlInformationSchemaStatement(SqlNode statement) : base(SqlNodeType.InformationSchema)
    {
      Statement = statement;
    }

    public SqlNode Statement { get; private set; }

    public override object Clone()
    {
      // The copy shares the same Statement node instead of cloning it.
      return new SqlInformationSchemaStatement(Statement);
    }
  }

  #endregion

  #region SqlCast

  public sealed class SqlCast : SqlNode
  {
    public SqlCast() : base(SqlNodeType.Cast)
    {
    }

    public SqlNode Input;
    public string TypeName;

    public override object Clone()
    {
      SqlCast c = new SqlCast();
      // A null Input stays null in the copy; otherwise the input subtree is cloned too.
      if (Input != null) c.Input = (SqlNode)Input.Clone();
      c.TypeName = TypeName;
      return c;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitCast(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitCast(this);
    }
  }

  #endregion

}
