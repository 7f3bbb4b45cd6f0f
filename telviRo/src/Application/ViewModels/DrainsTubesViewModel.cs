/*
 * Exposes a single capped-check flag that stores each assigned value and passes its name to
 * RaisePropertyChanged.
 */
namespace telviRo.Application.ViewModels
{
    public class DrainsTubesViewModel : BaseViewModel
    {
        private bool isCappedCheck;

        public bool IsCappedCheck
        {
            get { return isCappedCheck; }
            set
            {
                isCappedCheck = value;
                RaisePropertyChanged("IsCappedCheck");
            }
        }
    }
}
