using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Defines properties to bind Sedation form
    /// </summary>
    public class SedationViewModel : BaseViewModel<ISedationView>
    {
        /// <summary>
        /// SedationDetails, SedationScaleCollection, SedationFieldName and
        /// PrSedationScaleCollection raise no change notification. A new value is seen only by
        /// bindings that read it after the assignment.
        /// </summary>
        private Sedation[] sedationDetails;
        private string fieldName;
        private int scaleID;
        private string ramseyText;
        private object[] sedationFieldName;
        private IEnumerable<Sedation> sedationScaleCollection;
        /// <summary>
        /// Command, SaveCommand, CancelCommand and DeleteCommand also raise no notification, so
        /// they must be assigned before the view binds.
        /// </summary>
        private ICommand command;
        private ICommand saveCommand;
        private ICommand cancelCommand;
        private ICommand deleteCommand;
        private IEnumerable<Sedation> prSedationScaleCollection;
        /// <summary>
        /// Both actions default to empty lambdas, so they can be invoked before the view supplies
        /// real handlers, with no null check. Assigning null through the property removes that
        /// guarantee.
        /// </summary>
        private Action<bool, bool> updateButton = (blnValueSave, blnValueDelete) => { };
        private Action<Sedation, IEnumerable<Sedation>> bindValueInComboBox = (item, sedationCollectionDetails) => { };
        /// <summary>
        /// This list is created in the constructor, so it starts empty rather than null.
        /// </summary>
        public List<LookupValue> SelectedItems { get; set; }
        /// <summary>
        /// To hold Sedation Details
        /// </summary>
        public Sedation[] SedationDetails
        {
            get
            {
                return sedationDetails;
            }
            set
            {
                sedationDetails = value;
            }
        }

        /// <summary>
        /// To hold Pr Sedation scale Collection
        /// </summary>
        public IEnumerable<Sedation> SedationScaleCollection
        {
            get
            {
                return sedationScaleCollection;
            }
            set
            {
                sedationScaleCollection = value;
            }
        }

        /// <summary>
        /// SedationFieldName to hold FieldNames
        /// </summary>
        public object[] SedationFieldName
        {
            get
            {
                return sedationFieldName;
            }
            set
            {
                sedationFieldName = value;
            }
        }

        /// <summary>
        /// To hold PrSedationScaleCollection
        /// </summary>
        public IEnumerable<Sedation> PrSedationScaleCollection
        {
            get
            {
                return prSedationScaleCollection;
            }
            set
            {
                prSedationScaleCollection = value;
            }
        }

        /// <summary>
        /// Property for getting or setting Ramsey
        /// </summary>
        public string RamseyText
        {
            get
            {
                return ramseyText;
            }
            set
            {
                ramseyText = value;
                RaisePropertyChanged("RamseyText");
            }
        }

        /// <summary>
        /// Property for accessing pr_db_sedation_filed_name
        /// </summary>
        public string FieldName
        {
            get
            {
                return fieldName;
            }
            set
            {
                fieldName = value;
                RaisePropertyChanged("FieldName");
            }
        }

        /// <summary>
        /// Command to bind ComboBox Items
        /// </summary>
        public ICommand Command
        {
            get
            {
                return command;
            }
            set
            {
                command = value;
            }
        }

        /// <summary>
        /// Property for accessing pr_sedation_scale_id
        /// </summary>
        public int ScaleId
        {
            get
            {
                return scaleID;
            }
            set
            {
                scaleID = value;
                RaisePropertyChanged("ScaleId");
            }
        }

        /// <summary>
        /// Command which to Save Data
        /// </summary>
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

        /// <summary>
        /// Command which to Cancel Changes
        /// </summary>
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

        /// <summary>
        /// Command which to Delete Data
        /// </summary>
        public ICommand DeleteCommand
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

        /// <summary>
        /// UpdateButton Action Declaration to Bind Save & Delete button
        /// </summary>
        public Action<bool, bool> UpdateButton { get => updateButton; set => updateButton = value; }

        /// <summary>
        /// Action to bind Value in ComboBox
        /// </summary>
        public Action<Sedation, IEnumerable<Sedation>> BindValueInComboBox { get => bindValueInComboBox; set => bindValueInComboBox = value; }

        /// <summary>
        /// Contructor to create views
        /// </summary>
        /// <param name="view">View </param>  
        public SedationViewModel(ISedationView view)
            : base(view)
        {
            SelectedItems = new List<LookupValue>();
        }

    }
}
