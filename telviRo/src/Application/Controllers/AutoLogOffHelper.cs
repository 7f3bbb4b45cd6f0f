namespace telviRo.Application.Controllers
{
    using System;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Marks the application idle once nobody has used the keyboard, mouse or touch screen for
    /// LogOffTime minutes. ApplicationController looks at FenveVoContext.Current.IsApplicationIdle
    /// and asks for the login again; any input clears the mark and starts the wait again.
    /// </summary>
    internal static class AutoLogOffHelper
    {
        #region Variables

        /// <summary>
        /// Timer of the wait for input.
        /// </summary>
        private static DispatcherTimer logOffTimer;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the minutes without input after which the application is idle.
        /// </summary>
        public static int LogOffTime { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the wait again with the current LogOffTime; the first call starts watching the
        /// input of the application.
        /// </summary>
        public static void ResetLogOffTimerForNewInterval()
        {
            if (logOffTimer == null)
            {
                logOffTimer = new DispatcherTimer();
                logOffTimer.Tick += OnLogOffTimerTick;
                InputManager.Current.PreProcessInput += OnPreProcessInput;
            }

            RestartTimer();
        }

        /// <summary>
        /// Any keyboard, mouse or touch input ends the idle state and starts the wait again.
        /// </summary>
        private static void OnPreProcessInput(object sender, PreProcessInputEventArgs e)
        {
            var input = e.StagingItem.Input;
            if (input is KeyboardEventArgs || input is MouseButtonEventArgs || input is MouseWheelEventArgs || input is TouchEventArgs)
            {
                RestartTimer();
            }
        }

        /// <summary>
        /// The wait is over: the application is idle until the next input.
        /// </summary>
        private static void OnLogOffTimerTick(object sender, EventArgs e)
        {
            logOffTimer.Stop();
            FenveVoContext.Current.IsApplicationIdle = true;
        }

        /// <summary>
        /// Clears the idle state and waits LogOffTime minutes for the next input.
        /// </summary>
        private static void RestartTimer()
        {
            FenveVoContext.Current.IsApplicationIdle = false;
            logOffTimer.Stop();
            if (LogOffTime > 0)
            {
                logOffTimer.Interval = TimeSpan.FromMinutes(LogOffTime);
                logOffTimer.Start();
            }
        }

        #endregion
    }
}
