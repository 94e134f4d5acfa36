/*
 * The rest of RelationalConnectorProvider: the data source's objects as DTOs, and the check of a source object's
 * columns against the existing one (missing columns are added when the schema is to be updated, otherwise reported;
 * with checkColumnSchema, columns that differ are reported as CompareColumns finds them).
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.Connectivity
{
	public abstract partial class RelationalConnectorProvider<TService, TConnectorOptions>
	{
		protected ObjectDto[] GetAllObjects(InternalConnection connection, bool includeFields, bool includeParentRelations, bool includeChildRelations)
		{
			return connection.ConnectorService.Metadata.GetObjects()
				.Where(obj => !obj.Hidden)
				.Select(obj => CreateObject(obj, includeFields, includeParentRelations, includeChildRelations))
				.ToArray();
		}

		protected async Task<CheckResult[]> CheckTableSchema(InternalConnection connection, ObjectDto source, bool checkColumnSchema, bool updateSchema, string trackingKey, CancellationToken cancellationToken)
		{
			string tableName = GetFullTableName(source.Name);
			ObjectDto dest = GetAllObjects(connection, true, false, false).First(t => TableNameEquals(tableName, t.Name));
			var results = new List<CheckResult>();

			foreach (FieldDto field in source.Columns ?? new FieldDto[0])
			{
				if (dest.Columns != null && dest.Columns.Any(c => c.Name.Equals(field.Name)))
					continue;
				if (updateSchema)
					await AddColumn(connection, tableName, field, cancellationToken).ConfigureAwait(false);
				else
					results.Add(new CheckResult { Success = false, Message = $"Column '{field.Name}' does not exist." });
			}

			if (checkColumnSchema && source.Columns != null && dest.Columns != null)
			{
				foreach (FieldsDiffDto diff in CompareColumns(source, dest))
					results.Add(new CheckResult { Success = false, Message = $"Column '{diff.Dest.Name}' differs from the source column." });
			}

			return results.ToArray();
		}
	}
}
