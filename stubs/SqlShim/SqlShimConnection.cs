// Stand-in (not the maker's code; see README.txt): an ADO.NET connection whose session is a logged-in connector
// service. Transactions and database switching are not offered by connector services.
using System;
using System.Data;
using System.Data.Common;
using Devart.Common;

namespace Devart.Data
{
	public abstract class SqlShimConnection : DbConnection
	{
		private readonly SqlShimConnectionFactory factory;
		private string connectionString = string.Empty;
		private SqlShimInternalConnection internalConnection;

		protected SqlShimConnection(SqlShimConnectionFactory factory)
		{
			this.factory = factory;
		}

		protected SqlShimConnection(SqlShimConnection source)
			: this(source.factory)
		{
			connectionString = source.connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value ?? string.Empty; }
		}

		public override string Database => string.Empty;

		public override string DataSource => internalConnection?.Options.GetString("CompanyFile", string.Empty) ?? string.Empty;

		public override string ServerVersion => factory.ProductName;

		public override ConnectionState State => internalConnection != null ? ConnectionState.Open : ConnectionState.Closed;

		internal IService Service
		{
			get
			{
				if (internalConnection == null)
					throw new InvalidOperationException("Connection must be opened.");
				return internalConnection.Service;
			}
		}

		public override void Open()
		{
			if (internalConnection != null)
				return;
			internalConnection = factory.Open(factory.GetOptions(connectionString, null));
			OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
		}

		public override void Close()
		{
			if (internalConnection == null)
				return;
			DbMonitor.OnDisconnect(factory.MonitorInstance, MonitorTracePoint.BeforeEvent, ServerVersion);
			internalConnection.Dispose();
			internalConnection = null;
			OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			throw new NotSupportedException("Transactions are not supported.");
		}

		protected override DbCommand CreateDbCommand()
		{
			DbCommand command = DbProviderFactory.CreateCommand();
			command.Connection = this;
			return command;
		}

		internal DbMonitor Monitor => factory.MonitorInstance;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}
	}
}
