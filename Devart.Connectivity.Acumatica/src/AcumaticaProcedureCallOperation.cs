/*
 * Serves calls to the connector's built-in procedures GetEndpoints and GetRefreshToken, matched by
 * name without regard to case. Parameter metadata for each name comes from the matching procedure
 * class's ExctractParameters. Execution goes to a nested remote operation, which builds a new
 * procedure object per call and runs it synchronously or asynchronously. An unknown name yields
 * null parameter metadata, and at execution it throws InvalidOperationException carrying the name.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica {
  internal sealed class AcumaticaProcedureCallOperation : ProcedureCallOperation<AcumaticaService> {

    #region constants

    /// <summary>
    /// Kept lower-case because incoming names are lowered with ToLowerInvariant before matching, so
    /// "GETENDPOINTS" and "GetEndpoints" both reach this case.
    /// </summary>
    private const string GetEndpoints = "getendpoints";
    private const string GetRefreshToken = "getrefreshtoken";

    #endregion

    public AcumaticaProcedureCallOperation(AcumaticaService service, SqlStoredProcedure statement)
      : base(service, statement) {
    }

    protected override List<IMetadataProcedureParameter> GetProcedureParameters(string name) {
      switch (name.ToLowerInvariant()) {
        case GetEndpoints:
          return GetEndpointsProcedure.ExctractParameters();
        case GetRefreshToken:
          return GetRefreshTokenProcedure.ExctractParameters();
        default:
          // Any name other than the two built-ins gets null instead of a parameter list.
          return null;
      }
    }

    protected override IOperation CreateRemoteOperation(SqlStoredProcedure statement) {
      return new RemoteOperation(Service, statement);
    }

    private sealed class RemoteOperation: OperationBase {

      private readonly SqlStoredProcedure statement;
      /// <summary>
      /// Not readonly because Dispose(true) sets it to null, so the operation is not meant to run
      /// after disposal.
      /// </summary>
      private AcumaticaService service;

      internal RemoteOperation(AcumaticaService service, SqlStoredProcedure statement) {
        this.service = service;
        this.statement = statement;
      }

      public override IResultSet Execute(IParameters parameters) {
        switch (statement.Name.ToLowerInvariant()) {
          case GetEndpoints:
            // GetEndpoints takes no input; the bound parameters are ignored for this call.
            return new GetEndpointsProcedure(service).Execute();
          case GetRefreshToken:
            // GetRefreshToken gets both the bound parameters and the statement itself.
            return new GetRefreshTokenProcedure(service, parameters, statement).Execute();
          default:
            throw new System.InvalidOperationException(statement.Name);
        }
      }

      protected override void Dispose(bool disposing)
      {
        if (disposing)
          service = null;
      }

      #region async methods

      /// <summary>
      /// Here parameters defaults to null, and that null is passed unchanged to
      /// GetRefreshTokenProcedure.
      /// </summary>
      public override async Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        switch (statement.Name.ToLowerInvariant()) {
          case GetEndpoints:
            return await new GetEndpointsProcedure(service).ExecuteAsync(cancellationToken).ConfigureAwait(false);
          case GetRefreshToken:
            return await new GetRefreshTokenProcedure(service, parameters, statement).ExecuteAsync(cancellationToken).ConfigureAwait(false);
          default:
            throw new System.InvalidOperationException(statement.Name);
        }
      }

      #endregion
    }
  }
}
