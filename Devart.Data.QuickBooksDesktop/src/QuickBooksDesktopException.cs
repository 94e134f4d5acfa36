using System;
using System.Data.Common;

namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// The exception thrown when QuickBooks Desktop or the provider reports an error.
	/// </summary>
	[Serializable]
	public class QuickBooksDesktopException : DbException
	{
		public QuickBooksDesktopException(string message)
			: base(message)
		{
		}

		public QuickBooksDesktopException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
