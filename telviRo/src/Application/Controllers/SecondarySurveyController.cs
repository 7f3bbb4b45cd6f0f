/*
 * Loads one chart's secondary survey data, turns it into three child view models for general
 * information, body assessment and burn assessment, and writes everything back when the user
 * saves. CreateTable, CreateViewModels and CreateConstantLookups fill the shared Tables,
 * ViewModels and Lookups dictionaries that PerformSpecificAction reads to build the screen, so
 * those must run before it. The originalBodyAssessments, originalPertinentBodyAssessments and
 * originalBodyFindings collections are captured at load time. The save methods use them to delete
 * the stored rows before inserting the current state. Freehand, text and burn drawings are copied
 * out of the WPF adorners into plain annotation objects and stored as BinaryFormatter byte arrays.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Shapes;

    using telviRo.Application.Services;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Application.Views;
    using telviRo.Application.Views.Adorners;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Messaging;

    using Point = System.Windows.Point;
    using Color = telviRo.Domain.Color;
    using Polygon = System.Windows.Shapes.Polygon;

    /// <summary>
    /// <see cref="SecondarySurveyController"/> is an specific implementations of the BaseController that is responsible for
    /// carrying out application logic of the SecondarySurvey functionality of application.
    /// </summary>
    public class SecondarySurveyController : BaseController<SecondarySurveyViewModel, ISecondarySurveyView>
    {
        /// <summary>
        /// Details of the current chart.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// All body assessments available.
        /// </summary>
        private IEnumerable<FilteredLookupValue> allBodyAssessments;

        /// <summary>
        /// Function to return an instance of view model for Body part selection.
        /// </summary>
        private Func<IAdorner, BodyPartSelectionViewModel> lazyBodyPartSelectionViewModel;

        /// <summary>
        /// Sub service used in secondary survey cycle.
        /// </summary>
        private ISecondarySurveyService surveyService;

        /// <summary>
        /// The messenger.
        /// </summary>
        private IMessenger messenger;

        /// <summary>
        /// Body assessments as loaded from the store.
        /// </summary>
        private ObservableCollection<FilteredLookupValue> originalBodyAssessments;

        /// <summary>
        /// Pertinent negative body assessments as loaded from the store.
        /// </summary>
        private ObservableCollection<FilteredLookupValue> originalPertinentBodyAssessments;

        /// <summary>
        /// Body findings as loaded from the store.
        /// </summary>
        private ObservableCollection<AssessmentFindings> originalBodyFindings;

        /// <summary>
        /// The sub body part selected by the user.
        /// </summary>
        private IAdorner selectedBodyPart;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecondarySurveyController"/> class.
        /// </summary>
        /// <param name="chartDetails">An instance of <see cref="telviRo.Domain.ChartDetails"/>.</param>
        /// <param name="model">An instance of <see cref="SecondarySurveyViewModel"/>.</param>
        /// <param name="lazyBodyPartSelectionViewModel">Function to return an instance of view model for Body part selection.</param>
        /// <param name="lookupService">Lookup service.</param>
        /// <param name="surveyService">Sub service used in secondary survey cycle.</param>
        /// <param name="messenger">An instance of <see cref="IMessenger"/>.</param>
        public SecondarySurveyController(ChartDetails chartDetails, SecondarySurveyViewModel model, Func<IAdorner, BodyPartSelectionViewModel> lazyBodyPartSelectionViewModel, ILookupService lookupService, ISecondarySurveyService surveyService, IMessenger messenger)
        {
            // The chart details supply the ChartId, PRID and PTID keys that every load and save
            // below uses, plus the gender and the head, neck and chest findings that
            // UpdateBodyAssessment copies in.
            this.chartDetails = chartDetails;
            this.Model = model;
            this.LookupService = lookupService;
            this.surveyService = surveyService;
            this.messenger = messenger;
            this.lazyBodyPartSelectionViewModel = lazyBodyPartSelectionViewModel;
            
            // Clicks on a body part in the main model go through OnBodyPartSelected, which may
            // open the sub-part dialog before it shows the assessment view.
            this.Model.OnBodyPartSelection = (bodyPart) => { this.OnBodyPartSelected(bodyPart); };
            // The title is a fixed string shown for this screen whatever part or mode is active.
            this.Model.DisplayTitle = "Secondary Survey - Injury/Assessment/Findings";
            // Every change to SelectedOperationMode on the model runs OnOperationChanged, which
            // swaps the child view model shown beside the body.
            this.AddWeakEventListener(this.Model, this.OnOperationChanged, "SelectedOperationMode");

            // The full body assessment list is fetched once and kept here. Per-part filtering in
            // UpdateBodyAssessment and matching of stored rows in PerformSpecificAction both read
            // this list, not the BODYASSESSMENT lookup, which is cleared and refilled for each
            // part. The same FilteredLookupValue instances are later placed into body areas, so
            // their Present and NotPresent flags are shared. The direct cast throws if the service
            // returns anything other than an IEnumerable<FilteredLookupValue>.
            this.allBodyAssessments = (IEnumerable<FilteredLookupValue>)this.LookupService.GetFilteredLookupFor("BODYASSESSMENT");
        }

        /// <summary>
        /// Deletes the body part assessment.
        /// </summary>
        /// <param name="bodyPartId">Body part id like Arms, Head, etc</param>
        public void DeleteBodyPartAssessment(decimal bodyPartId)
        {
            // This is assigned by the burn mode check below and holds the front and back adorner
            // lists for that mode.
            Dictionary<HumanBodyView, List<IAdorner>> bodyPartAssessment = null;
            // The decimal id goes through int before the enum conversion, so any fractional part
            // is dropped; for example 12.0m becomes HumanBodyPart 12.
            HumanBodyPart bodyPart = (HumanBodyPart)(int)bodyPartId;

            // The burn view model's IsTotalBody flag decides which adorner set holds the drawing.
            // TBSA keeps freehand strokes per part, while the rule of nine keeps one burn degree
            // per area.
            if ((this.ViewModels[SecondarySurveyVM.BurnAssessment.ToString()] as SecondarySurveyBurnAssessmentViewModel).Assessment.IsTotalBody)
            {
                bodyPartAssessment = this.Model.BodyPartsForTBSA;
            }
            else
            {
                bodyPartAssessment = this.Model.BodyPartsForRuleOf9;
            }

            // The matching adorners are cleared first so that SaveBurnAssessmentDetails, which
            // rebuilds burn rows from the adorners, no longer stores this part.
            this.RemoveBurntPart(bodyPartAssessment, bodyPart);
            // Only the burn data is persisted here; body assessments, findings and text
            // annotations are not saved by this path.
            this.SaveBurnAssessmentDetails();
            this.Model.Close();
        }

        /// <summary>
        /// Removes the burnt part.
        /// </summary>
        /// <param name="burnBodyParts">Body parts of burn.</param>
        /// <param name="bodyPart">Body part.</param>
        private void RemoveBurntPart(Dictionary<HumanBodyView, List<IAdorner>> burnBodyParts, HumanBodyPart bodyPart)
        {
            // Every view (front and back) is scanned, so a part that has adorners in both views is
            // cleared in both.
            foreach (var item in burnBodyParts.Keys)
            {
                foreach (var part in burnBodyParts[item])
                {
                    if (part.BodyPartId == bodyPart)
                    {
                        part.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Creates application specific view-models that are required for the
        /// functionality of the SecondarySurvey.
        /// </summary>
        /// <remarks>
        /// All the view models required for functionality of the SecondarySurvey
        /// is created as instances of Commander when this method is called.
        /// </remarks>
        protected override void PerformSpecificAction()
        {
            // The Tracer is disposed at the end of the block, which brackets the whole load in one
            // trace scope.
            using (new Tracer("SecondarySurveyController-PerformSpecificAction"))
            {
                // The SERVICES row is read with an empty filter dictionary. Its PR_PERTNEG column
                // decides below whether pertinent negatives are used.
                this.Tables[TableStringDeclarations.SERVICES] = this.surveyService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                // The patient's age in days comes from the PT_MAIN age, age type and date of
                // birth. This needs the PT_MAIN row that CreateTable loaded.
                this.Model.TotalDaysOfPatient = FenveVoContext.GetDayFromPtMain(
                                this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE], 
                                this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString(),
                                this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB]);
                // The main model calls back into UpdateAssessedBodyParts to repaint assessed
                // parts, for example after the body drawing is rebuilt.
                this.Model.UpdateAssessedBodyParts = () => { this.UpdateAssessedBodyParts(); };

                var informationViewModel = this.ViewModels[SecondarySurveyVM.Information.ToString()] as SecondarySurveyInformationViewModel;
                // Picking an assessment or an annotated part in the information view uses the same
                // handlers as the main body. An annotated part goes through OnBodyPartSelected, so
                // the sub-part dialog can appear.
                informationViewModel.OnBodyAssessmentSelection = (o) => { this.OnBodyAssessmentSelection(o); };
                informationViewModel.OnBodyPartAnnotationSelection = (bodyPart) => { this.OnBodyPartSelected(bodyPart); };

                // The DRAWING column holds every view's text and freehand annotations as one
                // serialized dictionary, written by SaveAnnotationDetails. A null column gives an
                // empty dictionary.
                this.Model.AllAnnotations = SecondarySurveyController.GetDeserializedAllAnnotations(this.Tables[TableStringDeclarations.PR_EXAM_DRAWING]["DRAWING"] as byte[]);

                // These stored rows are kept unchanged so SaveBodyAssessmentDetails can delete
                // exactly what existed at load before it writes the edited state.
                this.originalBodyAssessments = this.surveyService.GetBodyAssessments(this.chartDetails.ChartId);
                this.originalBodyFindings = this.surveyService.GetBodyFindings(this.chartDetails.ChartId);

                var bodyViewModel = this.ViewModels[SecondarySurveyVM.BodyAssessment.ToString()] as SecondarySurveyAssessmentViewModel;
                // A PR_PERTNEG value of 1 turns on pertinent negatives; any other integer value
                // leaves them off. With the flag on, the plain assessment list is hidden in favour
                // of the pertinent present/not-present list.
                bodyViewModel.IsPRNEGATIVEApplied = Convert.ToInt32(this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PERTNEG]) == 1;
                bodyViewModel.ISASSESEEMENTLISTVISIBLE = !bodyViewModel.IsPRNEGATIVEApplied;
                // The body areas are built here, each with its findings and assessment values,
                // before they are handed to the view model.
                var assessments = new ObservableCollection<BodyAreaAssessment>();
                // Pertinent negative rows are only loaded when the flag is on. Otherwise the field
                // stays unset, and the save path only reads it under the same flag.
                if (bodyViewModel.IsPRNEGATIVEApplied)
                {
                    this.originalPertinentBodyAssessments = this.surveyService.GetPertinentBodyAssessments(this.chartDetails.ChartId);
                }

                // Each stored finding gives the findings id and text for its location. The
                // location id is taken through its text and int.Parse, so the text must be a whole
                // number; for example "7" maps to HumanBodyPart 7.
                foreach (var bodyFinding in this.originalBodyFindings)
                {
                    BodyAreaAssessment bodyArea = SecondarySurveyController.GetBodyAreaAssessment(assessments, (HumanBodyPart)int.Parse(bodyFinding.LocationId.ToString()));
                    if (bodyArea == null)
                    {
                        bodyArea = new BodyAreaAssessment((HumanBodyPart)int.Parse(bodyFinding.LocationId.ToString()));
                    }

                    bodyArea.FindingsId = decimal.Parse(bodyFinding.FindingsId.ToString());
                    bodyArea.Findings = bodyFinding.Findings.ToSafeString();

                    // The area is added whether it was found or newly created.
                    assessments.Add(bodyArea);
                }

                // Stored assessment rows carry their body part in Criteria and the exam value in
                // Value. isPartExists is set true only when the area was created in this pass, and
                // only then is the area appended to the list.
                foreach (var assessment in this.originalBodyAssessments)
                {
                    BodyAreaAssessment bodyArea = SecondarySurveyController.GetBodyAreaAssessment(assessments, (HumanBodyPart)int.Parse(assessment.Criteria.ToString()));
                    bool isPartExists = false;
                    if (bodyArea == null)
                    {
                        bodyArea = new BodyAreaAssessment((HumanBodyPart)int.Parse(assessment.Criteria.ToString()));
                        isPartExists = true;
                    }

                    // A stored value is resolved to the first entry of the full lookup list whose
                    // Value Compare-matches it. The resolved instance is the shared one, not a
                    // copy.
                    var assessedBody = this.allBodyAssessments.FirstOrDefault(l => l.Value.Compare(assessment.Value));
                    // A stored value with no lookup entry is skipped, and an area created just for
                    // it is not added.
                    if (assessedBody == null) continue;

                    // With pertinent negatives on, every regular assessment counts as present, so
                    // its shared lookup entry is flagged Present 1 and NotPresent 0.
                    if (bodyViewModel.IsPRNEGATIVEApplied && assessedBody != null)
                    {
                        assessedBody.Present = 1;
                        assessedBody.NotPresent = 0;
                    }

                    bodyArea.Assessment.Add(assessedBody);

                    if (isPartExists)
                    {
                        assessments.Add(bodyArea);
                    }
                }

                // Pertinent negative rows are merged into the same areas but flagged NotPresent 1
                // and Present 0. Because the flags sit on the shared lookup instance, a value
                // matched in both loops ends as not present, since this loop runs last.
                if (bodyViewModel.IsPRNEGATIVEApplied)
                {
                    foreach (var assessment in this.originalPertinentBodyAssessments)
                    {
                        BodyAreaAssessment bodyArea = SecondarySurveyController.GetBodyAreaAssessment(assessments, (HumanBodyPart)int.Parse(assessment.Criteria.ToString()));
                        bool isPartExists = false;
                        if (bodyArea == null)
                        {
                            bodyArea = new BodyAreaAssessment((HumanBodyPart)int.Parse(assessment.Criteria.ToString()));
                            isPartExists = true;
                        }

                        // The same lookup matching as the regular loop applies here, and unmatched
                        // values are skipped the same way.
                        var assessedBody = this.allBodyAssessments.FirstOrDefault(l => l.Value.Compare(assessment.Value));
                        if (assessedBody == null) continue;
                        assessedBody.NotPresent = 1;
                        assessedBody.Present = 0;

                        bodyArea.Assessment.Add(assessedBody);

                        if (isPartExists)
                        {
                            assessments.Add(bodyArea);
                        }
                    }
                }

                // From here on, the view model's Assessments collection is the live state that the
                // selection handlers change and SaveBodyAssessmentDetails writes out.
                bodyViewModel.Assessments = assessments;

                bodyViewModel.OnBodyAssessmentSelection = (o) => { this.OnBodyAssessmentSelection(o); };
                // In the assessment view, a part picked from its annotation list goes straight to
                // UpdateBodyAssessment, so no sub-part dialog is shown there, unlike on the main
                // body.
                bodyViewModel.OnBodyPartAnnotationSelection = (bodyPart) => { this.UpdateBodyAssessment(bodyPart); };

                // This is the PR_BURNS row loaded by CreateTable. A chart with no stored burn row
                // has IS_TBSA forced to true there, so it opens in TBSA mode.
                var burn = this.Tables[TableStringDeclarations.PR_BURNS];
                var burnAssessment = new BurnsAssessment();
                var burnViewModel = this.ViewModels[SecondarySurveyVM.BurnAssessment.ToString()] as SecondarySurveyBurnAssessmentViewModel;
                burnViewModel.Assessment = burnAssessment;
                // Switching between TBSA and the rule of nine in the burn view is forwarded to the
                // main view so it can swap the body drawing.
                burnViewModel.BurnAssessmentTypeChanged = (isTBSA) => { this.Model.View.OnBurnAssessmentTypeChanged(isTBSA); };
                burnAssessment.IsTotalBody = burn["IS_TBSA"].SafeConvert<bool>();
                // The two modes are kept as exact opposites; only IS_TBSA is stored.
                burnAssessment.IsRuleOf9 = !burnAssessment.IsTotalBody;
                // Each combo value is resolved by matching the stored column text against the
                // lookup values. A null column resolves to the blank first entry built in
                // CreateConstantLookups.
                burnAssessment.BurnType = this.GetLookupValue(LookupStringDeclarations.BURNTYPE, TableStringDeclarations.PR_BURNS, "TYPE");
                burnAssessment.SingedNasalHair = this.GetLookupValue(LookupStringDeclarations.SINGEDNASALHAIR, TableStringDeclarations.PR_BURNS, "NASAL");
                burnAssessment.CarbonInMouth = this.GetLookupValue(LookupStringDeclarations.CARBONINMOUTH, TableStringDeclarations.PR_BURNS, "CARBON");
                burnAssessment.PoorVentilation = this.GetLookupValue(LookupStringDeclarations.POORVENTILATION, TableStringDeclarations.PR_BURNS, "POOR_VENT");
                // SafeConvert turns each stored column into the typed property value.
                burnAssessment.COLevel = burn["CO"].SafeConvert<string>();
                burnAssessment.TBSA = burn["TBSA"].SafeConvert<double>();
                burnAssessment.FirstDegree = burn["FIRST_DEGREE"].SafeConvert<double>();
                burnAssessment.SecondDegree = burn["SECOND_DEGREE"].SafeConvert<double>();
                burnAssessment.ThirdDegree = burn["THIRD_DEGREE"].SafeConvert<double>();

                // All four areas are always created, in this fixed order.
                // SaveBurnAssessmentDetails finds them again by BodyPart through GetBodyArea and
                // reads them without a null check.
                burnAssessment.BodyAnteriorPosterior = new ObservableCollection<BurntArea>()
                {
                    new BurntArea()
                    {
                        BodyPart = BurntBodyArea.Head,
                        Anterior = burn["HEAD_ANTERIOR"].SafeConvert<double>(),
                        Posterior = burn["HEAD_POSTERIOR"].SafeConvert<double>(),
                    },
                    new BurntArea()
                    {
                        BodyPart = BurntBodyArea.Arms,
                        Anterior = burn["ARMS_ANTERIOR"].SafeConvert<double>(),
                        Posterior = burn["ARMS_POSTERIOR"].SafeConvert<double>(),
                    },
                    new BurntArea()
                    {
                        BodyPart = BurntBodyArea.Trunk,
                        Anterior = burn["TRUNK_ANTERIOR"].SafeConvert<double>(),
                        Posterior = burn["TRUNK_POSTERIOR"].SafeConvert<double>(),
                    },
                    new BurntArea()
                    {
                        BodyPart = BurntBodyArea.Legs,
                        Anterior = burn["LEGS_ANTERIOR"].SafeConvert<double>(),
                        Posterior = burn["LEGS_POSTERIOR"].SafeConvert<double>(),
                    },
                };

                // Burn drawings are stored as one row per view, keyed by PRID and TYPE. The front
                // view is "A" and the back is "P", matching the TYPE that SaveBurnAnnotations
                // writes.
                var burnViewModelFront = this.surveyService.GetTableRow(TableStringDeclarations.PR_BURNS_ANNOTATION, new Dictionary<string, object>() { { "PRID", this.chartDetails.PRID }, { "TYPE", "A" } });
                var burnViewModelBack = this.surveyService.GetTableRow(TableStringDeclarations.PR_BURNS_ANNOTATION, new Dictionary<string, object>() { { "PRID", this.chartDetails.PRID }, { "TYPE", "P" } });

                // Only the dictionary for the stored mode gets the saved drawings; the other mode
                // keeps whatever the model already holds.
                if (burnAssessment.IsTotalBody)
                {
                    // A missing or null CONTENTS column gives a null Annotations for that view.
                    this.Model.TBSAAnnotations[HumanBodyView.Front] = SecondarySurveyController.GetDeserializedAnnotations(burnViewModelFront["CONTENTS"] as byte[]);
                    this.Model.TBSAAnnotations[HumanBodyView.Back] = SecondarySurveyController.GetDeserializedAnnotations(burnViewModelBack["CONTENTS"] as byte[]);
                }
                else
                {
                    this.Model.RuleOf9Annotations[HumanBodyView.Front] = SecondarySurveyController.GetDeserializedAnnotations(burnViewModelFront["CONTENTS"] as byte[]);
                    this.Model.RuleOf9Annotations[HumanBodyView.Back] = SecondarySurveyController.GetDeserializedAnnotations(burnViewModelBack["CONTENTS"] as byte[]);
                }

                // TryParse leaves 0 for empty or non-integer text, so a weight of "72.5" shows as
                // 0.
                int patientWeight = 0;
                int.TryParse(this.Tables[TableStringDeclarations.PT_MAIN]["WEIGHT"].ToSafeString(), out patientWeight);
                burnViewModel.PatientWeight = patientWeight;
                // The weight type is read from PT_MAIN the same way as the burn combos, but
                // against the WEIGHTTYPE lookup loaded from the store.
                burnViewModel.WeightType = this.GetLookupValue(LookupStringDeclarations.WEIGHTTYPE, TableStringDeclarations.PT_MAIN, "WEIGHT_TYPE");
                // The cast truncates the stored TBSA percentage; for example 45.7 becomes 45.
                burnViewModel.BodyBurned = (int)burnAssessment.TBSA;

                // The main model asks for a child view model by enum value, using the same
                // ToString keys as CreateViewModels.
                this.Model.GetViewModel = (vm) => { return this.ViewModels[vm.ToString()]; };
                // The screen always opens on the information view, whatever the current operation
                // mode.
                this.Model.CurrentView = this.ViewModels[SecondarySurveyVM.Information.ToString()];
            }
        }

        /// <summary>
        /// Updates the assessed body parts.
        /// </summary>
        private void UpdateAssessedBodyParts()
        {
            // Each body area in the assessment view model marks all adorners with the same
            // BodyPartId as assessed and shows them at half opacity. Each adorner is added to
            // AssessedBodyPart only if ContainsBodyPart does not already find it there.
            using (new Tracer("SecondarySurveyController-UpdateAssessedBodyParts"))
            {
                var assessmentViewModel = this.ViewModels[SecondarySurveyVM.BodyAssessment.ToString()] as SecondarySurveyAssessmentViewModel;

                foreach (var bodyAssessment in assessmentViewModel.Assessments)
                {
                    // One body part id can match several adorners, for example across front and
                    // back views, so every match is handled.
                    var bodyParts = this.Model.AllBodyParts.Where(b => b.BodyPartId == bodyAssessment.BodyPart).ToArray();
                    if (bodyParts != null)
                    {
                        foreach (var part in bodyParts)
                        {
                            part.IsAssessed = true;
                            (part as Adorner).Opacity = 0.5;
                            if (!this.Model.ContainsBodyPart(this.Model.AssessedBodyPart, part))
                            {
                                this.Model.AssessedBodyPart.Add(part);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to handle when the Body Assessment is selected from list.
        /// </summary>
        /// <param name="bodyPart">An instance of <see cref="FilteredLookupValue"/> for Body Assessment</param>
        private void OnBodyAssessmentSelection(FilteredLookupValue bodyPart)
        {
            // A null selection does nothing. Otherwise Criteria holds the body part id as text,
            // which must parse as an integer.
            if (bodyPart != null)
            {
                int bodyPartId = int.Parse(bodyPart.Criteria.ToString());
                // All adorners for that part are marked assessed, added to the assessed set if
                // missing, and taken out of the annotated set, so a part is not shown in both.
                var currentBody = this.Model.AllBodyParts.Where(b => (int)b.BodyPartId == bodyPartId).ToArray();
                if (currentBody != null)
                {
                    foreach (var part in currentBody)
                    {
                        part.IsAssessed = true;
                        (part as Adorner).Opacity = 0.5;
                        if (!this.Model.ContainsBodyPart(this.Model.AssessedBodyPart, part))
                        {
                            this.Model.AssessedBodyPart.Add(part);
                        }

                        if (this.Model.ContainsBodyPart(this.Model.AnnotatedBodyPart, part))
                        {
                            this.Model.AnnotatedBodyPart.Remove(part);
                        }
                    }

                    var assessmentViewModel = this.ViewModels[SecondarySurveyVM.BodyAssessment.ToString()] as SecondarySurveyAssessmentViewModel;
                    // The area for this part, or null if none exists yet, is passed to
                    // SetClonedAssessment. That method prepares the CurrentAssessment read on the
                    // next check.
                    var currentOriginalAssessment = SecondarySurveyController.GetBodyAreaAssessment(assessmentViewModel, (HumanBodyPart)bodyPartId);
                    assessmentViewModel.SetClonedAssessment(currentOriginalAssessment);

                    // If the cloned assessment has no entries, the part is not really assessed, so
                    // its adorners are taken back out of AssessedBodyPart and their flag is
                    // cleared. Their opacity is not reset here.
                    if (assessmentViewModel.CurrentAssessment.Assessment.Count == 0 && currentBody != null && currentBody.Count() > 0)
                    {
                        currentBody.ForEach(o =>
                        {
                            this.Model.AssessedBodyPart.Remove(o);
                            o.IsAssessed = false;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Saves the assessment details.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        private void SaveAssessmentDetails(SecondarySurveyViewModel viewModel)
        {
            // The human body is reset on the model before anything is read or saved.
            viewModel.ResetHumanBody();
            // On a gender change, the body type maps Man to "M" and Female to "F". Any other body
            // type leaves the chart's gender as it was, and that value is still written to
            // PT_MAIN.
            if (viewModel.IsGenderChanged)
            {
                switch (viewModel.BodyType)
                {
                    case HumanBodyType.Man:
                        this.chartDetails.Gender = "M";
                        break;

                    case HumanBodyType.Female:
                        this.chartDetails.Gender = "F";
                        break;
                }

                this.Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX] = this.chartDetails.Gender;
                // The PT_MAIN row is saved with its SQL_PT_MAIN_ID key column, so the changed SEX
                // column reaches the store.
                this.surveyService.SaveTableRow(this.Tables[TableStringDeclarations.PT_MAIN], TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.SQL_PT_MAIN_ID, ColumnStringDeclarations.SQL_PT_MAIN_ID);

                // The chart's injury assessment is deleted when the gender changes, and
                // ChartController is then told through the messenger with UpdatedGender.
                this.surveyService.DeleteInjuryAssessment(this.chartDetails.ChartId);
                this.messenger.Send<object, ChartController>(StringDeclarations.UpdatedGender);
            }

            // The save order is annotations, then body assessments and findings, then burns, and
            // closing the model comes last. Each step writes its own tables independently.
            this.SaveAnnotationDetails();
            this.SaveBodyAssessmentDetails();
            this.SaveBurnAssessmentDetails();
            this.Model.Close();
        }

        /// <summary>
        /// Saves the annotation details.
        /// </summary>
        private void SaveAnnotationDetails()
        {
            using (new Tracer("SecondarySurveyController-SaveAnnotationDetails"))
            {
                // One Annotations object is built for every value of HumanBodyView, even an empty
                // one, so the serialized dictionary always has an entry per view.
                Dictionary<HumanBodyView, Annotations> annotations = new Dictionary<HumanBodyView, Annotations>();
                foreach (HumanBodyView humanBodyView in Enum.GetValues(typeof(HumanBodyView)))
                {
                    Annotations annotation = new Annotations();
                    if (this.Model.TextAnnotations.ContainsKey(humanBodyView))
                    {
                        foreach (var textAnnotation in this.Model.TextAnnotations[humanBodyView])
                        {
                            // Text boxes left empty are not stored.
                            if (!string.IsNullOrEmpty(textAnnotation.Text))
                            {
                                var annotationEntity = new TextAnnotation();
                                annotationEntity.Text = textAnnotation.Text;
                                annotationEntity.Location = textAnnotation.Location;
                                annotation.TextAnnotations.Add(annotationEntity);
                            }
                        }
                    }

                    if (this.Model.WholeBodyAnnotationAdorner.ContainsKey(humanBodyView))
                    {
                        DrawingAdorner drawingAdorner = this.Model.WholeBodyAnnotationAdorner[humanBodyView];
                        // An adorner with no strokes adds no freehand annotation for that view.
                        if (drawingAdorner.BurnStrokes.Count > 0)
                        {
                            FreehandAnnotation freehandAnnotation = new FreehandAnnotation();
                            freehandAnnotation.BurnStrokes = new Point[drawingAdorner.BurnStrokes.Count][];
                            // Each stroke's stylus points are copied into a plain Point array. Its
                            // size, stroke colour and fill colour are appended to three parallel
                            // collections, so index i in each collection belongs to stroke i.
                            for (int i = 0; i < drawingAdorner.BurnStrokes.Count; i++)
                            {
                                freehandAnnotation.BurnStrokes[i] = new Point[drawingAdorner.BurnStrokes[i].StylusPoints.Count];
                                for (int j = 0; j < drawingAdorner.BurnStrokes[i].StylusPoints.Count; j++)
                                {
                                    freehandAnnotation.BurnStrokes[i][j] = new Point();
                                    freehandAnnotation.BurnStrokes[i][j].X = drawingAdorner.BurnStrokes[i].StylusPoints[j].X;
                                    freehandAnnotation.BurnStrokes[i][j].Y = drawingAdorner.BurnStrokes[i].StylusPoints[j].Y;
                                }

                                // The stroke thickness is kept as a Size made from the drawing
                                // attributes' width and height.
                                freehandAnnotation.ThicknessCollection.Add(new Size(drawingAdorner.BurnStrokes[i].DrawingAttributes.Width, drawingAdorner.BurnStrokes[i].DrawingAttributes.Height));
                                Color col = new Color();
                                col.Alpha = drawingAdorner.BurnStrokes[i].DrawingAttributes.Color.A;
                                col.Red = drawingAdorner.BurnStrokes[i].DrawingAttributes.Color.R;
                                col.Green = drawingAdorner.BurnStrokes[i].DrawingAttributes.Color.G;
                                col.Blue = drawingAdorner.BurnStrokes[i].DrawingAttributes.Color.B;
                                freehandAnnotation.StrokeColorCollection.Add(col);

                                // The fill colour stays null when no polygon is attached to the
                                // stroke. This keeps FillColorCollection the same length as the
                                // strokes.
                                Color b = null;
                                if (drawingAdorner.ShapeAttachedToStroke.ContainsKey(drawingAdorner.BurnStrokes[i]))
                                {
                                    Polygon element = drawingAdorner.ShapeAttachedToStroke[drawingAdorner.BurnStrokes[i]];
                                    b = new Color();
                                    // The attached polygon's fill is read as a SolidColorBrush and
                                    // used directly, so filled shapes must use solid brushes.
                                    SolidColorBrush attachedBrush = element.Fill as SolidColorBrush;
                                    b.Alpha = attachedBrush.Color.A;
                                    b.Red = attachedBrush.Color.R;
                                    b.Green = attachedBrush.Color.G;
                                    b.Blue = attachedBrush.Color.B;
                                }

                                freehandAnnotation.FillColorCollection.Add(b);
                            }

                            // All strokes of one view go into a single FreehandAnnotation.
                            annotation.FreehandAnnotations.Add(freehandAnnotation);
                        }
                    }

                    // An image is rendered only when the view has text or strokes. Otherwise the
                    // column is set to null, which clears any earlier image for that view.
                    byte[] image = null;
                    if (annotation.TextAnnotations.Count > 0 || annotation.FreehandAnnotations.Count > 0)
                    {
                        image = this.Model.SaveAssessmentImage(OperationMode.Annotate, humanBodyView);
                    }

                    // The column name is IMAGEDATA_ followed by the enum name, upper-cased; for
                    // example, a view named Front writes IMAGEDATA_FRONT.
                    string imageDataName = "IMAGEDATA_" + humanBodyView.ToString();
                    this.Tables[TableStringDeclarations.PR_EXAM_DRAWING][imageDataName.ToUpper()] = image;
                    annotations.Add(humanBodyView, annotation);
                }

                this.Tables[TableStringDeclarations.PR_EXAM_DRAWING][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                // The whole per-view dictionary is serialized into DRAWING, which
                // PerformSpecificAction reads back with GetDeserializedAllAnnotations.
                this.Tables[TableStringDeclarations.PR_EXAM_DRAWING]["DRAWING"] = SecondarySurveyController.GetSerializedAllAnnotations(annotations);
                this.surveyService.SaveBodyAnnotations(this.Tables[TableStringDeclarations.PR_EXAM_DRAWING], TableStringDeclarations.PR_EXAM_DRAWING, "SQL_PR_EXAM_DRAWING_ID", string.Empty);
            }
        }

        /// <summary>
        /// Gets the serialized annotations.
        /// </summary>
        /// <param name="annotations">The annotations.</param>
        /// <returns>A byte array.</returns>
        public static byte[] GetSerializedAnnotations(Annotations annotations)
        {
            // The Annotations object graph is written with BinaryFormatter into a memory stream,
            // and the stream's buffer is returned. SaveBurnAnnotations stores the result in the
            // CONTENTS column, and GetDeserializedAnnotations reads it back.
            byte[] buffer;
            using (new Tracer("SecondarySurveyController-GetSerializedAnnotations"))
            {

                MemoryStream memoryStream = new MemoryStream();

                BinaryFormatter binaryFormater = new BinaryFormatter();

                binaryFormater.Serialize(memoryStream, annotations);

                buffer = memoryStream.GetBuffer();
            }

            return buffer;
        }

        /// <summary>
        /// Gets the serialized annotations.
        /// </summary>
        /// <param name="annotations">The annotations.</param>
        /// <returns>A byte array.</returns>
        public static byte[] GetSerializedAllAnnotations(Dictionary<HumanBodyView, Annotations> annotations)
        {
            // This is the same BinaryFormatter path as GetSerializedAnnotations, but for the whole
            // view-to-annotations dictionary stored in DRAWING.
            byte[] buffer;
            using (new Tracer("SecondarySurveyController-GetSerializedAllAnnotations"))
            {
                var memoryStream = new MemoryStream();

                var binaryFormater = new BinaryFormatter();

                binaryFormater.Serialize(memoryStream, annotations);

                buffer = memoryStream.GetBuffer();
            }

            return buffer;
        }

        /// <summary>
        /// Gets the deserialized annotations.
        /// </summary>
        /// <param name="annotations">The annotations.</param>
        /// <returns>Returns an instance of <see cref="Annotations"/> for the specified body view.</returns>
        public static Annotations GetDeserializedAnnotations(byte[] annotations)
        {
            // A null array returns null. Data that deserializes to some other type also returns
            // null, through the as-cast.
            Annotations annotation = null;
            using (new Tracer("SecondarySurveyController-GetDeserializedAnnotations"))
            {
                if (annotations != null)
                {
                    MemoryStream memoryStream = new MemoryStream(annotations);

                    BinaryFormatter binaryFormater = new BinaryFormatter();

                    annotation = binaryFormater.Deserialize(memoryStream) as Annotations;
                }
            }

            return annotation;
        }

        /// <summary>
        /// Gets the deserialized annotations.
        /// </summary>
        /// <param name="annotations">The annotations.</param>
        /// <returns>Returns an instance of <see cref="Dictionary{Annotations, HumanBodyView}"/> for the body views.</returns>
        public static Dictionary<HumanBodyView, Annotations> GetDeserializedAllAnnotations(byte[] annotations)
        {
            // A null array returns an empty dictionary, not null. Data of another type still gives
            // null, through the as-cast.
            var allannotation = new Dictionary<HumanBodyView, Annotations>();
            using (new Tracer("SecondarySurveyController-GetDeserializedAllAnnotations"))
            {
                if (annotations != null)
                {
                    var memoryStream = new MemoryStream(annotations);

                    var binaryFormater = new BinaryFormatter();

                    allannotation = binaryFormater.Deserialize(memoryStream) as Dictionary<HumanBodyView, Annotations>;
                }
            }

            return allannotation;
        }

        /// <summary>
        /// Saves the body assessment details.
        /// </summary>
        private void SaveBodyAssessmentDetails()
        {
            using (new Tracer("SecondarySurveyController-SaveBodyAssessmentDetails"))
            {
                // One timestamp is taken so every assessment, negative and finding row written in
                // this save shares the same ASSESS_DT.
                DateTime date = DateTime.Now;
                var bodyViewModel = this.ViewModels[SecondarySurveyVM.BodyAssessment.ToString()] as SecondarySurveyAssessmentViewModel;

                // Rows are replaced by deleting first. Every location that had a stored
                // assessment, pertinent negative or finding at load time is deleted by chart and
                // location, then the current state is inserted.
                foreach (var originalBodyAssessment in this.originalBodyAssessments)
                {
                    this.surveyService.DeleteBodyAssessments(this.chartDetails.ChartId, (decimal)originalBodyAssessment.Criteria);
                }

                // Pertinent negative rows are only deleted under the same flag that loaded them,
                // since the collection is only filled when the flag is on.
                if (bodyViewModel.IsPRNEGATIVEApplied)
                {
                    foreach (var originalPertinentBodyAssessment in this.originalPertinentBodyAssessments)
                    {
                        this.surveyService.DeletePertinentBodyAssessments(this.chartDetails.ChartId, (decimal)originalPertinentBodyAssessment.Criteria);
                    }
                }

                foreach (var originalBodyFinding in this.originalBodyFindings)
                {
                    this.surveyService.DeleteBodyFindings(this.chartDetails.ChartId, (decimal)originalBodyFinding.LocationId);
                }

                foreach (BodyAreaAssessment assessedBodyArea in bodyViewModel.Assessments)
                {
                    foreach (FilteredLookupValue assessment in assessedBodyArea.Assessment)
                    {
                        // With pertinent negatives on, entries marked NotPresent go to
                        // PR_EXAM_NEGATIVE and skip the regular insert. Every other entry,
                        // including all entries when the flag is off, goes to PR_EXAM.
                        if (bodyViewModel.IsPRNEGATIVEApplied)
                        {
                            if (assessment.NotPresent > 0)
                            {
                                // Each row is a fresh editable row from the service, filled with
                                // chart, exam value, location and timestamp, then saved.
                                var assessNeg = this.surveyService.GetEditableBodyPertinentAssessments(null);
                                assessNeg["PRID"] = this.chartDetails.ChartId;
                                assessNeg["EXAM_VALUE_ID"] = assessment.Value;
                                // The location comes from the lookup entry's Criteria, which is
                                // the body part the value belongs to, not from the area object.
                                assessNeg["LOCATION_ID"] = Convert.ToInt32(assessment.Criteria);
                                assessNeg["ASSESS_DT"] = date;
                                this.surveyService.SaveAssessment(assessNeg, TableStringDeclarations.PR_EXAM_NEGATIVE, "SQL_PR_EXAM_NEGATIVE_ID", string.Empty);
                                continue;
                            }
                        }

                        var assess = this.surveyService.GetEditableBodyAssessments(null);
                        assess["PRID"] = this.chartDetails.ChartId;
                        assess["EXAM_VALUE_ID"] = assessment.Value;
                        assess["LOCATION_ID"] = Convert.ToInt32(assessment.Criteria);
                        assess["ASSESS_DT"] = date;
                        this.surveyService.SaveAssessment(assess, TableStringDeclarations.PR_EXAM, "SQL_PR_EXAM_ID", string.Empty);
                    }

                    // A findings row is written only when the area has non-empty text. An area
                    // with assessments but no text writes no findings row.
                    if (!string.IsNullOrEmpty(assessedBodyArea.Findings.ToSafeString()))
                    {
                        var findings = this.surveyService.GetEditableBodyFindings(null);
                        findings["PRID"] = this.chartDetails.ChartId;
                        // The findings location is the area's enum value as an int.
                        findings["EXAM_LOCATION_ID"] = (int)assessedBodyArea.BodyPart;
                        findings["COMMENTS"] = assessedBodyArea.Findings;
                        findings["ASSESS_DT"] = date;
                        this.surveyService.SaveAssessment(findings, TableStringDeclarations.PR_EXAM_FINDINGS, "SQL_PR_EXAM_FINDINGS_ID", string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the burn assessment details.
        /// </summary>
        private void SaveBurnAssessmentDetails()
        {
            using (new Tracer("SecondarySurveyController-SaveBurnAssessmentDetails"))
            {
                var viewModel = this.ViewModels[SecondarySurveyVM.BurnAssessment.ToString()] as SecondarySurveyBurnAssessmentViewModel;
                // When HasBurnAssessment finds no entered data, the burn row is deleted instead of
                // saved.
                if (this.HasBurnAssessment(viewModel.Assessment))
                {
                    this.Tables[TableStringDeclarations.PR_BURNS]["PRID"] = this.chartDetails.ChartId;
                    // The same PR_BURNS row loaded by CreateTable is updated in place and saved,
                    // so its SQL_PR_BURNS_ID key carries over.
                    this.Tables[TableStringDeclarations.PR_BURNS]["IS_TBSA"] = viewModel.Assessment.IsTotalBody;
                    // The static GetLookupValue unwraps each selected LookupValue to its stored
                    // Value, and a null selection stays null.
                    this.Tables[TableStringDeclarations.PR_BURNS]["TYPE"] = SecondarySurveyController.GetLookupValue(viewModel.Assessment.BurnType);
                    this.Tables[TableStringDeclarations.PR_BURNS]["NASAL"] = SecondarySurveyController.GetLookupValue(viewModel.Assessment.SingedNasalHair);
                    this.Tables[TableStringDeclarations.PR_BURNS]["CARBON"] = SecondarySurveyController.GetLookupValue(viewModel.Assessment.CarbonInMouth);
                    this.Tables[TableStringDeclarations.PR_BURNS]["POOR_VENT"] = SecondarySurveyController.GetLookupValue(viewModel.Assessment.PoorVentilation);
                    this.Tables[TableStringDeclarations.PR_BURNS]["CO"] = viewModel.Assessment.COLevel;
                    this.Tables[TableStringDeclarations.PR_BURNS]["TBSA"] = viewModel.Assessment.TBSA;
                    this.Tables[TableStringDeclarations.PR_BURNS]["FIRST_DEGREE"] = viewModel.Assessment.FirstDegree;
                    this.Tables[TableStringDeclarations.PR_BURNS]["SECOND_DEGREE"] = viewModel.Assessment.SecondDegree;
                    this.Tables[TableStringDeclarations.PR_BURNS]["THIRD_DEGREE"] = viewModel.Assessment.ThirdDegree;
                    // Each area is found by BodyPart and read without a null check. This relies on
                    // the four areas always created in PerformSpecificAction.
                    BurntArea burnArea = null;
                    burnArea = SecondarySurveyController.GetBodyArea(viewModel, BurntBodyArea.Head);
                    this.Tables[TableStringDeclarations.PR_BURNS]["HEAD_ANTERIOR"] = burnArea.Anterior;
                    this.Tables[TableStringDeclarations.PR_BURNS]["HEAD_POSTERIOR"] = burnArea.Posterior;
                    burnArea = SecondarySurveyController.GetBodyArea(viewModel, BurntBodyArea.Arms);
                    this.Tables[TableStringDeclarations.PR_BURNS]["ARMS_ANTERIOR"] = burnArea.Anterior;
                    this.Tables[TableStringDeclarations.PR_BURNS]["ARMS_POSTERIOR"] = burnArea.Posterior;
                    burnArea = SecondarySurveyController.GetBodyArea(viewModel, BurntBodyArea.Trunk);
                    this.Tables[TableStringDeclarations.PR_BURNS]["TRUNK_ANTERIOR"] = burnArea.Anterior;
                    this.Tables[TableStringDeclarations.PR_BURNS]["TRUNK_POSTERIOR"] = burnArea.Posterior;
                    burnArea = SecondarySurveyController.GetBodyArea(viewModel, BurntBodyArea.Legs);
                    this.Tables[TableStringDeclarations.PR_BURNS]["LEGS_ANTERIOR"] = burnArea.Anterior;
                    this.Tables[TableStringDeclarations.PR_BURNS]["LEGS_POSTERIOR"] = burnArea.Posterior;
                    this.surveyService.SaveAssessment(this.Tables[TableStringDeclarations.PR_BURNS], TableStringDeclarations.PR_BURNS, "SQL_PR_BURNS_ID", string.Empty);
                }
                else
                {
                    this.surveyService.DeleteBurns(this.chartDetails.ChartId);
                }

                // Burn exam details and burn annotations are always deleted. They are then rebuilt
                // only from adorners that hold data, so cleared parts leave no rows.
                this.surveyService.DeleteBurnExaminationDetails(this.chartDetails.ChartId);

                // Delete the burn annotations.
                this.surveyService.DeleteBurnAnnotations(this.chartDetails.ChartId);

                // In TBSA mode the adorner lists are cast to DrawingAdorner by the foreach. In
                // rule-of-nine mode they are cast to BurntBodyAreaAdorner, so each list must hold
                // only that type.
                if (viewModel.Assessment.IsTotalBody)
                {
                    foreach (var bodyView in this.Model.BodyPartsForTBSA.Keys)
                    {
                        var tbsa = new Annotations();

                        foreach (DrawingAdorner drawingAdorner in this.Model.BodyPartsForTBSA[bodyView])
                        {
                            if (drawingAdorner.BurnStrokes.Count > 0)
                            {
                                // The TBSA record keeps the part id, the stroke points, and the
                                // stroke colours split into four parallel byte collections. Index
                                // i of each collection belongs to stroke i.
                                TBSAAnnotation tbsaAnnotation = new TBSAAnnotation();
                                tbsaAnnotation.BodyPart = (int)drawingAdorner.BodyPartId;
                                tbsaAnnotation.BurnStrokes = new Point[drawingAdorner.BurnStrokes.Count][];
                                tbsaAnnotation.ACollection = new Collection<byte>();
                                tbsaAnnotation.RCollection = new Collection<byte>();
                                tbsaAnnotation.GCollection = new Collection<byte>();
                                tbsaAnnotation.BCollection = new Collection<byte>();
                                for (int i = 0; i < drawingAdorner.BurnStrokes.Count; i++)
                                {
                                    tbsaAnnotation.BurnStrokes[i] = new Point[drawingAdorner.BurnStrokes[i].StylusPoints.Count];
                                    for (int j = 0; j < drawingAdorner.BurnStrokes[i].StylusPoints.Count; j++)
                                    {
                                        tbsaAnnotation.BurnStrokes[i][j] = new Point();
                                        tbsaAnnotation.BurnStrokes[i][j].X = drawingAdorner.BurnStrokes[i].StylusPoints[j].X;
                                        tbsaAnnotation.BurnStrokes[i][j].Y = drawingAdorner.BurnStrokes[i].StylusPoints[j].Y;
                                    }

                                    tbsaAnnotation.ACollection.Add(drawingAdorner.BurnStrokes[i].DrawingAttributes.Color.A);
                                    tbsaAnnotation.RCollection.Add(drawingAdorner.BurnStrokes[i].DrawingAttributes.Color.R);
                                    tbsaAnnotation.GCollection.Add(drawingAdorner.BurnStrokes[i].DrawingAttributes.Color.G);
                                    tbsaAnnotation.BCollection.Add(drawingAdorner.BurnStrokes[i].DrawingAttributes.Color.B);
                                }

                                tbsa.TBSAAnnotations.Add(tbsaAnnotation);
                                // One burn exam row is written for each burn type the adorner
                                // reports.
                                foreach (int burnType in drawingAdorner.GetBurnTypes())
                                {
                                    this.SaveBurnExaminationDetails(drawingAdorner, burnType);
                                }
                            }
                        }

                        // A view gets an annotation row only if at least one adorner in it had
                        // strokes.
                        if (tbsa.TBSAAnnotations.Count > 0)
                        {
                            this.SaveBurnAnnotations(bodyView, tbsa);
                        }
                    }
                }
                else
                {
                    foreach (var bodyView in this.Model.BodyPartsForRuleOf9.Keys)
                    {
                        var tbsa = new Annotations();

                        foreach (BurntBodyAreaAdorner drawingAdorner in this.Model.BodyPartsForRuleOf9[bodyView])
                        {
                            // Only areas with a burn degree set are stored.
                            if (drawingAdorner.BurnDegree != BurnDegree.None)
                            {
                                RuleOf9Annotation ruleOf9Annotation = new RuleOf9Annotation();
                                ruleOf9Annotation.BodyPart = (int)drawingAdorner.BodyPartId;
                                // The degree's integer value is also passed as the burn type.
                                // SaveBurnExaminationDetails fills a percentage only for 1, 2 or
                                // 3.
                                ruleOf9Annotation.DegreeOfBurn = (int)drawingAdorner.BurnDegree;
                                tbsa.RuleOf9Annotations.Add(ruleOf9Annotation);
                                this.SaveBurnExaminationDetails(drawingAdorner, ruleOf9Annotation.DegreeOfBurn);
                            }
                        }

                        if (tbsa.RuleOf9Annotations.Count > 0)
                        {
                            this.SaveBurnAnnotations(bodyView, tbsa);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the burn assessment has been performed or not.
        /// </summary>
        /// <param name="burnsAssessment"><see cref="telviRo.Domain.BurnsAssessment"/>
        ///  to be checked against.</param>
        /// <returns><c>true</c> if burn assessment has been performed else <c>false</c>.</returns>
        private bool HasBurnAssessment(BurnsAssessment burnsAssessment)
        {
            // A null assessment counts as none. Otherwise any one of these makes it count: a
            // positive TBSA, a non-null Value on any of the four combo selections, or a non-null
            // CO level; && binds before ||. The blank combo entries have a null Value, so they do
            // not count. "No Burns Appreciated" has the Value "", which is not null, so it does.
            // For example, TBSA 0, all combos blank and CO null give false, and the burn row is
            // deleted.
            bool hasBurnAssessment = false;
            if (burnsAssessment != null)
            {
                hasBurnAssessment = burnsAssessment.TBSA > 0 ||
                                      burnsAssessment.BurnType is LookupValue && ((LookupValue)burnsAssessment.BurnType).Value != null ||
                                      burnsAssessment.SingedNasalHair is LookupValue && ((LookupValue)burnsAssessment.SingedNasalHair).Value != null ||
                                      burnsAssessment.CarbonInMouth is LookupValue && ((LookupValue)burnsAssessment.CarbonInMouth).Value != null ||
                                      burnsAssessment.PoorVentilation is LookupValue && ((LookupValue)burnsAssessment.PoorVentilation).Value != null ||
                                      burnsAssessment.COLevel != null;
            }

            return hasBurnAssessment;
        }

        /// <summary>
        /// Saves the burn anotations.
        /// </summary>
        /// <param name="bodyView">Front or back view of body.</param>
        /// <param name="annotations">Annotations on the particular body view.</param>
        private void SaveBurnAnnotations(HumanBodyView bodyView, Annotations annotations)
        {
            // A new editable annotation row is filled for this view and saved, so each call adds
            // one row per view.
            var annotationProperties = this.surveyService.GetEditableRuleOf9Annotations(null);

            annotationProperties[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
            // Front is stored as TYPE "A", and any other view as "P". PerformSpecificAction uses
            // the same mapping when it loads the two views.
            if (bodyView == HumanBodyView.Front)
            {
                annotationProperties["TYPE"] = "A";
            }
            else
            {
                annotationProperties["TYPE"] = "P";
            }

            annotationProperties["CONTENTS"] = SecondarySurveyController.GetSerializedAnnotations(annotations);
            if (annotations.RuleOf9Annotations.Count > 0 || annotations.TBSAAnnotations.Count > 0)
            {
                // The rendered burn image is stored next to the serialized CONTENTS so the drawing
                // can be shown without rebuilding it.
                annotationProperties["IMAGEDATA"] = this.Model.SaveAssessmentImage(OperationMode.Burn, bodyView);
            }

            this.surveyService.SaveBodyAnnotations(annotationProperties, TableStringDeclarations.PR_BURNS_ANNOTATION, "SQL_PR_BURNS_ANNOTATION_ID", string.Empty);
        }

        /// <summary>
        /// Saves the burn examination details.
        /// </summary>
        /// <param name="bodyPart">Body part of the adorner role in tbsa or rule of nine.</param>
        /// <param name="burnType">Burn type.</param>
        private void SaveBurnExaminationDetails(IBurntBodyAreaAdorner bodyPart, int burnType)
        {
            // Each call writes one PR_EXAM_BURNS row for one part and one burn type.
            var burnExaminationDetails = this.surveyService.GetEditableBurnExaminationDetails(null);

            burnExaminationDetails["PRID"] = this.chartDetails.ChartId;
            // The enum id goes through int and is boxed as decimal for the NEMSIS_EXAM_AREA
            // column.
            burnExaminationDetails["NEMSIS_EXAM_AREA"] = (decimal)(int)bodyPart.BodyPartId;
            burnExaminationDetails["BURN_TYPE"] = burnType;
            // The adorner's own IsAnterior flag decides TYPE "A" or "P", not the view it sits in.
            if (bodyPart.IsAnterior)
            {
                burnExaminationDetails["TYPE"] = "A";
            }
            else
            {
                burnExaminationDetails["TYPE"] = "P";
            }

            // Burn type 1, 2 or 3 picks the first, second or third degree percentage. Any other
            // value leaves BURN_PERCENTAGE unset in the new row.
            if (burnType == 1)
            {
                burnExaminationDetails["BURN_PERCENTAGE"] = bodyPart.FirstDegreePercentage;
            }
            else if (burnType == 2)
            {
                burnExaminationDetails["BURN_PERCENTAGE"] = bodyPart.SecondDegreePercentage;
            }
            else if (burnType == 3)
            {
                burnExaminationDetails["BURN_PERCENTAGE"] = bodyPart.ThirdDegreePercentage;
            }

            this.surveyService.SaveAssessment(burnExaminationDetails, TableStringDeclarations.PR_EXAM_BURNS, "SQL_PR_EXAM_BURNS_ID", string.Empty);
        }

        /// <summary>
        /// Gets the look up value.
        /// </summary>
        /// <param name="lookupValue">The lookup value.</param>
        /// <returns>Actual look up value.</returns>
        public static object GetLookupValue(object lookupValue)
        {
            // A null input passes through as null. A non-null object that is not a LookupValue
            // makes the as-cast null, and reading Value then throws NullReferenceException.
            if (lookupValue == null)
            {
                return null;
            }

            return (lookupValue as LookupValue).Value;
        }

        /// <summary>
        /// Gets the look up value.
        /// </summary>
        /// <param name="lookupType">The lookup declaration.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="lookupForProperty">The lookup for property.</param>
        /// <returns>
        /// The lookup value.
        /// </returns>
        private object GetLookupValue(string lookupType, string tableName, string lookupForProperty)
        {
            // When the stored column is null, the filter accepts every entry, so the first one is
            // returned; for the constant lookups that is the blank item. Otherwise entries with a
            // non-null Value are compared as text. For example, a stored "T" finds Thermal, a
            // stored 1 matches the Value 1 entry, and a stored "" finds "No Burns Appreciated". No
            // match gives null.
            return this.Lookups[lookupType].Cast<LookupValue>().Where(l => this.Tables[tableName][lookupForProperty] == null || l.Value != null && l.Value.ToSafeString() == this.Tables[tableName][lookupForProperty].ToSafeString()).FirstOrDefault();
        }

        /// <summary>
        /// Gets the body area.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="burntBodyArea">The burnt type.</param>
        /// <returns>A body part as burnt area.</returns>
        public static BurntArea GetBodyArea(SecondarySurveyBurnAssessmentViewModel viewModel, BurntBodyArea burntBodyArea)
        {
            // This is a linear search of the four burn areas that returns the first match, or null
            // when that area is not in the list.
            using (new Tracer("SecondarySurveyController-GetBodyArea"))
            {
                BurntArea burntArea = null;
                foreach (var bodyArea in viewModel.Assessment.BodyAnteriorPosterior)
                {
                    if (bodyArea.BodyPart == burntBodyArea)
                    {
                        burntArea = bodyArea;
                        break;
                    }
                }

                return burntArea;
            }
        }

        /// <summary>
        /// Creates the view-models for this secondary survey.
        /// </summary>
        protected override void CreateViewModels()
        {
            // The keys are the SecondarySurveyVM names, and every lookup in this class builds its
            // key the same way with ToString, so they must stay in step.
            this.ViewModels = new Dictionary<string, BaseViewModel>()
            {
                { SecondarySurveyVM.Information.ToString(), new SecondarySurveyInformationViewModel() },
                { SecondarySurveyVM.BodyAssessment.ToString(), new SecondarySurveyAssessmentViewModel() },
                { SecondarySurveyVM.BurnAssessment.ToString(), new SecondarySurveyBurnAssessmentViewModel() },
            };
        }

        /// <summary>
        /// Creates the commands.
        /// </summary>
        protected override void CreateCommands()
        {
            // SaveCommand passes its command parameter to SaveAssessmentDetails. CancelCommand
            // reuses the model's CloseCommand, so Model must be assigned before this runs.
            this.Commands = new Dictionary<string, System.Windows.Input.ICommand>()
            {
                { "SaveCommand", new RelayCommand<SecondarySurveyViewModel>((o) => this.SaveAssessmentDetails(o)) },
                { "CancelCommand", this.Model.CloseCommand },
                { "BlowupCommand", new RelayCommand<SecondarySurveyViewModel>((o) => OpenBlowupWindow(o)) },
            };
        }

        private static void OpenBlowupWindow(SecondarySurveyViewModel vm)
        {

        }

        /// <summary>
        /// Creates application specific database-tables that are required for the
        /// functionality of the SecondarySurvey.
        /// </summary>
        protected override void CreateTable()
        {
            // PT_MAIN is loaded by patient id, while the exam drawing and burn rows are loaded as
            // editable rows by chart id.
            this.Tables[TableStringDeclarations.PT_MAIN] = this.surveyService.GetTableRow(TableStringDeclarations.PT_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PTID, this.chartDetails.PTID } });
            this.Tables[TableStringDeclarations.PR_EXAM_DRAWING] = this.surveyService.GetEditableBodyAnnotations(this.chartDetails.ChartId);
            this.Tables[TableStringDeclarations.PR_BURNS] = this.surveyService.GetEditableBurnAssessment(this.chartDetails.ChartId);
            
            // A null SQL_PR_BURNS_ID means no stored burn row exists, so a new chart defaults to
            // TBSA mode.
            if (this.Tables[TableStringDeclarations.PR_BURNS]["SQL_PR_BURNS_ID"] == null)
            {
                this.Tables[TableStringDeclarations.PR_BURNS]["IS_TBSA"] = true;
            }
        }

        /// <summary>
        /// Creates the lookups.
        /// </summary>
        protected override void CreateLookups()
        {
            // Only the weight type list is loaded from the store; the burn lists are built in code
            // below.
            this.LookupsRequired = new Dictionary<string, string>()
                                   {
                                       { LookupStringDeclarations.WEIGHTTYPE, LookupStringDeclarations.WEIGHTTYPE },
                                   };
        }

        /// <summary>
        /// Creates the constant lookups.
        /// </summary>
        protected override void CreateConstantLookups()
        {
            // Each constant list starts with a blank entry whose Value is null. The private
            // GetLookupValue returns it when the column is null, and HasBurnAssessment treats it
            // as nothing entered.
            this.Lookups.Add(
                LookupStringDeclarations.BURNTYPE,
                new ObservableCollection<object>()
                {
                    new LookupValue()
                    {
                        // The empty-text entry with a null Value is distinct from "No Burns
                        // Appreciated", whose Value is an empty string and counts as entered data.
                        Display = "",
                        Value = null,
                    },
                    new LookupValue()
                    {
                        Display = "No Burns Appreciated",
                        Value = "",
                    },
                    new LookupValue()
                    {
                        Display = "Electrical",
                        Value = "E",
                    },
                    new LookupValue()
                    {
                        Display = "Chemical",
                        Value = "C",
                    },
                    new LookupValue()
                    {
                        Display = "Thermal",
                        Value = "T",
                    },
                });

            this.Lookups.Add(
                LookupStringDeclarations.SINGEDNASALHAIR,
                new ObservableCollection<object>()
                {
                    new LookupValue()
                    {
                        // The yes/no values 0 and 1 are matched against the stored column as text,
                        // so stored 0 and 1 both resolve.
                        Display = "",
                        Value = null,
                    },
                    new LookupValue()
                    {
                        Display = "No",
                        Value = 0,
                    },
                    new LookupValue()
                    {
                        Display = "Yes",
                        Value = 1,
                    },
                });

            this.Lookups.Add(
                LookupStringDeclarations.CARBONINMOUTH,
                new ObservableCollection<object>()
                {
                    new LookupValue()
                    {
                        // This list has the same blank, No (0) and Yes (1) shape, matched the same
                        // way.
                        Display = "",
                        Value = null,
                    },
                    new LookupValue()
                    {
                        Display = "No",
                        Value = 0,
                    },
                    new LookupValue()
                    {
                        Display = "Yes",
                        Value = 1,
                    },
                });

            this.Lookups.Add(
                LookupStringDeclarations.POORVENTILATION,
                new ObservableCollection<object>()
                {
                    new LookupValue()
                    {
                        // This list has the same blank, No (0) and Yes (1) shape as the other
                        // yes/no lists.
                        Display = "",
                        Value = null,
                    },
                    new LookupValue()
                    {
                        Display = "No",
                        Value = 0,
                    },
                    new LookupValue()
                    {
                        Display = "Yes",
                        Value = 1,
                    },
                });
        }

        /// <summary>
        /// Creates the filter lookups.
        /// </summary>
        protected override void CreateFilterLookups()
        {
            // The body assessment lookup starts empty. UpdateBodyAssessment clears and refills it
            // with the entries for each selected part.
            this.Lookups.Add("BODYASSESSMENT", new ObservableCollection<object>());
        }

        /// <summary>
        /// Creates the properties.
        /// </summary>
        protected override void CreateProperties()
        {
        }

        /// <summary>
        /// Creates the unique properties.
        /// </summary>
        protected override void CreateUniqueProperties()
        {
            (this.ViewModels[SecondarySurveyVM.Information.ToString()] as SecondarySurveyInformationViewModel).Properties.Property("AnnotatedBodyPart", () => this.Model.AnnotatedBodyPart);

            // These registrations take lambdas, so each read returns the model's current
            // collections rather than the ones present now.
            var bodyViewModel = this.ViewModels[SecondarySurveyVM.BodyAssessment.ToString()] as SecondarySurveyAssessmentViewModel;
            bodyViewModel.Properties.Property("AnnotatedBodyPart", () => this.Model.AnnotatedBodyPart);
            bodyViewModel.Properties.Property("AssessedBodyPart", () => this.Model.AssessedBodyPart);

            // The burn view model sees both adorner sets, so it can work with whichever burn mode
            // is active.
            var burnViewModel = this.ViewModels[SecondarySurveyVM.BurnAssessment.ToString()] as SecondarySurveyBurnAssessmentViewModel;
            burnViewModel.Properties.Property("BodyPartsForRuleOf9", () => this.Model.BodyPartsForRuleOf9);
            burnViewModel.Properties.Property("BodyPartsForTBSA", () => this.Model.BodyPartsForTBSA);
        }

        /// <summary>
        /// Gets the selected procedure data.
        /// </summary>
        protected override void GetSelectedProcedureData()
        {
        }

        /// <summary>
        /// Callback function when operation for search or pan or select is changed by user.
        /// </summary>
        /// <param name="source">Whose operation is changed.</param>
        /// <param name="args">Event arguments.</param>
        private void OnOperationChanged(object source, PropertyChangedEventArgs args)
        {
            // Burn shows the burn view, and Select shows the body assessment view. Annotate, Pan
            // and None show the information view. Any other mode leaves the current view as it is.
            switch (this.Model.SelectedOperationMode)
            {
                case OperationMode.Annotate:
                    this.Model.CurrentView = this.ViewModels[SecondarySurveyVM.Information.ToString()];
                    break;
                case OperationMode.Burn:
                    this.Model.CurrentView = this.ViewModels[SecondarySurveyVM.BurnAssessment.ToString()];
                    break;
                case OperationMode.Pan:
                    this.Model.CurrentView = this.ViewModels[SecondarySurveyVM.Information.ToString()];
                    break;
                case OperationMode.Select:
                    this.Model.CurrentView = this.ViewModels[SecondarySurveyVM.BodyAssessment.ToString()];
                    break;
                case OperationMode.None:
                    this.Model.CurrentView = this.ViewModels[SecondarySurveyVM.Information.ToString()];
                    break;
            }
        }

        /// <summary>
        /// Function to show the Body Assessment UI and help use assess selected body part.
        /// </summary>
        /// <param name="bodyPart">Body Area Name like Head or Neck etc.</param>
        public void OnBodyPartSelected(IAdorner bodyPart)
        {
            // This starts true, so a part with no sub parts goes straight to the assessment view.
            bool? isOk = true;

            if (bodyPart.HasSubBodyPart)
            {
                // For a part with sub parts, a selection dialog is shown, and its list changes are
                // handled by OnSubBodyPartSelected. After the dialog, the clicked part is replaced
                // by whatever that handler last stored in selectedBodyPart.
                BodyPartSelectionViewModel vm = this.lazyBodyPartSelectionViewModel(bodyPart);
                vm.OnSubBodyPartSelectionChanged = this.OnSubBodyPartSelected;
                isOk = vm.ShowDialog(this.Model.View);
                bodyPart = this.selectedBodyPart;
            }

            // A confirmed dialog, or no dialog at all, loads the part into the assessment view and
            // switches to it. A cancelled dialog resets the drawn body.
            if (isOk.Value)
            {
                this.UpdateBodyAssessment(bodyPart);
                this.Model.CurrentView = this.ViewModels[SecondarySurveyVM.BodyAssessment.ToString()];
            }
            else
            {
                this.Model.View.ResetHumanBody();
            }
        }

        /// <summary>
        /// Update the body assessment view model with current body part.
        /// </summary>
        /// <param name="bodyPart">Body Area Name like Head or Neck etc.</param>
        private void UpdateBodyAssessment(IAdorner bodyPart)
        {
            // A null part does nothing, for example when no sub part has been picked yet.
            if (bodyPart != null)
            {
                int bodyPartId = (int)bodyPart.BodyPartId;
                SecondarySurveyAssessmentViewModel viewModel = this.ViewModels[SecondarySurveyVM.BodyAssessment.ToString()] as SecondarySurveyAssessmentViewModel;
                // The view model's current assessment is cleared before the new part is loaded.
                viewModel.ClearCurrentAssessment();

                // The BODYASSESSMENT lookup is replaced with the entries whose Criteria matches
                // this part's id.
                this.Lookups["BODYASSESSMENT"].Clear();
                viewModel.PERTINENTBODYASSESSMENT.Clear();
                var currentViewAssessments = SecondarySurveyController.GetFilteredData(this.allBodyAssessments, bodyPartId);
                this.Lookups["BODYASSESSMENT"].AddRange(currentViewAssessments);

                if (viewModel.IsPRNEGATIVEApplied)
                {
                    // The pertinent list holds the same lookup instances as the regular list, so
                    // flags set on one show on the other.
                    viewModel.PERTINENTBODYASSESSMENT.AddRange(currentViewAssessments);
                }

                // The heading adds " Assessment" to the part name; for example, "Head" becomes
                // "Head Assessment".
                viewModel.BodyAssessment = bodyPart.BodyPartName + " Assessment";

                // If the part has no area yet, one is created and added to Assessments. Just
                // selecting a part therefore adds an empty area, which the save writes only if it
                // later gets entries or findings.
                var currentBodyFindings = SecondarySurveyController.GetBodyAreaAssessment(viewModel, bodyPart.BodyPartId);
                if (currentBodyFindings == null)
                {
                    currentBodyFindings = new BodyAreaAssessment(bodyPart.BodyPartId);
                    viewModel.Assessments.Add(currentBodyFindings);
                }

                viewModel.CurrentAssessment = currentBodyFindings;
                if (viewModel.IsPRNEGATIVEApplied)
                {
                    // With pertinent negatives on, each saved entry's present and not-present
                    // flags are copied onto the first pertinent list entry with the same Value.
                    // Each saved entry must appear in this part's filtered list.
                    foreach (FilteredLookupValue assessment in viewModel.CurrentAssessment.Assessment)
                    {
                        FilteredLookupValue assessedBody = viewModel.PERTINENTBODYASSESSMENT.Where(o => (o as FilteredLookupValue).Value == assessment.Value).FirstOrDefault() as FilteredLookupValue;
                        assessedBody.Present = assessment.Present;
                        assessedBody.NotPresent = assessment.NotPresent;
                    }
                }

                // The Head, Neck and Chest parts take their findings text from the chart details,
                // but only while the area has no text of its own.
                if (bodyPart.BodyPartId.Compare("Head") && string.IsNullOrEmpty(currentBodyFindings.Findings.ToSafeString()))
                {
                    currentBodyFindings.Findings = this.chartDetails.HeadFindings;
                }

                if (bodyPart.BodyPartId.Compare("Neck") && string.IsNullOrEmpty(currentBodyFindings.Findings.ToSafeString()))
                {
                    currentBodyFindings.Findings = this.chartDetails.NeckFindings;
                }

                if (bodyPart.BodyPartId.Compare("Chest") && string.IsNullOrEmpty(currentBodyFindings.Findings.ToSafeString()))
                {
                    currentBodyFindings.Findings = this.chartDetails.ChestFindings;
                }

                // The findings shown in the view come from the area, including any text just
                // copied from the chart.
                viewModel.CurrentFindings = currentBodyFindings.Findings;
            }
        }

        /// <summary>
        /// Gets the body area assessment.
        /// </summary>
        /// <param name="assessments">The assessments.</param>
        /// <param name="bodyAreaToBeAssessed">The body part.</param>
        /// <returns>Assessed body area.</returns>
        private static BodyAreaAssessment GetBodyAreaAssessment(ObservableCollection<BodyAreaAssessment> assessments, HumanBodyPart bodyAreaToBeAssessed)
        {
            // This is a linear search that returns the first area for the part, or null if there
            // is none.
            BodyAreaAssessment assessment = null;
            foreach (var oassessment in assessments)
            {
                if (oassessment.BodyPart == bodyAreaToBeAssessed)
                {
                    assessment = oassessment;
                    break;
                }
            }

            return assessment;
        }

        /// <summary>
        /// Gets the body area assessment.
        /// </summary>
        /// <param name="viewModel">The secondary survey assessment view model.</param>
        /// <param name="bodyAreaToBeAssessed">The body part.</param>
        /// <returns>Assessed body area.</returns>
        public static BodyAreaAssessment GetBodyAreaAssessment(SecondarySurveyAssessmentViewModel viewModel, HumanBodyPart bodyAreaToBeAssessed)
        {
            // This is the same search as the collection overload, run over the view model's
            // Assessments.
            BodyAreaAssessment assessment = null;
            foreach (var oassessment in viewModel.Assessments)
            {
                if (oassessment.BodyPart == bodyAreaToBeAssessed)
                {
                    assessment = oassessment;
                    break;
                }
            }

            return assessment;
        }

        /// <summary>
        /// Occurs when [body part selected].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSubBodyPartSelected(object sender, EventArgs e)
        {
            // The event must be a SelectionChangedEventArgs raised from a ListBox. The selected
            // FilteredLookupValue's Value holds the sub part id as text, which must parse as an
            // integer.
            FilteredLookupValue selectedSubBodyPart = ((e as System.Windows.Controls.SelectionChangedEventArgs).OriginalSource as ListBox).SelectedItem as FilteredLookupValue;
            foreach (var part in this.Model.View.SubBodyParts)
            {
                // The matching sub part adorner is shown at half opacity and stored for
                // OnBodyPartSelected. Every other sub part is hidden and made transparent, unless
                // it is already assessed, in which case it is left as it is.
                Adorner adorner = part as Adorner;
                if ((int)part.BodyPartId == int.Parse(selectedSubBodyPart.Value.ToString()))
                {
                    adorner.Visibility = Visibility.Visible;
                    adorner.Opacity = 0.5;
                    this.selectedBodyPart = part;
                }
                else if (!part.IsAssessed)
                {
                    adorner.Visibility = Visibility.Hidden;
                    adorner.Opacity = 0;
                }
            }
        }

        /// <summary>
        /// Gets the filtered data as collection.
        /// </summary>
        /// <param name="collection">The look up value.</param>
        /// <param name="filterCriteria">The filterCriteria.</param>
        /// <returns>Returns an collection of object.</returns>
        public static ObservableCollection<object> GetFilteredData(IEnumerable<FilteredLookupValue> collection, object filterCriteria)
        {
            // The matching entries are copied into a new collection through ToArray, so later
            // clears of the result do not touch the source list.
            return new ObservableCollection<object>(collection.Where(l => l.Criteria.Compare(filterCriteria)).ToArray());
        }

        /// <summary>
        /// Cleanup happens only when disposing is true. The base class is disposed first, then the
        /// model is closed and released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(disposing);
                this.Model.Close();
                this.Model = null;
            }
        }
    }
}
