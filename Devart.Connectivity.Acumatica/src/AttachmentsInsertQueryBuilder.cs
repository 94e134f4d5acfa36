/*
 * Turns an INSERT into the attachments table into an upload request whose URL is the base URL, a
 * parent-keys placeholder, "/files/" and a file-name placeholder. Columns and values are paired by
 * position. The Name column supplies the file name, and the column with a binary native type
 * supplies the file body through AcumaticaAttachmentsQuery.
 */
using System;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using Devart.RestClient.Metadata;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Devart.RestClient;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
	internal class AttachmentsInsertQueryBuilder : DmlQueryBuilder
	{
		readonly SqlInsert sqlInsert;

		internal AttachmentsInsertQueryBuilder(
			IMetadataObject metadata, IParameters parameters, SqlInsert sqlInsert)
			: base(metadata, parameters)
		{
			this.sqlInsert = sqlInsert;
		}

		public override QueryBase Build()
		{
			var valuesList = new List<KeyValuePair<AcumaticaMetadataField, SqlParameter>>();
			// Columns and Values are matched by index, so each value must be a SqlParameter; a
			// literal value fails the cast.
			for (int i = 0; i < sqlInsert.Columns.Count; i++)
				valuesList.Add(new KeyValuePair<AcumaticaMetadataField, SqlParameter>
					(mdObject.GetNativeField(sqlInsert.Columns[i].Name), (SqlParameter)sqlInsert.Values[i]));

			// First throws if the INSERT has no Name column or no binary column.
			var fileNameVal = valuesList.First(x => x.Key.Name == "Name");
			var fileColumnVal = valuesList.First(x => x.Key.NativeType == MetadataTypeInfo.Binary);

			var fileContentOrdinal = parameters.GetOrdinal(fileColumnVal.Value.Name);

			var query = new AcumaticaAttachmentsQuery(
				fileContentOrdinal,
				mdObject);

			query.Headers = mdObject.Headers;
			query.UrisAppend(Uri.EscapeUriString(mdObject.BaseUrl));
			query.UrisAppend("/");
			// Registers a parameter with a null value so that its ordinal can stand for the
			// parent-keys segment of the path.
			parameters.Add("@p_attachment_parent_keys", DbType.String, null);
			query.UrisAppendPlaceholder(parameters.GetOrdinal("@p_attachment_parent_keys"), fileNameVal.Key);
			
			query.UrisAppend("/files/");
			query.UrisAppendPlaceholder(parameters.GetOrdinal(fileNameVal.Value.Name), fileNameVal.Key);

			return query;
		}
	}
}
