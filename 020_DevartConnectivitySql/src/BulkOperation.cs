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
            using (IResultSet resultSet = selectOperation.Execute(parameters))
                return insertOperation.BulkExecute(new BulkParameters(resultSet));
        }

        protected override void Dispose(bool disposing)
        {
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
