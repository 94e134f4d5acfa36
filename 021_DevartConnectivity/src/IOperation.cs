/*
 * Declares a disposable operation that runs with ordinary or bulk parameters and returns a result
 * set.
 */
using System;

namespace Devart.Connectivity
{
  public interface IOperation : IDisposable
  {
    IResultSet Execute(IParameters parameters = null);
    IResultSet BulkExecute(IBulkParameters parameters = null);
  }
}
