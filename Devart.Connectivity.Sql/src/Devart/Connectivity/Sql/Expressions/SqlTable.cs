/*
 * Represents a FROM-clause table reference: either a named table or a defining query whose
 * CustomQuery text the generator inlines in parentheses.
 */
#region Using directives

using System.Diagnostics;

#endregion

namespace Devart.Connectivity.Sql.Expressions
{
  [DebuggerDisplay("{Type} : {Alias}, {Name}")]
  public sealed class SqlTable : SqlInput
  {
    public string Name;
    public string CustomQuery;

    public SqlTable()
      : base(SqlNodeType.Table)
    {
      Scoped = true;
    }

    public SqlTable(string name)
      : this()
    {
      Name = name;
    }

    /// <summary>
    /// True when CustomQuery is non-empty; the generator then writes the query text verbatim and
    /// does not use Name.
    /// </summary>
    public bool IsDefiningQuery
    {
      get { return !string.IsNullOrEmpty(CustomQuery); }
    }

    /// <summary>
    /// Scoped is not copied, so the clone gets true from the constructor.
    /// </summary>
    public override object Clone()
    {
      SqlTable clone = new SqlTable();
      clone.Alias = Alias;
      clone.Name = Name;
      clone.CustomQuery = CustomQuery;
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitTable(this);
    }
    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitTable(this);
    }
  }
}
