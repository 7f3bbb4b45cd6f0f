using System;
using System.Windows.Threading;

namespace telviRo.Framework {
	/// <summary>
	/// Provides means to execute action across threads.
	/// </summary>
	public static class ExecuteAction
    {
        /// <summary>
		/// Gets the current dispatcher.
		/// </summary>
		/// <value>The current dispatcher.</value>
        public static Dispatcher UIDispatcher { get; private set; }

        /// <summary>
		/// Initializes the dispatcher.
		/// </summary>
		/// <remarks>Needs to be called in context of UI thread</remarks>
        public static void Initialize()
        {
            // Captures the dispatcher of the calling thread. If called from a worker thread, it
            // would capture a dispatcher that never pumps messages.
            UIDispatcher = Dispatcher.CurrentDispatcher;
        }

		/// <summary>
		/// Executes an action on UI thread.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="isSynchronized">if set to <c>true</c> (the default) then the method will block until action is executed</param>
        public static void OnUIThread(Action action, bool isSynchronized = true)
        {
            // UIDispatcher stays null until Initialize runs, so calls before then throw
            // NullReferenceException. On the UI thread the action runs inline, whatever
            // isSynchronized says.
            if (UIDispatcher.CheckAccess())
            {
                action();
            }
            else if (isSynchronized)
            {
                // Blocks until the action finishes, and exceptions from the action reach this
                // caller.
                UIDispatcher.Invoke(action);
            }
            else
            {
                // Returns at once, and any exception surfaces on the UI thread instead.
                UIDispatcher.BeginInvoke(action);
            }
        }
    }
}
