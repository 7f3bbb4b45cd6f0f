/*
 * Backs a physician form: the constructor gives the view fresh lookup, table and control
 * collections, and the properties hold save and cancel commands and a flag that enables an
 * other-physician entry. Only the flag raises a change notification.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class PhysicianViewModel : ViewModel<IPhysicianView>
    {
        #region Private Variable
        
        private bool isOtherPhysicianEnable;
        private ICommand saveCommand;
        private ICommand cancelCommand;
        
        #endregion

        #region Properties...
        public LookupDynamicList Lookups { get; private set; }
        public TableDynamicList Tables { get; private set; }
        public ControlDynamicList Controls { get; private set; }


        /// <summary>
        /// The collections are created once and have private setters, so bound controls keep the
        /// same instances.
        /// </summary>
        public PhysicianViewModel(IPhysicianView view)
            : base(view)
        {
            Lookups = new LookupDynamicList();
            Tables = new TableDynamicList();
            this.Controls = new ControlDynamicList();

        }

        /// <summary>
        /// Stored without notification; assign it before the view binds for the command to take
        /// effect.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return this.saveCommand;
            }
            set
            {
                this.saveCommand = value;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return this.cancelCommand;
            }
            set
            {
                this.cancelCommand = value;
            }
        }

        /// <summary>
        /// Notifies on every assignment, including when the value does not change.
        /// </summary>
        public bool IsOtherPhysicianEnable
        {
            get
            {
                return this.isOtherPhysicianEnable;
            }
            set
            {
                this.isOtherPhysicianEnable = value;
                this.RaisePropertyChanged("IsOtherPhysicianEnable");
            }
        }
        #endregion
    }
}
