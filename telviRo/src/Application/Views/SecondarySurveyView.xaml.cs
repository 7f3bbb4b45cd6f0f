/*
 * Builds the secondary survey body diagram on the adorner layer of the humanBody image and routes
 * mouse input on it by the view model's operation mode. Window_Loaded hands the view model two
 * callbacks, then builds the body regions and annotation layers, then the burn regions, then sets
 * visibility. The view model's dictionaries (whole-body drawings, text notes, TBSA and rule of
 * nines regions, all body parts) are filled here and read back by it. ShowCurrentView decides what
 * is visible from the front or back side, the operation mode and the chosen burn kind, and runs
 * after every change to them. A freehand or burn drag keeps its target in strokeTarget from mouse
 * down through move to mouse up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Adorners;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Presentation.UserControls;

using MediaColor = System.Windows.Media.Color;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Secondary survey window: the body diagram with its selectable regions, the freehand and
    /// text annotations drawn over it, and the burn regions of the rule of nines or of the TBSA
    /// chart. The regions come from <see cref="HumanBodyPartHelper"/>; the information, body and
    /// burn assessment forms beside the diagram are the view model's CurrentView. Implements
    /// <see cref="ISecondarySurveyView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class SecondarySurveyView : Window, ISecondarySurveyView
    {
        /// <summary>
        /// Ages in days below which the infant, child and TBSA age charts are used.
        /// </summary>
        private const double OneYear = 365, FiveYears = 5 * 365, TenYears = 10 * 365, ThirteenYears = 13 * 365;

        /// <summary>
        /// A main region whose BelongsTo holds any of these views is shown with the front side;
        /// every other rectangle region is shown with the back.
        /// </summary>
        private static readonly HumanBodyView[] FrontViews = { HumanBodyView.Front, HumanBodyView.FullView, HumanBodyView.Anterior, HumanBodyView.FrontView };

        /// <summary>
        /// Main regions, kept so a rebuild can take them off the layer and so clicks can be
        /// hit-tested against them.
        /// </summary>
        private readonly List<Adorner> mainBodyParts = new List<Adorner>();
        /// <summary>
        /// Held as IAdorner so IsAssessed can be read; each is also an Adorner on the layer.
        /// </summary>
        private readonly List<IAdorner> subBodyParts = new List<IAdorner>();
        /// <summary>
        /// Chosen burn kind; false until told, so rule of nines regions are the ones shown in burn
        /// modes by default.
        /// </summary>
        private bool isTBSA;
        /// <summary>
        /// Set at the end of BuildBurnRegions, so a burn kind given earlier only updates isTBSA and
        /// is shown by Window_Loaded.
        /// </summary>
        private bool isBurnBuilt;
        /// <summary>
        /// The drawing or TBSA region receiving the current drag; null when no drag is in progress,
        /// which makes HumanBody_MouseMove do nothing.
        /// </summary>
        private DrawingAdorner strokeTarget;

        public SecondarySurveyView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set by the view model when the window is opened as a dialog of another window.
        /// </summary>
        public bool IsWithinSameProcess { get; set; }

        /// <summary>
        /// Cleared by the chart when it maximises the window for a new chart.
        /// </summary>
        public bool IsWindowSizeChanged { get; set; }

        /// <summary>
        /// Null when the DataContext is not a SecondarySurveyViewModel; Window_Loaded checks this,
        /// the other members read it directly and expect the view model to be set.
        /// </summary>
        private SecondarySurveyViewModel Model
        {
            get { return this.DataContext as SecondarySurveyViewModel; }
        }

        private HumanBodyView CurrentView
        {
            // Any side other than Back counts as Front, so FullView or Anterior shows the front
            // diagram.
            get { return this.Model.BodyFrontBackView == HumanBodyView.Back ? HumanBodyView.Back : HumanBodyView.Front; }
        }

        private AdornerLayer Layer
        {
            // Every region, drawing and note is added to this layer, so all of them are drawn over
            // the body image and follow its position.
            get { return AdornerLayer.GetAdornerLayer(this.humanBody); }
        }

        #region ISecondarySurveyView Members

        /// <summary>
        /// The sub regions (larynx, clavicles, ears, ...) of the body areas that have them.
        /// </summary>
        public List<IAdorner> SubBodyParts
        {
            get { return this.subBodyParts; }
        }

        /// <summary>
        /// Shows the burn regions of the TBSA chart or of the rule of nines. Told before the window
        /// has loaded, it keeps the kind for Window_Loaded, which builds the regions.
        /// </summary>
        public void OnBurnAssessmentTypeChanged(bool isTBSA)
        {
            // The kind is stored first so ShowCurrentView, now or later, reads the new value.
            this.isTBSA = isTBSA;
            if (this.isBurnBuilt)
            {
                this.ShowCurrentView();
            }
        }

        /// <summary>
        /// Hides the sub regions that are not assessed and drops the region being drawn in.
        /// </summary>
        public void ResetHumanBody()
        {
            // Assessed sub regions stay as they are; the rest are both hidden and made fully
            // transparent.
            foreach (var part in this.subBodyParts.Where(p => !p.IsAssessed))
            {
                var adorner = part as Adorner;
                adorner.Visibility = Visibility.Hidden;
                adorner.Opacity = 0;
            }

            // With no target, further mouse moves draw nothing until a new mouse down sets one.
            this.strokeTarget = null;
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var model = this.Model;
            if (model == null)
            {
                return;
            }

            // The view model calls these back to reset the diagram and to get rendered images of
            // it.
            model.ResetHumanBody = this.ResetHumanBody;
            model.SaveAssessmentImage = this.SaveAssessmentImage;
            // The body comes first; BuildBurnRegions then adds its regions and sets isBurnBuilt,
            // and the last ShowCurrentView also covers those burn regions, which BuildBody's own
            // call did not yet see.
            this.BuildBody();
            this.BuildBurnRegions();
            this.ShowCurrentView();
        }

        /// <summary>
        /// A finding picked in the body assessment panel is added to the findings of the body part
        /// assessed, or taken off when it is picked again (with a pertinent negative service, as
        /// present or, from the list tagged NotPresent, as not present), and the survey is told; a
        /// body part picked in a panel's list is opened for assessment.
        /// </summary>
        private void Panel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event bubbles up from the lists inside the panels, so OriginalSource is the list
            // that changed and its DataContext tells which panel it belongs to.
            var list = e.OriginalSource as ListBox;
            object picked = list != null && e.AddedItems.Count > 0 ? e.AddedItems[0] : null;
            var finding = picked as FilteredLookupValue;
            var bodyPart = picked as IAdorner;
            var assessment = list == null ? null : list.DataContext as SecondarySurveyAssessmentViewModel;
            var information = list == null ? null : list.DataContext as SecondarySurveyInformationViewModel;
            if (finding != null && assessment != null && assessment.CurrentAssessment != null && assessment.OnBodyAssessmentSelection != null)
            {
                bool notPresent = "NotPresent".Equals(list.Tag);
                var chosen = assessment.CurrentAssessment.Assessment;
                // Example with pertinent negatives applied: a finding marked present (NotPresent
                // 0) picked from the NotPresent list gives 0 > 0 false, not equal to true, so it
                // is kept and marked not present; picked there again, NotPresent 1 gives true
                // equal to true, so it is taken off. Without pertinent negatives a finding already
                // chosen is simply taken off.
                bool isTakenOff = chosen.Contains(finding) && (!assessment.IsPRNEGATIVEApplied || (finding.NotPresent > 0) == notPresent);
                // Removing first keeps the finding in the list only once when it is added back.
                chosen.Remove(finding);
                if (!isTakenOff)
                {
                    chosen.Add(finding);
                }

                if (assessment.IsPRNEGATIVEApplied)
                {
                    // Present and NotPresent are set as a pair, 1 and 0 or 0 and 1, or both
                    // cleared when the finding is taken off.
                    finding.Present = isTakenOff ? (int?)null : notPresent ? 0 : 1;
                    finding.NotPresent = isTakenOff ? (int?)null : notPresent ? 1 : 0;
                }

                assessment.OnBodyAssessmentSelection(finding);
            }
            else if (bodyPart != null && assessment != null && assessment.OnBodyPartAnnotationSelection != null)
            {
                assessment.OnBodyPartAnnotationSelection(bodyPart);
            }
            else if (bodyPart != null && information != null && information.OnBodyPartAnnotationSelection != null)
            {
                information.OnBodyPartAnnotationSelection(bodyPart);
            }
            else
            {
                // Selections from other lists are left as they are.
                return;
            }

            // Clearing the selection lets the same item be picked again; the SelectionChanged this
            // raises has no added item, so it ends at the return above.
            list.SelectedItem = null;
        }

        #region Building

        /// <summary>
        /// Puts the picture and the selectable regions of the patient's body type on the diagram,
        /// with the saved annotations.
        /// </summary>
        private void BuildBody()
        {
            var model = this.Model;
            var layer = this.Layer;
            // Everything from an earlier build is taken off the layer and cleared so a rebuild, as
            // after a gender change, does not stack adorners.
            foreach (var adorner in this.mainBodyParts.Concat(this.subBodyParts.Cast<Adorner>()))
            {
                layer.Remove(adorner);
            }

            foreach (var adorner in model.WholeBodyAnnotationAdorner.Values)
            {
                layer.Remove(adorner);
            }

            foreach (var annotation in model.TextAnnotations.Values.SelectMany(a => a))
            {
                layer.Remove(annotation);
            }

            this.mainBodyParts.Clear();
            this.subBodyParts.Clear();
            model.WholeBodyAnnotationAdorner.Clear();
            model.TextAnnotations.Clear();
            // Both lists are refilled below and by UpdateAssessedBodyParts.
            model.AllBodyParts.Clear();
            model.AssessedBodyPart.Clear();

            var bodyType = this.DiagramBodyType();
            // The picture path is looked up by the body type's enum name.
            this.humanBody.Source = new BitmapImage(new Uri(HumanBodyPartHelper.BodyImagePath[bodyType.ToString()], UriKind.Relative));

            // Regions depend on both the body type and the view model's BodyView.
            this.mainBodyParts.AddRange(HumanBodyPartHelper.CreateMainBodyParts(this.humanBody, bodyType, model.BodyView));
            this.subBodyParts.AddRange(HumanBodyPartHelper.CreateSubBodyParts(this.humanBody, bodyType, model.BodyView).Cast<IAdorner>());
            foreach (var adorner in this.mainBodyParts.Concat(this.subBodyParts.Cast<Adorner>()))
            {
                layer.Add(adorner);
                model.AllBodyParts.Add(adorner as IAdorner);
            }

            // Hides the new sub regions that are not assessed.
            this.ResetHumanBody();

            foreach (var view in new[] { HumanBodyView.Front, HumanBodyView.Back })
            {
                // One drawing surface per side, placed at the image's top left and sized to the
                // image's Width and Height.
                var drawing = new DrawingAdorner(this.humanBody, HumanBodyPart.None, new Point(0, 0), new Size(this.humanBody.Width, this.humanBody.Height));
                model.WholeBodyAnnotationAdorner[view] = drawing;
                // The note list is made before RestoreAnnotations adds saved notes to it.
                model.TextAnnotations[view] = new List<ImageAnnotation>();
                layer.Add(drawing);
                this.RestoreAnnotations(view);
            }

            // Lets the view model mark assessed regions again after the lists were cleared.
            if (model.UpdateAssessedBodyParts != null)
            {
                model.UpdateAssessedBodyParts();
            }

            this.ShowCurrentView();
        }

        /// <summary>
        /// The rule of nines regions and the TBSA regions, front and back, for the patient's age.
        /// </summary>
        private void BuildBurnRegions()
        {
            var model = this.Model;
            // The TBSA chart depends only on age, unlike the body picture.
            var ageChart = this.TbsaAgeChart();
            foreach (var view in new[] { HumanBodyView.Front, HumanBodyView.Back })
            {
                // The helper works with FrontView and BackView, while the dictionaries below are
                // keyed by Front and Back, the values CurrentView gives.
                var tbsa = HumanBodyPartHelper.CreateBodyPartsForTBSA(this.humanBody, ageChart, view == HumanBodyView.Front ? HumanBodyView.FrontView : HumanBodyView.BackView);
                var ruleOf9 = new List<IAdorner>();
                // Each TBSA region is read here as IBurntBodyAreaAdorner and below as
                // DrawingAdorner, so the helper's regions must be both.
                foreach (var region in tbsa.Cast<IBurntBodyAreaAdorner>())
                {
                    // A rule of nines region copies the TBSA region's id, place, size, side and
                    // percentage, so both kinds share one layout but are burnt by degree per whole
                    // region.
                    var burnt = new BurntBodyAreaAdorner(this.humanBody, region.BodyPartId, region.Location, region.Size)
                    {
                        IsAnterior = region.IsAnterior,
                        BurnPercentage = region.BurnPercentage,
                        UpdateBurnAssessment = this.UpdateBurnTotals
                    };
                    ruleOf9.Add(burnt);
                    this.Layer.Add(burnt);
                }

                foreach (var region in tbsa.Cast<DrawingAdorner>())
                {
                    // Every change to a TBSA drawing recomputes the totals.
                    region.UpdateBurnAssessment = this.UpdateBurnTotals;
                    this.Layer.Add(region);
                }

                model.BodyPartsForTBSA[view] = tbsa;
                model.BodyPartsForRuleOf9[view] = ruleOf9;
                // Runs after the regions are stored, since RestoreBurns finds them through the
                // view model's dictionaries.
                this.RestoreBurns(view);
            }

            this.isBurnBuilt = true;
        }

        private HumanBodyType DiagramBodyType()
        {
            // An unknown age counts as adult. Ages use 365-day years: 400 days gives Boy, 5000
            // days, above 4745, gives the adult picture.
            double days = this.Model.TotalDaysOfPatient ?? double.MaxValue;
            if (days < OneYear)
            {
                return HumanBodyType.Infant;
            }

            if (days < ThirteenYears)
            {
                return HumanBodyType.Boy;
            }

            // Only Female gives the female picture; any other body type draws Male.
            return this.Model.BodyType == HumanBodyType.Female ? HumanBodyType.Female : HumanBodyType.Male;
        }

        private HumanBodyType TbsaAgeChart()
        {
            // Example: 1000 days gives Age01M, 2000 days gives Age05M since 1825 <= 2000 < 3650,
            // and an unknown age gives Age10M.
            double days = this.Model.TotalDaysOfPatient ?? double.MaxValue;
            if (days < OneYear)
            {
                return HumanBodyType.Age00M;
            }

            if (days < FiveYears)
            {
                return HumanBodyType.Age01M;
            }

            return days < TenYears ? HumanBodyType.Age05M : HumanBodyType.Age10M;
        }

        /// <summary>
        /// Draws the saved freehand strokes, fills and text notes of one side again.
        /// </summary>
        private void RestoreAnnotations(HumanBodyView view)
        {
            var model = this.Model;
            // With nothing saved for this side, the side keeps its empty drawing and note list.
            if (model.AllAnnotations == null || !model.AllAnnotations.ContainsKey(view))
            {
                return;
            }

            var annotations = model.AllAnnotations[view];
            var drawing = model.WholeBodyAnnotationAdorner[view];
            foreach (var freehand in annotations.FreehandAnnotations)
            {
                // Strokes, stroke colours, thicknesses and fill colours are parallel collections
                // read at the same index.
                for (int i = 0; i < freehand.BurnStrokes.Length; i++)
                {
                    var color = freehand.StrokeColorCollection[i];
                    var stroke = drawing.AddStroke(freehand.BurnStrokes[i], MediaColor.FromArgb(color.Alpha, color.Red, color.Green, color.Blue), freehand.ThicknessCollection[i]);
                    var fill = freehand.FillColorCollection[i];
                    // A stroke with no fill is drawn as an outline only.
                    if (fill != null)
                    {
                        var polygon = new System.Windows.Shapes.Polygon { Fill = new SolidColorBrush(MediaColor.FromArgb(fill.Alpha, fill.Red, fill.Green, fill.Blue)) };
                        freehand.BurnStrokes[i].ToList().ForEach(p => polygon.Points.Add(p));
                        // The polygon of the stroke's own points is tied to that stroke, so the
                        // fill belongs to it.
                        drawing.ShapeAttachedToStroke[stroke] = polygon;
                    }
                }
            }

            foreach (var text in annotations.TextAnnotations)
            {
                var note = new ImageAnnotation(this.humanBody, text.Location, text.Text);
                model.TextAnnotations[view].Add(note);
                this.Layer.Add(note);
            }
        }

        /// <summary>
        /// Draws the saved burns of one side again on the TBSA and rule of nines regions.
        /// </summary>
        private void RestoreBurns(HumanBodyView view)
        {
            var model = this.Model;
            if (model.TBSAAnnotations.ContainsKey(view) && model.TBSAAnnotations[view] != null)
            {
                foreach (var tbsa in model.TBSAAnnotations[view].TBSAAnnotations)
                {
                    // Saved burns are matched to regions by comparing the BodyPartId, as an int,
                    // with the stored body part; with no match the loop condition skips its
                    // strokes.
                    var region = model.BodyPartsForTBSA[view].Cast<DrawingAdorner>().FirstOrDefault(r => (int)r.BodyPartId == tbsa.BodyPart);
                    for (int i = 0; region != null && i < tbsa.BurnStrokes.Length; i++)
                    {
                        // Burn strokes are restored with a fixed 5 by 5 size and colours from four
                        // parallel byte collections.
                        region.AddStroke(tbsa.BurnStrokes[i], MediaColor.FromArgb(tbsa.ACollection[i], tbsa.RCollection[i], tbsa.GCollection[i], tbsa.BCollection[i]), new Size(5, 5));
                    }
                }
            }

            if (model.RuleOf9Annotations.ContainsKey(view) && model.RuleOf9Annotations[view] != null)
            {
                foreach (var ruleOf9 in model.RuleOf9Annotations[view].RuleOf9Annotations)
                {
                    var region = model.BodyPartsForRuleOf9[view].Cast<BurntBodyAreaAdorner>().FirstOrDefault(r => (int)r.BodyPartId == ruleOf9.BodyPart);
                    if (region != null)
                    {
                        // The stored degree number is cast straight to BurnDegree.
                        region.SetBurnDegree((BurnDegree)ruleOf9.DegreeOfBurn);
                    }
                }
            }
        }

        #endregion

        #region Showing

        /// <summary>
        /// Shows the regions, drawings and notes of the side in view and hides the others.
        /// </summary>
        private void ShowCurrentView()
        {
            var model = this.Model;
            var current = this.CurrentView;
            bool isFront = current == HumanBodyView.Front;

            // Example: on the front side a region whose BelongsTo is only Back gives false, not
            // equal to true, so it is hidden; sub regions are not changed here.
            foreach (RectangleAdorner part in this.mainBodyParts.OfType<RectangleAdorner>())
            {
                part.Visibility = part.BelongsTo.Any(v => FrontViews.Contains(v)) == isFront ? Visibility.Visible : Visibility.Hidden;
            }

            foreach (var pair in model.WholeBodyAnnotationAdorner)
            {
                pair.Value.Visibility = pair.Key == current ? Visibility.Visible : Visibility.Hidden;
            }

            foreach (var pair in model.TextAnnotations)
            {
                pair.Value.ForEach(n => n.Visibility = pair.Key == current ? Visibility.Visible : Visibility.Hidden);
            }

            // Any of the three burn modes counts as burn mode.
            bool isBurnMode = model.SelectedOperationMode == OperationMode.Burn || model.SelectedOperationMode == OperationMode.BurnPencil || model.SelectedOperationMode == OperationMode.BurnEraser;
            foreach (var pair in model.BodyPartsForTBSA)
            {
                // TBSA regions show only in burn mode, with TBSA chosen, on the side in view; the
                // rule of nines regions below take the opposite kind, so outside burn modes both
                // are hidden.
                pair.Value.ForEach(r => (r as Adorner).Visibility = isBurnMode && this.isTBSA && pair.Key == current ? Visibility.Visible : Visibility.Hidden);
            }

            foreach (var pair in model.BodyPartsForRuleOf9)
            {
                pair.Value.ForEach(r => (r as Adorner).Visibility = isBurnMode && !this.isTBSA && pair.Key == current ? Visibility.Visible : Visibility.Hidden);
            }
        }

        /// <summary>
        /// The diagram of the given side, for the given kind of assessment, as PNG bytes.
        /// </summary>
        private byte[] SaveAssessmentImage(OperationMode mode, HumanBodyView view)
        {
            var model = this.Model;
            // Mode and side are switched only for the render and put back afterwards, so the
            // user's view is unchanged.
            var previousMode = model.SelectedOperationMode;
            var previousView = model.BodyFrontBackView;
            model.SelectedOperationMode = mode;
            model.BodyFrontBackView = view;
            this.ShowCurrentView();
            // Forces layout so the visibility changes are applied before rendering.
            this.bodyGrid.UpdateLayout();

            // Max with 1 keeps the bitmap at least one pixel when the grid has no size yet; 96 dpi
            // makes the pixel size equal the grid's device-independent size.
            var bitmap = new RenderTargetBitmap((int)Math.Max(1, this.bodyGrid.ActualWidth), (int)Math.Max(1, this.bodyGrid.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this.bodyGrid);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));

            // The bitmap already holds the pixels from Render, so restoring the view before
            // encoding does not change the image.
            model.SelectedOperationMode = previousMode;
            model.BodyFrontBackView = previousView;
            this.ShowCurrentView();

            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Adds the burnt shares of all regions of the shown assessment into the burn assessment.
        /// </summary>
        private void UpdateBurnTotals()
        {
            var model = this.Model;
            // Without the burn assessment view model the totals are not updated.
            var burnModel = model == null || model.GetViewModel == null ? null : model.GetViewModel(SecondarySurveyVM.BurnAssessment) as SecondarySurveyBurnAssessmentViewModel;
            if (burnModel == null)
            {
                return;
            }

            // Regions of both sides of the chosen kind are summed. Example: second degree 4.5 on a
            // front region and 9 on a back region give SecondDegree 13.5.
            var regions = (this.isTBSA ? model.BodyPartsForTBSA : model.BodyPartsForRuleOf9).Values.SelectMany(r => r).Cast<IBurntBodyAreaAdorner>().ToList();
            burnModel.Assessment.FirstDegree = regions.Sum(r => r.FirstDegreePercentage);
            burnModel.Assessment.SecondDegree = regions.Sum(r => r.SecondDegreePercentage);
            burnModel.Assessment.ThirdDegree = regions.Sum(r => r.ThirdDegreePercentage);
            burnModel.Assessment.TBSA = regions.Sum(r => r.BodyPercentage);
        }

        #endregion

        #region Input

        private void Mode_Checked(object sender, RoutedEventArgs e)
        {
            var model = this.Model;
            if (model != null)
            {
                // The sender's Tag must be a string naming an OperationMode, or Enum.Parse throws.
                model.SelectedOperationMode = (OperationMode)Enum.Parse(typeof(OperationMode), (string)(sender as FrameworkElement).Tag);
                this.ShowCurrentView();
            }
        }

        private void FrontBack_Click(object sender, RoutedEventArgs e)
        {
            var model = this.Model;
            // Because CurrentView folds other sides into Front, a side of FullView switches to
            // Back.
            model.BodyFrontBackView = this.CurrentView == HumanBodyView.Front ? HumanBodyView.Back : HumanBodyView.Front;
            this.ShowCurrentView();
        }

        private void Gender_Click(object sender, RoutedEventArgs e)
        {
            var model = this.Model;
            // The Tag must name a HumanBodyType; the body is rebuilt only when the type changes,
            // and the view model is told through IsGenderChanged.
            var bodyType = (HumanBodyType)Enum.Parse(typeof(HumanBodyType), (string)(sender as FrameworkElement).Tag);
            if (model.BodyType != bodyType)
            {
                model.BodyType = bodyType;
                model.IsGenderChanged = true;
                this.BuildBody();
            }
        }

        private BurnDegree SelectedBurnDegree
        {
            // Parsed from the Tag of the selected item in the burn degree combo box on each read.
            get { return (BurnDegree)Enum.Parse(typeof(BurnDegree), (string)((ComboBoxItem)this.burnDegree.SelectedItem).Tag); }
        }

        private static MediaColor BurnColor(BurnDegree degree)
        {
            // First degree is yellow, second orange, and any other degree red.
            return degree == BurnDegree.First ? Colors.Yellow : degree == BurnDegree.Second ? Colors.Orange : Colors.Red;
        }

        private void HumanBody_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var model = this.Model;
            var point = e.GetPosition(this.humanBody);
            var current = this.CurrentView;
            var drawing = model.WholeBodyAnnotationAdorner.ContainsKey(current) ? model.WholeBodyAnnotationAdorner[current] : null;

            // Each mode handles the click differently; only the freehand and TBSA modes start a
            // drag.
            switch (model.SelectedOperationMode)
            {
                case OperationMode.Pencil:
                    // Freehand strokes are blue; capturing the mouse keeps move and up events
                    // coming to the image even when the pointer leaves it.
                    drawing.DrawingAttributes.Color = Colors.Blue;
                    drawing.BeginStroke(point);
                    this.strokeTarget = drawing;
                    this.humanBody.CaptureMouse();
                    break;
                case OperationMode.Eraser:
                    drawing.Erase(point);
                    this.strokeTarget = drawing;
                    this.humanBody.CaptureMouse();
                    break;
                // A fill is a single click, so no drag target is set.
                case OperationMode.Fill:
                    drawing.Fill(point, Colors.LightBlue);
                    break;
                case OperationMode.Text:
                    // A new note starts empty and goes straight into editing at the click point.
                    var note = new ImageAnnotation(this.humanBody, point, string.Empty);
                    model.TextAnnotations[current].Add(note);
                    this.Layer.Add(note);
                    note.BeginEdit();
                    break;
                case OperationMode.Burn:
                    if (model.BodyPartsForRuleOf9.ContainsKey(current))
                    {
                        var region = model.BodyPartsForRuleOf9[current].Cast<BurntBodyAreaAdorner>().FirstOrDefault(r => r.Contains(point));
                        if (region != null)
                        {
                            // Clicking toggles: a region already at the selected degree is cleared
                            // to None, otherwise it takes the selected degree, replacing any
                            // other.
                            region.SetBurnDegree(region.BurnDegree == this.SelectedBurnDegree ? BurnDegree.None : this.SelectedBurnDegree);
                        }
                    }

                    break;
                case OperationMode.BurnPencil:
                case OperationMode.BurnEraser:
                    if (model.BodyPartsForTBSA.ContainsKey(current))
                    {
                        // The target is replaced even when no TBSA region is under the point, in
                        // which case it becomes null and no drag starts.
                        this.strokeTarget = model.BodyPartsForTBSA[current].Cast<DrawingAdorner>().FirstOrDefault(r => r.Contains(point));
                        if (this.strokeTarget != null)
                        {
                            if (model.SelectedOperationMode == OperationMode.BurnPencil)
                            {
                                this.strokeTarget.DrawingAttributes.Color = BurnColor(this.SelectedBurnDegree);
                                this.strokeTarget.BeginStroke(point);
                            }
                            else
                            {
                                this.strokeTarget.Erase(point);
                            }

                            this.humanBody.CaptureMouse();
                        }
                    }

                    break;
                default:
                    // The smallest visible main region under the point wins, so a 20 by 20 hand
                    // (400) inside a 40 by 100 arm (4000) is chosen over the arm.
                    var part = this.mainBodyParts.Cast<IAdorner>()
                        .Where(p => (p as Adorner).Visibility == Visibility.Visible && p.Contains(point))
                        .OrderBy(p => p.Size.Width * p.Size.Height)
                        .FirstOrDefault();
                    if (part != null && model.OnBodyPartSelection != null)
                    {
                        model.OnBodyPartSelection(part);
                    }

                    break;
            }
        }

        private void HumanBody_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only during a drag started by a mouse down with the left button still
            // pressed.
            if (this.strokeTarget == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            var point = e.GetPosition(this.humanBody);
            var mode = this.Model.SelectedOperationMode;
            // Eraser modes erase at each point passed; the other drag modes extend the current
            // stroke.
            if (mode == OperationMode.Eraser || mode == OperationMode.BurnEraser)
            {
                this.strokeTarget.Erase(point);
            }
            else
            {
                this.strokeTarget.ContinueStroke(point);
            }
        }

        private void HumanBody_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.strokeTarget != null)
            {
                // Ends the stroke for every drag mode, the eraser modes included, and clears the
                // target so later moves are ignored.
                this.strokeTarget.EndStroke();
                this.strokeTarget = null;
            }

            // Capture is released on every button up, whether or not a drag was in progress.
            this.humanBody.ReleaseMouseCapture();
        }

        #endregion
    }
}
