/*
 * Picks the query builder for a parsed SQL statement and returns its built query. SELECT always
 * uses SelectQueryBuilder. INSERT and UPDATE use attachment-specific builders when the metadata
 * object is an attachments object, DELETE has a single builder, and any other statement type
 * yields null.
 */
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica
{
	internal static class AcumaticaQueryGenerator
	{
		#region API Methods

		internal static QueryBase PerformQuery(IMetadataObject metadata, SqlSelect select, IParameters parameters)
		{
			QueryBuilder builder = new SelectQueryBuilder(metadata, parameters, select);
			return builder.Build();
		}

		internal static QueryBase PerformDml(IMetadataObject metadata, SqlDmlStatement stmt, IParameters parameters)
		{
			QueryBuilder builder;
			switch (stmt.Type)
			{
				case SqlNodeType.Insert:
					// Requires the metadata to be an AcumaticaMetadataObject, or the cast throws.
					if (((AcumaticaMetadataObject)metadata).IsAttachments)
						builder = new AttachmentsInsertQueryBuilder(metadata, parameters, (SqlInsert)stmt);
					else
						builder = new InsertQueryBuilder(metadata, parameters, (SqlInsert)stmt);
					break;

				case SqlNodeType.Update:
					if (((AcumaticaMetadataObject)metadata).IsAttachments)
						builder = new AttachmentsUpdateQueryBuilder(metadata, parameters, (SqlUpdate)stmt);
					else
						builder = new UpdateQueryBuilder(metadata, parameters, (SqlUpdate)stmt);
					break;

				case SqlNodeType.Delete:
					builder = new DeleteQueryBuilder(metadata, parameters, (SqlDelete)stmt);
					break;

				default:
					// Unsupported statement types return null rather than throwing, so callers
					// must check for it.
					return null;
			}
			return builder.Build();
		}

		#endregion
	}
}
