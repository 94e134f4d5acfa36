/*
 * Shared base for DML statements, holding the target Table and an optional Returning select.
 */
namespace Devart.Connectivity.Sql.Expressions
{
  public abstract class SqlDmlStatement : SqlNode
  {
    public SqlTable Table;

    public SqlSelect Returning;

    public SqlDmlStatement(SqlNodeType type)
      : base(type)
    {
    }

    /// <summary>
    /// True only when Returning exists and has at least one column, so an empty Returning select
    /// counts as none.
    /// </summary>
    public bool HasReturning
    {
      get { return Returning != null && Returning.HasColumns; }
    }
  }
}
