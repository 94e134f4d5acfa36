/*
 * Routes remote-provider traffic between clients, identified by strings, and nodes, identified by
 * T. Client messages either create a provider on the node picked by Dispatch or are forwarded to
 * the node that owns an execution or provider. Node replies are relayed to the client recorded for
 * that provider or execution. Both directions, and both timers started in the constructor, read
 * and write one RemoteProviderGatewayState, so a message can only be routed after the registration
 * it depends on. Throughout, a node id equal to default(T) means "no node", so a real node must
 * never have the default value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Devart.Obreza.Providers.Remote.Dto;

namespace Devart.Obreza.Providers.Remote
{
	public abstract class RemoteProviderGatewayBase<T>
	{
		private readonly RemoteProviderGatewayState<T> state;
		protected readonly IRemoteProviderGatewayMonitor monitor;
		private Timer timer;
		private Timer acceptTimer;

		/// <summary>
		/// Returning false makes the client receive ProviderGatewayUnavailableException; if
		/// Dispatch throws, the exception's message is sent to the client instead.
		/// </summary>
		protected abstract bool Dispatch(ProviderCreateDto dto, out T nodeId);

		protected abstract void SendToClient(string clientId, object obj);

		protected abstract void SendToNode(T nodeId, object obj);

		protected abstract void TrySyncClientStates(string[] clientIds);

		protected abstract void TrySyncNodeStates(T[] nodeIds);

		/// <summary>
		/// A null monitor is replaced by a stub that ignores tracking calls. A stateData of any
		/// other type becomes null through the as cast, so the state starts empty.
		/// </summary>
		public RemoteProviderGatewayBase( IRemoteProviderGatewayMonitor monitor, object stateData = null )
		{
			this.monitor = monitor;
			if( this.monitor == null )
				this.monitor = new RemoteProviderGatewayMonitorStub();
			state = new RemoteProviderGatewayState<T>( stateData as RemoteProviderGatewayState<T>.StateData );
			// Both timers run on thread-pool threads, concurrently with the message handlers. The
			// first fires every 1000 ms to reset timed-out peers, and the second every 5000 ms to
			// fail executions that nodes never acknowledged.
			timer = new Timer( TimerCallback, null, 1000, 1000 );
			acceptTimer = new Timer( CheckAcceptedExecutions, null, 1000, 5000 );
		}

		public void ClientConnected( string clientId )
		{
			// A null disconnect time marks the client as connected again, so the reset timer skips
			// it. The current state is then pushed so the client can reconcile.
			state.SetClientDisconnectTime( clientId, null );
			SyncClientState( clientId );
		}

		public void ClientDisconnected( string clientId )
		{
			// Only a timestamp is stored here. Whether and when the client is reset is decided by
			// GetDisconnectedClients on the one-second timer.
			state.SetClientDisconnectTime( clientId, DateTime.Now );
		}

		public void SyncClientState( string clientId )
		{
			var syncStateDto = state.GetClientState( clientId );
			SendToClient( clientId, syncStateDto );
		}

		/// <summary>
		/// Dispatches on the message's runtime type. PingDto is accepted and ignored, and any type
		/// not listed here throws.
		/// </summary>
		public void ClientObjectReceived( string clientId, object obj )
		{
			if( obj is ProviderCreateDto )
			{
				var dto = ( ProviderCreateDto )obj;
				monitor.TrackCreateProvider( dto.Id );
				T nodeId = default(T);
				string exception = null;
				try
				{
					if( !Dispatch( dto, out nodeId ) )
						exception = ExceptionDenoter.ProviderGatewayUnavailableException;
				}
				catch( Exception ex )
				{
					exception = ex.Message;
				}
				if( exception != null )
				{
					SendToClient( clientId, new ProviderCreationResultDto {
						ProviderId = dto.Id,
						Exception = new ProviderExceptionDto {
							Message = exception
						}
					} );
					monitor.TrackDispatch( dto.Id, clientId, null );
				} else
				{
					// The provider is registered before the create message is sent, so the node's
					// ProviderCreationResultDto can find its client through GetProviderClient.
					state.RegisterProvider( dto.Id, clientId, nodeId );
					SendToNode( nodeId, obj );
					monitor.TrackDispatch( dto.Id, clientId, nodeId.ToString() );
				}
			} else if( obj is ProviderActionExecuteDto )
			{
				var dto = ( ProviderActionExecuteDto )obj;
				monitor.TrackExecute( dto.ProviderId, dto.ExecutionId );
				T nodeId = default(T);
				// An execute that carries ProviderCreate creates the provider and runs on it in
				// one step. Without it, the provider must already be registered; a default(T)
				// lookup means it is unknown, and the client gets ExpiredProviderException.
				if( dto.ProviderCreate != null )
				{
					string exception = null;
					try
					{
						if( !Dispatch( dto.ProviderCreate, out nodeId ) )
							exception = ExceptionDenoter.ProviderGatewayUnavailableException;
					}
					catch( Exception ex )
					{
						exception = ex.Message;
					}
					if( exception != null )
					{
						SendToClient( clientId, new ProviderActionResultDto {
							ExecutionId = dto.ExecutionId,
							Exception = new ProviderExceptionDto {
								Message = exception
							}
						} );
						monitor.TrackDispatch( dto.ProviderId, clientId, null );
						return;
					}
					state.RegisterProvider( dto.ProviderId, clientId, nodeId );
					monitor.TrackDispatch( dto.ProviderId, clientId, nodeId.ToString() );
				} else
				{
					nodeId = state.GetProviderNode( dto.ProviderId );
					if( EqualityComparer<T>.Default.Equals( nodeId, default(T) ) )
					{
						SendToClient( clientId, new ProviderActionResultDto {
							ExecutionId = dto.ExecutionId,
							Exception = new ProviderExceptionDto {
								Message = ExceptionDenoter.ExpiredProviderException
							}
						} );
					}
				}
				// Reached with default(T) only when the provider was not found. In that case
				// nothing is registered and the node is never contacted.
				if( !EqualityComparer<T>.Default.Equals( nodeId, default(T) ) )
				{
					state.RegisterExecution( dto.ExecutionId, clientId, nodeId, dto.ProviderId, dto.DisposeProvider );
					// The client is told "accepted" at once, but the node must still confirm with
					// ProviderActionExecuteAcceptedDto. Otherwise CheckAcceptedExecutions later
					// fails the execution.
					SendToClient( clientId, new ProviderActionExecuteAcceptedDto {
						ExecutionId = dto.ExecutionId
					} );
					monitor.TrackExecuteState( dto.ExecutionId, ExceptionDenoter.NodeAccept );
					SendToNode( nodeId, obj );
				}
			} else if( obj is ProviderActionUploadDto )
			{
				var dto = ( ProviderActionUploadDto )obj;
				monitor.TrackExecute( dto.ProviderId, dto.ExecutionId );
				T nodeId = default(T);
				if( dto.ProviderCreate != null )
				{
					string exception = null;
					try
					{
						if( !Dispatch( dto.ProviderCreate, out nodeId ) )
							exception = ExceptionDenoter.ProviderGatewayUnavailableException;
					}
					catch( Exception ex )
					{
						exception = ex.Message;
					}
					if( exception != null )
					{
						SendToClient( clientId, new ProviderActionResultDto {
							ExecutionId = dto.ExecutionId,
							Exception = new ProviderExceptionDto {
								Message = exception
							}
						} );
						monitor.TrackDispatch( dto.ProviderId, clientId, null );
						return;
					}
					state.RegisterProvider( dto.ProviderId, clientId, nodeId );
					monitor.TrackDispatch( dto.ProviderId, clientId, nodeId.ToString() );
				} else
				{
					nodeId = state.GetProviderNode( dto.ProviderId );
					if( EqualityComparer<T>.Default.Equals( nodeId, default(T) ) )
					{
						SendToClient( clientId, new ProviderActionResultDto {
							ExecutionId = dto.ExecutionId,
							Exception = new ProviderExceptionDto {
								Message = ExceptionDenoter.ExpiredProviderException
							}
						} );
					}
				}
				// Same routing as execute, except the client receives no accepted message before
				// the upload reaches the node.
				if( !EqualityComparer<T>.Default.Equals( nodeId, default(T) ) )
				{
					state.RegisterExecution( dto.ExecutionId, clientId, nodeId, dto.ProviderId, dto.DisposeProvider );
					SendToNode( nodeId, obj );
				}
			} else if( obj is ProviderActionCancelDto )
			{
				var dto = ( ProviderActionCancelDto )obj;
				SendResultNode( dto.ExecutionId, obj );
			} else if( obj is ProviderActionResultNextPartDto )
			{
				var dto = ( ProviderActionResultNextPartDto )obj;
				SendToClient( clientId, new ProviderActionResultNextPartAcceptedDto {
					ExecutionId = dto.ExecutionId
				} );
				// Re-arms the acknowledgement check: the node must answer with
				// ProviderActionResultNextPartAcceptedDto, or the execution is failed by the
				// timeout sweep.
				state.SetNotAcceptedExecutionNode( dto.ExecutionId );
				this.state.GetExecutionNode( dto.ExecutionId );
				monitor.TrackMoreData( dto.ExecutionId );
				SendResultNode( dto.ExecutionId, obj );
			} else if( obj is ProviderActionResultDisposeDto )
			{
				var dto = ( ProviderActionResultDisposeDto )obj;
				monitor.TrackResultDispose( dto.ExecutionId );
				// The message is forwarded before unregistering, because SendResultNode needs the
				// execution's node lookup to succeed.
				SendResultNode( dto.ExecutionId, obj );
				state.UnregisterExecution( dto.ExecutionId );
			} else if( obj is ProviderDisposeDto )
			{
				var dto = ( ProviderDisposeDto )obj;
				monitor.TrackProviderDispose( dto.Id );
				// As with result dispose, the provider's node is looked up before the registration
				// is removed.
				SendResultProvider( dto.Id, obj );
				state.UnregisterProvider( dto.Id );
			} else if( obj is ProviderActionParametersDto )
			{
				var dto = ( ProviderActionParametersDto )obj;
				SendResultNode( dto.ExecutionId, obj );
			} else if( obj is ProviderActionUploadDataDto )
			{
				var dto = ( ProviderActionUploadDataDto )obj;
				SendResultNode( dto.ExecutionId, obj );
			} else if( obj is PingDto )
			{
			} else if( obj is SyncStateDto )
			{
				// This local shadows the state field, so the field is reached through this.state.
				var state = ( SyncStateDto )obj;
				// Merges the client's reported state, and the returned node ids are handed to
				// TrySyncNodeStates. An empty state, as sent by Reset, goes through the same path.
				var stateData = this.state.SyncClientState( clientId, state );
				TrySyncNodeStates( stateData );
			} else
				throw new Exception();
		}

		public void NodeConnected( T nodeId )
		{
			state.SetNodeDisconnectTime( nodeId, null );
			// Marks the node as accepted when it reconnects.
			state.AcceptNode( nodeId );
		}

		public void NodeDisconnected( T nodeId, bool reset = false )
		{
			// With reset set, the node is reset immediately rather than waiting for the timer to
			// see its disconnect time.
			if( reset )
				Reset( nodeId );
			else
				state.SetNodeDisconnectTime( nodeId, DateTime.Now );
		}

		public void SyncNodeState( T nodeId )
		{
			var syncStateDto = state.GetNodeState( nodeId );
			SendToNode( nodeId, syncStateDto );
		}

		public void PingNode( T nodeId )
		{
			var dto = new PingDto();
			// The node counts as not accepted until it replies with PingAcceptedDto.
			state.SetNotAcceptedNode( nodeId );
			SendToNode( nodeId, dto );
		}

		public void NodeObjectReceived( T nodeId, object obj )
		{
			// Any message, of any type, refreshes the node's last-activity time returned by
			// GetNodeLastActivity.
			state.SetNodeLastActivity( nodeId );
			if( obj is ProviderCreationResultDto )
			{
				var dto = ( ProviderCreationResultDto )obj;
				SendResultClient( dto.ProviderId, obj );
				// A failed creation is still relayed to the client first; only then is the
				// provider's registration dropped.
				if( dto.Exception != null )
					state.UnregisterProvider( dto.ProviderId );
			} else if( obj is ProviderActionResultDto )
			{
				var dto = ( ProviderActionResultDto )obj;
				SendResultExecution( dto.ExecutionId, obj );
				// An execution ends when the node reports an error or says no more results follow.
				// Otherwise it stays registered for further parts.
				if( dto.Exception != null || !dto.HasMore )
					state.UnregisterExecution( dto.ExecutionId );
			} else if( obj is SyncStateDto )
			{
				var state = ( SyncStateDto )obj;
				var stateData = this.state.SyncNodeState( nodeId, state );
				TrySyncClientStates( stateData );
			} else if( obj is ProviderActionParametersMoreDto )
			{
				var dto = ( ProviderActionParametersMoreDto )obj;
				SendResultExecution( dto.ExecutionId, obj );
			} else if( obj is ProviderActionUploadDataMoreDto )
			{
				var dto = ( ProviderActionUploadDataMoreDto )obj;
				SendResultExecution( dto.ExecutionId, obj );
			} else if( obj is ProviderActionExecuteAcceptedDto )
			{
				var dto = ( ProviderActionExecuteAcceptedDto )obj;
				state.AcceptExecutionNode( dto.ExecutionId );
				monitor.TrackExecuteState( dto.ExecutionId, ExceptionDenoter.NodeAccept );
			} else if( obj is ProviderActionResultNextPartAcceptedDto )
			{
				var dto = ( ProviderActionResultNextPartAcceptedDto )obj;
				state.AcceptExecutionNode( dto.ExecutionId );
				monitor.TrackExecuteState( dto.ExecutionId, ExceptionDenoter.NodeResultsAccept );
			} else if( obj is PingAcceptedDto )
			{
				state.AcceptNode( nodeId );
			} else
				throw new Exception();
		}

		/// <summary>
		/// Overriding this to return false for a node exempts its executions from the
		/// acknowledgement timeout in CheckAcceptedExecutions.
		/// </summary>
		protected virtual bool AcceptSupported( T nodeId )
		{
			return true;
		}

		/// <summary>
		/// The routing helpers silently drop the message when the lookup finds no client or node,
		/// for example after the entry was unregistered.
		/// </summary>
		private void SendResultClient( Guid providerId, object obj )
		{
			var clientId = state.GetProviderClient( providerId );
			if( clientId != null )
				SendToClient( clientId, obj );
		}

		private void SendResultExecution( Guid executionId, object obj )
		{
			var clientId = state.GetExecutionClient( executionId );
			if( clientId != null )
				SendToClient( clientId, obj );
		}

		private void SendResultProvider( Guid providerId, object obj )
		{
			T nodeId = state.GetProviderNode( providerId );
			if( !EqualityComparer<T>.Default.Equals( nodeId, default(T) ) )
				SendToNode( nodeId, obj );
		}

		private void SendResultNode( Guid executionId, object obj )
		{
			T nodeId = state.GetExecutionNode( executionId );
			if( !EqualityComparer<T>.Default.Equals( nodeId, default(T) ) )
				SendToNode( nodeId, obj );
		}

		public DateTime? GetNodeSuspendDate( T nodeId )
		{
			return state.GetNodeSuspendDate( nodeId );
		}

		public DateTime GetNodeLastActivity( T nodeId )
		{
			return state.GetNodeLastActivity( nodeId );
		}

		private SyncStateDto GetClientState( string clientId )
		{
			return state.GetClientState( clientId );
		}

		private void TimerCallback( object state )
		{
			// Peers whose disconnect has been reported by the state are reset. Each reset replays
			// SyncStateDto.EmptyState through the normal receive handler, so cleanup follows the
			// same path as a real sync.
			foreach( var nodeId in this.state.GetDisconnectedNodes() )
				Reset( nodeId );
			foreach( var clientId in this.state.GetDisconnectedClients() )
				Reset( clientId );
		}

		private void Reset( T nodeId )
		{
			NodeObjectReceived( nodeId, SyncStateDto.EmptyState );
		}

		private void Reset( string clientId )
		{
			ClientObjectReceived( clientId, SyncStateDto.EmptyState );
		}

		protected virtual void CheckAcceptedExecutions( object stateTimer )
		{
			// For each execution the state reports as not accepted, with 60 passed as the
			// threshold: the client gets an error result, the node gets a result dispose, and the
			// registration is removed.
			foreach( var executionState in state.GetNotAcceptedExecutions( 60 ) )
			{
				if( AcceptSupported( executionState.NodeId ) )
				{
					monitor.TrackExecuteState( executionState.Id, ExceptionDenoter.Exception );
					// Each send is wrapped on its own, so a failing transport does not stop the
					// remaining cleanup or the other executions in the loop.
					try
					{
						SendResultExecution( executionState.Id, new ProviderActionResultDto {
							ExecutionId = executionState.Id,
							Exception = new ProviderExceptionDto { Message = ExceptionDenoter.Exception }
						} );
					}
					catch {}
					try
					{
						SendResultNode( executionState.Id, new ProviderActionResultDisposeDto {
							ExecutionId = executionState.Id
						} );
					}
					catch {}
					// Unregistering comes after both sends, because SendResultExecution and
					// SendResultNode resolve their targets from this registration. The provider
					// lookup below does not depend on it.
					state.UnregisterExecution( executionState.Id );
					if( executionState.DisposeProvider )
					{
						try
						{
							SendResultProvider( executionState.ProviderId, new ProviderDisposeDto {
								Id = executionState.ProviderId
							} );
						}
						catch {}
					}
				}
			}
		}

		/// <summary>
		/// Returns the state's data object, which can be passed back to the constructor as
		/// stateData to restore routing.
		/// </summary>
		public virtual object GetState()
		{
			return state.GetStateData();
		}
	}

	/// <summary>
	/// Default monitor used when none is supplied; it ignores dispatch tracking.
	/// </summary>
	public class RemoteProviderGatewayMonitorStub : RemoteProviderMonitorStub, IRemoteProviderGatewayMonitor
	{
		public void TrackDispatch( Guid providerId, string client, string node )
		{
		}
	}
}
