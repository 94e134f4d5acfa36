/*
 * Tracking hooks for the remote protocol. A common interface is keyed by provider and execution
 * ids, and three interfaces extend it: the server adds action runs, parameter parts and bytes
 * sent, the client adds result parts and parameter bytes, and the gateway adds the dispatch of a
 * provider from a client to a node.
 */
using System;

namespace Devart.Obreza.Providers.Remote
{
	// What every side of the remote protocol reports about providers and executions.
	public interface IRemoteProviderMonitor
	{
		void TrackCreateProvider(Guid providerId);

		void TrackExecute(Guid providerId, Guid executionId);

		/// <summary>
		/// The state is free text; the interface fixes no set of values.
		/// </summary>
		void TrackExecuteState(Guid executionId, string state);

		void TrackMoreData(Guid executionId);

		void TrackResultDispose(Guid executionId);

		void TrackProviderDispose(Guid providerId);
	}

	public interface IRemoteServerMonitor : IRemoteProviderMonitor
	{
		void TrackActionExecute();

		void TrackMoreParameters(Guid executionId);

		void TrackBytesOut(long bytes);
	}

	public interface IRemoteClientProviderMonitor : IRemoteProviderMonitor
	{
		void TrackResult(Guid executionId, bool nextPart);

		void TrackParametersBytesOut(Guid executionId, long bytes, bool hasMore);
	}

	public interface IRemoteProviderGatewayMonitor : IRemoteProviderMonitor
	{
		void TrackDispatch(Guid providerId, string client, string node);
	}
}
