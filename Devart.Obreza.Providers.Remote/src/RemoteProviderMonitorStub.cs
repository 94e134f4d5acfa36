/*
 * No-op monitors. RemoteProviderMonitorStub gives every common tracking method an empty body, and
 * RemoteClientProviderMonitor adds empty client-side methods. Either can be passed where a monitor
 * is required, and nothing is recorded.
 */
using System;

namespace Devart.Obreza.Providers.Remote
{
	// The monitor used when none is given: it records nothing.
	public class RemoteProviderMonitorStub : IRemoteProviderMonitor
	{
		public void TrackCreateProvider(Guid providerId)
		{
		}

		public void TrackExecute(Guid providerId, Guid executionId)
		{
		}

		public void TrackExecuteState(Guid executionId, string state)
		{
		}

		public void TrackMoreData(Guid executionId)
		{
		}

		public void TrackResultDispose(Guid executionId)
		{
		}

		public void TrackProviderDispose(Guid providerId)
		{
		}
	}

	public class RemoteClientProviderMonitor : RemoteProviderMonitorStub, IRemoteClientProviderMonitor
	{
		public void TrackResult(Guid executionId, bool nextPart)
		{
		}

		public void TrackParametersBytesOut(Guid executionId, long bytes, bool hasMore)
		{
		}
	}
}
