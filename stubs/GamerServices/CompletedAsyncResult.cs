// Stand-in for the asynchronous results of XNA's gamer services (Microsoft.Xna.Framework.GamerServices):
// every Begin... call of the stand-in completes at once, synchronously.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// An IAsyncResult that is already complete and holds the result for the matching End... call
    /// </summary>
    internal class CompletedAsyncResult : IAsyncResult
    {
        #region Fields

        private readonly object _asyncState;
        private readonly object _result;

        #endregion

        /// <summary>
        /// Makes a completed result and hands it to the callback, if any
        /// </summary>
        public static IAsyncResult Complete(object result, AsyncCallback callback, object state)
        {
            CompletedAsyncResult asyncResult = new CompletedAsyncResult(result, state);
            if (callback != null)
                callback(asyncResult);
            return asyncResult;
        }

        private CompletedAsyncResult(object result, object state)
        {
            _result = result;
            _asyncState = state;
        }

        /// <summary>
        /// The result of the operation, read by the End... call
        /// </summary>
        public object Result
        {
            get { return _result; }
        }

        public object AsyncState
        {
            get { return _asyncState; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return new ManualResetEvent(true); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
