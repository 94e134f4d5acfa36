/*
 * Parameter set passed to BulkExecute, advanced by Next or its cancellable async form.
 */
using System.Threading;
using System.Threading.Tasks;
 
namespace Devart.Connectivity
{
  public interface IBulkParameters : IParameters
  {
    bool Next();
    Task<bool> NextAsync(CancellationToken cancellationToken = default);
  }
}
