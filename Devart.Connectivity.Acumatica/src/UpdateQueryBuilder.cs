/*
 * Builds a PUT AcumaticaQuery from an UPDATE statement, sending the changed values as a JSON body
 * to the escaped entity base URL.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica
{
  internal class UpdateQueryBuilder : DmlQueryBuilder
  {
    private readonly SqlUpdate sqlUpdate;

    internal UpdateQueryBuilder(IMetadataObject metadata, IParameters parameters, SqlUpdate sqlUpdate) : base(metadata,
      parameters)
    {
      this.sqlUpdate = sqlUpdate;
    }

    public override QueryBase Build()
    {
      // WHERE conditions become filters; their fields are later added to the body when not already
      // set, so key values from WHERE reach the body.
      CollectFilters(sqlUpdate.Where);

      var fields = new List<KeyValuePair<AcumaticaMetadataField, SqlParameter>>();

      // Columns and Values are paired by index, and each value is cast to a parameter, so literal
      // SET values are not accepted.
      for (var i = 0; i < sqlUpdate.Columns.Count; i++)
      {
        var field = (AcumaticaMetadataField) mdObject.GetField(sqlUpdate.Columns[i].Name);

        fields.Add(new KeyValuePair<AcumaticaMetadataField, SqlParameter>(field, (SqlParameter) sqlUpdate.Values[i]));
      }

      foreach (var filter in filters)
      {
        if (!fields.Any(i => i.Key == filter.Field))
          fields.Add(new KeyValuePair<AcumaticaMetadataField, SqlParameter>(filter.Field, filter.Value));
      }

      var query = new AcumaticaQuery("PUT", mdObject);
      query.Headers = mdObject.Headers;
      query.UrisAppend(System.Uri.EscapeUriString(mdObject.BaseUrl));
      // RETURNING columns are turned into $select, $custom and $expand options on the PUT URI.
      if (sqlUpdate.HasReturning)
        AppendFields(query, sqlUpdate.Returning.Columns);
      FormatJsonBody(query, fields, true, parameters);

      return query;
    }
  }
}
