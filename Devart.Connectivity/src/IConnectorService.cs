using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents a connector service.
    /// </summary>
    public interface IConnectorService : IDisposable
    {
        /// <summary>
        /// Executes log in to the data source.
        /// </summary>
        void Login();
        /// <summary>
        /// Executes log out from the data source.
        /// </summary>
        void Logout();
        /// <summary>
        /// Checks whether the service can execute operation on the server at the current moment.
        /// </summary>
        void Ping();
        /// <summary>
        /// Returns an <see cref="IServiceMetadata"/> object that represents metadata for this service.
        /// </summary>
        IServiceMetadata Metadata { get; }
        /// <summary>
        /// Creates the provider operation.
        /// </summary>
        /// <param name="name">A string that specifies the operation's name.</param>
        /// <param name="options">A dictionary of options to be passed to the new operation.</param>
        /// <returns>An <see cref="IOperation"/> object that represents a newly created operation.</returns>

        IOperation CreateOperation(string name, Dictionary<string, object> options = null);
        /// <summary>
        /// Indicates whether the service stores dates in UTC.
        /// </summary>
        bool UtcDates { get; }

        /// <summary>
        /// The asynchronous version of the <see cref="Login"/> method that can be canceled.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A <see cref="Task"/> object that represents the asynchronous operation.</returns>
        Task LoginAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// The asynchronous version of the <see cref="Logout"/> method that can be canceled.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A <see cref="Task"/> object that represents the asynchronous operation.</returns>
        Task LogoutAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// The asynchronous version of the <see cref="Ping"/> method that can be canceled.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A <see cref="Task"/> object that represents the asynchronous operation.</returns>
        Task PingAsync(CancellationToken cancellationToken = default);
    }
}
