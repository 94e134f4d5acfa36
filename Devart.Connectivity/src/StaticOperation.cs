/*
 * Returns the same result set it was built with on every Execute or ExecuteAsync call, ignoring
 * the parameters and the cancellation token. Disposing the operation disposes that result set,
 * which also tolerates a null set.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity
{
    public class StaticOperation : OperationBase
    {
        private readonly IResultSet resultSet;

        public StaticOperation(IResultSet resultSet)
        {
            this.resultSet = resultSet;
        }

        public override IResultSet Execute(IParameters parameters = null)
        {
            return resultSet;
        }

        public override Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult(resultSet);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                resultSet?.Dispose();
        }
    }
}
