/*
 * Backs an immunization form: the constructor gives the view fresh lookup, table and control
 * collections to bind to, and the properties hold the save and cancel commands and a flag that
 * enables an other-immunization entry. Only the flag raises a change notification.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class ImmunizationViewModel : ViewModel<IImmunizationView>
    {
        #region Private Variable
        
        private bool isOtherImmunizationEnable;
        private ICommand saveCommand;
        private ICommand cancelCommand;
        
        #endregion

        #region Properties...
        public LookupDynamicList Lookups { get; private set; }
        public TableDynamicList Tables { get; private set; }
        public ControlDynamicList Controls { get; private set; }


        /// <summary>
        /// The three collections are created once here and have private setters, so bindings keep
        /// the same instances for the view-model's lifetime.
        /// </summary>
        public ImmunizationViewModel(IImmunizationView view)
            : base(view)
        {
            Lookups = new LookupDynamicList();
            Tables = new TableDynamicList();
            this.Controls = new ControlDynamicList();

        }

        /// <summary>
        /// Plain storage with no notification; whoever assigns it should do so before the view
        /// binds.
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

        public bool IsOtherImmunizationEnable
        {
            get
            {
                return this.isOtherImmunizationEnable;
            }
            set
            {
                this.isOtherImmunizationEnable = value;
                this.RaisePropertyChanged("IsOtherImmunizationEnable");
            }
        }
        #endregion
    }
}
