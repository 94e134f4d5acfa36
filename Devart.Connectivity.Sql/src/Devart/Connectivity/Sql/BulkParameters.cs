/*
 * Exposes each result-set row as parameter values, one parameter per column, advanced by Next or
 * NextAsync.
 */
using System;
using System.Data;
using Devart.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity.Sql
{
  public sealed class BulkParameters: Parameters, IBulkParameters
  {
    private IResultSet resultSet;

    public BulkParameters(IResultSet resultSet)
    {
      this.resultSet = resultSet;
      // Each parameter is named by the column's alias, or its name when there is no alias, and
      // starts with a null value.
      foreach (FieldInfo fieldInfo in resultSet.FieldsInfo)
        this.Add(fieldInfo.Alias ?? fieldInfo.Name, fieldInfo.DbType, null);
    }

    public bool Next()
    {
      // When no row remains, false is returned and the parameters keep the last row's values.
      if (resultSet.Read())
      {
        for (int i = 0; i < resultSet.FieldCount; i++)
          this[resultSet.GetName(i)].Value = resultSet.IsDBNull(i) ? null : resultSet.GetValue(i);
        return true;
      }
      else
        return false;
    }

    public async Task<bool> NextAsync(CancellationToken cancellationToken = default)
    {
      // ConfigureAwait(false) lets the row copy run off the caller's synchronization context.
      if (await resultSet.ReadAsync(cancellationToken).ConfigureAwait(false))
      {
        for (int i = 0; i < resultSet.FieldCount; i ++)
          this[resultSet.GetName(i)].Value = resultSet.IsDBNull(i) ? null : resultSet.GetValue(i);
        return true;
      }
      else
        return false;
    }
  }
}
