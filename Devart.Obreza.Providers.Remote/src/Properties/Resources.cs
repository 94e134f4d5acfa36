/*
 * Read-only properties that give the fixed messages of the remote provider client. They cover a
 * missed answer, a lost execution, provider or connection, a reset server, unreadable action
 * parameters, the end of the data and a disposed provider.
 */
namespace Devart.Obreza.Properties
{
	// The messages of the remote provider client.
	internal static class Resources
	{
		internal static string ProviderActionTimeoutException => "The remote provider did not answer in time.";
		internal static string RemoteClientMissingProviderExecutionMessage => "The remote server no longer has this execution.";
		internal static string RemoteClientEmptySyncStateError => "The remote server was reset; the execution is lost.";
		internal static string RemoteClientMissingConnectionError => "The connection to the remote server was lost.";
		internal static string ProviderRequestIsEmpty => "The action parameters could not be read.";
		/// <summary>
		/// This one is a state text, not an error message.
		/// </summary>
		internal static string ProviderSyncExecuteAccepted => "Accepted";
		internal static string NoMoreDataError => "The remote server sent no more data.";
		internal static string ConnectionClosedError => "The connection is closed.";
		internal static string ProviderDisposedError => "The provider is disposed.";
		internal static string ProviderMissingError => "The remote server no longer has this provider.";
	}
}
