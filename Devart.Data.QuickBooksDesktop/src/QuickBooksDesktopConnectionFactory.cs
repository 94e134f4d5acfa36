/*
 * Supplies the QuickBooksDesktop-specific parts to the shared SqlShim connection machinery. It
 * parses connection strings into QuickBooksDesktopConnectionOptions, builds a
 * QuickBooksDesktopService from them, and names the provider factory, monitor and product.
 */
using System.Security;
using System.Security.Permissions;
using System.Data.Common;
using Devart.Data;
using Devart.Common;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop
{
	internal class QuickBooksDesktopConnectionFactory : SqlShimConnectionFactory
	{
		private QuickBooksDesktopConnectionFactory() {}

		public static QuickBooksDesktopConnectionFactory SingletonInstance = new QuickBooksDesktopConnectionFactory();

		public override DbProviderFactory ProviderFactory {
			get {
				return QuickBooksDesktopProviderFactory.Instance;
			}
		}

		internal override DbMonitor MonitorInstance {
			get {
				return QuickBooksDesktopMonitor.SingletonInstance;
			}
		}

		/// <summary>
		/// The previous options are not used, so each call parses the string afresh.
		/// </summary>
		protected override DbConnectionOptions CreateConnectionOptions(string connectionString, DbConnectionOptions previous) {
			return new QuickBooksDesktopConnectionOptions(connectionString);
		}

		/// <summary>
		/// The cast expects options made by CreateConnectionOptions; any other options type throws
		/// InvalidCastException.
		/// </summary>
		internal override IService CreateService(SqlShimConnectionOptions options) {
			return new QuickBooksDesktopService((QuickBooksDesktopConnectionOptions)options);
		}

		protected override string DataSourceProductName {
			get {
				return QuickBooksDesktopConnectionOptions.DBMS_NAME;
			}
		}
	}
}
