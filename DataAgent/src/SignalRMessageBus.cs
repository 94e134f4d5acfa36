/*
 * Carries remote-provider messages over a SignalR hub proxy. Outgoing objects are turned into
 * bytes and sent by invoking one of three hub methods, chosen by the message's runtime type.
 * Incoming byte arrays are deserialized and handed to a single registered handler. TraceLevels
 * decide how much is logged: Messages logs full JSON and Events logs only the type name. The hub's
 * own serializer omits type names, while the trace JSON keeps them through _serializationSettings.
 */
using Devart.Obreza.Net;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Remote;
using Devart.Obreza.Providers.Remote.Dto;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using System;

sealed class SignalRMessageBus: IRemoteProviderMessageBus {
	/// <summary>
	/// Holds a single receive handler; RegisterHandler replaces any earlier one rather than adding
	/// to it.
	/// </summary>
	private Action<Object> _dispatcher;
	private readonly IHubProxy _proxy;
	private readonly JsonSerializerSettings _serializationSettings;
	private readonly TraceLevels _traceLevels;
	private AsyncLogger _logger;

	public SignalRMessageBus(IHubProxy proxy, TraceLevels traceLevels, AsyncLogger logger) {
		_serializationSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.All };
		_proxy = proxy;
		_traceLevels = traceLevels;
		setLogger(logger);
		proxy.JsonSerializer.TypeNameHandling = TypeNameHandling.None;
		// The subscription happens in the constructor, so data can arrive before RegisterHandler
		// has been called.
		proxy.On<Byte[]>(StringResolver.Lookup(-1800887912), onReceived);
	}

	public Action OnConnect { get; set; }

	public Action OnDisconnect { get; set; }

	public void Send(Object message) {
		// A message that is already a byte array is sent as is; anything else goes through
		// NetUtils.SerializeBinary before any tracing.
		Byte[] data = message as Byte[] ?? NetUtils.SerializeBinary(message);
		// Messages is tested before Events, so when both flags are set only the JSON line is
		// logged.
		if ((_traceLevels & TraceLevels.Messages) == TraceLevels.Messages) {
			Object obj = message;
			ProviderActionResultDto executeResultDto;
			// For results carrying data, the trace copy keeps every field except Data, so payloads
			// stay out of the log while the sent message is unchanged.
			if ((executeResultDto = (message as ProviderActionResultDto)) != null && executeResultDto.Data != null &&
			    executeResultDto.Data.Length != 0) {
				obj = new ProviderActionResultDto() {
					ExecutionId = executeResultDto.ExecutionId,
					Schema = executeResultDto.Schema,
					DataType = executeResultDto.DataType,
					HasMore = executeResultDto.HasMore,
					Exception = executeResultDto.Exception
				};
			}
			getLogger().Trace("Sending " + message.GetType().Name + ": " + JsonConvert.SerializeObject(obj, _serializationSettings), false);
		} else if ((_traceLevels & TraceLevels.Events) == TraceLevels.Events) {
			getLogger().Trace("Sending " + message.GetType().Name, false);
		}
		ProviderActionResultDto result;
		// Dispatch goes by runtime type and the first match wins. Results pass HasMore as the
		// third hub argument, and the execution-scoped messages below use the same hub method with
		// false.
		if ((result = (message as ProviderActionResultDto)) != null) {
			_proxy.Invoke(StringResolver.Lookup(-1800887810), result.ExecutionId, data, result.HasMore);
			return;
		}
		ProviderActionResultNextPartDto resultNextPart;
		if ((resultNextPart = (message as ProviderActionResultNextPartDto)) != null) {
			_proxy.Invoke(StringResolver.Lookup(-1800887810), resultNextPart.ExecutionId, data, false);
			return;
		}
		ProviderCreationResultDto creationResult;
		if ((creationResult = (message as ProviderCreationResultDto)) != null) {
			// The third argument reports failure and is true exactly when Exception is set.
			_proxy.Invoke(StringResolver.Lookup(-1800887834), creationResult.ProviderId, data, creationResult.Exception != null);
			return;
		}
		if (message is SyncStateDto) {
			_proxy.Invoke(StringResolver.Lookup(-1800887863), data);
			return;
		}
		ProviderActionParametersMoreDto moreParams;
		if ((moreParams = (message as ProviderActionParametersMoreDto)) != null) {
			_proxy.Invoke(StringResolver.Lookup(-1800887810), moreParams.ExecutionId, data, false);
			return;
		}
		ProviderActionUploadDataMoreDto moreUpload;
		if ((moreUpload = (message as ProviderActionUploadDataMoreDto)) != null) {
			_proxy.Invoke(StringResolver.Lookup(-1800887810), moreUpload.ExecutionId, data, false);
			return;
		}
		ProviderActionExecuteAcceptedDto acceptedDto;
		if ((acceptedDto = (message as ProviderActionExecuteAcceptedDto)) != null) {
			_proxy.Invoke(StringResolver.Lookup(-1800887810), acceptedDto.ExecutionId, data, false);
			return;
		}
		ProviderActionResultNextPartAcceptedDto resultNextPartAccepted;
		if ((resultNextPartAccepted = (message as ProviderActionResultNextPartAcceptedDto)) != null) {
			_proxy.Invoke(StringResolver.Lookup(-1800887810), resultNextPartAccepted.ExecutionId, data, false);
			return;
		}
		// Any other type has already been serialized and traced by this point before it throws.
		throw new NotSupportedException(StringResolver.Lookup(-1800888270) + message.GetType().FullName + StringResolver.Lookup(-1800888282));
	}

	public void SendSafe(Object message) {
		// Adds no handling of its own, so exceptions from Send reach the caller.
		Send(message);
	}

	public void RegisterHandler(Action<Object> handler) {
		_dispatcher = handler;
	}

	private void sendError(ProviderCreateDto commandCreate, ProviderActionExecuteDto commandConnect, String error) {
		// An execute command takes precedence, and its error goes back as an action result under
		// its execution ID. Otherwise commandCreate must be non-null, and a creation result is
		// sent with the failure flag true, as in Send's creation-result case.
		if (commandConnect != null) {
			var commandResult = new ProviderActionResultDto() { ExecutionId = commandConnect.ExecutionId, Exception = new ProviderExceptionDto() { Message = error } };
			_proxy.Invoke(StringResolver.Lookup(-1800887810), commandConnect.ExecutionId, NetUtils.SerializeBinary(commandResult), false);
			return;
		}
		var creationResult = new ProviderCreationResultDto() { ProviderId = commandCreate.Id, Exception = new ProviderExceptionDto() { Message = error } };
		_proxy.Invoke(StringResolver.Lookup(-1800887834), creationResult.ProviderId, NetUtils.SerializeBinary(creationResult), true);
	}

	private AsyncLogger getLogger() {
		return _logger;
	}

	private void setLogger(AsyncLogger value) {
		_logger = value;
	}

	private void onReceived(Byte[] data) {
		// If DeserializeBinary throws, neither the trace nor the handler runs.
		Object deserialized = NetUtils.DeserializeBinary(data);
		if ((_traceLevels & TraceLevels.Messages) == TraceLevels.Messages) {
			getLogger().Trace(StringResolver.Lookup(-1800888308) + deserialized.GetType().Name + StringResolver.Lookup(-1800887936) + JsonConvert.SerializeObject(deserialized), false);
		} else if ((_traceLevels & TraceLevels.Events) == TraceLevels.Events) {
			getLogger().Trace(StringResolver.Lookup(-1800888308) + deserialized.GetType().Name, false);
		}
		// With no registered handler, the received message is discarded after tracing.
		_dispatcher?.Invoke(deserialized);
	}
}
