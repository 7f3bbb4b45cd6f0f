/*
 * Backs a patient billing details form with save and cancel commands, a company name that notifies
 * bindings when set, and lookup and table collections created by the constructor for the view to
 * bind to.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class PatientBillingDetailsViewModel : ViewModel<IPatientBillingDetailsView>
    {
        #region Member Variables

        private ICommand saveCommand;
        private ICommand cancelCommand;
        private string companyName;

        #endregion

        #region Constructor

        public PatientBillingDetailsViewModel(IPatientBillingDetailsView view)
            : base(view)
        {
            // Created once; the private setters mean callers fill these collections rather than
            // replace them.
            Lookups = new LookupDynamicList();
            Tables = new TableDynamicList();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The commands are stored without a change notification, so assigning them after the view
        /// has bound leaves the bound command unchanged.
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

        public LookupDynamicList Lookups { get; private set; }
        public TableDynamicList Tables { get; private set; }
        
        public string CompanyName
        {
            get
            {
                return this.companyName;
            }
            set
            {
                this.companyName = value;
                this.RaisePropertyChanged("CompanyName");
            }
        }
        #endregion
    }
}
