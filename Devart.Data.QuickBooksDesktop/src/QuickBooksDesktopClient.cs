/*
 * Wraps the QBXMLRP2 request processor for one session: InternalLogin opens a local connection and
 * begins a session on the configured company file, ProcessRequest passes qbXML text through with
 * the session ticket, and InternalLogout ends the session and closes the connection.
 */
using System;
using Devart.Connectivity.RestClient;
using Interop.QBXMLRP2;

namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// A session with the QuickBooks request processor: opened at login on the connection's company file,
	/// it sends qbXML requests and returns QuickBooks' responses.
	/// </summary>
	internal sealed class QuickBooksDesktopClient : ConnectorClient<QuickBooksDesktopConnectionOptions>
	{
		private RequestProcessor2 processor;
		private string ticket;

		public QuickBooksDesktopClient(QuickBooksDesktopConnectionOptions options)
			: base(options)
		{
		}

		protected override void InternalLogin()
		{
			base.InternalLogin();
			processor = new RequestProcessor2();
			// A failure while opening the connection or beginning the session clears the processor
			// and is rethrown as QuickBooksDesktopException, so ProcessRequest afterwards throws
			// InvalidOperationException.
			try
			{
				processor.OpenConnection2(string.Empty, Options.AppName, QBXMLRPConnectionType.localQBD);
				ticket = processor.BeginSession(Options.CompanyFile, QBFileMode.qbFileOpenDoNotCare);
			}
			catch (Exception ex)
			{
				processor = null;
				throw new QuickBooksDesktopException(ex.Message, ex);
			}
		}

		protected override void InternalLogout()
		{
			// When login never succeeded there is nothing to end or close, but the base logout
			// still runs.
			if (processor != null)
			{
				if (ticket != null)
					processor.EndSession(ticket);
				processor.CloseConnection();
				processor = null;
				ticket = null;
			}
			base.InternalLogout();
		}

		public string ProcessRequest(string request)
		{
			if (processor == null)
				throw new InvalidOperationException("The connection to QuickBooks is not open.");
			return processor.ProcessRequest(ticket, request);
		}
	}
}
