// Stand-in (not the maker's code; see README.txt): one open session of a SQL-shim connection: the logged-in
// connector service.
using System;
using Devart.Common;

namespace Devart.Data
{
	public sealed class SqlShimInternalConnection : IDisposable
	{
		private readonly SqlShimConnectionFactory factory;

		internal SqlShimInternalConnection(SqlShimConnectionFactory factory, SqlShimConnectionOptions options)
		{
			this.factory = factory;
			Options = options;
		}

		public SqlShimConnectionOptions Options { get; }

		public IService Service { get; private set; }

		internal void Open()
		{
			Service = factory.CreateService(Options);
			try
			{
				Service.Login();
			}
			catch (Exception ex)
			{
				DbMonitor.OnError(factory.MonitorInstance, ex, this);
				Service.Dispose();
				Service = null;
				throw;
			}
		}

		public void Dispose()
		{
			if (Service == null)
				return;
			try
			{
				Service.Logout();
			}
			finally
			{
				Service.Dispose();
				Service = null;
			}
		}
	}
}
