using System.Collections.Generic;
using System.Threading.Tasks;

namespace Devart.Obreza
{
	/// <summary>
	/// An auto-reset event that is awaited: Set releases one waiter (or the next one to wait).
	/// </summary>
	public class AsyncAutoResetEvent
	{
		static readonly Task completed = Task.FromResult(true);
		readonly Queue<TaskCompletionSource<bool>> waiters = new Queue<TaskCompletionSource<bool>>();
		bool signaled;

		public Task WaitAsync()
		{
			lock (this.waiters)
			{
				if (this.signaled)
				{
					this.signaled = false;
					return completed;
				}

				var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
				this.waiters.Enqueue(tcs);
				return tcs.Task;
			}
		}

		public void Set()
		{
			TaskCompletionSource<bool> toRelease = null;
			lock (this.waiters)
			{
				if (this.waiters.Count > 0)
					toRelease = this.waiters.Dequeue();
				else
					this.signaled = true;
			}

			toRelease?.SetResult(true);
		}
	}
}
