/*
 * Runs a parsed SQL DELETE against Acumatica. The outer operation hands the statement to a nested
 * remote operation. That operation builds its query with AcumaticaQueryGenerator.PerformDml and
 * sends it through AcumaticaService.Execute or ExecuteAsync. The result is a statistics result set
 * reporting one affected row on success, or zero when the service reports that no entity matched;
 * any other service error propagates.
 */
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica {

  internal sealed class AcumaticaDeleteOperation: DeleteOperation<AcumaticaService, QueryBase> {

    internal AcumaticaDeleteOperation(AcumaticaService service, SqlDelete statement)
      : base(service, statement) {
    }

    protected override IOperation CreateRemoteOperation(SqlDelete statement) {
      return new RemoteOperation(this, statement);
    }

    private sealed class RemoteOperation: RemoteOperationBase {

      internal RemoteOperation(AcumaticaDeleteOperation operation, SqlDelete statement)
          : base(operation.Service, statement) {
      }

      protected override QueryBase Prepare(SqlDelete statement, IParameters parameters) {
        return AcumaticaQueryGenerator.PerformDml(MdObject, statement, parameters);
      }

      protected override IResultSet ExecuteRemote(IParameters parameters) {
        try {
          Service.Execute((AcumaticaQuery) Query, parameters);
          // The count of 1 is fixed: the JToken returned by the service is discarded and not
          // inspected.
          return new StatisticsResultSet(1);
        }
        catch (AcumaticaException e) {
          // A delete whose condition matches nothing arrives as this error code; turning it into a
          // zero-row result lets callers treat it like an empty DELETE instead of a failure.
          if (e.ErrorCode == "PX.Api.ContractBased.NoEntitySatisfiesTheConditionException")
            return new StatisticsResultSet(0);
          // Bare throw rethrows the same exception with its original stack trace.
          throw;
        }
      }

      #region async methods

      protected override async Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
      {
        try {
          await Service.ExecuteAsync((AcumaticaQuery) Query, parameters, cancellationToken).ConfigureAwait(false);
          return new StatisticsResultSet(1);
        }
        catch (AcumaticaException e) {
          // Same mapping as the synchronous path, so both report identical row counts.
          if (e.ErrorCode == "PX.Api.ContractBased.NoEntitySatisfiesTheConditionException")
            return new StatisticsResultSet(0);
          throw;
        }
      }

      #endregion
    }
  }
}
