/*
 * Exchanges an authorization code and a redirect URI for a refresh token and returns it as a
 * one-row result set with a single token column. Arguments are read by their position in the call.
 * Execute and ExecuteAsync build the same result and differ only in which service method they
 * call.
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
	internal class GetRefreshTokenProcedure
	{
		private readonly AcumaticaService service;
		private readonly IParameters parameters;
		/// <summary>
		/// These are the argument parameter names in call order: the first is read as the code and
		/// the second as the redirect URI.
		/// </summary>
		private readonly string[] parameterNames;

		public GetRefreshTokenProcedure(AcumaticaService service, IParameters parameters, SqlStoredProcedure statement)
		{
			this.service = service;
			this.parameters = parameters;
			// Each argument must be a parameter, so a literal argument fails the cast here, during
			// construction.
			this.parameterNames = statement.Arguments.Select(x => ((SqlParameter)x).Name).ToArray();
		}

		internal static List<IMetadataProcedureParameter> ExctractParameters()
		{
			// Declares the two expected arguments in the same order Execute reads them.
			return new List<IMetadataProcedureParameter>() {
				new MetadataParameter() { Name = "code", DbType = DbType.String },
				new MetadataParameter() { Name = "redirectUri", DbType = DbType.String },
			};
		}

		internal IResultSet Execute()
		{
			// Fewer than two arguments fails at this index. A null value is cast to a null string
			// and passed on unchanged.
			var code = (string)parameters[parameterNames[0]].Value;
			var redirectUri = (string)parameters[parameterNames[1]].Value;
									
			var token = service.GetRefreshToken(code, redirectUri);

			var results = new Newtonsoft.Json.Linq.JArray();

			results.Add(new JObject() {
				{ "token", token}
			});

			var fieldCollection = new FieldInfoCollection()
			{
				new FieldInfo()
				{
					Name = "token",
					DbType = DbType.String
				}
			};

			return new StaticJsonResultSet(results, fieldCollection, 0);
		}


		internal async Task<IResultSet> ExecuteAsync(CancellationToken cancellationToken = default)
		{
			var code = (string)parameters[parameterNames[0]].Value;
			var redirectUri = (string)parameters[parameterNames[1]].Value;
									
			var token = await service
					.GetRefreshTokenAsync(code, redirectUri, cancellationToken)
					.ConfigureAwait(false);

			var results = new Newtonsoft.Json.Linq.JArray();

			results.Add(new JObject() {
				{ "token", token}
			});

			var fieldCollection = new FieldInfoCollection()
			{
				new FieldInfo()
				{
					Name = "token",
					DbType = DbType.String
				}
			};

			return new StaticJsonResultSet(results, fieldCollection, 0);
		}
	}

}
