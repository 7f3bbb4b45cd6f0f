namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;

    /// <summary>
    /// Controller of the chart's notepad: a drawing the crew makes by hand, optionally over a
    /// background picture, kept in PR_INKNOTES as the serialized strokes and the rendered image.
    /// </summary>
    public class NotepadController : Controller
    {
        #region Variables

        /// <summary>
        /// Builds the notepad view model when the window opens.
        /// </summary>
        private Func<NotepadViewModel> lazyNotepadViewModel;

        /// <summary>
        /// The notepad view model.
        /// </summary>
        private NotepadViewModel model;

        /// <summary>
        /// The notepad service.
        /// </summary>
        private INotepadService notepadService;

        /// <summary>
        /// The lookup service.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// The chart details.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// The PR_INKNOTES row of the chart.
        /// </summary>
        private TableRow notepadRow;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the NotepadController class.
        /// </summary>
        /// <param name="lazyNotepadViewModel">Builds the notepad view model.</param>
        /// <param name="notepadService">The notepad service.</param>
        /// <param name="chartDetails">The chart details.</param>
        /// <param name="lookupService">The lookup service.</param>
        public NotepadController(Func<NotepadViewModel> lazyNotepadViewModel, INotepadService notepadService, ChartDetails chartDetails, ILookupService lookupService)
        {
            this.lazyNotepadViewModel = lazyNotepadViewModel;
            this.notepadService = notepadService;
            this.chartDetails = chartDetails;
            this.lookupService = lookupService;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the notepad of the chart over the parent window.
        /// </summary>
        /// <param name="parentWindow">The chart window.</param>
        /// <returns>The dialog result.</returns>
        public bool? Show(IView parentWindow)
        {
            this.model = this.lazyNotepadViewModel();
            this.AttachModel();
            return this.model.ShowDialog(parentWindow);
        }

        /// <summary>
        /// Loads the background pictures and the chart's notepad row and sets the commands.
        /// </summary>
        private void AttachModel()
        {
            this.model.BackgroundImages = new ObservableCollection<LookupValue>(this.lookupService.GetLookupFor(LookupStringDeclarations.BACKGROUNDIMAGE));
            this.notepadRow = this.notepadService.GetEditableNotepad(this.chartDetails.PRID);
            this.model.SaveCommand = new RelayCommand<NotepadViewModel>(o => this.SaveCommand());
            this.model.CancelCommand = new RelayCommand<NotepadViewModel>(o => this.model.Close());
            this.model.SelectCommand = new RelayCommand<NotepadViewModel>(o => this.SelectBackgroundImage());
            this.model.GetBackgroundImageCommand = new RelayCommand<NotepadViewModel>(o => this.SelectBackgroundImage());
            this.model.PaintCommand = new RelayCommand<object>(o => this.model.Drawing = Convert.ToByte(o ?? 0));
            this.model.GetEditableNotepadCommand = new RelayCommand<NotepadViewModel>(o => this.ShowExistingInkNotes());
        }

        /// <summary>
        /// Shows the saved drawing of the chart with its background picture. The view runs it once
        /// it is loaded, when its ink canvas can take strokes.
        /// </summary>
        private void ShowExistingInkNotes()
        {
            var inkNotes = this.notepadRow["INKNOTES"] as byte[];
            if (inkNotes == null || inkNotes.Length == 0)
            {
                return;
            }

            ImageStroke imageStroke = this.model.View.DeserializedImageStroke(inkNotes);
            if (imageStroke.BackgroundImageId > 0)
            {
                this.model.SelectedBackgroundValue = this.model.BackgroundImages.FirstOrDefault(b => b.Value.ToSafeString() == imageStroke.BackgroundImageId.ToSafeString());
                this.SelectBackgroundImage();
            }

            this.model.View.ShowExistingInkNotes(imageStroke);
        }

        /// <summary>
        /// Puts the selected background picture under the drawing; no selection clears it.
        /// </summary>
        private void SelectBackgroundImage()
        {
            int imageId = this.model.SelectedBackgroundValue != null ? this.model.SelectedBackgroundValue.Value.SafeConvert<int>() : 0;
            this.model.BackgroundImageBytes = this.notepadService.GetBackgroundImageBytes(imageId);
            this.model.IsBackgroundImage = this.model.BackgroundImageBytes != null;
            this.model.View.ConstructBitmap(this.model.BackgroundImageBytes);
        }

        /// <summary>
        /// Saves the strokes and the rendered image of the drawing and closes the window.
        /// </summary>
        private void SaveCommand()
        {
            using (new Tracer("NotepadController-SaveCommand"))
            {
                this.notepadRow[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                this.notepadRow["INKNOTES"] = this.model.View.GetInkNotes();
                this.notepadRow["IMAGEDATA"] = this.model.View.GetImageData();
                this.notepadService.SaveNotepad(this.notepadRow, "PR_INKNOTES", ColumnStringDeclarations.PRID);
                this.model.Close();
            }
        }

        #endregion
    }
}
