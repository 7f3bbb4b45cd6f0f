using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.Views.Adorners;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the window that asks which part of a body area is assessed, for a body area
    /// that has sub parts (the neck and chest of an infant, for example). It lists the sub parts of
    /// the area; the secondary survey is told of each choice through OnSubBodyPartSelectionChanged.
    /// </summary>
    public class BodyPartSelectionViewModel : ViewModel<IBodyPartSelectionView>
    {
        #region Instance Variables
        private ObservableCollection<object> subBodyParts;
        private object selectedSubBodyPart;
        private ICommand okCommand;
        private ICommand cancelCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the BodyPartSelectionViewModel class.
        /// </summary>
        /// <param name="view">IBodyPartSelectionView</param>
        /// <param name="bodyPart">The body area whose sub parts are offered.</param>
        /// <param name="lookupService">ILookupService</param>
        public BodyPartSelectionViewModel(IBodyPartSelectionView view, IAdorner bodyPart, ILookupService lookupService)
            : base(view)
        {
            this.BodyPart = bodyPart;
            this.DisplayTitle = bodyPart.BodyPartName;
            // The BODYPARTS lookup holds the sub parts with the id of their body area as criteria;
            // the value of each is the id of its sub part, as the adorners carry it.
            this.subBodyParts = new ObservableCollection<object>(lookupService.GetFilteredLookupFor("BODYPARTS", (int)bodyPart.BodyPartId));
            this.okCommand = new RelayCommand<object>(o => this.SetDialogResult(true), o => this.SelectedSubBodyPart != null);
            this.cancelCommand = new RelayCommand<object>(o => this.SetDialogResult(false));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the body area whose sub parts are offered.
        /// </summary>
        public IAdorner BodyPart { get; private set; }

        /// <summary>
        /// Gets the sub parts of the body area.
        /// </summary>
        public ObservableCollection<object> SubBodyParts
        {
            get { return this.subBodyParts; }
        }

        /// <summary>
        /// Gets or sets the sub part chosen.
        /// </summary>
        public object SelectedSubBodyPart
        {
            get { return this.selectedSubBodyPart; }
            set
            {
                this.selectedSubBodyPart = value;
                this.RaisePropertyChanged("SelectedSubBodyPart");
            }
        }

        /// <summary>
        /// Gets or sets the handler the view calls when the chosen sub part changes; its arguments
        /// are those of the list's selection change.
        /// </summary>
        public EventHandler OnSubBodyPartSelectionChanged { get; set; }

        /// <summary>
        /// Gets the command that accepts the chosen sub part.
        /// </summary>
        public ICommand OkCommand
        {
            get { return this.okCommand; }
        }

        /// <summary>
        /// Gets the command that closes the window without a sub part.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
        }
        #endregion
    }
}
