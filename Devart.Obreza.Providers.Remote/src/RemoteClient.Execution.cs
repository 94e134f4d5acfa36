namespace Devart.Obreza.Providers.Remote
{
  using System;
  using Devart.Obreza.Providers.Remote.Dto;

  public partial class RemoteClient
  {
    // The server cancels the action's token; the provider's error then comes back as the execution's result.
    private void CancelProviderAction(Guid executionId)
    {
      this.Send(new ProviderActionCancelDto { ExecutionId = executionId });
    }

    // A result reader or stream closed before its last part: the server may drop the rest.
    private void DisposeReader(Guid executionId)
    {
      this.DisposeExecutionResult(executionId);
    }

    private void DisposeStream(Guid executionId)
    {
      this.DisposeExecutionResult(executionId);
    }

    // Keeps a quiet link alive: the server answers a ping (PingAcceptedDto), which counts as activity too.
    private void Ping(object state)
    {
      if (Environment.TickCount - this.lastActivity < this.pingInterval)
        return;

      try
      {
        this.Send(new PingDto());
      }
      catch
      {
      }
    }
  }
}
