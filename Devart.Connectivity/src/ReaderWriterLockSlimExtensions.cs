/*
 * Wraps entering and exiting a ReaderWriterLockSlim in a disposable, so a using block holds the
 * read or write lock for exactly its scope.
 */
using Devart.Connectivity;
using System;
using System.Threading;

namespace Devart.Connectivity
{
	internal static class ReaderWriterLockSlimExtensions
	{
		internal static IDisposable DisposableWrite(this ReaderWriterLockSlim rw)
		{
			return new WriteDisposer(rw);
		}
		internal static IDisposable DisposableRead(this ReaderWriterLockSlim rw)
		{
			return new ReadDisposer(rw);
		}
		/// <summary>
		/// The lock is entered in the constructor and released by Dispose, so each instance must be
		/// disposed once, on the thread that created it.
		/// </summary>
		private struct WriteDisposer : IDisposable
		{
			ReaderWriterLockSlim lockSlim;
			public WriteDisposer(ReaderWriterLockSlim lockSlim)
			{
				this.lockSlim = lockSlim;
				lockSlim.EnterWriteLock();
			}
			public void Dispose()
			{
				lockSlim.ExitWriteLock();
			}
		}
		private struct ReadDisposer : IDisposable
		{
			ReaderWriterLockSlim lockSlim;
			public ReadDisposer(ReaderWriterLockSlim lockSlim)
			{
				this.lockSlim = lockSlim;
				lockSlim.EnterReadLock();
			}
			public void Dispose()
			{
				lockSlim.ExitReadLock();
			}
		}
	}

}
