/*
 * Models a query parameter with an optional Name and a DataType. The parameterless constructor
 * leaves both fields at their defaults, while the two-argument constructor defaults DataType to
 * Unknown.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlParameter : SqlNode
  {
    public string Name;
    public SqlDataType DataType;

    public SqlParameter()
      : base(SqlNodeType.Parameter)
    {
    }

    /// <summary>
    /// DataType is optional, so new SqlParameter("p") is typed Unknown.
    /// </summary>
    public SqlParameter(string name, SqlDataType dataType = SqlDataType.Unknown)
      : this()
    {
      Name = name;
      DataType = dataType;
    }

    /// <summary>
    /// Whether a name of parameter is received or just a parameter mark is used.
    /// </summary>
    public bool IsUnnamed
    {
      get
      {
        // Only a null Name counts as unnamed.
        return (Name == null);
      }
    }

    /// <summary>
    /// Name and DataType are copied; there are no child nodes to clone.
    /// </summary>
    public override object Clone()
    {
      var clone = new SqlParameter();
      clone.Name = Name;
      clone.DataType = DataType;
      return clone;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitParameter(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitParameter(this);
    }
  }
}
