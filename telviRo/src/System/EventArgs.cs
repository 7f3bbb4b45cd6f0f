namespace System
{
    /// <summary>
    /// Defines the <see cref="EventArgs{T}" />
    /// </summary>
    /// <typeparam name="T">The type of data passed to the event.</typeparam>
    public class EventArgs<T> : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Data
        /// </summary>
        public T Data { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgs{T}"/> class.
        /// </summary>
        /// <param name="data">The data<see cref="T"/></param>
        public EventArgs(T data)
        {
            // Data is set only here, so it stays fixed after the event args are created.
            Data = data;
        }

        #endregion
    }
}
