using System;
using System.Threading;

namespace telviRo.Framework
{
    /// <summary>
    /// Times the automatic log-off of the signed-in user: LogOffTime minutes after the timer was
    /// last reset, LogOffTimeElapsed is raised.
    /// </summary>
    public static class AutoLogOffHelper
    {
        #region Data members
        private static readonly object timerLock = new object();
        private static Timer logOffTimer;
        #endregion

        #region Events
        /// <summary>
        /// Raised, on a thread-pool thread, when LogOffTime minutes have passed since the last reset.
        /// </summary>
        public static event EventHandler LogOffTimeElapsed;
        #endregion

        #region Properties
        /// <summary>
        /// Minutes after which the user is logged off (at most 35790, the longest interval a timer
        /// takes); 0 turns the log-off off.
        /// </summary>
        public static int LogOffTime { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the timer again with the current LogOffTime.
        /// </summary>
        public static void ResetLogOffTimerForNewInterval()
        {
            lock (timerLock)
            {
                if (logOffTimer != null)
                {
                    logOffTimer.Dispose();
                    logOffTimer = null;
                }

                if (LogOffTime > 0)
                {
                    logOffTimer = new Timer(OnLogOffTime, null, TimeSpan.FromMinutes(LogOffTime), Timeout.InfiniteTimeSpan);
                }
            }
        }

        private static void OnLogOffTime(object state)
        {
            var handler = LogOffTimeElapsed;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }
        #endregion
    }
}
