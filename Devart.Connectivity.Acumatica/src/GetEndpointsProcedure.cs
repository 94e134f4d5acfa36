/*
 * Lists the service's API endpoints as a two-column result set of id and name. The sync and async
 * paths differ only in how they fetch the raw list, and both pass it to one shaping step that
 * filters and orders the entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Devart.RestClient;
using Devart.RestClient.Metadata;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
	internal class GetEndpointsProcedure
	{
		private readonly AcumaticaService service;

		public GetEndpointsProcedure(AcumaticaService service)
		{
			this.service = service;
		}

		/// <summary>
		/// The procedure takes no arguments.
		/// </summary>
		internal static List<IMetadataProcedureParameter> ExctractParameters()
		{
			return new List<IMetadataProcedureParameter>();
		}

		internal IResultSet Execute()
		{
			var response = service.GetEndpoints();

			return GetStaticResultSet(response);
		}

		private StaticJsonResultSet GetStaticResultSet(JToken response)
		{
			var minSupportedVersion = new Version(20, 0);
			var serviceEndpointNames = new string[] { "MANUFACTURING", "eCommerce", "GLConsolidation", "DeviceHub", "POS" };

			var endpoints = new Newtonsoft.Json.Linq.JArray();

			// A null response or a missing endpoints array yields an empty result set rather than
			// an error.
			var lst = (response?["endpoints"] as Newtonsoft.Json.Linq.JArray);
			if (lst != null)
			{
				// Names in the service list are dropped. Default is kept only at version 20.0 or
				// above, and an unparsable version counts as 0.0. Every other name is kept at any
				// version, so Default 19.100 is dropped while Default 20.200 and Sales 17.0 stay.
				// Default comes first, then each group is ordered by descending version.
				var filtered = lst
					.Select(x =>
					{
						Version version;
						return new
						{
							name = (string)x["name"],
							version = Version.TryParse((string)x["version"], out version) ? version : new Version(),
							versionStr = (string)x["version"]
						};
					})
					.Where(x => !serviceEndpointNames.Any(y => x.name.Equals(y, StringComparison.OrdinalIgnoreCase))
						&& (x.version >= minSupportedVersion || (!x.name.Equals("Default", StringComparison.OrdinalIgnoreCase)
							&& !serviceEndpointNames.Any(y => x.name.Equals(y, StringComparison.OrdinalIgnoreCase)))))
					.OrderByDescending(x => x.name.Equals("Default", StringComparison.OrdinalIgnoreCase))
					.ThenByDescending(x => x.version);

				foreach (var filteredEndpoint in filtered)
				{
					// For name Default and version text 20.200.001, the id is
					// "Default<>20.200.001" and the name is "Default. Version: 20.200.001".
					endpoints.Add(new JObject() {
						{ "id", filteredEndpoint.name + "<>" + filteredEndpoint.versionStr },
						{ "name", filteredEndpoint.name + ". Version: " + filteredEndpoint.versionStr }
					});
				}
			}

			var fieldCollection = new FieldInfoCollection()
			{
				new FieldInfo()
				{
					Name = "id",
					DbType = DbType.String
				},
				new FieldInfo()
				{
					Name = "name",
					DbType = DbType.String
				}
			};

			return new StaticJsonResultSet(endpoints, fieldCollection, 0);
		}

		internal async Task<IResultSet> ExecuteAsync(CancellationToken cancellationToken = default)
		{
			var response = await service
				.GetEndpointsAsync(cancellationToken)
				.ConfigureAwait(false);

			return GetStaticResultSet(response);
		}

	}
}
