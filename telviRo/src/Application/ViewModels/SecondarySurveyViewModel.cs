using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using System;
using System.Collections.Generic;
using System.Windows;
using telviRo.Application.Views.Adorners;
using telviRo.Framework;
using System.Collections.ObjectModel;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Holds the body-diagram state: available, assessed and annotated parts, and per-view
    /// annotations for Rule of 9 and TBSA. It also holds the delegates the view supplies. No
    /// calculation is done here.
    /// </summary>
    public class SecondarySurveyViewModel : BaseViewModel<ISecondarySurveyView>
    {
        #region Member Variables
        /// <summary>
        /// User selected Assessment operation.
        /// </summary>
        private OperationMode selectedOperation = OperationMode.None;

        /// <summary>
        /// Indicates current active operation mode.
        /// </summary>
        private OperationMode selectedOperationMode = OperationMode.None;

        /// <summary>
        /// Current Host View.
        /// </summary>
        private object currentView;

        /// <summary>
        /// Transform center point of human body view.
        /// </summary>
        private Point transformCenter = new Point(0.5, 0.5);

        /// <summary>
        /// List of all the available body parts, for currently selected view.
        /// </summary>
        private ObservableCollection<IAdorner> allBodyParts = new ObservableCollection<IAdorner>();

        /// <summary>
        /// List of all the assessed body parts, for currently selected view.
        /// </summary>
        private ObservableCollection<IAdorner> assessedBodyPart = new ObservableCollection<IAdorner>();

        /// <summary>
        /// List of all the annotated body parts.
        /// </summary>
        private ObservableCollection<IAdorner> annotatedBodyPart = new ObservableCollection<IAdorner>();

        /// <summary>
        /// Dictionary holding Text Annotation which are mandatory.
        /// </summary>
        private Dictionary<HumanBodyView, List<ImageAnnotation>> textAnnotations = new Dictionary<HumanBodyView, List<ImageAnnotation>>();

        /// <summary>
        /// Dictionary holding Body Parts which needs to be used to calculate Rule of 9.
        /// </summary>
        private Dictionary<HumanBodyView, List<IAdorner>> bodyPartsForRuleOf9 = new Dictionary<HumanBodyView, List<IAdorner>>();

        /// <summary>
        /// Dictionary holding Body Parts which needs to be used to calculate TBSA.
        /// </summary>
        private Dictionary<HumanBodyView, List<IAdorner>> bodyPartsForTBSA = new Dictionary<HumanBodyView, List<IAdorner>>();

        /// <summary>
        /// Holds the list of adorners at body type i.e. whole front or whole back view.
        /// </summary>
        private Dictionary<HumanBodyView, DrawingAdorner> wholeBodyAnnotationAdorner = new Dictionary<HumanBodyView, DrawingAdorner>();

        /// <summary>
        /// Item present in this dictionary are used to calculate Rule9.
        /// </summary>
        private Dictionary<HumanBodyView, Annotations> ruleOf9Annotations = new Dictionary<HumanBodyView, Annotations>();

        /// <summary>
        /// Item present in this dictionary are used to calculate TBSA.
        /// </summary>
        private Dictionary<HumanBodyView, Annotations> tbsaAnnotations = new Dictionary<HumanBodyView, Annotations>();

        /// <summary>
        /// Dictionary contains items entered in "Whole Body" view.
        /// </summary>
        private Dictionary<HumanBodyView, Annotations> wholeBodyAnnotations = new Dictionary<HumanBodyView, Annotations>();

        /// <summary>
        /// Reset action.
        /// </summary>
        public Action ResetHumanBody = () => { };
        #endregion

        #region Constructor

        /// <summary>
        /// All collections and dictionaries are created at declaration, so they are non-null from
        /// construction. ResetHumanBody starts as a no-op.
        /// </summary>
        public SecondarySurveyViewModel(ISecondarySurveyView view): base(view)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// These delegates are null until the view assigns them, so callers must check before
        /// invoking.
        /// </summary>
        public Action<IAdorner> OnBodyPartSelection { get; set; }

        public Func<SecondarySurveyVM, ViewModel> GetViewModel { get; set; }

        public Action UpdateAssessedBodyParts { get; set; }

        public Func<OperationMode, HumanBodyView, byte[]> SaveAssessmentImage { get; set; }

        /// <summary>
        /// Unlike the other dictionaries, AllAnnotations has no initializer and is null until set.
        /// </summary>
        public Dictionary<HumanBodyView, Annotations> AllAnnotations { get; set; }

        public bool IsGenderChanged { get; set; }

        public HumanBodyView BodyView { get; set; }

        public HumanBodyType BodyType { get; set; }
        
        public HumanBodyView BodyFrontBackView { get; set; }

        /// <summary>
        /// Indicates the Total Day of Patient from Incident date.
        /// </summary>
        public double? TotalDaysOfPatient { get; set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// Defaults to (0.5, 0.5), the midpoint in relative coordinates.
        /// </summary>
        public Point TransformCenter
        {
            get
            {
                return transformCenter;
            }
            set
            {
                transformCenter = value;
                RaisePropertyChanged("TransformCenter");
            }
        }


        /// <summary>
        /// Gets or sets the selected operation mode.
        /// </summary>
        public OperationMode SelectedOperationMode
        {
            get
            {
                return selectedOperationMode;
            }
            set
            {
                selectedOperationMode = value;
                RaisePropertyChanged("SelectedOperationMode");
            }
        }

        /// <summary>
        /// Independent of SelectedOperationMode. Both start at None, and setting one never changes
        /// the other.
        /// </summary>
        public OperationMode SelectedOperation
        {
            get
            {
                return selectedOperation;
            }
            set
            {
                selectedOperation = value;
                RaisePropertyChanged("SelectedOperation");
            }
        }

        /// <summary>
        /// Gets or sets the CurrentView property.
        /// </summary>
        public object CurrentView
        {
            get
            {
                return currentView;
            }
            set
            {
                currentView = value;
                RaisePropertyChanged("CurrentView");
            }
        }

        /// <summary>
        /// Gets or sets the AssessedBodyPart property.
        /// </summary>
        public ObservableCollection<IAdorner> AssessedBodyPart
        {
            get
            {
                return assessedBodyPart;
            }
            set
            {
                assessedBodyPart = value;
                RaisePropertyChanged("AssessedBodyPart");
            }
        }

        /// <summary>
        /// Gets or sets the AnnotatedBodyPart property.
        /// </summary>
        public ObservableCollection<IAdorner> AnnotatedBodyPart
        {
            get
            {
                return annotatedBodyPart;
            }
            set
            {
                annotatedBodyPart = value;
                RaisePropertyChanged("AnnotatedBodyPart");
            }
        }

        /// <summary>
        /// Gets or sets the AllBodyParts property.
        /// </summary>
        public ObservableCollection<IAdorner> AllBodyParts
        {
            get
            {
                return allBodyParts;
            }
            set
            {
                allBodyParts = value;
                RaisePropertyChanged("AllBodyParts");
            }
        }

        /// <summary>
        /// Holds Text Annotation of different body view.
        /// </summary>
        public Dictionary<HumanBodyView, List<ImageAnnotation>> TextAnnotations
        {
            // These getters return the same dictionary instances. Callers change them in place,
            // and no change notification is raised for that.
            get { return textAnnotations; }
        }

        /// <summary>
        /// List of body parts used to calculate Rule of 9.
        /// </summary>
        public Dictionary<HumanBodyView, List<IAdorner>> BodyPartsForRuleOf9
        {
            get { return bodyPartsForRuleOf9; }
        }

        /// <summary>
        /// Gets or sets the annotations used to calculate Rule of 9.
        /// </summary>
        public Dictionary<HumanBodyView, Annotations> RuleOf9Annotations
        {
            // Replacing this dictionary raises no PropertyChanged, so bindings keep the old
            // instance. The same holds for the other dictionary setters below.
            get { return ruleOf9Annotations; }
            set { ruleOf9Annotations = value; }
        }

        /// <summary>
        /// Gets the BodyPartsForTBSA.
        /// </summary>
        public Dictionary<HumanBodyView, List<IAdorner>> BodyPartsForTBSA
        {
            get { return bodyPartsForTBSA; }
        }

        /// <summary>
        /// Gets or sets TBSAAnnotations.
        /// </summary>
        public Dictionary<HumanBodyView, Annotations> TBSAAnnotations
        {
            get { return tbsaAnnotations; }
            set { tbsaAnnotations = value; }
        }

        /// <summary>
        /// Gets or sets the WholeBodyAnnotationAdorner.
        /// </summary>
        public Dictionary<HumanBodyView, DrawingAdorner> WholeBodyAnnotationAdorner
        {
            get { return wholeBodyAnnotationAdorner; }
            set { wholeBodyAnnotationAdorner = value; }
        }

        /// <summary>
        /// Gets or sets the WholeBodyAnnotations.
        /// </summary>
        public Dictionary<HumanBodyView, Annotations> WholeBodyAnnotations
        {
            get { return wholeBodyAnnotations; }
            set { wholeBodyAnnotations = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Indicates whether an observable collection contains a particular body part.
        /// </summary>
        /// <param name="listToBeChecked">observable collection which needs to be checked.</param>
        /// <param name="bodyPart">BodyPart for which check needs to be done.</param>
        /// <returns>True if body part is present, otherwise false.</returns>
        public bool ContainsBodyPart(ObservableCollection<IAdorner> listToBeChecked, IAdorner bodyPart)
        {
            // Matches on BodyPartId, not reference, so a different adorner for the same part
            // counts as present. An empty list gives false. bodyPart must not be null once the
            // list has items.
            bool contains = false;

            foreach (var part in listToBeChecked)
            {
                if (part.BodyPartId == bodyPart.BodyPartId)
                {
                    contains = true;
                    break;
                }
            }

            return contains;
        }
        #endregion
    }
}
