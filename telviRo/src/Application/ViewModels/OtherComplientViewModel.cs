/*
 * Exposes save and cancel commands plus a complaint-duration visibility flag to a view of type
 * IOtherComplaintView, and only the flag raises a change notification.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    public class OtherComplientViewModel : BaseViewModel<IOtherComplaintView>
    {
        private ICommand    saveCommand;
        private ICommand    cancelCommand;
        private bool        isVisibleDurationComplaint;

        /// <summary>
        /// Both commands start null because the constructor only hands the view to the base class,
        /// so a caller must assign them.
        /// </summary>
        public OtherComplientViewModel(IOtherComplaintView view)
            : base(view)
        {
        }

        public ICommand SaveCommand
        {
            get
            {
                return saveCommand;
            }
            set
            {
                saveCommand = value;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return cancelCommand;
            }

            set
            {
                cancelCommand = value;
            }
        }

        public bool ISVISIBLEDURATIONOFCOMPLAINT
        {
            get
            {
                return isVisibleDurationComplaint;
            }
            set
            {
                isVisibleDurationComplaint = value;
                // The string must match the property name exactly so bound views refresh, and it
                // is sent on every set, even when the value is unchanged.
                RaisePropertyChanged("ISVISIBLEDURATIONOFCOMPLAINT");
            }
        }
    }
}
