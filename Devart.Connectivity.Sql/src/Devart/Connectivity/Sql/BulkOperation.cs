/*
 * Chains two operations into a bulk copy, with both a synchronous and an asynchronous form. The
 * rows from the select operation are fed to the bulk execution of the insert operation. The bulk
 * operation owns both operations and disposes them together.
 */
namespace Devart.Connectivity.Sql
{
    public sealed class BulkOperation : OperationBase
    {
        private IOperation selectOperation;
        private IOperation insertOperation;

        public BulkOperation(IOperation selectOperation, IOperation insertOperation)
        {
            this.selectOperation = selectOperation;
            this.insertOperation = insertOperation;
        }

        public override IResultSet Execute(IParameters parameters = null)
        {
            // The source result set is disposed once the bulk insert returns or throws, so the
            // insert has to consume its rows inside BulkExecute.
            using (IResultSet resultSet = selectOperation.Execute(parameters))
                return insertOperation.BulkExecute(new BulkParameters(resultSet));
        }

        public override async System.Threading.Tasks.Task<IResultSet> ExecuteAsync(IParameters parameters = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            using (IResultSet resultSet = await selectOperation.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false))
                return await insertOperation.BulkExecuteAsync(new BulkParameters(resultSet), cancellationToken).ConfigureAwait(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Checking only selectOperation guards against repeated disposal, because both fields
            // are cleared together on the first call.
            if (disposing && selectOperation != null)
            {
                selectOperation.Dispose();
                insertOperation.Dispose();
                selectOperation = null;
                insertOperation = null;
            }
        }
    }
}
