/*
 * Turns the target table and WHERE condition gathered by the inherited DML clause handling into a
 * SqlDelete node.
 */
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class DeleteStatementBuilder : DmlStatementBuilder
  {
    public DeleteStatementBuilder()
    { }

    public override SqlNode Stop()
    {
      SqlDelete delete = new SqlDelete();
      delete.Table = Target;
      delete.Where = Where;

      return delete;
    }
  }
}
