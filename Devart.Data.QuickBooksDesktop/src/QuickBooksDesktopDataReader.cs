using System.Data;
using System.Data.Common;
using Devart.Common;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// Provides a way of reading a forward-only stream of rows from a QuickBooksDesktop database. This class cannot be inherited.
	/// </summary>
	public sealed class QuickBooksDesktopDataReader : SqlShimDataReader
	{
		internal QuickBooksDesktopDataReader(QuickBooksDesktopCommand command, IResultSet resultSet, CommandBehavior behavior)
			: base(command, resultSet, behavior)
		{
		}
	}

}
