// Stand-in (not the maker's code) for the maker's SQLite exception: ErrorCode is SQLite's result code.
using System;
using System.Data.Common;

namespace Devart.Data.SQLite
{
	public class SQLiteException : DbException
	{
		public SQLiteException(string message, SQLiteErrorCode errorCode, Exception inner) : base(message, inner)
		{
			ErrorCode = errorCode;
		}

		public new SQLiteErrorCode ErrorCode { get; }
	}
}
