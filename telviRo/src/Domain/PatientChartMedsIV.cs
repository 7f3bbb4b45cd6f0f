/*
 * Holds one chart entry of IV and medication details as string, decimal and DateTime values. Every
 * setter stores its value and then raises a change notification under the property's own name
 * through the inherited RaisePropertyChanged. The DateTime setter also rebuilds DateTimeDisplay as
 * 24-hour HH:mm text and leaves it blank at midnight, then announces both names. DateTimeDisplay
 * can also be set directly, which overrides the derived text until DateTime is next assigned.
 * Several string properties, such as UnitCompleted and Witness1, use backing fields declared at
 * the end of the class.
 */
using telviRo.Application;
using telviRo.Data.Repositories;
using telviRo.Framework;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
namespace telviRo.Domain
{
    public class PatientChartMedsIV : BasePMHXMedsAllergy
    {
        /// <summary>
        /// Decimal keys and sequence numbers read as zero, and strings as null, until their setters
        /// run.
        /// </summary>
        private decimal prid;
        private decimal seq;
        private string gauge;
        private string performedBy;
        private string solution;
        private string outcome;
        private string site;
        private string rate;
        private decimal medSeq;
        private DateTime dateTime;
        private string medication;
        private string concentration;
        private string dose;
        private string iVOtherRoute;
        private string drip;
        /// <summary>
        /// SeqOriginal is kept beside Seq and MedSeq, and no setter here updates another, so each
        /// must be assigned on its own.
        /// </summary>
        private decimal seqOriginal;
        /// <summary>
        /// This is null, not empty, until DateTime or DateTimeDisplay is set.
        /// </summary>
        private string dateTimeDisplay;
        public string UnitCompleted
        {
            get
            {
                return unitCompleted;
            }
            set
            {
                unitCompleted = value;
                RaisePropertyChanged("UnitCompleted");
            }
        }

        public string CrossMatched
        {
            get
            {
                return crossMatched;
            }
            set
            {
                crossMatched = value;
                RaisePropertyChanged("CrossMatched");
            }
        }

        public string Drip 
        { 
            get 
            { 
                return drip; 
            } 
            set
            {
                drip = value;
                RaisePropertyChanged("Drip");
            }
        }

        public string IVOtherRoute
        {
            get
            {
                return iVOtherRoute;
            }
            set
            {
                iVOtherRoute = value;
                RaisePropertyChanged("IVOtherRoute");
            }
        }

        public string Dose
        {
            // Dose, Concentration, Rate and Gauge are free text, so any string, including null or
            // empty, is stored and announced without a unit or number check.
            get
            {
                return dose;
            }
            set
            {
                dose = value;
                RaisePropertyChanged("Dose");
            }
        }

        public string Concentration
        {
            get
            {
                return concentration;
            }
            set
            {
                concentration = value;
                RaisePropertyChanged("Concentration");
            }
        }

        public string Medication 
        { 
            get 
            { 
                return medication; 
            } 
            set
            {
                medication = value;
                RaisePropertyChanged("Medication");
            }
        }

        public decimal MedSeq
        {
            get
            {
                return medSeq;
            }
            set
            {
                medSeq = value;
                RaisePropertyChanged("MedSeq");
            }
        }

        public DateTime DateTime 
        { 
            get 
            { 
                return dateTime; 
            } 
            set
            {
                // The display text is rebuilt on every assignment. For example, 14:05 on any day
                // gives 14:05, while default(DateTime), or any entry exactly at midnight, formats
                // to 00:00 and is shown blank.
                dateTime = value;                
                // Don't show inital value on front screen
                dateTimeDisplay = dateTime.ToString("HH:mm");
                // The test compares only the formatted hours and minutes, so seconds are ignored:
                // a time of 00:00:59 is also blanked.
                if(dateTimeDisplay == "00:00")
                {
                    dateTimeDisplay = string.Empty;
                }
                // The display field is assigned before both notifications, so a listener
                // refreshing DateTimeDisplay reads the new text.
                RaisePropertyChanged("DateTime");
                RaisePropertyChanged("DateTimeDisplay");
            }
        }
        
        public string DateTimeDisplay
        {
            get
            {
                return dateTimeDisplay;
            }
            // Setting this directly replaces the text derived from DateTime and leaves DateTime
            // unchanged. The next DateTime assignment overwrites it again.
            set
            {
                dateTimeDisplay = value;
                RaisePropertyChanged("DateTimeDisplay");
            }
        }

        /// <summary>
        /// Like every other setter in the class, Prid raises its notification even when the new
        /// value equals the old one.
        /// </summary>
        public decimal Prid 
        { 
            get 
            { 
                return prid; 
            } 
            set
            {
                prid = value;
                RaisePropertyChanged("Prid");
            }
        }

        public decimal Seq
        {
            get
            {
                return seq;
            }
            set
            {
                seq = value;
                RaisePropertyChanged("Seq");
            }
        }

        public decimal SeqOriginal
        {
            get
            {
                return seqOriginal;
            }
            set
            {
                seqOriginal = value;
                RaisePropertyChanged("SeqOriginal");
            }
        }

        public string Gauge
        {
            get
            {
                return gauge;
            }
            set
            {
                gauge = value;
                RaisePropertyChanged("Gauge");
            }
        }

        public string Outcome
        {
            get
            {
                return outcome;
            }
            set
            {
                outcome = value;
                RaisePropertyChanged("Outcome");
            }
        }

        public string PerformedBy
        {
            get
            {
                return performedBy;
            }
            set
            {
                performedBy = value;
                RaisePropertyChanged("PerformedBy");
            }
        }

        public string Rate
        {
            get
            {
                return rate;
            }
            set
            {
                rate = value;
                RaisePropertyChanged("Rate");
            }
        }

        public string Solution 
        { 
            get 
            {
                return solution;
            } 
            set
            {
                solution = value;
                RaisePropertyChanged("Solution");
            }
        }

        public string Site
        {
            get
            {
                return site;
            }
            set
            {
                site = value;
                RaisePropertyChanged("Site");
            }
        }

        public string TransConsent 
        { 
            get 
            { 
                return transConsent; 
            } 
            set 
            {
                transConsent = value;
                RaisePropertyChanged("TransConsent");
            }
        }

        public string BloodProduct
        {
            get
            {
                return bloodProduct;
            }
            set
            {
                bloodProduct = value;
                RaisePropertyChanged("BloodProduct");
            }
        }

        public string Witness1
        {
            get
            {
                return witness1;
            }
            set
            {
                witness1 = value;
                RaisePropertyChanged("Witness1");
            }
        }

        public string Witness2
        {
            get
            {
                return witness2;
            }
            set
            {
                witness2 = value;
                RaisePropertyChanged("Witness2");
            }
        }

        public string Ptverified
        {
            get
            {
                return ptverified;
            }
            set
            {
                ptverified = value;
                RaisePropertyChanged("Ptverified");
            }
        }
        
        /// <summary>
        /// These are the backing fields for UnitCompleted, CrossMatched and TransConsent through
        /// Ptverified. Each reads null until its setter runs.
        /// </summary>
        private string unitCompleted;
        private string crossMatched;
        private string ptverified;
        private string witness1;
        private string witness2;
        private string bloodProduct;
        private string transConsent;
    }
}
