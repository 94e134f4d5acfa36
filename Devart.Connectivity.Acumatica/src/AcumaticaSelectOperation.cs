/*
 * Runs SELECT statements (single or union) against Acumatica by plugging Acumatica-specific pieces
 * into the generic SelectOperation. Statement rewriting is delegated to
 * AcumaticaSelectTransformer, using this operation's Metadata. Remote execution goes through the
 * nested RemoteOperation: Prepare builds an Acumatica query and keeps it in a field, and
 * ExecuteRemote later hands that stored query back to the owning operation to create the result
 * set. Prepare must therefore run before either execute method, or they pass a null query.
 */
using System;
using System.Threading;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using System.Threading.Tasks;

namespace Devart.Connectivity.Acumatica
{
  internal sealed class AcumaticaSelectOperation : SelectOperation<AcumaticaService, QueryBase>
  {
    internal AcumaticaSelectOperation(AcumaticaService service, SqlUnion union, bool bypassCache)
      : base(service, union, bypassCache, null)
    {
    }

    internal AcumaticaSelectOperation(AcumaticaService service, SqlSelect select, bool bypassCache)
      : base(service, select, bypassCache, null)
    {
    }

    protected override SqlSelect Transform(SqlSelect statement)
    {
      return AcumaticaSelectTransformer.Transform(Metadata, statement);
    }

    protected override SqlSelect TransformPartial(SqlSelect statement)
    {
      return AcumaticaSelectTransformer.TransformPartial(Metadata, statement);
    }

    protected override SqlSelect TransformPartialOriginal(SqlSelect statement)
    {
      return AcumaticaSelectTransformer.TransformPartialOriginal(Metadata, statement);
    }

    protected override ISqlOperation CreateRemoteOperation(SqlSelect statement)
    {
      return new RemoteOperation(this, statement);
    }

    protected override ResultSetBase CreateNativeResultSet(AcumaticaService service, IMetadataObject mdObject, FieldInfoCollection fields, QueryBase query, IParameters parameters)
    {
      // Both casts assume Acumatica metadata and queries; any other type throws
      // InvalidCastException here.
      AcumaticaMetadataObject mdObj = (AcumaticaMetadataObject)mdObject;
      AcumaticaResultSet resultSet;
      // Metadata objects flagged IsAttachments get the attachments-specific result set; all others
      // get the plain one.
      if (mdObj.IsAttachments)
        resultSet = new AcumaticaAttachmentsResultSet(service, mdObj, fields, (AcumaticaQuery)query, parameters);
      else
        resultSet = new AcumaticaResultSet(service, mdObj, fields, (AcumaticaQuery)query, parameters);
      // The result set is opened before being returned, so callers receive it ready to read.
      resultSet.Open();
      return resultSet;
    }

    protected override async Task<ResultSetBase> CreateNativeResultSetAsync(AcumaticaService service, IMetadataObject mdObject, FieldInfoCollection fields, QueryBase query, IParameters parameters, CancellationToken cancellationToken = default)
    {
      AcumaticaMetadataObject mdObj = (AcumaticaMetadataObject)mdObject;
      AcumaticaResultSet resultSet;
      if (mdObj.IsAttachments)
        resultSet = new AcumaticaAttachmentsResultSet(service, mdObj, fields, (AcumaticaQuery)query, parameters);
      else
        resultSet = new AcumaticaResultSet(service, mdObj, fields, (AcumaticaQuery)query, parameters);
      // ConfigureAwait(false) lets the continuation run without the captured synchronization
      // context.
      await resultSet.OpenAsync(cancellationToken).ConfigureAwait(false);
      return resultSet;
    }

    private sealed class RemoteOperation : RemoteOperationBase
    {
      /// <summary>
      /// Back-reference to the owning operation, which creates the result sets for this remote
      /// step.
      /// </summary>
      private SelectOperation<AcumaticaService, QueryBase> operation;
      /// <summary>
      /// Written by Prepare and read by both execute methods.
      /// </summary>
      private QueryBase query;

      internal RemoteOperation(SelectOperation<AcumaticaService, QueryBase> operation, SqlSelect statement)
        : base(operation.Service, statement)
      {
        this.operation = operation;
      }

      protected override QueryBase Prepare(SqlSelect statement, IParameters parameters)
      {
        // The generated query is stored as well as returned, so a later ExecuteRemote call can
        // reuse it.
        this.query = AcumaticaQueryGenerator.PerformQuery(MdObject, statement, parameters);
        return this.query;
      }

      protected override IResultSet ExecuteRemote(IParameters parameters)
      {
        // Result-set creation is delegated back to the owning operation.
        return operation.CreateResultSet(
          Service,
          MdObject,
          Fields,
          this.query,
          parameters);
      }

      protected override async Task<IResultSet> ExecuteRemoteAsync(IParameters parameters, CancellationToken cancellationToken = default)
      {
        return await operation.CreateResultSetAsync(
          Service,
          MdObject,
          Fields,
          this.query,
          parameters,
          cancellationToken
          ).ConfigureAwait(false);
      }
    }
  }
}
