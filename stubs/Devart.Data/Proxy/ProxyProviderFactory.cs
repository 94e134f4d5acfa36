// Stand-in helper (not the maker's code): the base of the stand-in provider factories in Devart.Data.*.
using System;
using System.Data.Common;

namespace Devart.Data.Proxy
{
	public class ProxyProviderFactory<TConnection, TCommand, TParameter, TBuilder> : DbProviderFactory
		where TConnection : DbConnection, new()
		where TCommand : DbCommand, new()
		where TParameter : DbParameter, new()
		where TBuilder : DbConnectionStringBuilder, new()
	{
		public override DbConnection CreateConnection() => new TConnection();

		public override DbCommand CreateCommand() => new TCommand();

		public override DbParameter CreateParameter() => new TParameter();

		public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new TBuilder();
	}
}
