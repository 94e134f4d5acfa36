/*
 * Turns a DELETE into a DELETE request whose URL is the object's base URL followed by a
 * placeholder for the primary-key value taken from the WHERE clause.
 */
using System;
using System.Linq;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.RestClient.Metadata;

namespace Devart.Connectivity.Acumatica
{
	internal class DeleteQueryBuilder : DmlQueryBuilder
	{
		readonly SqlDelete sqlDelete;

		internal DeleteQueryBuilder(IMetadataObject metadata, IParameters parameters, SqlDelete sqlDelete) 
			: base(metadata, parameters)
		{
			this.sqlDelete = sqlDelete;
		}

		public override QueryBase Build()
		{
			CollectFilters(sqlDelete.Where);

			// Only the first filter on a primary field is used, and First throws when there is
			// none.
			var filter = filters.First(f => f.Field.Primary);

			var query = new AcumaticaQuery("DELETE", (AcumaticaMetadataObject)mdObject);
			query.Headers = ((AcumaticaMetadataObject)mdObject).Headers ;
			query.UrisAppend(Uri.EscapeUriString(mdObject.BaseUrl));
			query.UrisAppend("/");
			query.UrisAppendPlaceholder(parameters.GetOrdinal(filter.Value.Name), filter.Field);
			return query;
		}
	}
}
