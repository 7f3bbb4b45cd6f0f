using telviRo.Domain;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Defines Properties to bind Views
    /// </summary>
    public class FluidsViewModel : BaseViewModel
    {
        #region Members

        /// <summary>
        /// Property to provide Visibility for Feedings 
        /// </summary>
        private bool isVisibleFeedings;

        /// <summary>
        /// Command to Perform Defaults
        /// </summary>
        private ICommand defaultCommand;

        /// <summary>
        /// Property to provide Visibility for Collection
        /// </summary>
        private bool isVisibleColl;

        /// <summary>
        /// Property to provide Visibility for Other
        /// </summary>
        private bool isVisibleOther;

        /// <summary>
        /// IEnumerable of Fluid with Intake types
        /// </summary>
        private IEnumerable<Fluid> fluidsIntake;

        /// <summary>
        /// IEmumerable of Fluid with Output types
        /// </summary>
        private IEnumerable<Fluid> fluidsOutPut;

        #endregion Members

        #region Properties

        /// <summary>
        /// Feedings Visibility
        /// </summary>
        public bool IsVisibleFeedings
        {
            // The feedings, collection and other sections start hidden, because the flags default
            // to false.
            get
            {
                return isVisibleFeedings;
            }
            set
            {
                isVisibleFeedings = value;
                RaisePropertyChanged("IsVisibleFeedings");
            }
        }

        /// <summary>
        /// DefaultCommand to perform Defaults
        /// </summary>
        public ICommand DefaultCommand
        {
            // DefaultCommand notifies on change, unlike the fluid lists, so it can be assigned
            // after the view binds.
            get
            {
                return defaultCommand;
            }
            set
            {
                defaultCommand = value;
                RaisePropertyChanged("DefaultCommand");
            }
        }

        /// <summary>
        /// Collection Visibility
        /// </summary>
        public bool IsVisibleColl
        {
            get
            {
                return isVisibleColl;
            }
            set
            {
                isVisibleColl = value;
                RaisePropertyChanged("IsVisibleColl");
            }
        }

        /// <summary>
        /// Other Visibility
        /// </summary>
        public bool IsVisibleOther
        {
            get
            {
                return isVisibleOther;
            }
            set
            {
                isVisibleOther = value;
                RaisePropertyChanged("IsVisibleOther");
            }
        }

        /// <summary>
        /// Fluids with Intake types to bind grid
        /// </summary>
        public IEnumerable<Fluid> FluidsIntake
        {
            get { return fluidsIntake; }
            // The intake and output lists raise no change notification. Assign them before the
            // grids bind, or the grids keep showing the earlier list.
            set { fluidsIntake = value; }
        }

        /// <summary>
        /// Fluids with Output type to bind grid
        /// </summary>
        public IEnumerable<Fluid> FluidsOutPut
        {
            get { return fluidsOutPut; }
            set { fluidsOutPut = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Construct FluidsViewModel
        /// </summary>
        public FluidsViewModel()
            :base()
        {

        }

        #endregion Constructors
    }
}
