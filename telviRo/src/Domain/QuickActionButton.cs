/*
 * Holds the state of one quick action button: its row and column, titles, procedure category,
 * action, comments and info text, time limits, a use count, the last time and two commands. Each
 * setter stores its value and then calls RaisePropertyChanged from Model with that property's
 * name. The class computes nothing itself. SinceTimeDisplay, ColorTimeLimit, RunningCondition and
 * ProcCount are only stored, so whatever keeps them current must assign them. ShowHistory and
 * ActionClicked run only what the assigned ICommand objects do.
 */
using System;
using System.Windows.Input;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A quick action button of the toolbox: the procedure it records, its place and its timer.
    /// </summary>
    public class QuickActionButton : Model
    {
        #region Fields

        /// <summary>
        /// Row and column are decimals with no range check. Two buttons can hold the same row and
        /// column, since this class does not compare them.
        /// </summary>
        private decimal buttonRow;
        private decimal buttonColumn;
        private string majorTitle;
        private string minorTitle;
        private string procedureCategory;
        private string procedureAction;
        private string procedureComments;
        private string procedureInfo;
        /// <summary>
        /// TimeLimit and MaxTime are independent numbers that both start at 0m. Nothing here
        /// requires TimeLimit to be below MaxTime.
        /// </summary>
        private decimal timeLimit;
        private decimal maxTime;
        private decimal buttonType;
        private decimal procCount;
        /// <summary>
        /// TimeLast is DateTime?, so a button with no last time holds null rather than
        /// DateTime.MinValue. Readers must check HasValue before reading .Value.
        /// </summary>
        private DateTime? timeLast;
        /// <summary>
        /// These display strings are not derived from TimeLast or TimeLimit. Setting TimeLast
        /// leaves SinceTimeDisplay as it was until SinceTimeDisplay is assigned as well.
        /// </summary>
        private string sinceTimeDisplay;
        private string colorTimeLimit;
        private string runningCondition;
        /// <summary>
        /// IsEnable starts false and is not tied to the commands here. The command objects stay
        /// assigned whatever IsEnable holds.
        /// </summary>
        private bool isEnable;
        /// <summary>
        /// Both commands are null until assigned. ShowHistory or ActionClicked must be set before
        /// anything calls Execute or CanExecute on them.
        /// </summary>
        private ICommand showHistory;
        private ICommand actionClicked;

        #endregion

        #region Properties

        public decimal ButtonRow
        {
            get
            {
                return this.buttonRow;
            }
            set
            {
                this.buttonRow = value;
                this.RaisePropertyChanged("ButtonRow");
            }
        }

        public decimal ButtonColumn
        {
            get
            {
                return this.buttonColumn;
            }
            set
            {
                this.buttonColumn = value;
                this.RaisePropertyChanged("ButtonColumn");
            }
        }

        public string MajorTitle
        {
            get
            {
                return this.majorTitle;
            }
            set
            {
                this.majorTitle = value;
                this.RaisePropertyChanged("MajorTitle");
            }
        }

        public string MinorTitle
        {
            get
            {
                return this.minorTitle;
            }
            set
            {
                this.minorTitle = value;
                this.RaisePropertyChanged("MinorTitle");
            }
        }

        public string ProcedureCategory
        {
            get
            {
                return this.procedureCategory;
            }
            set
            {
                this.procedureCategory = value;
                this.RaisePropertyChanged("ProcedureCategory");
            }
        }

        public string ProcedureAction
        {
            get
            {
                return this.procedureAction;
            }
            set
            {
                this.procedureAction = value;
                this.RaisePropertyChanged("ProcedureAction");
            }
        }

        public string ProcedureComments
        {
            get
            {
                return this.procedureComments;
            }
            set
            {
                this.procedureComments = value;
                this.RaisePropertyChanged("ProcedureComments");
            }
        }

        public string ProcedureInfo
        {
            get
            {
                return this.procedureInfo;
            }
            set
            {
                this.procedureInfo = value;
                this.RaisePropertyChanged("ProcedureInfo");
            }
        }

        public decimal TimeLimit
        {
            get
            {
                return this.timeLimit;
            }
            set
            {
                this.timeLimit = value;
                this.RaisePropertyChanged("TimeLimit");
            }
        }

        public decimal MaxTime
        {
            get
            {
                return this.maxTime;
            }
            set
            {
                this.maxTime = value;
                this.RaisePropertyChanged("MaxTime");
            }
        }

        public decimal ButtonType
        {
            get
            {
                return this.buttonType;
            }
            set
            {
                this.buttonType = value;
                this.RaisePropertyChanged("ButtonType");
            }
        }

        public decimal ProcCount
        {
            get
            {
                return this.procCount;
            }
            set
            {
                this.procCount = value;
                // This setter replaces the count rather than adding to it. Raising the count means
                // reading it, adding 1 and assigning the result, so 4m becomes 5m.
                this.RaisePropertyChanged("ProcCount");
            }
        }

        public DateTime? TimeLast
        {
            get
            {
                return this.timeLast;
            }
            set
            {
                this.timeLast = value;
                // The new time is stored before RaisePropertyChanged, so a handler that reads
                // TimeLast during that call sees the new value.
                this.RaisePropertyChanged("TimeLast");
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

        public string ColorTimeLimit
        {
            get
            {
                return this.colorTimeLimit;
            }
            set
            {
                this.colorTimeLimit = value;
                this.RaisePropertyChanged("ColorTimeLimit");
            }
        }

        public string RunningCondition
        {
            get
            {
                return this.runningCondition;
            }
            set
            {
                this.runningCondition = value;
                this.RaisePropertyChanged("RunningCondition");
            }
        }

        public bool IsEnable
        {
            get
            {
                return this.isEnable;
            }
            set
            {
                this.isEnable = value;
                this.RaisePropertyChanged("IsEnable");
            }
        }

        public ICommand ShowHistory
        {
            get
            {
                return this.showHistory;
            }
            set
            {
                this.showHistory = value;
                this.RaisePropertyChanged("ShowHistory");
            }
        }

        public ICommand ActionClicked
        {
            get
            {
                return this.actionClicked;
            }
            set
            {
                this.actionClicked = value;
                // Assigning a new ICommand swaps the object, and this button no longer refers to
                // the previous one.
                this.RaisePropertyChanged("ActionClicked");
            }
        }

        #endregion
    }
}
