/*
 * Creates the QuickBooks Desktop connection, command, connection string builder, data adapter,
 * command builder and parameter objects for factory-based ADO.NET code, running a license lookup
 * before each new connection and resolving an entity service once for all callers.
 */
namespace Devart.Data.QuickBooksDesktop
{
	using System;
    using System.ComponentModel;
    using System.Data.Common;
	using Devart.Common;

	/// <summary>
	/// Represents a set of methods for creating instances of the QuickBooksDesktop provider's implementation of the data source classes.
	/// </summary>
	public class QuickBooksDesktopProviderFactory : SqlShimProviderFactory
    {
        /// <summary>
		/// Represents the singleton instance of the <see cref="QuickBooksDesktopProviderFactory"/> class.
		/// </summary>
		public static QuickBooksDesktopProviderFactory Instance = new QuickBooksDesktopProviderFactory();
        /// <summary>
        /// Shared by every factory instance; filled on the first GetService call.
        /// </summary>
        private static object _service;

        public override DbConnection CreateConnection()
        {
            var licence = QuickBooksDesktopLicenseValidator.SingletoneInstance;
            // The license lookup runs before the connection is constructed, so a connection is
            // returned only after that call completes.
            CRLicenseProvider.SingletonInstance.GetExistingLicense(LicenseManager.CurrentContext, typeof(QuickBooksDesktopConnection), true);
            return new QuickBooksDesktopConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new QuickBooksDesktopCommand();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new QuickBooksDesktopConnectionStringBuilder();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new QuickBooksDesktopDataAdapter();
        }

        public override DbParameter CreateParameter()
        {
            return new QuickBooksDesktopParameter();
        }

        public override DbCommandBuilder CreateCommandBuilder()
        {
            return new QuickBooksDesktopCommandBuilder();
        }

        protected override object GetService(Type serviceType) {
            // Resolved only while the cache is null; later calls return the cached object whatever
            // serviceType is passed.
            if (_service == null)
                _service = GetEntityService("Devart.Data.QuickBooksDesktop.QuickBooksDesktopDDLService , Devart.Data.QuickBooksDesktop", "QuickBooksDesktop");
            return _service;
        }
    }
}
