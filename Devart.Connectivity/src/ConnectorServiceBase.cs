using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Devart.Connectivity.RestClient;

using Newtonsoft.Json;

#pragma warning disable 649 // Unused fields.
#pragma warning disable 168 // Unused variables.
#pragma warning disable 169 // Unused private members.
#pragma warning disable 108 // Hides inherited member.
#pragma warning disable 105 // has conflict with the using directive.
#pragma warning disable 109 // Redefining a specified member.

namespace Devart.Connectivity
{
	/// <summary>
	/// Represents base connector service.
	/// </summary>
	public abstract class ConnectorServiceBase<TOptions> : IConnectorService, IDisposable where TOptions : BaseConnectorOptions
	{
		/// <summary>
		/// Create service metadata store.
		/// </summary>
		/// <param name="store">Metadata store.</param>
		/// <returns>Service metadata.</returns>
		protected abstract IServiceMetadata CreateMetadata(IMetadataStore store);

		/// <summary>
		/// See <see cref="IConnectorService.Ping" />.
		/// </summary>
		public abstract void Ping();

		/// <summary>
		/// Login service.
		/// </summary>
		protected abstract void InternalLogin();

		/// <summary>
		/// Logout service.
		/// </summary>
		protected abstract void InternalLogout();

		/// <summary>
		/// See <see cref="IConnectorService.PingAsync" />.
		/// </summary>
		public abstract Task PingAsync(CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Login service asynchronously.
		/// </summary>
		/// <param name="cancellationToken">The token to monitor cancellation requests.</param>
		protected abstract Task InternalLoginAsync(CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Logout service asynchronously.
		/// </summary>
		/// <param name="cancellationToken">The token to monitor cancellation requests.</param>
		protected abstract Task InternalLogoutAsync(CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Initializes service instance.
		/// </summary>
		/// <param name="options">Connector options.</param>
		public ConnectorServiceBase(TOptions options)
		{
			Options = options;
			UtcDates = Options.UtcDates;
		}

		/// <summary>
		/// Represents connector options.
		/// </summary>
		public TOptions Options { get; private set; }
		/// <summary>
		/// Represents service metadata.
		/// </summary>
		public IServiceMetadata Metadata { get; private set; }

		/// <summary>
		/// Represents utc dates switch.
		/// </summary>
		public bool UtcDates { get; set; }

		/// <summary>
		/// Close service instance.
		/// </summary>
		public virtual void Dispose()
		{
			Metadata = null;
		}

		/// <summary>
		/// Login to service.
		/// </summary>
		public void Login()
		{
			try
			{
				InternalLogin();

				InitMetadata();
			}
			catch (Exception exception)
			{
				try
				{
					InternalLogout();
				}
				catch
				{
				}

				Metadata = null;

				throw;
			}
		}
		/// <summary>
		/// Logout from service.
		/// </summary>
		public void Logout()
		{
			InternalLogout();

			Metadata = null;
		}

		/// <summary>
		/// Initalize metadata.
		/// </summary>
		protected virtual void InitMetadata()
		{
			IMetadataStore metadataStore = null;

			if (Options.MetadataServer != null)
				metadataStore = CreateMetadataStore(Options.MetadataServer);

			Metadata = CreateMetadata(metadataStore);
		}

		/// <summary>
		/// Login to service asynchronously.
		/// </summary>
		/// <param name="cancellationToken">The token to monitor cancellation requests.</param>
		public async Task LoginAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			try
			{
				await InternalLoginAsync(cancellationToken).ConfigureAwait(false);

				await InitMetadataAsync(cancellationToken).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				try
				{
					await InternalLogoutAsync(cancellationToken).ConfigureAwait(false);
				}
				catch
				{
				}

				Metadata = null;

				throw;
			}
		}
		/// <summary>
		/// Logout from service asynchronously.
		/// </summary>
		/// <param name="cancellationToken">The token to monitor cancellation requests.</param>
		public async Task LogoutAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			await InternalLogoutAsync(cancellationToken).ConfigureAwait(false);

			Metadata = null;
		}

		/// <summary>
		/// Initalize metadata asynchronously.
		/// </summary>
		/// <param name="cancellationToken">The token to monitor cancellation requests.</param>
		protected virtual Task InitMetadataAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			IMetadataStore metadataStore = null;
			
			if (Options.MetadataServer != null)
				metadataStore = CreateMetadataStore(Options.MetadataServer);

			Metadata = CreateMetadata(metadataStore);

			return Task.FromResult(true);
		}

		/// <summary>
		/// See <see cref="IConnectorService.CreateOperation" />. A service that offers named operations overrides this.
		/// </summary>
		public virtual IOperation CreateOperation(string name, Dictionary<string, object> options = null)
		{
			throw new NotSupportedException(string.Format("Operation '{0}' is not supported.", name));
		}

		private IMetadataStore CreateMetadataStore(string address)
		{
			if (string.IsNullOrEmpty(address))
				return null;

			var url = new Uri(address);

			if (url.Scheme == "http" || url.Scheme == "https")
				return new RestMetadataStore(address);

			return null;
		}

	}
}
