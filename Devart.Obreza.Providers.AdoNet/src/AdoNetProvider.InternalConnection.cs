using System;
using System.Data.Common;

namespace Devart.Obreza.Providers.AdoNet
{
	public abstract partial class AdoNetProvider
	{
		/// <summary>
		/// An open database connection of the provider's pool; IsBusy marks it taken by a running action.
		/// </summary>
		public class InternalConnection : IDisposable
		{
			public InternalConnection()
			{
			}

			public InternalConnection(DbConnection connection)
			{
				Connection = connection;
			}

			public DbConnection Connection { get; set; }

			public bool IsBusy { get; set; }

			public void Dispose()
			{
				Connection?.Dispose();
			}
		}
	}
}
