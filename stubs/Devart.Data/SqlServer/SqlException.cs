// Stand-in (not the maker's code) for the maker's SQL Server exception: severity Class, State and the error number as
// ErrorCode.
using System;
using System.Data.Common;

namespace Devart.Data.SqlServer
{
	public class SqlException : DbException
	{
		public SqlException(string message, byte @class, byte state, int number, Exception inner) : base(message, inner)
		{
			Class = @class;
			State = state;
			HResult = number;
		}

		public byte Class { get; }

		public byte State { get; }

		public override int ErrorCode => HResult;
	}
}
