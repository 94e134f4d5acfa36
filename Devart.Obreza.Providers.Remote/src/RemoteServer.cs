/*
 * Serves provider proxies to a remote client over a message bus. Incoming DTOs are dispatched by
 * type to handlers that create and dispose providers, run actions, stream parameters in and result
 * parts out, and cancel work. State lives in concurrent dictionaries keyed by provider id or
 * execution id. Per-execution parameter records carry an async reset event that links a waiting
 * reader with the handler that delivers the next chunk. Long work runs on Task.Run or the thread
 * pool so the bus handler returns quickly. On connect the server reports its live ids. An incoming
 * SyncStateDto keeps only the ids it lists and cancels or disposes the rest, and a disconnect that
 * lasts 30 seconds resets everything through an empty state.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.Providers.Remote.Dto;
using Newtonsoft.Json;

namespace Devart.Obreza.Providers.Remote
{
	// Communication with proxies
	public class RemoteServer
	{
		/// <summary>
		/// Live provider proxies by provider id. Like the two dictionaries below, it is replaced
		/// wholesale under _syncReady during a state sync, which is why it is not readonly.
		/// </summary>
		private ConcurrentDictionary<Guid, ProviderServerProxy> _providers = new ConcurrentDictionary<Guid, ProviderServerProxy>();
		/// <summary>
		/// Results that still have parts to send, kept between an execute or upload and the
		/// client's NextPart or Dispose request.
		/// </summary>
		private ConcurrentDictionary<Guid, ProviderServerProxy.ActionResult> _executeResults = new ConcurrentDictionary<Guid, ProviderServerProxy.ActionResult>();
		/// <summary>
		/// One token source per running execution. GetState reports its count, and Sync reports its
		/// keys.
		/// </summary>
		private ConcurrentDictionary<Guid, CancellationTokenSource> _executeTokens = new ConcurrentDictionary<Guid, CancellationTokenSource>();
		/// <summary>
		/// Per-execution parameter chunk state for Execute calls; ReadFromRemote and the parameters
		/// handler pass chunks to each other through it.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, ExecuteParameters> _actionParameters = new ConcurrentDictionary<Guid, ExecuteParameters>();
		/// <summary>
		/// Upload buffers per execution. An entry stays until its upload task finishes, so a sync
		/// can still flag it as cancelled.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, UploadParameters> _uploadParameters = new ConcurrentDictionary<Guid, UploadParameters>();
		private IRemoteProviderMessageBus _messageBus;
		/// <summary>
		/// Guards the swap of the three replaceable dictionaries against Sync reading them at the
		/// same time.
		/// </summary>
		private readonly object _syncReady = new object();
		private IProvidersManager _providersManager;
		private IRemoteServerMonitor _monitor;
		private int _defaultBufferSize;
		private bool _defaultCompress;
		private string _tempDirectory;
		/// <summary>
		/// Non-null only while a disconnect reset is pending. OnDisconnect arms it; OnConnect or
		/// OnReconnect clears it.
		/// </summary>
		private Timer _resetTimer;

		public RemoteServer(IRemoteProviderMessageBus messageBus, IProvidersManager providersManager, int bufferSize, bool compress, string tempDirectory, IRemoteServerMonitor monitor = null)
		{
			_messageBus = messageBus;
			_providersManager = providersManager;
			messageBus.RegisterHandler(OnMessage);
			_defaultBufferSize = bufferSize;
			_defaultCompress = compress;
			_tempDirectory = tempDirectory;
			_monitor = monitor;
			// A null monitor is replaced by a no-op one, so handlers call _monitor without null
			// checks.
			if (_monitor == null)
				_monitor = new NullRemoteServerMonitor();
			messageBus.OnConnect = OnConnect;
			messageBus.OnDisconnect = OnDisconnect;
		}

		/// <summary>
		/// The counts are read without the lock, so during a sync they may mix dictionaries from
		/// before and after the swap.
		/// </summary>
		public State GetState()
		{
			return new State { Providers = _providers.Count, Executions = _executeTokens.Count, Results = _executeResults.Count };
		}

		/// <summary>
		/// Message types not matched here are ignored. Parameter DTOs that arrive on their own are
		/// passed with stream=false, so their wakeup is queued to the thread pool.
		/// </summary>
		private void OnMessage(object o)
		{
			if (o is ProviderCreateDto)
				ProcessMessage((ProviderCreateDto)o);
			else if (o is ProviderDisposeDto)
				ProcessMessage((ProviderDisposeDto)o);
			else if (o is ProviderActionExecuteDto)
				ProcessMessage((ProviderActionExecuteDto)o);
			else if (o is ProviderActionResultNextPartDto)
				ProcessMessage((ProviderActionResultNextPartDto)o);
			else if (o is ProviderActionResultDisposeDto)
				ProcessMessage((ProviderActionResultDisposeDto)o);
			else if (o is ProviderActionCancelDto)
				ProcessMessage((ProviderActionCancelDto)o);
			else if (o is ProviderActionParametersDto)
				ProcessMessage((ProviderActionParametersDto)o, false);
			else if (o is ProviderActionUploadDto)
				ProcessMessage((ProviderActionUploadDto)o);
			else if (o is ProviderActionUploadDataDto)
				ProcessMessage((ProviderActionUploadDataDto)o);
			else if (o is SyncStateDto)
				ProcessMessage((SyncStateDto)o);
			else if (o is PingDto)
				_messageBus.SendSafe(new PingAcceptedDto());
			else if (o is GcCollectDto)
				GcCollect();
		}

		/// <summary>
		/// Snapshots provider ids and running execution ids under the lock and sends them. A
		/// SyncStateDto received later is matched against local ids in the handler below.
		/// </summary>
		private void Sync()
		{
			var dto = new SyncStateDto
			{
				Providers = new System.Collections.Generic.Dictionary<Guid, int>(),
				Executions = new System.Collections.Generic.Dictionary<Guid, int>()
			};
			lock (_syncReady)
			{
				foreach (var x in _providers)
					dto.Providers[x.Key] = 0;
				foreach (var x in _executeTokens)
					dto.Executions[x.Key] = -1;
			}
			_messageBus.Send(dto);
		}

		/// <summary>
		/// Every dictionary is swapped for an empty one, ids listed in the message are moved back,
		/// and whatever is left in the old copies is cancelled and disposed outside the lock.
		/// Example: local executions {A, B} and a message listing only A: A's token returns, B's
		/// token is cancelled and B's parameter or upload waiters are woken.
		/// </summary>
		private void ProcessMessage(SyncStateDto o)
		{
			ConcurrentDictionary<Guid, CancellationTokenSource> executeTokens;
			ConcurrentDictionary<Guid, ProviderServerProxy.ActionResult> executeResults;
			ConcurrentDictionary<Guid, ProviderServerProxy> providers;
			lock (_syncReady)
			{
				// Move to local
				executeTokens = _executeTokens;
				// Swapping instead of clearing lets the old instances be drained after the lock is
				// released.
				_executeTokens = new ConcurrentDictionary<Guid, CancellationTokenSource>();
				executeResults = _executeResults;
				_executeResults = new ConcurrentDictionary<Guid, ProviderServerProxy.ActionResult>();
				providers = _providers;
				_providers = new ConcurrentDictionary<Guid, ProviderServerProxy>();
				// Next restore from remote
				foreach (var execute in executeTokens)
				{
					int state;
					CancellationTokenSource cts;
					// TryRemove on the old copy ensures an entry moved back is not disposed later
					// by the Task.Run below.
					if (o.Executions.TryGetValue(execute.Key, out state) && executeTokens.TryRemove(execute.Key, out cts))
						_executeTokens[execute.Key] = cts;
					else
					{
						// Remove all another
						ExecuteParameters parameters;
						// The record is removed before its waiter is woken, so the reader's next
						// ReadFromRemote call finds no record and gets null.
						if (_actionParameters.TryRemove(execute.Key, out parameters) && parameters.Semaphore != null)
							ThreadPool.QueueUserWorkItem(x => parameters.Semaphore?.Set());
						UploadParameters parameters2;
						if (_uploadParameters.TryGetValue(execute.Key, out parameters2) && parameters2.Semaphore != null)
						{
							// The flag makes the woken upload task skip SetStream and only clean
							// up.
							parameters2.UploadCancel = true;
							ThreadPool.QueueUserWorkItem(x =>
							{
								var x2 = (UploadParameters) x;
								x2.Semaphore?.Set();
							}, parameters2);
						}
					}
				}
				// Results and providers are kept only when the message lists their id; the rest
				// stay in the old copies and are disposed below.
				foreach (var execute in executeResults.Keys.ToArray())
				{
					int state;
					ProviderServerProxy.ActionResult air;
					if (o.Executions.TryGetValue(execute, out state) && executeResults.TryRemove(execute, out air))
						_executeResults[execute] = air;
				}
				foreach (var provider in providers.Keys.ToArray())
				{
					int state;
					ProviderServerProxy psp;
					if (o.Providers.TryGetValue(provider, out state) && providers.TryRemove(provider, out psp))
						_providers[provider] = psp;
				}
			}
			// Dismiss remote
			Task.Run(() =>
			{
				// Мы отправляем статистику в монитор, поэтому в локе ее дергать не нужно, а то может устроить блокировку всему
				foreach (var executeToken in executeTokens)
				{
					try
					{
						// Failures are swallowed so that one bad entry does not stop disposal of
						// the others.
						executeToken.Value.Cancel();
						executeToken.Value.Dispose();
					}
					catch
					{
						// ignored
					}
				}
				foreach (var executeResult in executeResults)
					try
					{
						_monitor.TrackResultDispose(executeResult.Key);
						executeResult.Value.Dispose();
					}
					catch
					{
						// ignored
					}
				foreach (var psp in providers)
					try
					{
						_monitor.TrackProviderDispose(psp.Key);
						psp.Value.Dispose();
					}
					catch
					{
						// ignored
					}
			});
		}

		private void ProcessMessage(ProviderCreateDto o)
		{
			// Runs off the bus thread. Guid.Empty tells CreateProvider to report a failure as a
			// creation result rather than an action result.
			Task.Run(() => CreateProvider(o, Guid.Empty));
		}

		/// <summary>
		/// Creates the provider through the manager, wraps it with the compression and buffer size
		/// taken from its parameters or the constructor defaults, registers it, and confirms. On
		/// failure it sends the error and returns false, so inline callers stop. A missing buffer
		/// size, or one of 0 or less, falls back to the default: 0 becomes _defaultBufferSize.
		/// </summary>
		private bool CreateProvider(ProviderCreateDto o, Guid executionId)
		{
			try
			{
				var compress = false;
				if (!o.Parameters.TryGet(Consts.ProviderCreateParameterCompress, out compress))
					compress = _defaultCompress;
				var bufferSize = 0;
				if (!o.Parameters.TryGet(Consts.ProviderCreateParameterBufferSize, out bufferSize) || bufferSize <= 0)
					bufferSize = _defaultBufferSize;

				var provider = _providersManager.Create(o.Type, o.Parameters);
				var psp = new ProviderServerProxy(o.Id, provider, bufferSize, compress);
				_providers[o.Id] = psp;

				var result = new ProviderCreationResultDto { ProviderId = o.Id };
				_messageBus.Send(result);

				return true;
			}
			catch (Exception e)
			{
				if (executionId == Guid.Empty)
					_messageBus.SendSafe(new ProviderCreationResultDto { ProviderId = o.Id, Exception = new ProviderExceptionDto { Message = e.Message } });
				else
					_messageBus.SendSafe(new ProviderActionResultDto { ExecutionId = executionId, Exception = new ProviderExceptionDto { Message = e.Message } });
				return false;
			}
		}

		private void ProcessMessage(ProviderDisposeDto o)
		{
			CloseProvider(o.Id);
		}

		private void CloseProvider(Guid id)
		{
			// Чтобы обработчик, который когда oтвечает провайдеру будет стабильно с ним работать
			ProviderServerProxy psp;
			// Because of TryRemove, a second close for the same id does nothing, and later lookups
			// miss the provider immediately.
			if (_providers.TryRemove(id, out psp))
				// В отдельном потоке потому ждет Execute
				Task.Run(() =>
				{
					_monitor.TrackProviderDispose(id);
					psp.Dispose();
				});
		}

		/// <summary>
		/// Accepts an execution, optionally creates its provider inline, then runs the action
		/// asynchronously. Accompanying parameters are stored before the reader is built, so the
		/// reader's first ReadFromRemote returns them without a round trip. The first result part
		/// is sent at once; if more parts exist, the result stays in _executeResults until the
		/// client asks for them.
		/// </summary>
		private void ProcessMessage(ProviderActionExecuteDto o)
		{
			_monitor.TrackActionExecute();
			_monitor.TrackExecute(o.ProviderId, o.ExecutionId);
			_messageBus.SendSafe(new ProviderActionExecuteAcceptedDto { ExecutionId = o.ExecutionId });
			_monitor.TrackExecuteState(o.ExecutionId, "Started");
			if (o.ProviderCreate != null)
				if (!CreateProvider(o.ProviderCreate, o.ExecutionId))
					return;
			ProviderServerProxy psp;
			if (_providers.TryGetValue(o.ProviderId, out psp))
			{
				RemoteParametersReader stream = null;
				if (o.Parameters != null)
				{
					// The record gets an event so the inline ProcessMessage call can set Stream
					// and signal it synchronously.
					_actionParameters[o.ExecutionId] = new ExecuteParameters {Semaphore = new AsyncAutoResetEvent()};
					ProcessMessage(o.Parameters, true);
					stream = new RemoteParametersReader(() => ReadFromRemote(o.ExecutionId), null);
					// Schema and root type are optional, and an empty schema is not applied.
					if (!string.IsNullOrEmpty(o.Parameters.Schema))
					{
						var schema = JsonConvert.DeserializeObject<ObjectReaderSchema>(o.Parameters.Schema);
						if (schema != null && !schema.IsEmpty)
							stream.SetSchema(schema);
					}

					if (o.Parameters.RootType != null)
						stream.SetRootType(o.Parameters.RootType.Value);
				}

				var cancel = new CancellationTokenSource();
				// Registering the token lets a cancel message reach this execution.
				_executeTokens.TryAdd(o.ExecutionId, cancel);
				Task.Run(async () =>
				{
					var result = null as ProviderServerProxy.ActionResult;
					// ReturnStream selects GetStream, which takes no parameter reader.
					if (o.ReturnStream)
						result = await psp.GetStream(o.Name, o.Properties.Convert(), cancel.Token, o.DisposeProvider).ConfigureAwait(false);
					else
						result = await psp.Execute(o.Name, o.Properties.Convert(), stream, cancel.Token, (ProviderActionBehaviour) o.ActionBehaviour, o.DisposeProvider).ConfigureAwait(false);
					var hasMore = false;
					if (string.IsNullOrEmpty(result.ErrorMessage))
					{
						try
						{
							var responseData = await result.GetData().ConfigureAwait(false);
							// The result is stored before the reply goes out, so a quick NextPart
							// request can find it.
							hasMore = result.NextPart();
							if (hasMore)
								// Храним до обработки RequestResultNextPart
								_executeResults[o.ExecutionId] = result;
							var compressed = result.Compressed;
							// An error can also surface during GetData or NextPart, so it is
							// checked again here.
							if (!string.IsNullOrEmpty(result.ErrorMessage))
								_messageBus.SendSafe(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Exception = new ProviderExceptionDto { Message = result.ErrorMessage, ErrorCode = result.ErrorCode }, HasMore = hasMore });
							else
								_messageBus.SendSafe(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Data = responseData, Schema = JsonConvert.SerializeObject(result.Schema), Properties = JsonConvert.SerializeObject(result.Properties), HasMore = hasMore, Compressed = compressed, RootType = result.RootType});
						}
						catch (Exception e)
						{
							_messageBus.SendSafe(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Exception = new ProviderExceptionDto { Message = e.Message }, HasMore = hasMore });
						}
					}
					else
						_messageBus.SendSafe(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Exception = new ProviderExceptionDto { Message = result.ErrorMessage, ErrorCode = result.ErrorCode }, HasMore = hasMore });
					CancellationTokenSource cts;
					// After the first reply the token is dropped, so a later cancel message no
					// longer finds this execution.
					if (_executeTokens.TryRemove(o.ExecutionId, out cts))
						cts.Dispose();
					ExecuteParameters actionParameters;
					// Releases any parameter reader still waiting for a chunk.
					if (_actionParameters.TryRemove(o.ExecutionId, out actionParameters))
						ThreadPool.QueueUserWorkItem(x => ((ExecuteParameters)x).Semaphore?.Set(), actionParameters);
					// Only a finished result is disposed here; one with more parts is disposed by
					// the NextPart or Dispose handler.
					if (!hasMore)
					{
						result.Dispose();
						if (o.DisposeProvider)
							CloseProvider(o.ProviderId);
					}
				});
			}
			else
				_messageBus.Send(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Exception = new ProviderExceptionDto { Message = "Provider not found" } });
		}

		/// <summary>
		/// Buffers uploaded data for an execution, in memory or in a temp file under
		/// _tempDirectory. It then waits until the last chunk arrives, or a sync cancels, before
		/// handing the buffer to the provider's SetStream. Data carried in this message is
		/// processed at once; further chunks come through ProviderActionUploadDataDto.
		/// </summary>
		private void ProcessMessage(ProviderActionUploadDto o)
		{
			_monitor.TrackActionExecute();
			_messageBus.SendSafe(new ProviderActionExecuteAcceptedDto { ExecutionId = o.ExecutionId });
			if (o.ProviderCreate != null)
				if (!CreateProvider(o.ProviderCreate, o.ExecutionId))
					return;
			ProviderServerProxy psp;
			if (_providers.TryGetValue(o.ProviderId, out psp))
			{
				var up = new UploadParameters
				{
					TempFile = string.IsNullOrEmpty(_tempDirectory) ? null : Path.Combine(_tempDirectory, o.ExecutionId.ToString("N") + ".uploadparams"),
					Stream = string.IsNullOrEmpty(_tempDirectory) ? new MemoryStream() : null,
					Semaphore = new AsyncAutoResetEvent()
				};
				_uploadParameters[o.ExecutionId] = up;
				var cancel = new CancellationTokenSource();
				_executeTokens.TryAdd(o.ExecutionId, cancel);
				if (o.Data != null)
					ProcessMessage(o.Data);
				Task.Run(async () =>
				{
					// Woken by the handler of the last data chunk, or by a sync that set
					// UploadCancel.
					await up.Semaphore.WaitAsync().ConfigureAwait(false);
					Stream parameters = null;
					var hasMore = false;
					if (string.IsNullOrEmpty(up.TempFile))
					{
						// The data handler wrote to the end of the memory stream, so it must be
						// rewound before reading.
						up.Stream.Position = 0;
						parameters = up.Stream;
					}
					else
						parameters = File.OpenRead(up.TempFile);
					try
					{
						if (!up.UploadCancel)
						{
							var task = psp.SetStream(parameters, o.Name, o.Properties, cancel.Token, o.DisposeProvider);
							var result = await task.ConfigureAwait(false);
							if (!string.IsNullOrEmpty(result.ErrorMessage))
								_messageBus.SendSafe(new ProviderActionResultDto
								{
									ExecutionId = o.ExecutionId,
									Exception = new ProviderExceptionDto {Message = result.ErrorMessage, ErrorCode = result.ErrorCode}
								});
							else
							{
								try
								{
									var data = await result.GetData().ConfigureAwait(false);
									hasMore = result.NextPart();
									if (hasMore)
										_executeResults[o.ExecutionId] = result;
									_messageBus.SendSafe(new ProviderActionResultDto
									{
										ExecutionId = o.ExecutionId,
										Data = data,
										Schema = JsonConvert.SerializeObject(result.Schema),
										Properties = JsonConvert.SerializeObject(result.Properties),
										HasMore = hasMore,
										Compressed = result.Compressed
									});
								}
								catch (Exception e)
								{
									_messageBus.SendSafe(new ProviderActionResultDto {ExecutionId = o.ExecutionId, Exception = new ProviderExceptionDto {Message = e.Message}});
								}
							}

							if (!hasMore)
								result.Dispose();
						}

						CancellationTokenSource cts;
						if (_executeTokens.TryRemove(o.ExecutionId, out cts))
							cts.Dispose();
					}
					finally
					{
						// The buffer stream and temp file are released on every path, and errors
						// here are ignored.
						try
						{
							parameters?.Dispose();
							if (!string.IsNullOrEmpty(up.TempFile) && File.Exists(up.TempFile))
								File.Delete(up.TempFile);
						}
						catch
						{
							// ignored
						}
					}

					UploadParameters up2;
					// The entry is removed only after the upload work ends.
					_uploadParameters.TryRemove(o.ExecutionId, out up2);
					// Если нам дают конкретный провайдер
					if (o.DisposeProvider && !hasMore)
						CloseProvider(o.ProviderId);
				});
			}
			else
				_messageBus.Send(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Exception = new ProviderExceptionDto { Message = "Provider not found" } });
		}

		/// <summary>
		/// Sends the next part of a stored result; an unknown execution id is silently ignored. The
		/// request is acknowledged at once and the part is read off the bus thread. On the last
		/// part, the result, its token and, when flagged, its provider are released.
		/// </summary>
		private void ProcessMessage(ProviderActionResultNextPartDto o)
		{
			ProviderServerProxy.ActionResult r;
			if (_executeResults.TryGetValue(o.ExecutionId, out r))
			{
				// Подтверждаем получение задания
				_messageBus.SendSafe(new ProviderActionResultNextPartAcceptedDto { ExecutionId = o.ExecutionId });
				Task.Run(async () =>
				{
					try
					{
						var responseData = await r.GetData().ConfigureAwait(false);
						var hasMore = r.NextPart();
						var compressed = r.Compressed;
						// Если провайдер внезапно кинул исключение - отправляем его клиенту
						if (!string.IsNullOrEmpty(r.ErrorMessage))
						{
							_messageBus.SendSafe(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Exception = new ProviderExceptionDto { Message = r.ErrorMessage, ErrorCode = r.ErrorCode }, HasMore = hasMore });
						}
						else
						{
							// Only successful parts are counted as bytes out.
							_monitor.TrackBytesOut(responseData.Length);
							_messageBus.SendSafe(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Data = responseData, HasMore = hasMore, Compressed = compressed});
						}

						if (!hasMore)
						{
							r.Dispose();
							_executeResults.TryRemove(o.ExecutionId, out r);
							CancellationTokenSource cts;
							if (_executeTokens.TryRemove(o.ExecutionId, out cts))
								cts.Dispose();
							if (r.DisposeProvider)
								// Если нам дают конкретный провайдер
								CloseProvider(r.ProviderId);
						}
					}
					catch (Exception e)
					{
						_messageBus.SendSafe(new ProviderActionResultDto { ExecutionId = o.ExecutionId, Exception = new ProviderExceptionDto { Message = e.Message }, HasMore = false });
					}
				});
			}
		}

		/// <summary>
		/// Drops a stored result without reading its remaining parts.
		/// </summary>
		private void ProcessMessage(ProviderActionResultDisposeDto o)
		{
			// Клиент сообщил, что результат не загружать
			Task.Run(() =>
			{
				CancellationTokenSource cts;
				if (_executeTokens.TryRemove(o.ExecutionId, out cts))
					cts.Dispose();
				ProviderServerProxy.ActionResult r;
				if (_executeResults.TryRemove(o.ExecutionId, out r))
				{
					r.Dispose();
					if (r.DisposeProvider)
						// Если нам дают конкретный провайдер
						CloseProvider(r.ProviderId);
				}
			});
		}

		private void ProcessMessage(ProviderActionCancelDto o)
		{
			// Клиент сообщает о том, что запрос на обработку нужно отменить
			CancellationTokenSource cts;
			// The removed token is cancelled, and the execution's own cleanup then finds no token
			// to dispose. An unknown id does nothing.
			if (_executeTokens.TryRemove(o.ExecutionId, out cts))
			{
				cts.Cancel();
			}
		}

		/// <summary>
		/// Stores one parameter chunk, decompressing it with GZip when it is flagged and non-empty,
		/// then signals the waiter. stream=true marks the inline call from the execute handler,
		/// which can signal directly. If no record exists, the chunk is dropped.
		/// </summary>
		private void ProcessMessage(ProviderActionParametersDto o, bool stream)
		{
			ExecuteParameters parameters;
			if (_actionParameters.TryGetValue(o.ExecutionId, out parameters))
			{
				// Compressed but empty data falls through to a plain empty MemoryStream.
				if (o.Compressed && o.Data.Length > 0)
				{
					var m1 = new MemoryStream();
					using (var gzip = new System.IO.Compression.GZipStream(new MemoryStream(o.Data), System.IO.Compression.CompressionMode.Decompress))
						gzip.CopyTo(m1);
					m1.Position = 0;
					parameters.Stream = m1;
				}
				else
					parameters.Stream = new MemoryStream(o.Data);
				// HasMore decides whether ReadFromRemote asks for another chunk or ends the
				// stream.
				parameters.HasMore = o.HasMore;
				if (stream)
					parameters.Semaphore?.Set();
				else
					// Если это не поток, то начнется обработка действия, чтобы не блокироваться, отправим задание в тредпул отдельное.
					ThreadPool.QueueUserWorkItem(x => ((ExecuteParameters) x).Semaphore?.Set(), parameters);
			}
		}

		/// <summary>
		/// Supplies the parameter reader with its next chunk stream. A non-null event means a chunk
		/// is already delivered. A null event means the last chunk was consumed, so the method
		/// either ends the stream or requests more and waits. Example: the first chunk has
		/// HasMore=true and is returned; the second call sends ProviderActionParametersMoreDto and
		/// waits; a chunk with HasMore=false is returned; the third call removes the record and
		/// returns null.
		/// </summary>
		private async Task<Stream> ReadFromRemote(Guid executionId)
		{
			ExecuteParameters parameters;
			if (_actionParameters.TryGetValue(executionId, out parameters))
			{
				// Очищаем предыдущий данные и запрашиваем новые
				if (parameters.Semaphore == null)
				{
					if (!parameters.HasMore)
					{
						_actionParameters.TryRemove(executionId, out parameters);
						return null;
					}
					// The event is created before the request is sent, so the answering chunk has
					// something to signal.
					parameters.Semaphore = new AsyncAutoResetEvent();
					_monitor.TrackMoreParameters(executionId);
					_messageBus.Send(new ProviderActionParametersMoreDto { ExecutionId = executionId });
					await parameters.Semaphore.WaitAsync().ConfigureAwait(false);
				}
				// Мы сами обнуляем семафор, хотя это должен делать первый, кто проснулся
				parameters.Semaphore = null;
				return parameters.Stream;
			}
			return null;
		}
		
		/// <summary>
		/// Appends one upload chunk to the temp file, opened and closed for each chunk, or to the
		/// memory stream, decompressing GZip data when flagged. While HasMore is set it requests
		/// the next chunk; otherwise it wakes the upload task on the thread pool.
		/// </summary>
		private void ProcessMessage(ProviderActionUploadDataDto o)
		{
			UploadParameters parameter;
			if (_uploadParameters.TryGetValue(o.ExecutionId, out parameter))
			{
				var saveToFile = !string.IsNullOrEmpty(parameter.TempFile);
				Stream stream = null;
				try
				{
					if (saveToFile)
						stream = File.Open(parameter.TempFile, FileMode.Append);
					else
						stream = parameter.Stream;
					if (o.Data != null && o.Data.Length > 0)
					{
						if (o.Compressed)
						{
							using (var gzip = new System.IO.Compression.GZipStream(new MemoryStream(o.Data), System.IO.Compression.CompressionMode.Decompress))
								gzip.CopyTo(stream);
						}
						else
							stream.Write(o.Data, 0, o.Data.Length);
					}
				}
				finally
				{
					if (saveToFile && stream != null)
						stream.Close();
				}
				if (o.HasMore)
				{
					_monitor.TrackMoreParameters(o.ExecutionId);
					_messageBus.Send(new ProviderActionUploadDataMoreDto { ExecutionId = o.ExecutionId });
				}
				else
					// Nothing more
					ThreadPool.QueueUserWorkItem(x => ((UploadParameters)x).Semaphore?.Set(), parameter);
			}
		}

		/// <summary>
		/// Forces repeated full collections on a background task in answer to a client message.
		/// </summary>
		private void GcCollect()
		{
			Task.Run(() =>
			{
				GC.Collect();
				GC.Collect(2);
				GC.Collect();
				GC.Collect(2);
				GC.Collect();
				GC.Collect(2);
			});
		}

		/// <summary>
		/// Counts returned by GetState.
		/// </summary>
		public struct State
		{
			public int Providers;
			public int Executions;
			public int Results;
		}

		/// <summary>
		/// Cancels a pending reset, then reports current ids to the client.
		/// </summary>
		private void OnConnect()
		{
			if (_resetTimer != null)
			{
				_resetTimer.Dispose();
				_resetTimer = null;
			}
			Sync();
		}

		private void OnDisconnect()
		{
			// An armed timer keeps its original deadline.
			if (_resetTimer != null) // нет смысла
				return;
			// A due time of 30000 ms with a Timeout.Infinite period fires the timer once.
			_resetTimer = new Timer(OnReconnect, null, 30000, Timeout.Infinite);
		}

		/// <summary>
		/// Applying an empty id list drops every provider, execution and result.
		/// </summary>
		private void OnReconnect(object state)
		{
			// поскольку мы не можем переподключиться, сбросим всё нахер
			var dto = SyncStateDto.EmptyState;
			ProcessMessage(dto);
			if (_resetTimer != null)
			{
				_resetTimer.Dispose();
				_resetTimer = null;
			}
		}

		/// <summary>
		/// Monitor used when none is given; each member does nothing.
		/// </summary>
		private sealed class NullRemoteServerMonitor : IRemoteServerMonitor, IRemoteProviderMonitor
		{
			public void TrackActionExecute()
			{
			}

			public void TrackBytesIn(long bytes)
			{
			}

			public void TrackBytesOut(long bytes)
			{
			}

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

			public void TrackMoreParameters(Guid executionId)
			{
			}

			public void TrackParametersBytesOut(Guid executionId, long bytes, bool hasMore)
			{
			}

			public void TrackProviderDispose(Guid providerId)
			{
			}

			public void TrackProviderState(Guid providerId, string state)
			{
			}

			public void TrackResult(Guid executionId, bool nextPart)
			{
			}

			public void TrackResultDispose(Guid executionId)
			{
			}
		}

		/// <summary>
		/// Chunk handoff record; a non-null Semaphore means a chunk is ready or awaited.
		/// </summary>
		private sealed class ExecuteParameters
		{
			public AsyncAutoResetEvent Semaphore;
			public Stream Stream;
			public bool HasMore;
		}

		/// <summary>
		/// Stream is used only when TempFile is null, and UploadCancel is set only by a state sync.
		/// </summary>
		private sealed class UploadParameters
		{
			public AsyncAutoResetEvent Semaphore;
			public MemoryStream Stream;
			public string TempFile;
			public bool HasMore;
			public bool UploadCancel;
		}

		/// <summary>
		/// Binary object reader fed by ReadFromRemote; the constructor only forwards its arguments
		/// to the base.
		/// </summary>
		private sealed class RemoteParametersReader : ObjectBinaryReader, IObjectReader, IDisposable
		{
			public RemoteParametersReader(Func<Task<Stream>> read, Action onClose) : base(read, onClose, true)
			{
			}
		}
	}
}
