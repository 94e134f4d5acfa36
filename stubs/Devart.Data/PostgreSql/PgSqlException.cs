// Stand-in (not the maker's code) for the maker's PostgreSQL exception: ErrorCode is the server's SQLSTATE.
using System;
using System.Data.Common;

namespace Devart.Data.PostgreSql
{
	public class PgSqlException : DbException
	{
		public PgSqlException(string message, string errorCode, Exception inner) : base(message, inner)
		{
			ErrorCode = errorCode;
		}

		public new string ErrorCode { get; }
	}
}
