/*
 * Holds one named query parameter with its value; setting DbType also recomputes SqlType through
 * OperationUtilities, so the two stay in step unless SqlType is assigned directly.
 */
using System.Data;

namespace Devart.Connectivity.Sql
{
	public sealed class Parameter : ISqlShimParameter
	{
		private DbType dbType;
		
		public Parameter(string name, DbType dbType, object value)
		{
			Name = name;
			DbType = dbType;
			Value = value;
		}
		
		public string Name
		{ 
			get;
			set;
		}
		
		public DbType DbType
		{
			get { return dbType; }
			set
			{
				dbType = value;
				SqlType = OperationUtilities.DbTypeToSqlType(dbType);
			}
		}
		
		public Expressions.SqlDataType SqlType
		{
			get;
			set;
		}
		
		public object Value
		{
			get;
			set;
		}
	}
}
