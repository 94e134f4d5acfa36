/*
 * Turns an UPDATE of the attachments table into the same PUT upload an insert builds. The file
 * name comes from the WHERE filter on Name, and the file content comes from the first SET value.
 */
using System;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.RestClient.Metadata;
using System.Data;
using System.Linq;
using Devart.RestClient;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
	internal class AttachmentsUpdateQueryBuilder : DmlQueryBuilder
	{
		readonly SqlUpdate sqlUpdate;

		internal AttachmentsUpdateQueryBuilder(IMetadataObject metadata, IParameters parameters, SqlUpdate sqlUpdate)
			: base(metadata, parameters)
		{
			this.sqlUpdate = sqlUpdate;
		}

		public override QueryBase Build()
		{
			CollectFilters(sqlUpdate.Where);

			// Only the first SET value is used as the file content, and it must be a parameter
			// rather than a literal.
			var fileColumnVal = (SqlParameter)sqlUpdate.Values[0];
			// First throws if the WHERE clause has no filter on the Name field.
			var fileNameParam = this.filters.First(x => x.Field.Name == "Name").Value;
			var fileContentOrdinal = parameters.GetOrdinal(fileColumnVal.Name);

			var query = new AcumaticaAttachmentsQuery(fileContentOrdinal, mdObject);
			query.Headers = mdObject.Headers ;
			query.UrisAppend(Uri.EscapeUriString(mdObject.BaseUrl));
			query.UrisAppend("/");
			parameters.Add("@p_attachment_parent_keys", DbType.String, null);
			query.UrisAppendPlaceholder(parameters.GetOrdinal("@p_attachment_parent_keys"));

			query.UrisAppend("/files/");
			query.UrisAppendPlaceholder(parameters.GetOrdinal(fileNameParam.Name));

			return query;
		}
	}
}
