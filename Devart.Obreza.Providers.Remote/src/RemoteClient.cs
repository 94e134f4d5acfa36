/*
 * Runs providers on a remote side over a message bus: the manager hands out stubs, and each call
 * on a stub becomes a protocol message. Every action gets a fresh execution id in a shared table.
 * Replies arriving through the registered handler fill in that entry and wake the waiting caller
 * through an async reset event. Parameter readers and upload streams go out in blocks, the first
 * inline and the rest on request. Results come back in parts that the output reader or stream
 * pulls one at a time. A 30-second timer and server sync-state messages fail executions whose
 * acknowledgements stop arriving, and drop providers the remote side no longer reports.
 */
namespace Devart.Obreza.Providers.Remote
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using Devart.Obreza.Providers.Remote.Dto;
  using Devart.Obreza.Properties;
  using Newtonsoft.Json;

  public partial class RemoteClient : IProvidersManager
  {
    private IRemoteProviderMessageBus messageBus;
    private readonly object @lock = new object();
    /// <summary>
    /// When true, Create sends nothing and the provider type travels with the stub's first action;
    /// when false, Create waits for the remote side to confirm creation.
    /// </summary>
    private readonly bool defferedCreation;

    /// <summary>
    /// Pending non-deferred creations keyed by provider id; entries live only for the duration of
    /// Create.
    /// </summary>
    private ConcurrentDictionary<Guid, CreationRequest> creations = new ConcurrentDictionary<Guid, CreationRequest>();
    /// <summary>
    /// In-flight actions keyed by execution id; reply handlers find their target here, so an entry
    /// must be added before its request is sent.
    /// </summary>
    private ConcurrentDictionary<Guid, ExecutionResult> executions = new ConcurrentDictionary<Guid, ExecutionResult>();
    /// <summary>
    /// Providers this client believes exist remotely; the value is unused and only key presence
    /// matters.
    /// </summary>
    private ConcurrentDictionary<Guid, int> createdProviders = new ConcurrentDictionary<Guid, int>();
    /// <summary>
    /// Execution ids sent but not yet acknowledged with ProviderActionExecuteAcceptedDto, stamped
    /// with the send time so CheckSync can time them out.
    /// </summary>
    private ConcurrentDictionary<Guid, DateTime> providerSyncTable = new ConcurrentDictionary<Guid, DateTime>();
    /// <summary>
    /// Execution ids whose next-part request is not yet acknowledged, stamped with the request
    /// time.
    /// </summary>
    private ConcurrentDictionary<Guid, DateTime> moreDataTable = new ConcurrentDictionary<Guid, DateTime>();
    private readonly Timer checkSyncTimer;
    private readonly Timer checkDisconnectTimer;
    private readonly IRemoteClientProviderMonitor monitor;
    private readonly int bufferSize;
    private bool compress;
    private readonly Timer pingTimer;
    /// <summary>
    /// Environment.TickCount of the last message sent or received.
    /// </summary>
    private long lastActivity;
    private readonly int pingInterval;
    private readonly int creationTimeout;

    public RemoteClient(IRemoteProviderMessageBus messageBus, bool defferedCreation = true, IRemoteClientProviderMonitor monitor = null, int bufferSize = 102400, bool compress = false, int pingInterval = 0, int creationTimeout = 0)
    {
      this.monitor = monitor ?? new RemoteClientProviderMonitor();

      this.messageBus = messageBus;
      this.messageBus.RegisterHandler(HandleProtocolCommand);

      this.defferedCreation = defferedCreation;
      this.bufferSize = bufferSize;
      this.compress = compress;
      this.pingInterval = pingInterval;
      // Sweeps every 30 s; with the 60 s age limit in CheckSync, a stalled entry fails between 60
      // and 90 s after it was stamped.
      this.checkSyncTimer = new Timer(CheckSync, null, 30000, 30000);
      this.pingTimer = pingInterval > 0 ? new Timer(Ping, null, pingInterval, pingInterval) : null;
      // Milliseconds; zero or negative means 60000.
      this.creationTimeout = creationTimeout > 0 ? creationTimeout : 60000;

      this.messageBus.OnConnect = () =>
      {
      };

      this.messageBus.OnDisconnect = () =>
      {
      };
    }

    public IProvider Create(string type, Dictionary<string, object> parameters)
    {
      var providerId = Guid.NewGuid();

      CreationRequest request = null;
      if (defferedCreation == false)
      {
        // Registered before the request is sent so a fast reply from the bus still finds its
        // waiter.
        request = new CreationRequest { Are = new AsyncAutoResetEvent() };
        creations[providerId] = request;
      }

      try
      {
        if (defferedCreation == false)
        {
          Send(new ProviderCreateDto { Id = providerId, Type = type, Parameters = new Dictionary<string, object>(parameters) });
          // Blocks the calling thread until the creation reply arrives; a timeout is turned into
          // the same exception path as a remote failure.
          if (!request.Are.WaitAsync().Wait(creationTimeout))
          {
            request.Exception = new ProviderExceptionDto { Message = Resources.ProviderActionTimeoutException };
          }

          if (request.Exception != null)
          {
            throw new ProviderException(request.Exception.Message, request.Exception.ErrorCode);
          }
        }

        // Only reached on success, so a failed or timed-out creation leaves no provider entry.
        createdProviders[providerId] = 0;
        // The stub carries the type only in deferred mode; a non-null type is what makes its first
        // action include the creation request.
        return new ProviderStub(this, providerId, defferedCreation ? type : null, parameters);
      }
      finally
      {
        // The pending-creation entry is removed whether the wait succeeded, failed or threw, so
        // late replies are ignored.
        if (defferedCreation == false)
        {
          CreationRequest r;
          creations.TryRemove(providerId, out r);
        }
      }
    }

    /// <summary>
    /// Returns the runtime type of the stub that Create returns. In non-deferred mode this creates
    /// a remote provider and immediately disposes it.
    /// </summary>
    public Type GetProviderType(string providerId, Dictionary<string, object> parameters)
    {
      var p = this.Create(providerId, parameters);
      var type = p.GetType();
      (p as IDisposable)?.Dispose();
      return type;
    }

    public string[] GetRegisteredTypes()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Every incoming message counts as activity; message types not listed below are ignored.
    /// </summary>
    private void HandleProtocolCommand(object o)
    {
      lastActivity = Environment.TickCount;
      if (o is ProviderCreationResultDto)
      {
        this.HandleProtocolCommand((ProviderCreationResultDto)o);
      }
      else if (o is ProviderActionResultDto)
      {
        this.HandleProtocolCommand((ProviderActionResultDto)o);
      }
      else if (o is SyncStateDto)
      {
        this.HandleProtocolCommand((SyncStateDto)o);
      }
      else if (o is ProviderActionParametersMoreDto)
      {
        this.HandleProtocolCommand((ProviderActionParametersMoreDto)o);
      }
      else if (o is ProviderActionUploadDataMoreDto)
      {
        this.HandleProtocolCommand((ProviderActionUploadDataMoreDto)o);
      }
      else if (o is ProviderActionExecuteAcceptedDto)
      {
        this.HandleProtocolCommand((ProviderActionExecuteAcceptedDto)o);
      }
      else if (o is ProviderActionResultNextPartAcceptedDto)
      {
        this.HandleProtocolCommand((ProviderActionResultNextPartAcceptedDto)o);
      }
    }

    /// <summary>
    /// Reconciles local state with the server's report and answers with the ids this client still
    /// wants to keep.
    /// </summary>
    private void HandleProtocolCommand(SyncStateDto state)
    {
      lock (@lock)
      {
        var list = new SyncStateDto { Providers = new Dictionary<Guid, int>(), Executions = new Dictionary<Guid, int>() };

        foreach (var item in executions)
        {
          // The non-short-circuit | runs all three lookups, and an execution survives if the
          // server lists it or it is still awaiting an acknowledgement. executionState stays 0
          // when the server does not list the id, so, for example, an unlisted execution still in
          // providerSyncTable is echoed as -1.
          var r = state.Executions.TryGetValue(item.Key, out var executionState) | providerSyncTable.TryGetValue(item.Key, out var value) | moreDataTable.TryGetValue(item.Key, out value);
          if (r)
          {
            // -2 from the server means it has no such execution, so the waiting caller is failed
            // rather than kept.
            if (executionState == -2)
            {
              var msg = Resources.RemoteClientMissingProviderExecutionMessage;
              item.Value.Exception = new ProviderExceptionDto { Message = msg };
              item.Value.Are?.Set();
            }
            else
            {
              list.Executions[item.Key] = -1;
            }

            continue;
          }

          // Executions neither listed nor awaiting acknowledgement are failed; the message
          // distinguishes an empty server report from a missing one.
          var error = state.IsEmptyState ? Resources.RemoteClientEmptySyncStateError : Resources.RemoteClientMissingConnectionError;
          item.Value.Exception = new ProviderExceptionDto { Message = error };
          item.Value.Are?.Set();
        }

        // Keys are copied to an array because entries are removed while iterating.
        foreach (var id in this.createdProviders.Keys.ToArray())
        {
          // A provider the server omits or marks -2 is forgotten locally, so its stub's next
          // CheckState throws.
          if (state.Providers.TryGetValue(id, out var providerState) == false || providerState == -2)
          {
            this.createdProviders.TryRemove(id, out var _);
            continue;
          }

          list.Providers[id] = 0;
        }

        this.Send(list);
      }
    }

    /// <summary>
    /// Runs a named action. The remote result can be read as an object reader, or as a raw stream
    /// when returnStream is set. Resolves once the first result part, an empty result or an error
    /// arrives, not when all data is received.
    /// </summary>
    private async Task<ExecutionResult> Execute(Guid id, Guid name, string p, Dictionary<string, object> properties, IObjectReader reader, string nameFriendly, Dictionary<string, object> parameters, CancellationToken cancelToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider = false, bool returnStream = false)
    {
      this.ThrowIfDisposed(disposeProvider);

      // Id is set only when the action also disposes the provider, so that finishing the execution
      // removes the provider from createdProviders; otherwise Guid.Empty is used.
      var getReader = new ExecutionResult { Are = new AsyncAutoResetEvent(), Id = disposeProvider ? id : Guid.Empty };
      this.executions[name] = getReader;
      // Starts the acknowledgement clock that CheckSync uses to fail the call after 60 s without
      // ProviderActionExecuteAcceptedDto.
      this.providerSyncTable[name] = DateTime.Now;

      if (returnStream)
      {
        // Both the raw stream and the object reader pull further parts lazily through
        // ReceiveStream with this same execution entry.
        getReader.ResultStream = new RemoteProxyStream(p, () => this.ReceiveStream(name, getReader), () => this.DisposeStream(name));
      }
      else
      {
        getReader.OutputReader = new ObjectBinaryReader(() => this.ReceiveStream(name, getReader), () => this.DisposeReader(name), true);
      }

      // The check runs after the entry is registered; an already-cancelled token throws here.
      // Later cancellation calls CancelProviderAction with the execution id.
      if (cancelToken.CanBeCanceled)
      {
        cancelToken.ThrowIfCancellationRequested();
        getReader.Registration = cancelToken.Register(() => this.CancelProviderAction(name));
      }

      ProviderCreateDto provider = null;
      // A non-empty type means the provider was never created remotely, so the creation request
      // rides along with this action.
      if (string.IsNullOrEmpty(nameFriendly) == false)
      {
        provider = new ProviderCreateDto { Id = id, Type = nameFriendly, Parameters = parameters };
      }

      monitor.TrackExecute(id, name);

      ProviderActionParametersDto pd = null;
      if (reader != null)
      {
        bool isCompress = false;
        // The per-call parameters may override compression and block size; a missing value, or a
        // size of zero or less, falls back to the constructor defaults.
        if (parameters == null || parameters.TryGet(AccessProperties.CompressParameters, ref isCompress) == false)
        {
          isCompress = this.compress;
        }

        int bufferSize = 0;
        if (parameters == null || parameters.TryGet(AccessProperties.ParameterBufferSize, ref bufferSize) == false || bufferSize <= 0)
        {
          bufferSize = this.bufferSize;
        }

        // Kept on the execution so ProviderActionParametersMoreDto requests can pull the following
        // blocks.
        getReader.Splitter = new ParametersSplitter { Source = new BufferSplitter(reader, bufferSize), Compress = isCompress };

        pd = new ProviderActionParametersDto() { ExecutionId = name, Compressed = isCompress };
        var bytes = await getReader.Splitter.Source.GetBlockData(isCompress).ConfigureAwait(continueOnCapturedContext: false);
        pd.Data = bytes;
        // HasMore tells the server to request further parameter blocks one at a time.
        pd.HasMore = getReader.Splitter.Source.HasData();

        if (reader.Schema != null && reader.Schema.IsEmpty == false)
        {
          pd.Schema = JsonConvert.SerializeObject(reader.Schema);
        }

        pd.RootType = reader.RootType;

        if (pd.Data == null)
        {
          throw new Exception(Resources.ProviderRequestIsEmpty);
        }
      }

      this.Send(new ProviderActionExecuteDto { ProviderId = id, ExecutionId = name, Name = p, Properties = properties.Serialize(), Parameters = pd, ProviderCreate = provider, ReturnStream = returnStream, ActionBehaviour = (int)actionBehaviour, DisposeProvider = disposeProvider });

      // Woken by the first result message, by FailExecution, by CheckSync or by a sync-state
      // failure.
      await getReader.Are.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
      if (getReader.Exception != null)
      {
        // Disposing a default registration, when the token could not be cancelled, does nothing.
        getReader.Registration.Dispose();
        ExecutionResult r;
        // On failure the execution is dropped and, for a disposing call, the provider is forgotten
        // too.
        if (this.executions.TryRemove(name, out r))
        {
          this.createdProviders.TryRemove(r.Id, out var _);
        }

        throw new ProviderException(getReader.Exception.Message, getReader.Exception.ErrorCode);
      }

      return getReader;
    }

    /// <summary>
    /// Uploads the given stream as the action's input in blocks and returns the result through an
    /// object reader. The first block is sent with the request and later blocks on
    /// ProviderActionUploadDataMoreDto.
    /// </summary>
    private async Task<ExecutionResult> Execute(Guid id, Guid name, Stream p, string pr, Dictionary<string, object> properties, string nameFriendly, Dictionary<string, object> parameters, CancellationToken cancelToken, bool disposeProvider)
    {
      this.ThrowIfDisposed(disposeProvider);

      var getReader = new ExecutionResult { Are = new AsyncAutoResetEvent(), Id = disposeProvider ? id : Guid.Empty };
      this.executions[name] = getReader;
      this.providerSyncTable[name] = DateTime.Now;

      getReader.OutputReader = new ObjectBinaryReader(() => this.ReceiveStream(name, getReader), () => this.DisposeReader(name), true);

      if (cancelToken.CanBeCanceled)
      {
        cancelToken.ThrowIfCancellationRequested();
        getReader.Registration = cancelToken.Register(() => this.CancelProviderAction(name));
      }

      ProviderCreateDto provider = null;
      if (string.IsNullOrEmpty(nameFriendly) == false)
      {
        provider = new ProviderCreateDto { Id = id, Type = nameFriendly, Parameters = parameters };
      }

      monitor.TrackExecute(id, name);

      bool isCompress = false;
      if (parameters == null || parameters.TryGet(AccessProperties.CompressParameters, ref isCompress) == false)
      {
        isCompress = this.compress;
      }

      int bufferSize = 0;
      if (parameters == null || parameters.TryGet(AccessProperties.ParameterBufferSize, ref bufferSize) == false || bufferSize <= 0)
      {
        bufferSize = this.bufferSize;
      }

      getReader.InputReader = new UploadSplitter { Source = new StreamSplitter(p, bufferSize), Compress = isCompress };

      ////send uploaded stream
      var bytes = await getReader.InputReader.Source.GetBlockData(isCompress).ConfigureAwait(continueOnCapturedContext: false);
      // HasMore is true for any non-empty block, so the upload ends only when a null or empty
      // block is sent.
      this.Send(new ProviderActionUploadDto { ProviderId = id, ExecutionId = name, Name = pr, Properties = properties, ProviderCreate = provider, DisposeProvider = disposeProvider, Data = new ProviderActionUploadDataDto { ExecutionId = name, Data = bytes, Compressed = isCompress, HasMore = bytes != null && bytes.Length > 0 } });

      await getReader.Are.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
      if (getReader.Exception != null)
      {
        getReader.Registration.Dispose();
        ExecutionResult r;
        if (this.executions.TryRemove(name, out r))
        {
          this.createdProviders.TryRemove(r.Id, out var _);
        }

        throw new ProviderException(getReader.Exception.Message, getReader.Exception.ErrorCode);
      }

      // Cleared so ReceiveStream's first call does not reuse the already-signalled event.
      getReader.Are = null;
      return getReader;
    }

    /// <summary>
    /// Supplies the next result part to the output reader or stream. The first call returns the
    /// part already delivered with the result; later calls request another part and wait for it.
    /// Returns null once the server said no more parts follow.
    /// </summary>
    private async Task<Stream> ReceiveStream(Guid uploadId, ExecutionResult executionResult)
    {
      if (executionResult.Exception != null)
      {
        throw new ProviderException(executionResult.Exception.Message, executionResult.Exception.ErrorCode);
      }

      // Next starts true, so the first call skips the request; every call clears it, so each later
      // call must fetch a new part.
      if (executionResult.Next == false)
      {
        if (executionResult.HasMore == false)
        {
          return null;
        }

        executionResult.Are = new AsyncAutoResetEvent();
        this.monitor.TrackMoreData(uploadId);
        // Stamped so CheckSync fails the read with NoMoreDataError if
        // ProviderActionResultNextPartAcceptedDto does not arrive within 60 s.
        this.moreDataTable[uploadId] = DateTime.Now;
        this.Send(new ProviderActionResultNextPartDto { ExecutionId = uploadId });

        await executionResult.Are.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
        if (executionResult.Exception != null)
        {
          executionResult.Are = null;
          throw new ProviderException(executionResult.Exception.Message, executionResult.Exception.ErrorCode);
        }
      }

      executionResult.Next = false;
      executionResult.Are = null;

      return executionResult.OutputStream;
    }

    private void HandleProtocolCommand(ProviderCreationResultDto message)
    {
      if (creations.TryGetValue(message.ProviderId, out var p))
      {
        if (message.Exception != null)
        {
          p.Exception = message.Exception;
        }

        // The waiter is signalled from a thread-pool work item rather than on the handler's own
        // thread.
        ThreadPool.QueueUserWorkItem(a => p.Are?.Set());
      }
    }

    /// <summary>
    /// Handles both the first result and every later part of an execution. An error, a null payload
    /// or a last part removes the execution from the table before the waiter is woken.
    /// </summary>
    private void HandleProtocolCommand(ProviderActionResultDto message)
    {
      if (executions.TryGetValue(message.ExecutionId, out var p))
      {
        monitor.TrackResult(message.ExecutionId, message.Exception != null);
        if (message.Exception != null)
        {
          p.Exception = message.Exception;

          ExecutionResult r;
          if (this.executions.TryRemove(message.ExecutionId, out r))
          {
            r.Registration.Dispose();
            this.createdProviders.TryRemove(r.Id, out var _);
          }
        }
        else if (message.Data == null)
        {
          p.OutputStream = null;
          p.HasMore = false;
          p.OutputReader = null;

          ExecutionResult r;
          if (this.executions.TryRemove(message.ExecutionId, out r))
          {
            r.Registration.Dispose();
            this.createdProviders.TryRemove(r.Id, out var _);
          }
        }
        else
        {
          MemoryStream ms;
          // Compressed parts are gzip-inflated into a fresh buffer, which is rewound so the reader
          // starts at the first byte.
          if (message.Compressed)
          {
            ms = new MemoryStream();
            using (var gzip = new System.IO.Compression.GZipStream(new MemoryStream(message.Data), System.IO.Compression.CompressionMode.Decompress))
            {
              gzip.CopyTo(ms);
            }

            ms.Position = 0;
          }
          else
          {
            ms = new MemoryStream(message.Data);
          }

          p.OutputStream = ms;
          p.HasMore = message.HasMore;

          // After the last part the entry is removed, so later ProviderActionResultDto messages
          // for this id are ignored.
          if (!p.HasMore)
          {
            ExecutionResult r;
            if (this.executions.TryRemove(message.ExecutionId, out r))
            {
              r.Registration.Dispose();
              this.createdProviders.TryRemove(r.Id, out var _);
            }
          }

          // Schema, properties and root type are applied only when present, so later parts may
          // leave them unchanged.
          if (string.IsNullOrEmpty(message.Schema) == false)
          {
            var newSchema = JsonConvert.DeserializeObject<ObjectReaderSchema>(message.Schema);
            if (newSchema != null)
            {
              p.OutputReader.SetSchema(newSchema);
            }
          }

          if (string.IsNullOrEmpty(message.Properties) == false)
          {
            var newProperties = JsonConvert.DeserializeObject<ObjectReaderProperties>(message.Properties);
            if (newProperties != null)
            {
              p.OutputReader.SetProperties(newProperties);
            }
          }

          if (message.RootType != null)
          {
            p.OutputReader.SetRootType(message.RootType);
          }
        }

        ThreadPool.QueueUserWorkItem(a => p.Are?.Set());
      }
    }

    /// <summary>
    /// Produces the next parameter block off the handler thread when the server asks for it.
    /// </summary>
    private void HandleProtocolCommand(ProviderActionParametersMoreDto message)
    {
      if (executions.TryGetValue(message.ExecutionId, out var value))
      {
        if (value.Splitter != null)
        {
          Task.Run(async () =>
          {
            try
            {
              var x = new ProviderActionParametersDto { ExecutionId = message.ExecutionId };
              var bytes = await value.Splitter.Source.GetBlockData(value.Splitter.Compress).ConfigureAwait(continueOnCapturedContext: false);
              x.Data = bytes;
              // A null block is treated as a failure and fails the execution through the catch
              // below.
              if (x.Data == null)
              {
                throw new Exception(Resources.ProviderRequestIsEmpty);
              }

              monitor.TrackParametersBytesOut(message.ExecutionId, x.Data.Length, value.Splitter.Compress);
              x.HasMore = value.Splitter.Source.HasData();
              x.Compressed = value.Splitter.Compress;
              this.Send(x);
            }
            catch (Exception ex)
            {
              this.FailExecution(message.ExecutionId, value, ex);
            }
          });
        }
      }
    }

    /// <summary>
    /// Produces the next upload block off the handler thread; a null or empty block is sent with
    /// HasMore false and ends the upload.
    /// </summary>
    private void HandleProtocolCommand(ProviderActionUploadDataMoreDto message)
    {
      if (executions.TryGetValue(message.ExecutionId, out var value))
      {
        if (value.InputReader != null)
        {
          Task.Run(async () =>
          {
            try
            {
              ProviderActionUploadDataDto x = new ProviderActionUploadDataDto();
              x.ExecutionId = message.ExecutionId;

              var bytes = await value.InputReader.Source.GetBlockData(value.InputReader.Compress).ConfigureAwait(continueOnCapturedContext: false);
              x.Data = bytes;

              x.Compressed = value.InputReader.Compress;
              x.HasMore = x.Data != null && x.Data.Length > 0;

              this.Send(x);
            }
            catch (Exception ex)
            {
              this.FailExecution(message.ExecutionId, value, ex);
            }
          });
        }
      }
    }

    /// <summary>
    /// Fails an execution from a background block producer and asks the server to drop its state.
    /// Send errors are swallowed so the waiting caller is still woken.
    /// </summary>
    private void FailExecution(Guid executionId, ExecutionResult value, Exception ex)
    {
      value.Exception = new ProviderExceptionDto { Message = ex.Message };
      try
      {
        this.Send(new ProviderActionResultDisposeDto { ExecutionId = executionId });
      }
      catch
      {
      }

      value.Are?.Set();
    }

    private void HandleProtocolCommand(ProviderActionExecuteAcceptedDto message)
    {
      // Taken under the same lock as the CheckSync snapshot and the sync-state reply, so an entry
      // is not removed while they inspect the table.
      lock (@lock)
      {
        this.providerSyncTable.TryRemove(message.ExecutionId, out var _);
      }

      monitor.TrackExecuteState(message.ExecutionId, Resources.ProviderSyncExecuteAccepted);
    }

    private void HandleProtocolCommand(ProviderActionResultNextPartAcceptedDto message)
    {
      lock (@lock)
      {
        this.moreDataTable.TryRemove(message.ExecutionId, out var _);
      }
    }

    /// <summary>
    /// Timer callback. Snapshots entries that are 60 s or older under the lock, then fails their
    /// executions and tells the server to dispose them. With now at 10:01:05, an entry stamped
    /// 10:00:05 is caught, while one stamped 10:00:06 waits for the next tick.
    /// </summary>
    private void CheckSync(object state)
    {
      var now = DateTime.Now;
      Guid[] executionSyncProblems = null;
      Guid[] moreDataProblems = null;
      lock (@lock)
      {
        executionSyncProblems = this.providerSyncTable.Where(a => (now - a.Value).TotalSeconds >= 60).Select(a => a.Key).ToArray();
        moreDataProblems = this.moreDataTable.Where(a => (now - a.Value).TotalSeconds >= 60).Select(a => a.Key).ToArray();
      }

      foreach (var item in executionSyncProblems)
      {
        this.providerSyncTable.TryRemove(item, out var _);
        if (this.executions.TryGetValue(item, out var executionResult))
        {
          executionResult.Exception = new ProviderExceptionDto { Message = Resources.RemoteClientMissingConnectionError };
          monitor.TrackExecuteState(item, Resources.RemoteClientMissingConnectionError);
          // The execution is left in the table; cleanup happens when the woken Execute sees the
          // exception.
          ThreadPool.QueueUserWorkItem(a => executionResult.Are?.Set());

          this.Send(new ProviderActionResultDisposeDto { ExecutionId = item });
        }
      }

      foreach (var item in moreDataProblems)
      {
        this.moreDataTable.TryRemove(item, out var _);
        if (this.executions.TryGetValue(item, out var executionResult))
        {
          executionResult.Exception = new ProviderExceptionDto { Message = Resources.NoMoreDataError };

          ThreadPool.QueueUserWorkItem(a =>
          {
            var wait = a as ExecutionResult;
            wait?.Are?.Set();
          }, executionResult);
        }

        // The dispose request is sent even when the execution is already gone locally.
        this.Send(new ProviderActionResultDisposeDto { ExecutionId = item });
      }
    }

    /// <summary>
    /// Sends ProviderDisposeDto only if this call removed the provider, so disposing twice, or
    /// after the provider was pruned, sends nothing; send errors are ignored.
    /// </summary>
    private void DisposeProvider(Guid providerId)
    {
      this.monitor.TrackProviderDispose(providerId);
      int s;
      if (this.createdProviders.TryRemove(providerId, out s))
      {
        try
        {
          this.Send(new ProviderDisposeDto { Id = providerId });
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Same pattern for an execution: only the call that removes the entry unregisters cancellation
    /// and notifies the server.
    /// </summary>
    internal void DisposeExecutionResult(Guid executionId)
    {
      this.monitor.TrackResultDispose(executionId);
      ExecutionResult s;
      if (this.executions.TryRemove(executionId, out s))
      {
        s.Registration.Dispose();
        try
        {
          this.Send(new ProviderActionResultDisposeDto { ExecutionId = executionId });
        }
        catch
        {
        }
      }
    }

    private bool HasProvider(Guid providerId)
    {
      return this.createdProviders.ContainsKey(providerId);
    }

    private void Send(object message)
    {
      lastActivity = Environment.TickCount;
      this.messageBus.Send(message);
    }

    private void ThrowIfDisposed(bool disposeProvider)
    {
      // Actions that also dispose the provider are refused in non-deferred mode.
      if (defferedCreation == false && disposeProvider)
      {
        throw new Exception(Resources.ConnectionClosedError);
      }
    }

    private sealed class CreationRequest
    {
      public AsyncAutoResetEvent Are;
      public ProviderExceptionDto Exception;
    }

    private sealed class ExecutionResult
    {
      public Guid Id;
      public AsyncAutoResetEvent Are;
      public int PartIndex;
      public Stream OutputStream;
      public ObjectBinaryReader OutputReader;
      public Stream ResultStream;
      public bool HasMore;
      public ProviderExceptionDto Exception;
      public ParametersSplitter Splitter;
      public UploadSplitter InputReader;
      /// <summary>
      /// True until ReceiveStream hands out the part that arrived with the first result.
      /// </summary>
      public bool Next = true;
      public CancellationTokenRegistration Registration;
    }

    private sealed class ParametersSplitter
    {
      public BufferSplitter Source;
      public bool Compress;
    }

    private sealed class UploadSplitter
    {
      public StreamSplitter Source;
      public bool Compress;
    }

    /// <summary>
    /// Client-side proxy for one remote provider. Every operation forwards to the owning
    /// RemoteClient with a new execution id.
    /// </summary>
    private sealed class ProviderStub : IProvider, IDisposable
    {
      private readonly RemoteClient client;
      private readonly Guid providerId;
      /// <summary>
      /// Non-null only in deferred mode before the first action completes; it is cleared afterwards
      /// so creation is requested once.
      /// </summary>
      private string type;
      private readonly Dictionary<string, object> parameters;
      private bool disposed;

      public ProviderStub(RemoteClient client, Guid providerId)
      {
        this.client = client;
        this.providerId = providerId;
      }

      public ProviderStub(RemoteClient client, Guid providerId, string type, Dictionary<string, object> parameters)
        : this(client, providerId)
      {
        this.type = type;
        this.parameters = new Dictionary<string, object>(parameters);
      }

      public async Task<IObjectReader> Execute(string name, Dictionary<string, object> properties, IObjectReader reader, CancellationToken cancelToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
      {
        this.CheckState();
        // Set before the call, so an action that disposes the provider makes the stub unusable
        // even if the action fails.
        this.disposed = disposeProvider;
        var result = await this.client.Execute(this.providerId, Guid.NewGuid(), name, properties, reader, this.type, this.parameters, cancelToken, actionBehaviour, disposeProvider, false).ConfigureAwait(continueOnCapturedContext: false);
        // Not reached if Execute throws, so a failed first action keeps the type and the next call
        // sends the creation again.
        this.type = null;
        return result.OutputReader;
      }

      public async Task<Stream> GetStream(string name, Dictionary<string, object> properties, CancellationToken cancelToken, bool disposeProvider)
      {
        this.CheckState();
        this.disposed = disposeProvider;
        var result = await this.client.Execute(this.providerId, Guid.NewGuid(), name, properties, null, this.type, this.parameters, cancelToken, default(ProviderActionBehaviour), disposeProvider, true).ConfigureAwait(continueOnCapturedContext: false);
        this.type = null;
        return result.ResultStream;
      }

      public async Task<IObjectReader> SetStream(Stream stream, string name, Dictionary<string, object> properties, CancellationToken cancelToken = default(CancellationToken), bool disposeProvider = true)
      {
        this.CheckState();
        this.disposed = disposeProvider;
        var result = await this.client.Execute(this.providerId, Guid.NewGuid(), stream, name, properties, this.type, this.parameters, cancelToken, disposeProvider).ConfigureAwait(continueOnCapturedContext: false);
        this.type = null;
        return result.OutputReader;
      }

      /// <summary>
      /// Skipped when an action already disposed the provider, or when CheckState found it missing,
      /// so no extra ProviderDisposeDto is sent.
      /// </summary>
      public void Dispose()
      {
        if (!this.disposed)
        {
          this.disposed = true;
          this.client.DisposeProvider(this.providerId);
        }
      }

      /// <summary>
      /// Throws if the stub was disposed or the client no longer tracks the provider. In the latter
      /// case the stub is marked disposed so Dispose sends nothing.
      /// </summary>
      private void CheckState()
      {
        if (this.disposed)
        {
          throw new Exception(Resources.ProviderDisposedError);
        }

        this.disposed = !this.client.HasProvider(this.providerId);
        if (this.disposed)
        {
          throw new Exception(Resources.ProviderMissingError);
        }
      }
    }
  }
}
