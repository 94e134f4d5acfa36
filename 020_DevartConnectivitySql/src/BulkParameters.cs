/*
 * Exposes the rows of a result set as a reusable parameter set. It creates one parameter per field
 * up front, and each Next call overwrites their values with the following row.
 */
using System.Data;

namespace Devart.Connectivity.Sql
{
    public sealed class BulkParameters : Parameters, IBulkParameters
    {
        IResultSet resultSet;

        public BulkParameters(IResultSet resultSet)
        {
            this.resultSet = resultSet;

            foreach (FieldInfo attribute in resultSet.FieldsInfo)
                Add(attribute.Alias ?? attribute.Name, attribute.DbType, null);
        }

        #region IBulkParameters Members

        public bool Next()
        {
            // Returns false once the rows run out, and leaves the last row's values in place.
            if (resultSet.Read())
            {
				for (int i = 0; i < resultSet.FieldCount; i++)
					this[resultSet.GetName(i)].Value = resultSet.IsDBNull(i) ? null : resultSet.GetValue(i);

                return true;
            }
            return false;
        }

        #endregion
    }
}
