/*
 * Turns a plain INSERT into a PUT to the object's base URL, with a JSON body built from the
 * inserted column values.
 */
using System;
using System.Collections.Generic;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.RestClient;
using Devart.RestClient.Metadata;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
	internal class InsertQueryBuilder : DmlQueryBuilder
	{
		readonly SqlInsert sqlInsert;

		internal InsertQueryBuilder(IMetadataObject metadata, IParameters parameters, SqlInsert sqlInsert) 
			: base(metadata, parameters)
		{
			this.sqlInsert = sqlInsert;
		}

		public override QueryBase Build()
		{
			var valuesList = new List<KeyValuePair<AcumaticaMetadataField, SqlParameter>>();

			for (int i = 0; i < sqlInsert.Columns.Count; i++)
			{
				// Each SQL column name is mapped to its native field and paired by index with its
				// value, which must be a parameter.
				var nativeField = (mdObject as AcumaticaMetadataObject).GetNativeField(sqlInsert.Columns[i].Name);
				valuesList.Add(new KeyValuePair<AcumaticaMetadataField, SqlParameter>(nativeField, (SqlParameter)sqlInsert.Values[i]));
			}			
			
			var query = new AcumaticaQuery("PUT", (AcumaticaMetadataObject)mdObject);
			query.Headers = ((AcumaticaMetadataObject)mdObject).Headers ;
			query.UrisAppend(Uri.EscapeUriString(mdObject.BaseUrl));
			// When the INSERT has a RETURNING clause, its columns are passed to AppendFields
			// before the body is formatted.
			if (sqlInsert.HasReturning)
				AppendFields(query, sqlInsert.Returning.Columns);

			FormatJsonBody(query, valuesList, false, parameters);

			return query;
		}
	}
	
}
