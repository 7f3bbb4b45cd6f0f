/*
 * Backs a single neonatal APGAR entry form: the constructor creates the lookup and table
 * collections the view binds to, and save and cancel commands are stored for assignment from
 * outside without any change notification.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class PatientNeonatalApgarViewModel : ViewModel<IPatientNeonatalAPGARView>
    {
        #region Private Variable

        private ICommand saveCommand;
        private ICommand cancelCommand;

        #endregion

        #region Properties...

        public LookupDynamicList Lookups { get; private set; }
        public TableDynamicList Tables { get; private set; }

        /// <summary>
        /// The collections are built once here; their private setters keep the instances fixed, so
        /// callers fill them rather than replace them.
        /// </summary>
        public PatientNeonatalApgarViewModel(IPatientNeonatalAPGARView view)
            : base(view)
        {
            Lookups = new LookupDynamicList();
            Tables = new TableDynamicList();
        }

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

        #endregion
    }
}
