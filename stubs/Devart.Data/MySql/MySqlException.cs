// Stand-in (not the maker's code) for the maker's MySQL exception: carries the server's error number as Code.
using System;
using System.Data.Common;

namespace Devart.Data.MySql
{
	public class MySqlException : DbException
	{
		public MySqlException(string message, int code, Exception inner) : base(message, inner)
		{
			Code = code;
		}

		public int Code { get; }
	}
}
