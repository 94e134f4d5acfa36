/*
 * Adapts the SqlShim provider pipeline to QuickBooks Desktop. The outer provider hands out a
 * nested connection provider and creates a DmlLoader for each table write. The nested class
 * supplies the audit column names, the connection settings, connection opening and a query for
 * purged records. GetConnectionString takes the base class's string and turns pooling on, and
 * OpenConnection opens a connection with the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Devart.Common;
using Devart.Data;
using Devart.Data.QuickBooksDesktop;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.SqlShim;
using Devart.Obreza.ConnectionProviders.Models;
using Devart.Obreza.Providers.AdoNet.SqlShim;

namespace Devart.Obreza.Providers.AdoNet.QuickBooksDesktop
{
	public class QuickBooksDesktopProvider : SqlShimProvider
	{
		public QuickBooksDesktopProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}

		protected override AdoNetConnectionProvider GetConnectionProvider()
		{
			return new QuickBooksDesktopConnectionProvider();
		}

		/// <summary>
		/// Each call returns a new DmlLoader for the named table with the given mode set; the
		/// connection-wide CreateLoader below throws instead.
		/// </summary>
		protected override SqlShimLoader CreateLoader(string table, LoaderMode mode)
		{
			return new DmlLoader(table)
			{
				Mode = mode
			};
		}

		private sealed class QuickBooksDesktopConnectionProvider : SqlShimConnectionProvider
		{
			public override string CreatedDateColumn => "TimeCreated";

			public override string ModifiedDateColumn => "TimeModified";

			public override string ModifiedUserColumn => null;

			public override Devart.Obreza.ConnectionProviders.AdoNet.AdoNetProvider ProviderType => Devart.Obreza.ConnectionProviders.AdoNet.AdoNetProvider.QuickBooks;

			// the connection-wide bulk loader of the database providers; QuickBooks rows are written by DmlLoader (CreateLoader(table, mode))
			public override DbLoader CreateLoader() => throw new NotSupportedException("QuickBooks Desktop has no bulk loader.");

			/// <summary>
			/// The object type is the metadata name with spaces removed and single quotes doubled,
			/// so 'Credit Memo' becomes 'CreditMemo'. Both dates use the sortable 's' pattern
			/// (yyyy-MM-ddTHH:mm:ss). The text starts with " ;" and a line break before the select.
			/// </summary>
			public override string GenerateSelectDeleted(string metadataTableName, DateTime deletedFrom, bool deletedFromInclusive, DateTime deletedTo, bool deletedToInclusive, object connection = null)
			{
				return string.Format(" ;\r\nselect  '{0}' as 'Id', 'Deleted' as FlagType, cast(null as datetime) as FlagValue, cast (TimeDeleted as datetime) as ChangeDate from Deleted(unordered recursive nothread+noskip) where TimeDeleted >= '{1:s}' and TimeDeleted <= '{2:s}' and ObjectType = '{0}' and DeleteType = 'Purged' order by ChangeDate", metadataTableName.Replace(" ", string.Empty).Replace("'", "''"), deletedFrom, deletedTo);
			}

			/// <summary>
			/// GetColumnsToExcludeFromComparison returns this one shared instance, not a copy.
			/// </summary>
			private static readonly HashSet<string> columnsToExcludeFromComparison = new HashSet<string>
			{
				"IsEmailOnFile"
			};

			public override HashSet<string> GetColumnsToExcludeFromComparison()
			{
				return columnsToExcludeFromComparison;
			}

			public override void DeriveParameters(DbCommand command)
			{
				// The cast requires a QuickBooksDesktopCommand; any other DbCommand throws
				// InvalidCastException.
				QuickBooksDesktopCommandBuilder.DeriveParameters((QuickBooksDesktopCommand)command);
			}

			protected override SqlShimConnectionStringBuilder CreateConnectionStringBuilder(PropertiesDto properties)
			{
				// Missing properties fall back to defaults: AppName "Obreza", an empty
				// CompanyFile, and IgnoreWarning on.
				string appName = properties.GetOrDefault<string>("AppName", "Obreza");
				string companyFile = properties.GetOrDefault<string>("CompanyFile", string.Empty);
				bool ignoreWarning = properties.GetOrDefault<bool>("IgnoreWarning", true);
				return new QuickBooksDesktopConnectionStringBuilder
				{
					AppName = appName,
					CompanyFile = companyFile,
					IgnoreWarning = ignoreWarning
				};
			}

			public override string GetConnectionString(PropertiesDto properties)
			{
				// Re-parses the base class's string so Pooling is forced on whatever the
				// properties say.
				QuickBooksDesktopConnectionStringBuilder connectionStringBuilder = new QuickBooksDesktopConnectionStringBuilder(base.GetConnectionString(properties));
				connectionStringBuilder.Pooling = true;
				return connectionStringBuilder.ToString();
			}

			public override DbConnection OpenConnection(PropertiesDto properties)
			{
				QuickBooksDesktopConnection qbConnection = new QuickBooksDesktopConnection();
				// If setting the string or opening fails, the connection is disposed first. The
				// error is then rethrown as ProviderException with the original as inner
				// exception, so no unopened connection is left undisposed.
				try
				{
					qbConnection.ConnectionString = GetConnectionString(properties);
					qbConnection.Open();
				}
				catch (Exception x)
				{
					qbConnection.Dispose();
					throw new ProviderException(x.Message, x);
				}
				return qbConnection;
			}

			protected override ObjectDto CreateObject(DataRow row)
			{
				ObjectDto obj = base.CreateObject(row);
				// Only the listed object types get a DeletedEnabled flag set to true, with a
				// property bag created first if there is none. Every other object is returned as
				// the base class built it.
				switch (obj.Name)
				{
				case "CreditCardTransaction":
				case "PaymentTerms":
				case "BillPayCreditCard":
				case "CustomerMsg":
				case "DepositLineTxn":
				case "InventorySiteBin":
				case "CheckReceivedParam":
				case "SalesRepTotalParam":
				case "JobStatusChangedParam":
				case "ScheduleParam":
				case "ItemOrderStatus":
				case "OpportunityLine":
				case "JobQuoteDate":
				case "PhysicalInventoryBatch":
					if (obj.Properties == null)
					{
						obj.Properties = new PropertiesDto();
					}
					obj.Properties.Add("DeletedEnabled", true);
					break;
				}
				return obj;
			}
		}
	}
}
