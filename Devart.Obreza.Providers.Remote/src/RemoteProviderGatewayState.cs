/*
 * Keeps an in-memory registry of which client and which node own each provider and execution id,
 * along with per-node and per-client disconnect times, node activity times and node suspension
 * dates, all in concurrent dictionaries. Register and Unregister calls fill and clear paired
 * client-side and node-side maps that share the same Guid key. The Sync methods compare those maps
 * with a SyncStateDto reported by a client or node, drop the ids the peer no longer lists, and
 * return the ids of the other side that were affected. Pollers call GetDisconnectedNodes,
 * GetDisconnectedClients and GetNotAcceptedExecutions to find entries whose timestamps are older
 * than a threshold. GetStateData and the constructor copy the whole state out and back in.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Devart.Obreza.Providers.Remote.Dto;

namespace Devart.Obreza.Providers.Remote
{
    /// <summary>
    /// T is the node identifier type and serves as a dictionary key, so its equality and hash code
    /// decide node identity. Each dictionary operation is atomic on its own, but updates that touch
    /// two maps, such as registering a provider, are separate steps, so other threads can briefly
    /// see one map updated and not the other.
    /// </summary>
    public class RemoteProviderGatewayState<T>
    {
        /// <summary>
        /// Maps a provider id to its owning client id; the same key is also stored in nodeProviders
        /// while the provider is registered.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, string> clientProviders = 
            new ConcurrentDictionary<Guid, string>();
        /// <summary>
        /// Maps an execution id to its owning client id; it is paired by key with nodeExecutions.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, string> clientExecutions =
            new ConcurrentDictionary<Guid, string>();
        private readonly ConcurrentDictionary<Guid, T> nodeProviders =
            new ConcurrentDictionary<Guid, T>();
        /// <summary>
        /// Holds the full ExecutionState for each execution, including its node, its provider and
        /// whether it is still waiting for acceptance.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ExecutionState<T>> nodeExecutions =
            new ConcurrentDictionary<Guid, ExecutionState<T>>();
        /// <summary>
        /// Records when a node was marked disconnected; GetDisconnectedNodes reports and removes
        /// the entry once it is 60 seconds old.
        /// </summary>
        private readonly ConcurrentDictionary<T, DateTime> disconnectedNodes =
            new ConcurrentDictionary<T, DateTime>();
        private readonly ConcurrentDictionary<string, DateTime> disconnectedClients =
            new ConcurrentDictionary<string, DateTime>();
        /// <summary>
        /// Records the last activity time of each node; a node with no entry reads as
        /// DateTime.MinValue.
        /// </summary>
        private readonly ConcurrentDictionary<T, DateTime> activityNodes =
            new ConcurrentDictionary<T, DateTime>();
        /// <summary>
        /// A null value marks a node as accepted, and a date marks when it became suspended; a node
        /// with no key has never been set.
        /// </summary>
        private readonly ConcurrentDictionary<T, DateTime?> suspendedNodes =
            new ConcurrentDictionary<T, DateTime?>();
        /// <summary>
        /// Holds providers that SyncNodeState dropped after a node reported an empty state, keyed
        /// to their client, until GetClientState reports them to that client with -2.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, string> clientDisconnectedProviders =
            new ConcurrentDictionary<Guid, string>();
        /// <summary>
        /// Holds the same kind of entries for executions, consumed the same way by GetClientState.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, string> clientDisconnectedExecutions =
            new ConcurrentDictionary<Guid, string>();

        /// <summary>
        /// Restores a snapshot taken by GetStateData; null gives an empty state. When data is
        /// given, every one of its dictionaries must be non-null, because foreach over a null field
        /// throws.
        /// </summary>
        public RemoteProviderGatewayState(StateData data = null)
        {
            if (data == null)
                return;
            foreach (KeyValuePair<Guid, string> pair in data.clientProviders)
                this.clientProviders.TryAdd(pair.Key, pair.Value);
            foreach (KeyValuePair<Guid, string> pair in data.clientExecutions)
                this.clientExecutions.TryAdd(pair.Key, pair.Value);
            foreach (KeyValuePair<Guid, T> pair in data.nodeProviders)
                this.nodeProviders.TryAdd(pair.Key, pair.Value);
            foreach (KeyValuePair<Guid, ExecutionState<T>> pair in data.nodeExecutions)
                this.nodeExecutions.TryAdd(pair.Key, pair.Value);
            foreach (KeyValuePair<T, DateTime> pair in data.disconnectedNodes)
                this.disconnectedNodes.TryAdd(pair.Key, pair.Value);
            foreach (KeyValuePair<string, DateTime> pair in data.disconnectedClients)
                this.disconnectedClients.TryAdd(pair.Key, pair.Value);
            // Reads the time once, so every node restored from activityNodes gets the same
            // disconnect timestamp.
            DateTime now = DateTime.Now;
            foreach (KeyValuePair<T, DateTime> pair in data.activityNodes)
            {
                this.activityNodes.TryAdd(pair.Key, pair.Value);
                // Each node that had recorded activity is marked disconnected as of the restore,
                // so GetDisconnectedNodes reports it after 60 seconds unless
                // SetNodeDisconnectTime(node, null) clears the mark first. TryAdd keeps a
                // disconnect time already loaded from data.disconnectedNodes, so that loop must
                // run before this one.
                this.disconnectedNodes.TryAdd(pair.Key, now);
            }
            foreach (KeyValuePair<T, DateTime?> pair in data.suspendedNodes)
                this.suspendedNodes.TryAdd(pair.Key, pair.Value);
            foreach (KeyValuePair<Guid, string> pair in data.clientDisconnectedProviders)
                this.clientDisconnectedProviders.TryAdd(pair.Key, pair.Value);
            foreach (KeyValuePair<Guid, string> pair in data.clientDisconnectedExecutions)
                this.clientDisconnectedExecutions.TryAdd(pair.Key, pair.Value);
        }

        /// <summary>
        /// Writes with the indexer, so registering an existing provider id again replaces its
        /// client and node.
        /// </summary>
        public void RegisterProvider(Guid providerId, string clientId, T nodeId)
        {
            this.clientProviders[providerId] = clientId;
            this.nodeProviders[providerId] = nodeId;
        }

        /// <summary>
        /// Records the execution on both sides. Its non-null StartDate marks it as not yet accepted
        /// until AcceptExecutionNode clears it.
        /// </summary>
        public void RegisterExecution(Guid executionId, string clientId, T nodeId, Guid providerId, 
            bool disposeProvider)
        {
            this.clientExecutions[executionId] = clientId;
            this.nodeExecutions[executionId] = new ExecutionState<T>
            {
                Id = executionId,
                ProviderId = providerId,
                NodeId = nodeId,
                DisposeProvider = disposeProvider,
                StartDate = DateTime.Now
            };
            DateTime? date;
            // Suspends the node only when it has no entry or a null entry; an existing date is
            // kept, so the node keeps its earliest pending suspension time.
            if (!this.suspendedNodes.TryGetValue(nodeId, out date) || !date.HasValue)
                this.suspendedNodes[nodeId] = DateTime.Now;
        }

        /// <summary>
        /// Removes the provider from both maps; an unknown id is ignored.
        /// </summary>
        public void UnregisterProvider(Guid providerId)
        {
            string clientId;
            this.clientProviders.TryRemove(providerId, out clientId);
            T nodeId;
            this.nodeProviders.TryRemove(providerId, out nodeId);
        }

        public void UnregisterExecution(Guid executionId)
        {
            string clientId;
            this.clientExecutions.TryRemove(executionId, out clientId);
            ExecutionState<T> state;
            // The provider is unregistered only when the node-side entry existed and the execution
            // was registered with disposeProvider set to true.
            if (this.nodeExecutions.TryRemove(executionId, out state) && state.DisposeProvider)
                this.UnregisterProvider(state.ProviderId);
        }

        /// <summary>
        /// Returns null for an unknown provider.
        /// </summary>
        public string GetProviderClient(Guid providerId)
        {
            string id;
            if (!this.clientProviders.TryGetValue(providerId, out id))
                return null;
            return id;
        }

        public string GetExecutionClient(Guid executionId)
        {
            string id;
            if (!this.clientExecutions.TryGetValue(executionId, out id))
                return null;
            return id;
        }

        /// <summary>
        /// Returns default(T) for an unknown provider, which for a value-type T such as int is 0
        /// and cannot be told apart from a real node with that id.
        /// </summary>
        public T GetProviderNode(Guid providerId)
        {
            T id;
            if (!this.nodeProviders.TryGetValue(providerId, out id))
                return default(T);
            return id;
        }

        /// <summary>
        /// Reads NodeId from the stored ExecutionState, or returns default(T) when the execution is
        /// unknown.
        /// </summary>
        public T GetExecutionNode(Guid executionId)
        {
            ExecutionState<T> state;
            if (!this.nodeExecutions.TryGetValue(executionId, out state))
                return default(T);
            return state.NodeId;
        }

        /// <summary>
        /// A null time clears the node's disconnect mark, and a value sets or overwrites it.
        /// </summary>
        public void SetNodeDisconnectTime(T nodeId, DateTime? time)
        {
            if (!time.HasValue)
            {
                DateTime date;
                this.disconnectedNodes.TryRemove(nodeId, out date);
            }
            else
                this.disconnectedNodes[nodeId] = time.Value;
        }

        /// <summary>
        /// Returns the nodes marked at least 60 seconds ago and removes them, so each mark is
        /// reported once. Example: a node marked at 10:00:00 is not returned at 10:00:59, but it is
        /// returned and removed at 10:01:00.
        /// </summary>
        public T[] GetDisconnectedNodes()
        {
            DateTime now = DateTime.Now;
            T[] array = (from p in this.disconnectedNodes
                         where (now - p.Value).TotalSeconds >= 60.0
                         select p.Key).ToArray<T>();
            foreach (T obj in array)
            {
                DateTime date;
                this.disconnectedNodes.TryRemove(obj, out date);
            }
            return array;
        }

        /// <summary>
        /// Works the same way as SetNodeDisconnectTime, keyed by client id.
        /// </summary>
        public void SetClientDisconnectTime(string clientId, DateTime? time)
        {
            if (!time.HasValue)
            {
                DateTime date;
                this.disconnectedClients.TryRemove(clientId, out date);
            }
            else
                this.disconnectedClients[clientId] = time.Value;
        }

        /// <summary>
        /// Works the same way as GetDisconnectedNodes for clients, with the same 60-second
        /// threshold, and removes what it returns.
        /// </summary>
        public string[] GetDisconnectedClients()
        {
            DateTime now = DateTime.Now;
            string[] array = (from p in this.disconnectedClients
                              where (now - p.Value).TotalSeconds >= 60.0
                              select p.Key).ToArray<string>();
            foreach (string str in array)
            {
                DateTime date;
                this.disconnectedClients.TryRemove(str, out date);
            }
            return array;
        }

        /// <summary>
        /// Builds the client's view of its work: providers and executions it currently owns map to
        /// 0, and ids dropped by an empty node sync map to -2. Reading the -2 entries consumes
        /// them, so each is reported only once. Dictionary.Add throws if an id is in both the owned
        /// map and the dropped map.
        /// </summary>
        public SyncStateDto GetClientState(string clientId)
        {
            Dictionary<Guid, int> dictionary = this.clientProviders
                .Where<KeyValuePair<Guid, string>>((Func<KeyValuePair<Guid, string>, bool>)(p => p.Value == clientId))
                .Select<KeyValuePair<Guid, string>, KeyValuePair<Guid, int>>(
                    (Func<KeyValuePair<Guid, string>, KeyValuePair<Guid, int>>)(p => new KeyValuePair<Guid, int>(p.Key, 0)))
                .ToDictionary<KeyValuePair<Guid, int>, Guid, int>((Func<KeyValuePair<Guid, int>, Guid>)(p => p.Key), (Func<KeyValuePair<Guid, int>, int>)(p => p.Value));
            // Materialises the matching entries into a list first, then removes each entry from
            // the dropped map as it is added to the result.
            foreach (KeyValuePair<Guid, string> keyValuePair in
                (from p in this.clientDisconnectedProviders
                 where p.Value == clientId
                 select p).ToList<KeyValuePair<Guid, string>>())
            {
                dictionary.Add(keyValuePair.Key, -2);
                string str;
                this.clientDisconnectedProviders.TryRemove(keyValuePair.Key, out str);
            }
            Dictionary<Guid, int> executions = this.clientExecutions.Where<KeyValuePair<Guid, string>>(
                (Func<KeyValuePair<Guid, string>, bool>)(p => p.Value == clientId))
                .Select<KeyValuePair<Guid, string>, KeyValuePair<Guid, int>>((Func<KeyValuePair<Guid, string>, KeyValuePair<Guid, int>>)(p => new KeyValuePair<Guid, int>(p.Key, 0)))
                .ToDictionary<KeyValuePair<Guid, int>, Guid, int>((Func<KeyValuePair<Guid, int>, Guid>)(p => p.Key), (Func<KeyValuePair<Guid, int>, int>)(p => p.Value));
            foreach (KeyValuePair<Guid, string> keyValuePair in
                     (from p in this.clientDisconnectedExecutions
                      where p.Value == clientId
                      select p).ToList<KeyValuePair<Guid, string>>())
            {
                executions.Add(keyValuePair.Key, -2);
                string str;
                this.clientDisconnectedExecutions.TryRemove(keyValuePair.Key, out str);
            }
            return new SyncStateDto()
            {
                Providers = dictionary,
                Executions = executions
            };
        }

        /// <summary>
        /// Builds the node's view: every provider and execution hosted on nodeId maps to 0. Nodes
        /// never receive -2 entries.
        /// </summary>
        public SyncStateDto GetNodeState(T nodeId)
        {
            Dictionary<Guid, int> dictionary = this.nodeProviders.Where<KeyValuePair<Guid, T>>(
                (Func<KeyValuePair<Guid, T>, bool>)(p => EqualityComparer<T>.Default.Equals(p.Value, nodeId)))
                .Select<KeyValuePair<Guid, T>, KeyValuePair<Guid, int>>((Func<KeyValuePair<Guid, T>, KeyValuePair<Guid, int>>)(p => new KeyValuePair<Guid, int>(p.Key, 0)))
                .ToDictionary<KeyValuePair<Guid, int>, Guid, int>((Func<KeyValuePair<Guid, int>, Guid>)(p => p.Key), (Func<KeyValuePair<Guid, int>, int>)(p => p.Value));
            Dictionary<Guid, int> dictionary1 = this.nodeExecutions
                .Where<KeyValuePair<Guid, ExecutionState<T>>>((Func<KeyValuePair<Guid, ExecutionState<T>>, bool>)(p => EqualityComparer<T>.Default.Equals(p.Value.NodeId, nodeId)))
                .Select<KeyValuePair<Guid, ExecutionState<T>>, KeyValuePair<Guid, int>>((Func<KeyValuePair<Guid, ExecutionState<T>>, KeyValuePair<Guid, int>>)(p => new KeyValuePair<Guid, int>(p.Key, 0)))
                .ToDictionary<KeyValuePair<Guid, int>, Guid, int>((Func<KeyValuePair<Guid, int>, Guid>)(p => p.Key), (Func<KeyValuePair<Guid, int>, int>)(p => p.Value));
            return new SyncStateDto()
            {
                Providers = dictionary,
                Executions = dictionary1
            };
        }

        /// <summary>
        /// Removes every provider and execution owned by clientId that the client's report no
        /// longer lists, and returns the distinct nodes that hosted them. Example: a client owns P1
        /// and E1, both on node A, and reports only P1, so E1 is removed and the result is [A].
        /// state.Providers and state.Executions must be non-null.
        /// </summary>
        public T[] SyncClientState(string clientId, SyncStateDto state)
        {
            HashSet<T> source = new HashSet<T>();
            foreach (Guid key in 
                     this.clientProviders
                .Where<KeyValuePair<Guid, string>>((Func<KeyValuePair<Guid, string>, bool>)(p => p.Value == clientId))
                .Select<KeyValuePair<Guid, string>, Guid>((Func<KeyValuePair<Guid, string>, Guid>)(p => p.Key))
                .ToArray<Guid>())
            {
                // Only the presence of the key matters; the reported int values are ignored.
                if (!state.Providers.ContainsKey(key))
                {
                    string str;
                    this.clientProviders.TryRemove(key, out str);
                    T obj;
                    // The node is returned only if a node-side entry was actually removed.
                    if (this.nodeProviders.TryRemove(key, out obj))
                        source.Add(obj);
                }
            }
            foreach (Guid key in
                     this.clientExecutions
                         .Where<KeyValuePair<Guid, string>>((Func<KeyValuePair<Guid, string>, bool>)(p => p.Value == clientId))
                         .Select<KeyValuePair<Guid, string>, Guid>((Func<KeyValuePair<Guid, string>, Guid>)(p => p.Key))
                         .ToArray<Guid>())
            {
                if (!state.Executions.ContainsKey(key))
                {
                    string str;
                    this.clientExecutions.TryRemove(key, out str);
                    ExecutionState<T> executionState;
                    // The execution's provider stays registered whatever its DisposeProvider flag
                    // is; only the hosting node is collected.
                    if (this.nodeExecutions.TryRemove(key, out executionState))
                        source.Add(executionState.NodeId);
                }
            }
            return source.ToArray<T>();
        }

        /// <summary>
        /// Mirrors SyncClientState from the node side: it drops the node's providers and executions
        /// that are missing from its report and returns the distinct client ids that owned them.
        /// </summary>
        public string[] SyncNodeState(T nodeId, SyncStateDto state)
        {
            HashSet<string> source = new HashSet<string>();
            foreach (Guid key in 
                     this.nodeProviders.Where<KeyValuePair<Guid, T>>((Func<KeyValuePair<Guid, T>, bool>)(p => EqualityComparer<T>.Default.Equals(p.Value, nodeId)))
                         .Select<KeyValuePair<Guid, T>, Guid>((Func<KeyValuePair<Guid,T>, Guid>)(p => p.Key)).ToArray<Guid>())
            {
                if (!state.Providers.ContainsKey(key))
                {
                    T obj;
                    this.nodeProviders.TryRemove(key, out obj);
                    string str;
                    if (this.clientProviders.TryRemove(key, out str))
                    {
                        // When the node reports an empty state, the owning client is remembered,
                        // so its next GetClientState shows this provider with -2.
                        if (state.IsEmptyState)
                            this.clientDisconnectedProviders[key] = str;
                        source.Add(str);
                    }
                }
            }
            foreach (Guid key in 
                     this.nodeExecutions.Where<KeyValuePair<Guid, ExecutionState<T>>>((Func<KeyValuePair<Guid, ExecutionState<T>>, bool>)(p => EqualityComparer<T>.Default.Equals(p.Value.NodeId, nodeId)))
                         .Select<KeyValuePair<Guid, ExecutionState<T>>, Guid>((Func<KeyValuePair<Guid, ExecutionState<T>>, Guid>)(p => p.Key)).ToArray<Guid>())
            {
                if (!state.Executions.ContainsKey(key))
                {
                    ExecutionState<T> executionState;
                    this.nodeExecutions.TryRemove(key, out executionState);
                    string str;
                    if (this.clientExecutions.TryRemove(key, out str))
                    {
                        // Does the same for executions, which feed the -2 entries in
                        // GetClientState.Executions.
                        if (state.IsEmptyState)
                            this.clientDisconnectedExecutions[key] = str;
                        source.Add(str);
                    }
                }
            }
            return source.ToArray<string>();
        }

        public void SetNodeLastActivity(T nodeId)
        {
            this.activityNodes[nodeId] = DateTime.Now;
        }

        /// <summary>
        /// Returns DateTime.MinValue for a node never passed to SetNodeLastActivity, so any
        /// elapsed-time check treats it as long inactive.
        /// </summary>
        public DateTime GetNodeLastActivity(T nodeId)
        {
            DateTime dateTime;
            if (!this.activityNodes.TryGetValue(nodeId, out dateTime))
                return DateTime.MinValue;
            return dateTime;
        }

        /// <summary>
        /// Returns null both for an unknown node and for an accepted node, because TryGetValue
        /// leaves the default on a miss.
        /// </summary>
        public DateTime? GetNodeSuspendDate(T nodeId)
        {
            DateTime? date;
            this.suspendedNodes.TryGetValue(nodeId, out date);
            return date;
        }

        /// <summary>
        /// Restarts the execution's acceptance wait and suspends its node unless the node is
        /// already suspended. It locks the ExecutionState object, the same lock that
        /// AcceptExecutionNode and GetNotAcceptedExecutions use around StartDate.
        /// </summary>
        public void SetNotAcceptedExecutionNode(Guid executionId)
        {
            ExecutionState<T> executionState;
            if (!this.nodeExecutions.TryGetValue(executionId, out executionState))
                return;
            lock (executionState)
                executionState.StartDate = new DateTime?(DateTime.Now);
            // The indexer read needs the node to have a suspendedNodes entry, which
            // RegisterExecution always creates; without one it throws KeyNotFoundException.
            if (this.suspendedNodes[executionState.NodeId].HasValue)
                return;
            this.suspendedNodes[executionState.NodeId] = new DateTime?(DateTime.Now);
        }

        /// <summary>
        /// Clears StartDate so GetNotAcceptedExecutions skips this execution. It also marks the
        /// whole node as accepted, even when other executions on that node are still pending.
        /// </summary>
        public void AcceptExecutionNode(Guid executionId)
        {
            ExecutionState<T> executionState;
            if (!this.nodeExecutions.TryGetValue(executionId, out executionState))
                return;
            lock (executionState)
                executionState.StartDate = new DateTime?();
            this.suspendedNodes[executionState.NodeId] = new DateTime?();
        }

        /// <summary>
        /// Suspends the node now unless it already has a suspension date, so the earliest date is
        /// kept.
        /// </summary>
        public void SetNotAcceptedNode(T nodeId)
        {
            DateTime? date;
            if (this.suspendedNodes.TryGetValue(nodeId, out date) && date.HasValue)
                return;
            this.suspendedNodes[nodeId] = new DateTime?(DateTime.Now);
        }

        /// <summary>
        /// Sets the node to accepted, adding an entry if the node had none.
        /// </summary>
        public void AcceptNode(T nodeId)
        {
            this.suspendedNodes[nodeId] = new DateTime?();
        }

        /// <summary>
        /// Returns executions whose StartDate is set and is at least interval seconds old. Example:
        /// with interval 30 and StartDate 10:00:00, the execution is included at 10:00:30, and
        /// skipped once AcceptExecutionNode has cleared StartDate. The returned objects are the
        /// live stored instances.
        /// </summary>
        public ExecutionState<T>[] GetNotAcceptedExecutions(int interval)
        {
            DateTime now = DateTime.Now;
            List<ExecutionState<T>> executionStateList = new List<ExecutionState<T>>();
            foreach (KeyValuePair<Guid, ExecutionState<T>> keyValuePair in (IEnumerable<KeyValuePair<Guid, ExecutionState<T>>>)this.nodeExecutions)
            {
                lock (keyValuePair.Value)
                {
                    if (keyValuePair.Value.StartDate.HasValue && (now - keyValuePair.Value.StartDate.Value).TotalSeconds >= (double)interval)
                        executionStateList.Add(keyValuePair.Value);
                }
            }
            return executionStateList.ToArray();
        }

        /// <summary>
        /// Copies each concurrent map into a new Dictionary for StateData. The ExecutionState
        /// objects are class instances, so the snapshot and the live state share them rather than
        /// holding copies.
        /// </summary>
        public StateData GetStateData()
        {
            return new StateData()
            {
                clientProviders = new Dictionary<Guid, string>((IDictionary<Guid, string>)this.clientProviders),
                clientExecutions = new Dictionary<Guid, string>((IDictionary<Guid, string>)this.clientExecutions),
                nodeProviders = new Dictionary<Guid, T>((IDictionary<Guid, T>)this.nodeProviders),
                nodeExecutions = new Dictionary<Guid, ExecutionState<T>>((IDictionary<Guid, ExecutionState<T>>)this.nodeExecutions),
                disconnectedNodes = new Dictionary<T, DateTime>((IDictionary<T, DateTime>)this.disconnectedNodes),
                disconnectedClients = new Dictionary<string, DateTime>((IDictionary<string, DateTime>)this.disconnectedClients),
                activityNodes = new Dictionary<T, DateTime>((IDictionary<T, DateTime>)this.activityNodes),
                suspendedNodes = new Dictionary<T, DateTime?>((IDictionary<T, DateTime?>)this.suspendedNodes),
                clientDisconnectedProviders = new Dictionary<Guid, string>((IDictionary<Guid, string>)this.clientDisconnectedProviders),
                clientDisconnectedExecutions = new Dictionary<Guid, string>((IDictionary<Guid, string>)this.clientDisconnectedExecutions)
            };
        }

        /// <summary>
        /// Stores per-execution data; the outer class instantiates T1 with the node type T. A
        /// non-null StartDate means the execution is waiting for acceptance.
        /// </summary>
        public class ExecutionState<T1>
        {
            public Guid Id;
            public Guid ProviderId;
            public T1 NodeId;
            public bool DisposeProvider;
            public DateTime? StartDate;
        }

        /// <summary>
        /// Provides a plain-field snapshot produced by GetStateData and consumed by the
        /// constructor; each field corresponds to the map of the same name.
        /// </summary>
        public class StateData
        {
            public Dictionary<Guid, string> clientProviders;
            public Dictionary<Guid, string> clientExecutions;
            public Dictionary<Guid, T> nodeProviders;
            public Dictionary<Guid, ExecutionState<T>> nodeExecutions;
            public Dictionary<T, DateTime> disconnectedNodes;
            public Dictionary<string, DateTime> disconnectedClients;
            public Dictionary<T, DateTime> activityNodes;
            public Dictionary<T, DateTime?> suspendedNodes;
            public Dictionary<Guid, string> clientDisconnectedProviders;
            public Dictionary<Guid, string> clientDisconnectedExecutions;
        }
    }
}
