/*
 * Exposes AlloyDB under its own type name while inheriting all behaviour from PgSqlProvider
 * unchanged.
 */
using System.Collections.Generic;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.AdoNet;

namespace Devart.Obreza.Providers.AdoNet.Databases
{
	public class AlloyDBProvider : PgSqlProvider
	{
		public new const string TypeName = "AlloyDB";

		public AlloyDBProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}
	}
}
