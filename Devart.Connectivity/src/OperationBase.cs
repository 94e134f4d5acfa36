/*
 * Base for operations that can run once, or once per parameter row, and that put off their own
 * disposal while handed-out result sets are still open. Dispose only records the request.
 * Dispose(true) then runs once: immediately if nothing is watched, or when the last result set
 * registered through WatchResultSet raises its Disposed event.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity
{
    public abstract class OperationBase : IOperation
    {
        bool disposed;
        bool disposeRequested;

        private int activeResultSets;

        public abstract IResultSet Execute(IParameters parameters = null);

        public abstract Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken));

        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// Advances the row cursor and runs Execute for each row. Each row's result set is disposed
        /// right after its RecordsAffected is added. With no rows the total is 0.
        /// </summary>
        public virtual IResultSet BulkExecute(IBulkParameters parameters)
        {
            int totalAffected = 0;

            while (parameters.Next())
            {
                using (var resultSet = Execute(parameters))
                {
                    totalAffected += resultSet.RecordsAffected;
                }
            }

            return new StatisticsResultSet(totalAffected);
        }

        public virtual async Task<IResultSet> BulkExecuteAsync(IBulkParameters parameters, CancellationToken cancellationToken = default(CancellationToken))
        {
            int recordsAffected = 0;

            while (await parameters.NextAsync(cancellationToken).ConfigureAwait(false))
            {
                using (var executeResult = await ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false))
                {
                    recordsAffected += executeResult.RecordsAffected;
                }
            }

            return new StatisticsResultSet(recordsAffected);
        }

        public void Dispose()
        {
            disposeRequested = true;

            if (activeResultSets <= 0)
            {
                // The disposed flag stops a second Dispose(true), whether Dispose is called again
                // directly or reached through resultSet_Disposed.
                if (!disposed)
                {
                    disposed = true;
                    Dispose(true);
                }
            }
        }

        /// <summary>
        /// Derived classes pass a result set through here before returning it. Example: with two
        /// watched sets, a Dispose call leaves the operation alive; disposing the first set drops
        /// the count to 1, and disposing the second drops it to 0 and runs Dispose(true).
        /// </summary>
        protected IResultSet WatchResultSet(IResultSet resultSet)
        {
            activeResultSets++;
            resultSet.Disposed += resultSet_Disposed;
            return resultSet;
        }

        private void resultSet_Disposed(object sender, System.EventArgs e)
        {
            activeResultSets--;
            if (activeResultSets <= 0 && disposeRequested)
            {
                Dispose();
            }
        }
    }
}
