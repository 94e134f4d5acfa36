// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;
using Devart.Common;

namespace Devart.Data.Oracle
{
	public class OracleLoader : DbLoader
	{
		public OracleLoaderOptions Options { get; set; }

		public event EventHandler<OracleLoaderErrorEventArgs> Error;

		protected override void OnRowError(Exception ex, int rowIndex)
		{
			var args = new OracleLoaderErrorEventArgs(ex as OracleException ?? new OracleException(ex.Message, 0));
			Error?.Invoke(this, args);
			if (!args.Ignore)
				throw ex;
		}
	}
}
