/*
 * Holds one past use of a quick action button as a bindable record: each setter stores its value
 * and then raises a change notification named by a string literal, which must match the property
 * name for a binding on that property to refresh.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A past use of a quick action button.
    /// </summary>
    public class QuickActionHistoryButton : Model
    {
        #region Fields

        private int srNo;
        private DateTime dt;
        private string title;
        /// <summary>
        /// Neither display string is derived from Dt in this class, so setting Dt leaves both as
        /// they were until the caller sets them as well.
        /// </summary>
        private string lastTimeDisplay;
        private string sinceTimeDisplay;

        #endregion

        #region Properties

        public int SrNo
        {
            get
            {
                return this.srNo;
            }
            set
            {
                // There is no equality check, so writing the same value again still raises a
                // notification.
                this.srNo = value;
                this.RaisePropertyChanged("SrNo");
            }
        }

        public DateTime Dt
        {
            get
            {
                return this.dt;
            }
            set
            {
                this.dt = value;
                this.RaisePropertyChanged("Dt");
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        public string LastTimeDisplay
        {
            get
            {
                return this.lastTimeDisplay;
            }
            set
            {
                this.lastTimeDisplay = value;
                this.RaisePropertyChanged("LastTimeDisplay");
            }
        }

        public string SinceTimeDisplay
        {
            get
            {
                return this.sinceTimeDisplay;
            }
            set
            {
                this.sinceTimeDisplay = value;
                this.RaisePropertyChanged("SinceTimeDisplay");
            }
        }

        #endregion
    }
}
