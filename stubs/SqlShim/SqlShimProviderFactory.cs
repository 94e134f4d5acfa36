// Stand-in (not the maker's code; see README.txt): the provider factory base of a SQL-shim provider; it also hands
// out the provider's optional services (looked up by type name, null when that assembly is not present).
using System;
using System.Data.Common;

namespace Devart.Data
{
	public abstract class SqlShimProviderFactory : DbProviderFactory, IServiceProvider
	{
		public override bool CanCreateDataSourceEnumerator => false;

		protected virtual object GetService(Type serviceType) => null;

		object IServiceProvider.GetService(Type serviceType) => GetService(serviceType);

		protected static object GetEntityService(string typeName, string productName)
		{
			Type type = Type.GetType(typeName.Replace(" ,", ","), false);
			return type == null ? null : Activator.CreateInstance(type);
		}
	}
}
