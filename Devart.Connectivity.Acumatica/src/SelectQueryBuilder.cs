/*
 * Builds a GET AcumaticaQuery from a SELECT statement, starting from the entity's base URL and
 * headers and choosing one of three URI shapes. Attachment entities get a files query, optionally
 * narrowed by ParentId. A WHERE that is a single equality on a primary field becomes a key lookup
 * appended as a path segment. Anything else becomes a list query with $top/$skip paging when the
 * entity supports limits, a $filter from AcumaticaFilterVisitor, and field options from the base
 * class. In both paging paths $skip is a placeholder for the @p_skip parameter while $top is
 * written as a literal.
 */
using System;
using System.Data;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica
{
  /// <summary>
  ///   Creates a new instance of AcumaticaQuery that can be used for select data from Acumatica.
  /// </summary>
  internal class SelectQueryBuilder : QueryBuilder
  {
    private readonly SqlSelect select;

    /// <summary>
    ///   Creates a new instance of SelectQueryBuilder.
    /// </summary>
    /// <param name="metadata"> Acumatica metadata object which describe Acumatica entity data fields. </param>
    /// <param name="parameters"> Query parameters. </param>
    /// <param name="select"> Sql select statement. </param>
    internal SelectQueryBuilder(IMetadataObject metadata,
      IParameters parameters, SqlSelect select) : base(metadata, parameters)
    {
      this.select = select;
    }

    public override QueryBase Build()
    {
      AcumaticaMetadataField mdField = null;
      var query = new AcumaticaQuery("GET", mdObject);
      query.Headers = mdObject.Headers;
      query.UrisAppend(mdObject.BaseUrl);

      if (mdObject.IsAttachments)
      {
        FormatAttachmentsQuery(query, select.Where);
      }
      else
      {
        var bin = select.Where as SqlBinary;
        // Only a top-level equality is inspected; WHERE Id = @p1 AND X = 2 is a binary And, so it
        // takes the list path even if Id is the key.
        if (bin != null && bin.Operation == BinaryOperation.Equals)
          mdField = mdObject.GetNativeField(((SqlColumn) bin.Left).Name);
        // mdField stays null when no top-level equality was found, and the null-coalescing treats
        // that as not primary.
        if (mdField?.Primary ?? false)
          FormatQueryForSingleResult(query, bin.Right, mdField);
        else
          FormatQueryForMultipleResult(query);
      }

      return query;
    }

    /// <summary>
    /// With no WHERE all attachments are listed; the only filter accepted is ParentId = value,
    /// which becomes a path segment and marks the query as key-filtered.
    /// </summary>
    private void FormatAttachmentsQuery(AcumaticaQuery query, SqlNode where)
    {
      if (where != null)
      {
        if (where is SqlBinary bin && bin.Operation == BinaryOperation.Equals
                                     && bin.Left is SqlColumn col && col.Name == "ParentId")
        {
          query.UrisAppend("/");
          query.HasPkFilter = true;
          var mdField = mdObject.GetNativeField(col.Name);

          if (bin.Right is SqlParameter par)
            query.UrisAppendPlaceholder(parameters.GetOrdinal(par.Name), mdField);
          else if (bin.Right is SqlConstant constPar)
            query.UrisAppendValue(constPar.Value, mdField.DbType, mdField);
          else
            throw new NotSupportedException();
        }
        else
          throw new NotSupportedException();
      }

      query.UrisAppendUriParameterDelimiter();
      query.UrisAppend("$select=files");
      
      // The attachment key field name is appended after files in the $select list, formatted as a
      // String value.
      if (!string.IsNullOrEmpty(mdObject.AttachmentKeyField))
      {
        query.UrisAppend(",");
        query.UrisAppendValue(mdObject.AttachmentKeyField, DbType.String, null);
      }
      
      query.UrisAppendUriParameterDelimiter();
      query.UrisAppend("$expand=files");

      // Attachments page in blocks of 500 starting at skip 0.
      parameters.Add("@p_skip", DbType.Int32, 0);
      var skipOrdinal = parameters.GetOrdinal("@p_skip");
      query.UrisAppendUriParameterDelimiter();
      query.UrisAppend("$top");
      query.UrisAppend("=");
      query.UrisAppendValue(500, DbType.Int32);

      query.UrisAppendUriParameterDelimiter();
      query.UrisAppend("$skip");
      query.UrisAppend("=");
      query.UrisAppendPlaceholder(skipOrdinal);
    }

    private void FormatQueryForSingleResult(AcumaticaQuery query, SqlNode pkFilter, AcumaticaMetadataField mdField)
    {
      query.HasPkFilter = true;
      query.UrisAppend("/");
      if (pkFilter is SqlParameter par)
        query.UrisAppendPlaceholder(parameters.GetOrdinal(par.Name), mdField);
      else if (pkFilter is SqlConstant constPar)
        query.UrisAppendValue(constPar.Value, mdField.DbType, mdField);
      else
        throw new NotSupportedException();

      AppendFields(query, select.Columns);
    }

    private void FormatQueryForMultipleResult(AcumaticaQuery query)
    {
      // Entities without limit support get no $top/$skip, and the query is flagged with
      // SupportLimit false instead.
      if (mdObject.SupportLimit)
        AppendLimit(query, mdObject);
      else
        query.SupportLimit = false;

      // Paging options go first, then $filter, then the field options.
      AppendFilters(query);
    
      AppendFields(query, select.Columns);
    }

    private void AppendFilters(AcumaticaQuery query)
    {
      if (select.Where != null)
      {
        query.UrisAppendUriParameterDelimiter();
        query.UrisAppend("$filter=");
        var filterVisitor = new AcumaticaFilterVisitor(query, mdObject, parameters);
        filterVisitor.Visit(select.Where);
      }
    }

    private void AppendLimit(AcumaticaQuery query, AcumaticaMetadataObject obj)
    {
      if (!obj.SupportLimit)
      {
        query.SupportLimit = false;
        return;
      }

      // Page size is capped at 500: LIMIT 1000 OFFSET 200 stores Limit 1000, keeps top 500 and
      // skip 200, while LIMIT 50 gives top 50. A LIMIT given as a parameter rather than a constant
      // leaves these defaults and Limit unset.
      var top = 500;
      var skip = 0;

      if (select.Limit?.Count is SqlConstant top1)
      {
        query.Limit = Convert.ToInt32(top1.Value);
        if (query.Limit.Value <= top)
          top = query.Limit.Value;

        // OFFSET is read only when LIMIT is a constant.
        if (select.Limit.Offset is SqlConstant skip1)
          skip = Convert.ToInt32(skip1.Value);
      }

      parameters.Add("@p_skip", DbType.Int32, skip);
      var skipOrdinal = parameters.GetOrdinal("@p_skip");
      query.UrisAppendUriParameterDelimiter();
      query.UrisAppend("$top");
      query.UrisAppend("=");
      query.UrisAppendValue(top, DbType.Int32);

      query.UrisAppendUriParameterDelimiter();
      query.UrisAppend("$skip");
      query.UrisAppend("=");
      query.UrisAppendPlaceholder(skipOrdinal);
    }
  }
}
