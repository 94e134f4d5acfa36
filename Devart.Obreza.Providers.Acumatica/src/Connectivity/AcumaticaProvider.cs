/*
 * Acumatica SQL connector provider. It creates an AcumaticaService from its options, and Execute
 * handles the internal GetEndpointsAction itself by running "CALL GetEndpoints()" over a
 * connection. Every other action is passed to the base class, and exceptions from either path are
 * rethrown through WrapException. It also maps the content blob of attachment tables to a
 * file-name column and names the created and modified timestamp columns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity.Acumatica;
using Devart.Connectivity.Sql;
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.Connectivity
{
	[ProviderAction(typeof(GetEndpointsAction), 40, Internal = true)]
	public class AcumaticaProvider : SqlConnectorProvider<AcumaticaService, AcumaticaConnectorOptions>
	{
		public AcumaticaProvider(AcumaticaConnectorOptions connectionOptions) : base(connectionOptions)
		{
		}

		public AcumaticaProvider(IDictionary<string, object> connectionOptions)
			: base(new AcumaticaConnectorOptions(), connectionOptions)
		{
		}

		protected override AcumaticaService CreateProviderService(AcumaticaConnectorOptions connectionOptions)
		{
			return new AcumaticaService(connectionOptions);
		}

		public override async Task<IObjectReader> Execute(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken = default(CancellationToken),
			ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None, bool disposeProvider = true)
		{
			try
			{
				// The same properties instance goes to both InternalExecute and ExecuteCommand, so
				// the command's reader properties reach the wrapper.
				var properties = new ObjectReaderProperties();
		
				if (action is GetEndpointsAction)
				{
					return await InternalExecute(
						async connection =>
						{
							// The final true and disposeProvider are forwarded unchanged, and
							// InternalExecute receives disposeProvider as well.
							return await ExecuteCommand(connection, "CALL GetEndpoints()", parameters, properties, cancellationToken, actionBehaviour, true, disposeProvider).ConfigureAwait(false);
						},
						properties, disposeProvider, false, cancellationToken).ConfigureAwait(false);
				}

				return await base.Execute(action, parameters, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false);
			}
			catch (System.Exception ex)
			{
				// Covers failures from both the endpoints branch and base.Execute.
				throw WrapException(ex);
			}
		}

		[ActionDisplayName("Get Endpoints")]
		public class GetEndpointsAction : IActionBase
		{
			public GetEndpointsAction()
			{
			}
		}
		
		public override string GetBlobNameColumn(ObjectDto table, FieldDto blobColumn)
		{
			// For table "CaseAttachments" with column "content", both checks pass
			// case-insensitively and "Name" is returned; any other pair yields null.
			if (table.Name.EndsWith("Attachments", StringComparison.OrdinalIgnoreCase)
			    && "Content".Equals(blobColumn.Name, StringComparison.OrdinalIgnoreCase))
			{
				return "Name";
			}

			return null;
		}
		
		/// <summary>
		/// These column names are fixed for every table of this provider.
		/// </summary>
		protected override string CreatedDateColumn
		{
			get { return "CreatedDateTime"; }
		}

		protected override string UpdatedDateColumn
		{
			get { return "LastModifiedDateTime"; }
		}
	}
}
