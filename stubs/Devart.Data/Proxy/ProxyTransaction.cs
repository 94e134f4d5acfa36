// Stand-in helper (not the maker's code): a transaction of a served ADO.NET package, seen through a stand-in connection.
using System.Data;
using System.Data.Common;

namespace Devart.Data.Proxy
{
	public class ProxyTransaction : DbTransaction
	{
		private readonly ProxyConnection connection;

		public ProxyTransaction(ProxyConnection connection, DbTransaction inner)
		{
			this.connection = connection;
			Inner = inner;
		}

		public DbTransaction Inner { get; }

		protected override DbConnection DbConnection => connection;

		public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

		public override void Commit()
		{
			Inner.Commit();
			Done();
		}

		public override void Rollback()
		{
			Inner.Rollback();
			Done();
		}

		private void Done()
		{
			if (connection.ActiveTransaction == this)
				connection.ActiveTransaction = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Done();
				Inner.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
