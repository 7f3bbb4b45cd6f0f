/*
 * Backs a neonatal screen that lists APGAR entries: it exposes lookup and table collections
 * created in the constructor, an observable collection of entries with the selected entry, and
 * commands to save, cancel, add, open for edit, delete and handle a double-click. The entry list
 * and the selection notify bindings when replaced; the commands are plain storage assigned from
 * outside.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class PatientNeonatalViewModel : ViewModel<IPatientNeonatalView>
    {
        #region Private Variable

        private ICommand saveCommand;
        private ICommand cancelCommand;
        private ICommand newApgarCommand;
        private ICommand openEditApgarCommand;
        private ICommand deleteApgarCommand;
        /// <summary>
        /// Null until assigned; nothing here creates the list.
        /// </summary>
        private ObservableCollection<PatientNeonatalApgar> neonatalApgarInformation;
        private PatientNeonatalApgar selectedNeonatalApgarInformation;
        private ICommand mouseDoubleClickCommand;
        #endregion

        #region Properties...

        public LookupDynamicList Lookups { get; private set; }
        public TableDynamicList Tables { get; private set; }

        /// <summary>
        /// Lookups and Tables are created once; NeonatalApgarInformation is not, so it stays null
        /// until set.
        /// </summary>
        public PatientNeonatalViewModel(IPatientNeonatalView view)
            : base(view)
        {
            Lookups = new LookupDynamicList();
            Tables = new TableDynamicList();
        }

        /// <summary>
        /// Starts null; the setter notifies on every assignment, so bindings also see a cleared
        /// selection when it is set to null.
        /// </summary>
        public PatientNeonatalApgar SelectedNeonatalApgarInformation
        {
            get
            {
                return this.selectedNeonatalApgarInformation;
            }
            set
            {
                this.selectedNeonatalApgarInformation = value;
                this.RaisePropertyChanged("SelectedNeonatalApgarInformation");
            }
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

        /// <summary>
        /// Like the other commands, assigned without notification, so it should be set before the
        /// view binds.
        /// </summary>
        public ICommand NewApgarCommand
        {
            get
            {
                return this.newApgarCommand;
            }
            set
            {
                this.newApgarCommand = value;
            }
        }

        public ICommand MouseDoubleClickCommand
        {
            get
            {
                return this.mouseDoubleClickCommand;
            }
            set
            {
                this.mouseDoubleClickCommand = value;
            }
        }

        /// <summary>
        /// Replacing the collection raises a property change; adding or removing items in place is
        /// reported by the ObservableCollection's own collection-changed events instead.
        /// </summary>
        public ObservableCollection<PatientNeonatalApgar> NeonatalApgarInformation
        {
            get
            {
                return this.neonatalApgarInformation;
            }
            set
            {
                this.neonatalApgarInformation = value;
                this.RaisePropertyChanged("NeonatalApgarInformation");
            }
        }

        public ICommand OpenEditApgarCommand
        {
            get { return this.openEditApgarCommand; }
            set { this.openEditApgarCommand = value; }
        }

        public ICommand DeleteApgarCommand
        {
            get { return this.deleteApgarCommand; }
            set { this.deleteApgarCommand = value; }
        }
        #endregion
    }
}
