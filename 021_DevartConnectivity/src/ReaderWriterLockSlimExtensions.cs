/*
 * Extension methods that enter a read or write lock on a ReaderWriterLockSlim and return a handle
 * whose Dispose exits it, so a using block holds the lock for its body.
 */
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
        /// The lock is entered in the constructor. Dispose must run exactly once on the entering
        /// thread, because ReaderWriterLockSlim throws when a thread exits a lock it does not hold.
        /// </summary>
        struct WriteDisposer : IDisposable
        {
            private ReaderWriterLockSlim lockSlim;
            public WriteDisposer(ReaderWriterLockSlim lockSlim)
            {
                this.lockSlim = lockSlim;
                this.lockSlim.EnterWriteLock();
            }

            public void Dispose()
            {
                this.lockSlim.ExitWriteLock();
            }
        }

        struct ReadDisposer : IDisposable
        {
            private ReaderWriterLockSlim lockSlim;
            public ReadDisposer(ReaderWriterLockSlim lockSlim)
            {
                this.lockSlim = lockSlim;
                this.lockSlim.EnterReadLock();
            }

            public void Dispose()
            {
                this.lockSlim.ExitReadLock();
            }
        }
    }
}
