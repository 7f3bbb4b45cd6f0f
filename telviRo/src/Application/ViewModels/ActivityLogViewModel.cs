/*
 * Holds the state for an activity list screen: a bindable collection of Activity items, the
 * selected item, three display flags and five commands. Each property except
 * MouseDoubleClickCommand stores the value and then passes its name to RaisePropertyChanged from
 * the ViewModel base. No setter compares against the old value, so assigning the same value raises
 * again. The commands are supplied from outside through the setters; nothing here creates them.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class ActivityLogViewModel : ViewModel
    {
        private ObservableCollection<Activity> activities;
        private bool isShowComments;
        private bool isSelected;
        private bool isShowRepeatVital;
        private Activity selectedActivity;

        // commands
        private ICommand newVitalsCommand;
        private ICommand updateVitalsCommand;
        private ICommand repeatVitalsCommand;
        private ICommand deleteVitalsCommand;

        /// <summary>
        /// Replacing the whole collection raises Activities; adding or removing single items goes
        /// through the ObservableCollection's own change events instead.
        /// </summary>
        public ObservableCollection<Activity> Activities
        {
            get { return activities; }
            set
            {
                activities = value;
                RaisePropertyChanged("Activities");
            }
        }

        public bool IsShowComments
        {
            get { return isShowComments; }
            set
            {
                isShowComments = value;
                RaisePropertyChanged("IsShowComments");
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }

            set
            {
                isSelected = value;
                // Unlike the other setters, the raised name comes from the StringDeclarations
                // constant rather than a literal, so it is whatever that constant holds.
                RaisePropertyChanged(StringDeclarations.IsSelected);
            }
        }

        public bool IsShowRepeatVital
        {
            get { return isShowRepeatVital; }
            set
            {
                isShowRepeatVital = value;
                RaisePropertyChanged("IsShowRepeatVital");
            }
        }

        /// <summary>
        /// Set independently of IsSelected; nothing in this class keeps the two in step.
        /// </summary>
        public Activity SelectedActivity
        {
            get { return selectedActivity; }
            set
            {
                selectedActivity = value;
                RaisePropertyChanged("SelectedActivity");
            }
        }

        public ICommand NewVitalsCommand
        {
            get { return newVitalsCommand; }
            set
            {
                newVitalsCommand = value;
                RaisePropertyChanged("NewVitalsCommand");
            }
        }

        public ICommand UpdateVitalsCommand
        {
            get { return updateVitalsCommand; }
            set
            {
                updateVitalsCommand = value;
                RaisePropertyChanged("UpdateVitalsCommand");
            }
        }

        public ICommand RepeatVitalsCommand
        {
            get { return repeatVitalsCommand; }
            set
            {
                repeatVitalsCommand = value;
                RaisePropertyChanged("RepeatVitalsCommand");
            }
        }

        public ICommand DeleteVitalsCommand
        {
            get { return deleteVitalsCommand; }
            set
            {
                deleteVitalsCommand = value;
                RaisePropertyChanged("DeleteVitalsCommand");
            }
        }

        /// <summary>
        /// An auto-property, so assigning it raises no change, unlike the other four commands.
        /// </summary>
        public ICommand MouseDoubleClickCommand { get; set; }
    }
}
