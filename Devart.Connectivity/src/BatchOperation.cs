/*
 * Runs a fixed array of operations one after another, passing each the same parameters, and keeps
 * none of the result sets they return. It always reports a statistics result built from zero. The
 * batch owns its operations, so disposing it disposes each of them and then drops the array.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity
{
    public sealed class BatchOperation : OperationBase
    {
        private readonly bool serial;

        public BatchOperation(bool serial, params IOperation[] operations)
        {
            // An empty batch is rejected at construction, so Execute always runs at least one
            // operation.
            if (operations.Length == 0)
                throw new ArgumentException("operations");

            this.serial = serial;
            this.Operations = operations;
        }

        public async override Task<IResultSet> ExecuteAsync(IParameters parameters = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            foreach (var op in Operations)
            {
                // Cancellation is checked before each operation starts. A request that arrives
                // during a run takes effect at the next step, unless the running operation honours
                // the token itself.
                cancellationToken.ThrowIfCancellationRequested();
                await op.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false);
            }
            return new StatisticsResultSet(0);
        }

        public IOperation[] Operations { get; private set; }

        public override IResultSet Execute(IParameters parameters = null)
        {
            foreach (var op in Operations)
            {
                op.Execute(parameters);
            }

            return new StatisticsResultSet(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.Operations != null)
                {
                    for (int i = 0; i < this.Operations.Length; i++)
                        this.Operations[i].Dispose();
                    // Setting the array to null makes a second Dispose(true) skip the loop, so the
                    // operations are not disposed twice.
                    this.Operations = null;
                }
            }
        }
    }
}
