/*
 * Keeps the per-body-part findings of a secondary survey in a bindable list and tracks which
 * body-part assessment is being edited. The constructor listens to this object's own
 * CurrentFindings change. Each time CurrentFindings is set, OnPropertyChanged finds the entry in
 * Assessments with the same body part as CurrentAssessment and writes the new findings into it.
 * SetClonedAssessment replaces an entry with a fresh copy, and ClonedCurrentAssessment returns a
 * new list of the current assessment's items on every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using telviRo.Application.Views.Adorners;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// ViewModel for the SecondarySurveyAssessment usercontrol
    /// </summary>
    public class SecondarySurveyAssessmentViewModel : BaseViewModel
    {
        private ObservableCollection<BodyAreaAssessment> assessments = new ObservableCollection<BodyAreaAssessment>();
        private string bodyAssessment;
        private BodyAreaAssessment currentAssessment;
        private object currentFindings;
        private ObservableCollection<object> pertinentBodyAssessment = new ObservableCollection<object>();
        private bool isPrnegativeApplied;
        private bool isAsseseementListVisible;

        public SecondarySurveyAssessmentViewModel()
        {
            // Registers for the CurrentFindings name on this same instance; because the
            // CurrentFindings setter raises that name, each assignment, including null, is pushed
            // into the matching entry of Assessments.
            AddWeakEventListener(this, OnPropertyChanged, "CurrentFindings");
        }

        public Action<FilteredLookupValue> OnBodyAssessmentSelection { get; set; }
        public Action<IAdorner> OnBodyPartAnnotationSelection { get; set; }

        // Popup of Assessments for Different Body Part
        public ObservableCollection<object> PERTINENTBODYASSESSMENT
        {
            // Unlike the other settable properties here, replacing this collection raises no
            // change notification.
            get { return this.pertinentBodyAssessment; }
            set { this.pertinentBodyAssessment = value; }
        }

        // Applied radio button PRNegative for body parts.
        public bool IsPRNEGATIVEApplied
        {
            get { return this.isPrnegativeApplied; }
            set
            {
                this.isPrnegativeApplied = value;
                RaisePropertyChanged("IsPRNEGATIVEApplied");
            }
        }

        // Visibility of the list of Assessments for Different Body Part
        public bool ISASSESEEMENTLISTVISIBLE
        {
            get { return this.isAsseseementListVisible; }
            set
            {
                this.isAsseseementListVisible = value;
                RaisePropertyChanged("ISASSESEEMENTLISTVISIBLE");
            }
        }

        public string BodyAssessment
        {
            get { return this.bodyAssessment; }
            set
            {
                this.bodyAssessment = value;
                RaisePropertyChanged("BodyAssessment");
            }
        }
        public ObservableCollection<BodyAreaAssessment> Assessments
        {
            get { return assessments; }
            set
            {
                assessments = value;
                RaisePropertyChanged("Assessments");
            }               
        }

        public BodyAreaAssessment CurrentAssessment
        {
            get { return currentAssessment; }
            set
            {
                currentAssessment = value;
                RaisePropertyChanged("CurrentAssessment");
            }
        }

        public object CurrentFindings
        {
            get { return currentFindings; }
            set
            {
                currentFindings = value;
                RaisePropertyChanged("CurrentFindings");
            } 
        }

        /// <summary>
        /// Builds a new List on every read by copying the items of CurrentAssessment.Assessment, so
        /// adding to or removing from the result leaves the assessment's own collection unchanged;
        /// with no current assessment it returns an empty list, not null.
        /// </summary>
        public IList ClonedCurrentAssessment
        {
            get
            {
                IList findings = new List<FilteredLookupValue>();
                if (CurrentAssessment != null)
                {
                    foreach (var assessment in CurrentAssessment.Assessment)
                    {
                        findings.Add(assessment);
                    }
                }
                
                return findings;
            }
        }

        public void ClearCurrentAssessment()
        {
            // Writes the field directly instead of going through CurrentAssessment, so no
            // CurrentAssessment change notification is raised.
            currentAssessment = null;
        }

        /// <summary>
        /// Swaps the given entry for a new BodyAreaAssessment of the same body part. The copy keeps
        /// the given entry's Findings but takes its assessment items and FindingsId from
        /// CurrentAssessment, not from the given entry. Because the copy is appended, the entry
        /// moves to the end of Assessments.
        /// </summary>
        public void SetClonedAssessment(BodyAreaAssessment assessment)
        {
            // Removing first keeps the old entry and its copy from both being listed; with null,
            // nothing is found and the method does nothing else, and an entry not in the list
            // still gets its copy added.
            assessments.Remove(assessment);
            if(assessment != null)
            {
                BodyAreaAssessment clonedAssessment = new BodyAreaAssessment(assessment.BodyPart);
                clonedAssessment.Findings = assessment.Findings;
                IList findings = new List<FilteredLookupValue>();
                if(CurrentAssessment != null)
                {
                    foreach (var findingsAssessment in CurrentAssessment.Assessment)
                    {
                        findings.Add(findingsAssessment);
                    }
                    clonedAssessment.FindingsId = CurrentAssessment.FindingsId;
                }
                clonedAssessment.SetClonedAssessment(findings);
                assessments.Add(clonedAssessment);
            }
        }

        /// <summary>
        /// Ignores source and args, since the listener is registered only for CurrentFindings; with
        /// no current assessment, or no entry sharing its body part, the findings are not stored
        /// anywhere.
        /// </summary>
        private void OnPropertyChanged(object source, PropertyChangedEventArgs args)
        {
            if (CurrentAssessment != null)
            {
                var oldassessment = GetBodyAreaAssessment(this, CurrentAssessment.BodyPart);
                if (oldassessment != null)
                {
                    oldassessment.Findings = CurrentFindings;
                }
            }
        }

        /// <summary>
        /// Linear scan returning the first entry whose BodyPart equals the requested one, or null;
        /// later entries with the same body part are never found.
        /// </summary>
        private static BodyAreaAssessment GetBodyAreaAssessment(SecondarySurveyAssessmentViewModel viewModel, HumanBodyPart bodyAreaToBeAssessed)
        {
            BodyAreaAssessment bodyAreaAssessment = null;
            foreach (BodyAreaAssessment assessment in viewModel.Assessments)
            {
                if (assessment.BodyPart == bodyAreaToBeAssessed)
                {
                    bodyAreaAssessment = assessment;
                    break;
                }
            }
            return bodyAreaAssessment;
        }
    }
}
