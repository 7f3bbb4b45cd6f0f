using System;
using System.Diagnostics;

namespace telviRo.Framework
{
    /// <summary>
    /// Times a block of work. Wrap the block in a using statement; when the tracer is disposed it
    /// writes the block's name and its duration to the trace listeners.
    /// </summary>
    public class Tracer : IDisposable
    {
        #region Data members
        private readonly string name;
        private readonly Stopwatch stopwatch;
        private bool disposed;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts timing the block with the given name.
        /// </summary>
        /// <param name="name">Name written with the duration, e.g. "LookupGateway-GetLookupFor".</param>
        public Tracer(string name)
        {
            this.name = name;
            this.stopwatch = Stopwatch.StartNew();
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Stops the timing and writes "name: n ms" once.
        /// </summary>
        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }
            this.disposed = true;
            this.stopwatch.Stop();
            Trace.WriteLine(string.Format("{0}: {1} ms", this.name, this.stopwatch.ElapsedMilliseconds));
        }
        #endregion
    }
}
