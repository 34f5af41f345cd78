/*
 * Implements IAsyncResult for work finished by calling one of the Complete overloads, which store
 * an optional result or exception. Each Complete overload marks the operation done and signals the
 * wait handle. It then starts the callback through the delegate's BeginInvoke, so the callback
 * does not run on the completing thread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace BottleClient
{
	internal class BottleAsyncResult : IAsyncResult, IDisposable
	{
		readonly AsyncCallback callback;
		readonly object state;
		object result;
		readonly ManualResetEvent waitHandle;
		volatile bool completed = false;
		Exception exception = null;

		public BottleAsyncResult(AsyncCallback callback, object state)
		{
			this.callback = callback;
			this.state = state;
			this.waitHandle = new ManualResetEvent(false);
		}

		public object AsyncState
		{
			get { return state; }
		}

		public WaitHandle AsyncWaitHandle
		{
			get { return waitHandle; }
		}

		public bool CompletedSynchronously
		{
			// Completion always happens through a later Complete call, never inside the begin
			// call.
			get { return false; }
		}

		public bool IsCompleted
		{
			get { return completed; }
		}

        public Exception AsyncException
        {
            get { return exception; }
        }

        public object Result
        {
            get { return result; } 
        }

		/// <summary>
		/// The flag is set before the handle is signalled, so a woken waiter already sees
		/// IsCompleted as true.
		/// </summary>
		public void Complete()
		{
			this.completed = true;
			waitHandle.Set();

			if (callback != null)
			{
				callback.BeginInvoke(this, null, null);
			}
		}

        /// <summary>
        /// Stores the result before marking completion, so a waiter that wakes up can read it.
        /// </summary>
        public void Complete(object res)
        {
            this.result = res;
            this.completed = true;
            waitHandle.Set();

            if (callback != null)
            {
                callback.BeginInvoke(this, null, null);
            }
        }

        /// <summary>
        /// The exception is kept in AsyncException for the caller to inspect; it is not rethrown
        /// here.
        /// </summary>
        public void Complete(Exception ex)
        {
            this.exception = ex;
            this.completed = true;
            waitHandle.Set();

            if (callback != null)
            {
                callback.BeginInvoke(this, null, null);
            }
        }


		/// <summary>
		/// Closes the wait handle, so any waiting on it must finish before this call.
		/// </summary>
		public void Dispose()
		{
			waitHandle.Close();
		}
	}
}
