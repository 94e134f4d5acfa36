using System;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents the provider operation.
    /// </summary>
    public interface IOperation : IDisposable
    {
        /// <summary>
        /// Executes the operation.
        /// </summary>
        /// <param name="parameters">An <see cref="IParameters"/> object.</param>
        /// <returns>An <see cref="IResultSet"/> object.</returns>
        IResultSet Execute(IParameters parameters = null);
        /// <summary>
        /// Executes a batch of DML statements.
        /// </summary>
        /// <param name="parameters">An <see cref="IBulkParameters"/> object.</param>
        /// <returns>An <see cref="IResultSet"/> object.</returns>
        IResultSet BulkExecute(IBulkParameters parameters = null);

        /// <summary>
        /// The asynchronous version of the <see cref="Execute"/> method that can be canceled.
        /// </summary>
        /// <param name="parameters">An <see cref="IParameters"/> object.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A <see cref="Task{IResultSet}"/> object that represents the asynchronous operation.</returns>
        Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// The asynchronous version of the <see cref="BulkExecute"/> method that can be canceled.
        /// </summary>
        /// <param name="parameters">An <see cref="IBulkParameters"/> object.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A <see cref="Task{IResultSet}"/> object that represents the asynchronous operation.</returns>
        Task<IResultSet> BulkExecuteAsync(IBulkParameters parameters = null, CancellationToken cancellationToken = default);
    }
}
