using System;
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
	/// Represents service interface.
	/// </summary>
	public abstract class ConnectorService<TClient, TOptions> : ConnectorServiceBase<TOptions>
		where TClient : ConnectorClient<TOptions> where TOptions : BaseConnectorOptions
	{
		/// <summary>
		/// Create connector client.
		/// </summary>
		/// <returns>New instance.</returns>
		protected abstract TClient CreateConnectorClient();

		/// <summary>
		/// Initializes service instance.
		/// </summary>
		/// <param name="options">Connector options.</param>
		public ConnectorService(TOptions options) : base(options) { }

		/// <summary>
		/// Connector client.
		/// </summary>
		public TClient Client { get; private set; }

		/// <summary>
		/// See <see cref="ConnectorServiceBase.InternalLogin" />.
		/// </summary>
		protected override void InternalLogin()
		{
			Client = CreateConnectorClient();

			Client.Login();
		}
		/// <summary>
		/// See <see cref="ConnectorServiceBase.InternalLogout" />.
		/// </summary>
		protected override void InternalLogout()
		{
			Client.Logout();
		}

		/// <summary>
		/// See <see cref="ConnectorServiceBase.Ping" />.
		/// </summary>
		public override void Ping()
		{
			Client.Ping();
		}

		/// <summary>
		/// See <see cref="ConnectorServiceBase.InternalLoginAsync" />.
		/// </summary>
		protected override async Task InternalLoginAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			Client = CreateConnectorClient();

			await Client.LoginAsync(cancellationToken).ConfigureAwait(false);
		}
		/// <summary>
		/// See <see cref="ConnectorServiceBase.InternalLogoutAsync" />.
		/// </summary>
		protected override async Task InternalLogoutAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			await Client.LogoutAsync(cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// See <see cref="ConnectorServiceBase.PingAsync" />.
		/// </summary>
		public override async Task PingAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			await Client.PingAsync(cancellationToken).ConfigureAwait(false);
		}
	}
}
