/*
 * Base for builders that turn a parsed SQL statement into an AcumaticaQuery for one Acumatica
 * entity. It holds the metadata object and parameter set passed in by subclasses and offers two
 * helpers: CollectFilters, which flattens an AND-only WHERE tree into field, operator and
 * parameter triples, and AppendFields, which writes $select, $custom and $expand URI options for
 * the requested columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica
{
  internal abstract class QueryBuilder
  {
    protected IParameters parameters;
    protected AcumaticaMetadataObject mdObject;
    public abstract QueryBase Build();

    /// <summary>
    /// Grows with each CollectFilters call and is not cleared here, so a second call adds to the
    /// first call's entries.
    /// </summary>
    protected List<DefaultFieldFilter> filters = new List<DefaultFieldFilter>();

    internal class DefaultFieldFilter
    {
      public DefaultFieldFilter(BinaryOperation operation, AcumaticaMetadataField field, SqlParameter value)
      {
        Operation = operation;
        Field = field;
        Value = value;
      }

      public AcumaticaMetadataField Field { get; set; }
      public BinaryOperation Operation { get; set; }
      public SqlParameter Value { get; set; }
    }

    internal QueryBuilder(IMetadataObject metadata, IParameters parameters)
    {
      this.parameters = parameters;
      // The cast means only Acumatica metadata objects can be passed in.
      mdObject = (AcumaticaMetadataObject) metadata;
    }

    protected void CollectFilters(SqlNode expr)
    {
      if (IsConditionGroup(expr))
      {
        CollectFilters(((SqlBinary) expr).Left);
        CollectFilters(((SqlBinary) expr).Right);
      }
      else
      {
        if (!(expr is SqlBinary op1))
          return;
        var field = (AcumaticaMetadataField) mdObject.GetField(((SqlColumn) op1.Left).Name);
        filters.Add(new DefaultFieldFilter(op1.Operation, field, (SqlParameter) op1.Right));
      }
    }

    protected bool IsConditionGroup(SqlNode expr)
    {
      if (expr.Type == SqlNodeType.Binary && ((SqlBinary) expr).Operation == BinaryOperation.And)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Requested columns map to native fields, keeping only those allowed in field lists and
    /// dropping duplicates.
    /// </summary>
    protected void AppendFields(AcumaticaQuery query, List<SqlColumn> columns)
    {
      var fields = columns.Select(c => mdObject.GetNativeField(c.Name)).Where(x => x.CanBeInFields).Distinct().ToList();

      var usualFields = fields.Where(x => !x.Custom).Distinct().ToList();
      // When no ordinary field is requested, the first eligible non-custom field of the entity is
      // selected so that $select still gets a value.
      if (!usualFields.Any())
        usualFields = mdObject.Fields.Cast<AcumaticaMetadataField>().Where(x => x.CanBeInFields && !x.Custom).Take(1).ToList();
      if (usualFields.Any())
      {
        query.FullUri.AppendUriParameterDelimiter();
        query.FullUri.Append("$select=" + string.Join(",",
          usualFields.Select(x => x.IsSubField ? x.ApiPath.First() : x.ApiName)));
      }

      // Custom fields are named by the last path segment, a dot, then the API name.
      var custFields = fields
        .Where(x => x.Custom)
        .Select(x => (x.ApiPath.Last() + "." + x.ApiName)).Distinct().ToList();
      if (custFields.Any())
      {
        query.UrisAppendUriParameterDelimiter();
        query.UrisAppend("$custom=" + string.Join(",", custFields));
      }

      // Arrays and non-custom sub-fields also need $expand; a sub-field expands by its first path
      // segment, the same name it contributes to $select.
      var fieldsWithExpandInPath = fields
        .Where(x => (x.Array || x.IsSubField) && !x.Custom)
        .Select(x => x.IsSubField ? x.ApiPath.First() : x.ApiName).Distinct().ToList();
      if (fieldsWithExpandInPath.Any())
      {
        query.UrisAppendUriParameterDelimiter();
        query.UrisAppend("$expand=" + string.Join(",", fieldsWithExpandInPath));
      }
    }
  }
}
