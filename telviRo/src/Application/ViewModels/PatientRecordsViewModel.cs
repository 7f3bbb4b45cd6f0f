/*
 * Holds the bindable state of a patient records list: the Chart collection, the selected chart, a
 * selected PRID value, a select-all flag, the open button's enabled flag and slots for nine
 * commands. The collection, the selection, both flags and two of the commands notify through
 * RaisePropertyChanged when set. The other seven commands, BaseModel and SelectedPRID are plain
 * storage whose changes are not announced.
 */
using System;
using telviRo.Framework;
using telviRo.Domain;
using System.Collections.ObjectModel;
using Input = System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    public class PatientRecordsViewModel : ViewModel
    {
        private ObservableCollection<Chart> charts;
        private Chart selectedChart;
        private Boolean selectAll;
        private Boolean openButtonEnabled;
        private Input.ICommand openCommand;
        private Input.ICommand printCommand;
        private Input.ICommand deleteCommand;
        private Input.ICommand uploadCommand;
        private Input.ICommand selectedItem;
        private Input.ICommand reverseTripCommand;
        private Input.ICommand doubleClickCommand;
        private Input.ICommand openMessageCommand;
        private Input.ICommand uploadCommandSSO;

        /// <summary>
        /// A reference to a HomeViewModel, stored without notification. Nothing in this class reads
        /// it.
        /// </summary>
        public HomeViewModel BaseModel { get; set; }

        /// <summary>
        /// A Decimal stored without notification. Nothing here ties it to SelectedChart.
        /// </summary>
        public Decimal SelectedPRID { get; set; }

        /// <summary>
        /// One of only two commands here whose setter notifies, so a bound view picks up a
        /// replacement.
        /// </summary>
        public Input.ICommand DoubleClickCommand
        {
            get
            {
                return (doubleClickCommand);
            }
            set
            {
                doubleClickCommand = value;
                RaisePropertyChanged("DoubleClickCommand");
            }
        }

        public Input.ICommand OpenMessageCommand
        {
            get
            {
                return (openMessageCommand);
            }
            set
            {
                openMessageCommand = value;
                RaisePropertyChanged("OpenMessageCommand");
            }
        }


        /// <summary>
        /// Backed by the field selectAll. It notifies through the constant
        /// StringDeclarations.IsSelected rather than a literal, so the name listeners receive
        /// depends on that constant's value.
        /// </summary>
        public Boolean IsSelected
        {
            get
            {
                return (selectAll);
            }
            set
            {
                selectAll = value;
                RaisePropertyChanged(StringDeclarations.IsSelected);
            }
        }

        public Boolean IsOpenButtonEnabled
        {
            get
            {
                return (openButtonEnabled);
            }
            set
            {
                openButtonEnabled = value;
                RaisePropertyChanged("IsOpenButtonEnabled");
            }
        }

        public Chart SelectedChart
        {
            get
            {
                return selectedChart;
            }
            set
            {
                selectedChart = value;
                RaisePropertyChanged("SelectedChart");
            }
        }

        /// <summary>
        /// Replacing Charts notifies. Item changes inside the ObservableCollection are reported by
        /// the collection itself.
        /// </summary>
        public ObservableCollection<Chart> Charts
        {
            get
            {
                return charts;
            }
            set
            {
                charts = value;
                RaisePropertyChanged("Charts");
            }
        }

        public Input.ICommand OpenCommand
        {
            get
            {
                return openCommand;
            }
            set
            {
                openCommand = value;
            }
        }

        public Input.ICommand PrintCommand
        {
            get
            {
                return printCommand;
            }
            set
            {
                printCommand = value;
            }
        }

        public Input.ICommand DeleteCommand
        {
            get
            {
                return deleteCommand;
            }
            set
            {
                deleteCommand = value;
            }
        }

        public Input.ICommand UploadCommand
        {
            get
            {
                return uploadCommand;
            }
            set
            {
                uploadCommand = value;
            }
        }

        /// <summary>
        /// Despite its name, this holds an ICommand, not a chart.
        /// </summary>
        public Input.ICommand SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                selectedItem = value;
            }
        }

        public Input.ICommand ReverseTripCommand
        {
            get
            {
                return reverseTripCommand;
            }
            set
            {
                reverseTripCommand = value;
            }
        }

        /// <summary>
        /// The property's casing (UploadCommandSSo) differs from its field uploadCommandSSO.
        /// Bindings must use the property spelling.
        /// </summary>
        public Input.ICommand UploadCommandSSo
        {
            get
            {
                return uploadCommandSSO;
            }
            set
            {
                uploadCommandSSO = value;
            }
        }
    }
}
